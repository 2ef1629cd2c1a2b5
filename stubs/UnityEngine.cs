// A plain stand-in for the Unity engine, not Unity itself: only the members that the scripts in src/
// call, and a host side (Engine) that builds a scene, plays its frames and reads what they drew.
// Webcams are listed by the host and play frames in a colour of each device's own, from the frame
// after Play; IMGUI is drawn as text lines; legacy networking joins the peers of one process;
// PlayerPrefs are kept in memory; scene loads are only recorded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine.UI {
}

namespace UnityEngine {

	/// <summary>
	/// The host's side: the scene, the frame loop, and what the windows drew in the last frame.
	/// </summary>
	public static class Engine {

		public const float Step = 0.25f;
		public static readonly List<GameObject> Objects = new List<GameObject> ();
		public static readonly List<string> Drawn = new List<string> ();
		internal static readonly HashSet<WebCamTexture> Cameras = new HashSet<WebCamTexture> ();
		internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static GameObject drawing;
		static GameObject clickTarget;
		static string clickLabel;

		public static void Reset () {
			Objects.Clear ();
			Drawn.Clear ();
			Cameras.Clear ();
			PlayerPrefs.values.Clear ();
			Application.levelRequested = null;
			Time.time = 0;
			clickTarget = null;
		}

		/// <summary>
		/// The button with this label returns true once, in the target's next OnGUI.
		/// </summary>
		public static void Click (GameObject target, string label) {
			clickTarget = target;
			clickLabel = label;
		}

		internal static bool Clicked (string label) {
			bool clicked = clickTarget == drawing && clickLabel == label;
			if (clicked)
				clickTarget = null;
			return clicked;
		}

		public static void Frame () {
			Time.time += Step;
			Drawn.Clear ();
			foreach (WebCamTexture camera in Cameras)
				camera.NextFrame ();
			MonoBehaviour[] behaviours = Objects.SelectMany (o => o.GetComponents<MonoBehaviour> ()).ToArray ();
			foreach (MonoBehaviour b in behaviours.Where (b => b.enabled && !b.awoken)) {
				b.awoken = true;
				Call (b, "Awake");
			}
			foreach (MonoBehaviour b in behaviours.Where (b => b.enabled && !b.started)) {
				b.started = true;
				Call (b, "Start");
			}
			foreach (MonoBehaviour b in behaviours.Where (b => b.enabled))
				Call (b, "Update");
			foreach (MonoBehaviour b in behaviours.Where (b => b.enabled)) {
				drawing = b.gameObject;
				Call (b, "OnGUI");
			}
			clickTarget = null;
		}

		static void Call (MonoBehaviour b, string message) {
			b.GetType ().GetMethod (message, Members, null, Type.EmptyTypes, null)?.Invoke (b, null);
		}
	}

	public class Object {

		public string name;

		public static implicit operator bool (Object o) {
			return o != null;
		}

		/// <summary>
		/// Clones a GameObject with copies of its components into the scene.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject source = (GameObject)original;
			GameObject clone = new GameObject (source.name + "(Clone)") { tag = source.tag };
			clone.transform.position = position;
			foreach (Component c in source.components) {
				Component copy = (Component)c.MemberwiseClone ();
				copy.gameObject = clone;
				if (copy is Behaviour b)
					b.awoken = b.started = false;
				if (copy is Renderer r)
					r.material = new Material { mainTexture = r.material.mainTexture };
				clone.components.Add (copy);
			}
			return clone;
		}

