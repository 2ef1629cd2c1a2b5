// Does the engine's and the player's part for the scripts in src/, on the stand-in in stubs/: builds
// the scene as the editor would hold it, then plays a frame for each line read from standard input.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program {

	/// <summary>
	/// Each camera is a device name; one that ends in ":front" is front-facing.
	/// </summary>
	public static void BuildScene (string[] cameras) {
		Engine.Reset ();
		WebCamTexture.devices = cameras.Select (c => new WebCamDevice { name = c.EndsWith (":front") ? c[..^6] : c, isFrontFacing = c.EndsWith (":front") }).ToArray ();

		GameObject menu = new GameObject ("Menu");
		menu.AddComponent<MainMenu> ();
		menu.AddComponent<About> ();
		new GameObject ("Player") { tag = "Player" }.AddComponent<CurrentStickerDepth> ();

		GameObject prefab = new GameObject ("Sticker", false) { tag = "Sticker" };
		prefab.AddComponent<Sticker> ();
		prefab.AddComponent<Renderer> ();
		InstantiateSticker spawner = new GameObject ("Stickers").AddComponent<InstantiateSticker> ();
		spawner.Sticker = prefab;
		spawner.ThisStickerTexture = new Texture2D (4, 4);
		spawner.ThisStickerTexture.SetPixels (Enumerable.Repeat (new Color (0, 0, 1), 16).ToArray ());

		for (int i = 1; i <= 2; i++) {
			WebcamManager peer = new GameObject ("Peer" + i).AddComponent<WebcamManager> ();
			peer.gameObject.AddComponent<NetworkView> ();
			peer.targetObject = new GameObject ("Target" + i);
			peer.targetObject.AddComponent<Renderer> ();
			peer.CONNECT_WEBCAM_ON_START = i == 1;
			peer._ct = ConnectType.FrontFacing;

			WebcamTextureStreamOnly feed = new GameObject ("Feed" + i).AddComponent<WebcamTextureStreamOnly> ();
			feed.gameObject.AddComponent<Renderer> ();
			feed._ct = i == 1 ? ConnectType.FrontFacing : ConnectType.BackFacing;
		}
		new GameObject ("Feeds").AddComponent<WebcamTextureStreamOnlyManager> ();
	}

	/// <summary>
	/// Calls the public method named text on the object's scripts, as a UI button's OnClick would,
	/// or else clicks the GUI button labelled text in its windows.
	/// </summary>
	public static void Play (GameObject target, string text) {
		bool called = false;
		foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour> ()) {
			MethodInfo method = script.GetType ().GetMethod (text, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
			method?.Invoke (script, null);
			called |= method != null;
		}
		if (!called)
			Engine.Click (target, text);
	}

	public static GameObject Find (string name) {
		return Engine.Objects.Find (o => o.name == name);
	}

	public static void Main (string[] args) {
		BuildScene (args);
		string line, saved = "";
		for (int frame = 1; (line = Console.ReadLine ()) != null; frame++) {
			string[] words = line.Split (' ', 2);
			GameObject target = Find (words[0]);
			if (words.Length == 2 && target != null)
				Play (target, words[1]);
			else if (line != "")
				Console.WriteLine ("No object or text in: " + line);

			Engine.Frame ();
			Console.WriteLine ("-- frame " + frame + ", time " + Time.time);
			Engine.Drawn.ForEach (Console.WriteLine);
			foreach (Renderer r in Engine.Objects.Select (o => o.GetComponent<Renderer> ()).Where (r => r != null))
				Console.WriteLine (r.gameObject.name + " z=" + r.transform.position.z + ": " + (r.material.mainTexture?.ToString () ?? "no picture"));
			if (frame == 1)
				Console.WriteLine ("About: " + Find ("Menu").GetComponent<About> ().alltogether);
			if (PlayerPrefs.GetString ("Type") != saved) {
				saved = PlayerPrefs.GetString ("Type");
				Console.WriteLine ("Saved Type: " + saved + ", scene asked for: " + Application.levelRequested);
			}
		}
	}
}
