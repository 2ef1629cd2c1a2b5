/*
 * Tests the webcam peers from Program.BuildScene through their IMGUI text and target pictures: the
 * device each connect type opens, the window with no devices, the connect, pause, play and
 * disconnect buttons, and snapshots streamed from one peer's window to the other's.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WebcamManagerTests {

	const string Red = "RGBA(1.000, 0.000, 0.000, 1.000)", Green = "RGBA(0.000, 1.000, 0.000, 1.000)", Yellow = "RGBA(1.000, 1.000, 0.000, 1.000)";

	/// <summary>
	/// The indented lines after the title line, joined by newlines; empty when the window was not
	/// drawn or drew nothing.
	/// </summary>
	static string Window (string title) {
		return string.Join ("\n", Engine.Drawn.SkipWhile (l => l != title).Skip (1).TakeWhile (l => l.StartsWith ("  ")));
	}

	static string Picture (string name) {
		return Program.Find (name).GetComponent<Renderer> ().material.mainTexture?.ToString ();
	}

	/// <summary>
	/// Clicks in one frame, and plays the next to draw what the click did.
	/// </summary>
	static void Click (string name, string label) {
		// The first frame's OnGUI takes the click and the frame then clears it; the second draws
		// the outcome.
		Engine.Click (Program.Find (name), label);
		Engine.Frame ();
		Engine.Frame ();
	}

	[Theory]
	[InlineData (ConnectType.PC, Yellow)]
	[InlineData (ConnectType.FrontFacing, Green)]
	[InlineData (ConnectType.BackFacing, Red)]
	public void ConnectOnStartOpensTheDeviceOfItsTypeAtTheRequestedSize (ConnectType type, string colour) {
		Program.BuildScene (new[] { "Back", "Front:front", "Other" });
		WebcamManager peer = Program.Find ("Peer1").GetComponent<WebcamManager> ();
		peer._ct = type;
		// Device order sets colour: Back red, Front green, Other yellow; PC opens the selected
		// Other, front-facing opens Front, back-facing opens Back.
		peer.selectedWebcamName = "Other";
		peer.requestedWidth = 64;
		peer.requestedHeight = 48;

		// The camera's first frame comes the frame after Start plays it.
		Engine.Frame ();
		Engine.Frame ();

		Assert.Equal ("64x48 " + colour, Picture ("Target1"));
		Assert.Contains ("[Pause]", Window ("Peer1: My Webcam"));
	}

	[Fact]
	public void WithNoDevicesNothingStartsAndTheWindowSaysSo () {
		Program.BuildScene (new string[0]);

		Engine.Frame ();

		Assert.Null (Picture ("Target1"));
		Assert.Equal ("  Your webcam:\n  No webcam detected. \nPlease connect a webcam.\n  Webcams connected: 0", Window ("Peer1: My Webcam"));
	}

	[Fact]
	public void TheWindowConnectsPausesPlaysAndDisconnects () {
		Program.BuildScene (new[] { "Front:front", "Back" });
		Engine.Frame ();
		// Peer2 does not connect on start, so its window lists a button for each device.
		Assert.Contains ("[Back]", Window ("Peer2: My Webcam"));

		Click ("Peer2", "Back");
		// Back is the second device, so green, at the peer's own 100x100 as no size was set here.
		Assert.Equal ("100x100 " + Green, Picture ("Target2"));

		Click ("Peer2", "Pause");
		Assert.Contains ("[Play]", Window ("Peer2: My Webcam"));
		Click ("Peer2", "Play");
		Assert.Contains ("[Pause]", Window ("Peer2: My Webcam"));
		Click ("Peer2", "Disconnect");
		Assert.Contains ("[Back]", Window ("Peer2: My Webcam"));

		// Capture is called directly; the window then offers Play while Target1 keeps its last red
		// frame.
		Program.Play (Program.Find ("Peer1"), "Capture");
		Engine.Frame ();
		Assert.Contains ("[Play]", Window ("Peer1: My Webcam"));
		Assert.Equal ("100x100 " + Red, Picture ("Target1"));

		// Devices gone while paused: the window drops back to its list.
		WebCamTexture.devices = new WebCamDevice[0];
		Engine.Frame ();
		Engine.Frame ();
		Assert.Contains ("No webcam detected.", Window ("Peer1: My Webcam"));

		// A new scene with only a front device, which Peer1 opens on start; DisconnectCam called
		// directly returns its window to the device list.
		Program.BuildScene (new[] { "Front:front" });
		Engine.Frame ();
		Program.Play (Program.Find ("Peer1"), "DisconnectCam");
		Engine.Frame ();
		Assert.Contains ("[Front]", Window ("Peer1: My Webcam"));
	}

	[Fact]
	public void SnapshotsStreamToTheOtherPeerUntilEitherStops () {
		Program.BuildScene (new[] { "Front:front", "Back" });
		WebcamManager sender = Program.Find ("Peer1").GetComponent<WebcamManager> ();
		// The receiver's picture is expected at this 40x30, not the peer's own size.
		sender.requestedWidth = 40;
		sender.requestedHeight = 30;
		Engine.Frame ();

		Click ("Peer1", "Stream Webcam");
		Assert.Equal ("  Streaming Webcam\n  [Stop Stream]", Window ("Peer2: Incoming Stream"));
		// Time is 0.75 after the first three frames and each frame adds 0.25, so this loop ends at
		// 1.75 after four more.
		while (Time.time <= 1.5f)
			Engine.Frame ();
		Assert.Contains ("40x30 " + Red, Window ("Peer2: Incoming Stream"));

		Click ("Peer1", "Stop Stream");
		// Empty means the receiver's window was not drawn or drew nothing under its title.
		Assert.Equal ("", Window ("Peer2: Incoming Stream"));

		Click ("Peer1", "Stream Webcam");
		// Stopping from the receiver also ends the stream on the sender, which then offers Stream
		// Webcam again.
		Click ("Peer2", "Stop Stream");
		Assert.Equal ("", Window ("Peer2: Incoming Stream"));
		Assert.Contains ("[Stream Webcam]", Window ("Peer1: My Webcam"));

		// Disconnecting the camera stops its stream too.
		Click ("Peer1", "Stream Webcam");
		Click ("Peer1", "Disconnect");
		Assert.Equal ("", Window ("Peer2: Incoming Stream"));
		Click ("Peer1", "Front");
		Assert.Contains ("[Stream Webcam]", Window ("Peer1: My Webcam"));
	}
}