		public static Object[] FindObjectsOfType (Type type) {
			Object[] found = Engine.Objects.Concat<Object> (Engine.Objects.SelectMany (o => o.components)).Where (type.IsInstanceOfType).ToArray ();
			Object[] typed = (Object[])Array.CreateInstance (type, found.Length);
			Array.Copy (found, typed, found.Length);
			return typed;
		}
	}

	public class GameObject : Object {

		public string tag = "Untagged";
		public Transform transform = new Transform ();
		internal readonly List<Component> components = new List<Component> ();

		/// <summary>
		/// A GameObject made with inScene false stays out of the scene, as a prefab does.
		/// </summary>
		public GameObject (string name, bool inScene = true) {
			this.name = name;
			if (inScene)
				Engine.Objects.Add (this);
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T[] GetComponents<T> () {
			return components.OfType<T> ().ToArray ();
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.Objects.Where (o => o.tag == tag).ToArray ();
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return FindGameObjectsWithTag (tag).FirstOrDefault ();
		}
	}

	public class Component : Object {

		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
		internal bool awoken, started;
	}

	public class MonoBehaviour : Behaviour {
	}

	public class Transform {
		public Vector3 position;
	}

	public class Material {
		public Texture mainTexture;
	}

	public class Renderer : Component {
		public Material material = new Material ();
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Quaternion {
		public static readonly Quaternion identity = new Quaternion ();
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1f) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString () {
			return FormattableString.Invariant ($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
		}
	}

	public class Texture : Object {

		public int width, height;
		internal Color[] pixels = new Color[0];

		public Color[] GetPixels () {
			return (Color[])pixels.Clone ();
		}

		/// <summary>
		/// The picture as the host reads it: its size and its first pixel.
		/// </summary>
		public override string ToString () {
			return width + "x" + height + (pixels.Length > 0 ? " " + pixels[0] : "");
		}
	}

	public class Texture2D : Texture {

		public Texture2D (int width, int height) {
			Resize (width, height);
		}

		public bool Resize (int width, int height) {
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
			return true;
		}

		public void Apply () {
		}

		public void SetPixels (Color[] colors) {
			Array.Copy (colors, pixels, pixels.Length);
		}

		public byte[] EncodeToPNG () {
			byte[] data = pixels.SelectMany (c => new[] { c.r, c.g, c.b, c.a }).Select (v => (byte)Math.Round (Math.Clamp (v, 0f, 1f) * 255)).ToArray ();
			MemoryStream png = new MemoryStream ();
			new ImageWriter ().WritePng (data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, png);
			return png.ToArray ();
		}

		/// <summary>
		/// Takes on the PNG's size and pixels.
		/// </summary>
		public bool LoadImage (byte[] data) {
			ImageResult image = ImageResult.FromMemory (data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			Resize (image.Width, image.Height);
			for (int i = 0; i < pixels.Length; i++)
				pixels[i] = new Color (image.Data[4 * i] / 255f, image.Data[4 * i + 1] / 255f, image.Data[4 * i + 2] / 255f, image.Data[4 * i + 3] / 255f);
			return true;
		}
	}

	public struct WebCamDevice {
		public string name;
		public bool isFrontFacing;
	}

	public class WebCamTexture : Texture {

		/// <summary>
		/// The cameras connected, as the host lists them.
		/// </summary>
		public static WebCamDevice[] devices = new WebCamDevice[0];
		public string deviceName;
		public bool isPlaying;
		readonly int requestedWidth, requestedHeight;

		public WebCamTexture (string deviceName, int requestedWidth, int requestedHeight, int requestedFPS) {
			this.deviceName = deviceName;
			this.requestedWidth = requestedWidth;
			this.requestedHeight = requestedHeight;
			width = height = 16;
			pixels = new Color[16 * 16];
		}

		/// <summary>
		/// A listed device plays; its frames arrive from the next frame on.
		/// </summary>
		public void Play () {
			if (!devices.Any (d => d.name == deviceName))
				return;
			isPlaying = true;
			Engine.Cameras.Add (this);
		}

		/// <summary>
		/// A frame of the requested size in the device's own colour: the first red, the second
		/// green, the third yellow, the fourth blue and so on. Until the first, the texture reports
		/// a 16x16 placeholder.
		/// </summary>
		internal void NextFrame () {
			int i = Array.FindIndex (devices, d => d.name == deviceName) + 1;
			if (!isPlaying || i == 0)
				return;
			width = requestedWidth;
			height = requestedHeight;
			pixels = Enumerable.Repeat (new Color (i % 2, i / 2 % 2, i / 4 % 2), width * height).ToArray ();
		}

		public void Pause () {
			isPlaying = false;
		}

		public void Stop () {
			isPlaying = false;
		}
	}

	public static class Time {
		public static float time;
	}

	public static class Screen {
		public static int width = 800;
		public static int height = 600;
	}

	public class GUIStyle {
	}

	public class GUISkin {
		public GUIStyle GetStyle (string styleName) {
			return new GUIStyle ();
		}
	}

	public static class GUI {

		public delegate void WindowFunction (int id);

		public static GUISkin skin = new GUISkin ();

		public static void DragWindow () {
		}
	}

	/// <summary>
	/// Draws as text into Engine.Drawn: a window as its object's name and title, then a line for each
	/// label, button ([label]) and slider.
	/// </summary>
	public static class GUILayout {

		public static Rect Window (int id, Rect screenRect, GUI.WindowFunction func, string text, GUIStyle style) {
			Engine.Drawn.Add (Engine.drawing.name + ": " + text);
			func (id);
			return screenRect;
		}

		public static void BeginVertical () {
		}

		public static void EndVertical () {
		}

		public static void BeginHorizontal () {
		}

		public static void EndHorizontal () {
		}

		public static void Label (string text) {
			Engine.Drawn.Add ("  " + text);
		}

		public static void Label (Texture image) {
			if (image != null)
				Engine.Drawn.Add ("  " + image);
		}

		public static void Space (float pixels) {
		}

		public static bool Button (string text) {
			Engine.Drawn.Add ("  [" + text + "]");
			return Engine.Clicked (text);
		}

		public static float HorizontalSlider (float value, float leftValue, float rightValue) {
			Engine.Drawn.Add (FormattableString.Invariant ($"  slider {value} of {leftValue} to {rightValue}"));
			return value;
		}
	}

	public enum RPCMode {
		Others
	}

	public class NetworkView : Component {

		/// <summary>
		/// Calls the [RPC] method of this name on the components of every other NetworkView's
		/// GameObject: the other peers, all in this process.
		/// </summary>
		public void RPC (string name, RPCMode mode, params object[] args) {
			foreach (NetworkView view in Engine.Objects.Select (o => o.GetComponent<NetworkView> ()).Where (v => v != null && v != this).ToArray ()) {
				foreach (Component c in view.gameObject.components) {
					MethodInfo method = c.GetType ().GetMethod (name, Engine.Members);
					if (method != null && method.IsDefined (typeof(RPC)))
						method.Invoke (c, args);
				}
			}
		}
	}

	public class RPC : Attribute {
	}

	public class SpaceAttribute : Attribute {
		public SpaceAttribute (float height) {
		}
	}

	public class MultilineAttribute : Attribute {
	}

	public static class PlayerPrefs {

		internal static readonly Dictionary<string, string> values = new Dictionary<string, string> ();

		public static void SetString (string key, string value) {
			values[key] = value;
		}

		public static string GetString (string key, string defaultValue = "") {
			return values.TryGetValue (key, out string value) ? value : defaultValue;
		}
	}

	public static class Application {

		/// <summary>
		/// The scene last asked for; scenes are not part of the sources, so none is loaded.
		/// </summary>
		public static string levelRequested;

		public static void LoadLevelAsync (string levelName) {
			levelRequested = levelName;
			Debug.Log ("Loading scene " + levelName);
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}
}
