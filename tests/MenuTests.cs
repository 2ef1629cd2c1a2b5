using UnityEngine;
using Xunit;

// The stand-in's scene is static, so one test runs at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class MenuTests {

	[Fact]
	public void AboutBuildsItsStringOnAwake () {
		Program.BuildScene (new string[0]);
		About about = GameObject.FindObjectsOfType (typeof(About))[0] as About;
		Assert.Null (about.alltogether);

		Engine.Frame ();

		Assert.Equal ("vakc=47&vaam=65and6122GoogleADv221&vaac=20140919&vaym=10059&vaap=104&vakcva=121&vawa=20141206&vagps=6587000", about.alltogether);
	}
}
