/*
 * Tests the menu and sticker scripts on the scene from Program.BuildScene: About's string after
 * the first frame, the type and scene each menu button records, and how spawned stickers stack in
 * depth and which stay enabled.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's scene is static, so one test runs at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class MenuTests {

	[Fact]
	public void AboutBuildsItsStringOnAwake () {
		Program.BuildScene (new string[0]);
		About about = Program.Find ("Menu").GetComponent<About> ();
		// No frame has run yet, so none of About's Awake, Start, Update or OnGUI has filled it.
		Assert.Null (about.alltogether);

		Engine.Frame ();

		// An exact match on the whole string, so any change to its parts or their order fails
		// here.
		Assert.Equal ("vakc=47&vaam=65and6122GoogleADv221&vaac=20140919&vaym=10059&vaap=104&vakcva=121&vawa=20141206&vagps=6587000", about.alltogether);
	}

	[Fact]
	public void EachMenuButtonSavesItsTypeAndAsksForItsScene () {
		Program.BuildScene (new string[0]);
		// The scene is not rebuilt between types, so each pass checks that its button overwrote
		// the previous Type and scene request.
		foreach (string type in new[] { "Camera", "Libary", "Preset" }) {
			Program.Play (Program.Find ("Menu"), "Load" + type + "Scene");

			Assert.Equal (type, PlayerPrefs.GetString ("Type"));
			Assert.Equal ("WrapTheBody" + type, Application.levelRequested);
		}
	}

	[Fact]
	public void EachSpawnedStickerSitsCloserAndAloneStaysEnabled () {
		Program.BuildScene (new string[0]);
		// Tagged Sticker but with no Sticker script; the filter below drops it, so only spawned
		// clones are checked.
		new GameObject ("Plain") { tag = "Sticker" };
		Engine.Frame ();

		Program.Play (Program.Find ("Stickers"), "SpawnSticker");
		Program.Play (Program.Find ("Stickers"), "SpawnSticker");

		Sticker[] stickers = GameObject.FindGameObjectsWithTag ("Sticker").Select (o => o.GetComponent<Sticker> ()).Where (s => s != null).ToArray ();
		// Clones join the scene in spawn order; depth starts at 0, so the first sits at 0 and
		// leaves -0.005, the second sits there and leaves -0.010.
		Assert.Equal (new[] { 0f, -0.005f }, stickers.Select (s => s.transform.position.z));
		Assert.Equal (new[] { false, true }, stickers.Select (s => s.enabled));
		Texture2D texture = Program.Find ("Stickers").GetComponent<InstantiateSticker> ().ThisStickerTexture;
		Assert.All (stickers, s => Assert.Same (texture, s.GetComponent<Renderer> ().material.mainTexture));
		// Five decimal places, as two float steps of 0.005 need not sum to exactly -0.010.
		Assert.Equal (-0.010f, Program.Find ("Player").GetComponent<CurrentStickerDepth> ().CurrentStickerZDepth, 5);
	}
}
