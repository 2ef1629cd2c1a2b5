/*
 * Gives five feeds their own camera settings, plays two frames and checks which camera's picture
 * each Renderer shows.
 */
using UnityEngine;
using Xunit;

public class StreamOnlyTests {

	/// <summary>
	/// Settings are made before any frame runs, so they are in place when the script first runs.
	/// </summary>
	static Renderer Feed (ConnectType type, string device, int size) {
		WebcamTextureStreamOnly feed = new GameObject ("Feed").AddComponent<WebcamTextureStreamOnly> ();
		feed._ct = type;
		feed.selectedWebcamName = device;
		feed.requestedWidth = feed.requestedHeight = size;
		return feed.gameObject.AddComponent<Renderer> ();
	}

	[Fact]
	public void EachObjectShowsItsOwnCamera () {
		Engine.Reset ();
		// Back is the first device, so its frames are red; Desk is second, so green; neither is
		// front-facing.
		WebCamTexture.devices = new[] { new WebCamDevice { name = "Back" }, new WebCamDevice { name = "Desk" } };
		Renderer desk = Feed (ConnectType.PC, "Desk", 20);
		Renderer back = Feed (ConnectType.BackFacing, "None selected.", 30);
		Renderer deskAgain = Feed (ConnectType.PC, "Desk", 40);
		Renderer front = Feed (ConnectType.FrontFacing, "None selected.", 50);
		Renderer missing = Feed (ConnectType.PC, "Missing", 60);
		new GameObject ("Feeds").AddComponent<WebcamTextureStreamOnlyManager> ();

		// A camera's frames come the frame after it is played.
		Engine.Frame ();
		Engine.Frame ();

		Assert.Equal ("20x20 RGBA(0.000, 1.000, 0.000, 1.000)", desk.material.mainTexture.ToString ());
		Assert.Equal ("30x30 RGBA(1.000, 0.000, 0.000, 1.000)", back.material.mainTexture.ToString ());
		// Both ask for Desk and share one texture, so the second feed's 40x40 request does not
		// show.
		Assert.Same (desk.material.mainTexture, deskAgain.material.mainTexture);
		Assert.Null (front.material.mainTexture);
		Assert.Null (missing.material.mainTexture);
	}
}
