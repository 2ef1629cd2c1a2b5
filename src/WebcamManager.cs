using UnityEngine;

[System.Serializable]
public class WebcamManager : MonoBehaviour {

	public int webcamFPS;
	public string selectedWebcamName = "None selected.";
	public int requestedWidth = 100;
	public int requestedHeight = 100;

	public GameObject targetObject;

	private WebCamTexture webcamTexture;
	private Texture2D stream_FramHolder;
	private Texture2D w_FrameHolder;
	private Texture2D stream_receiver;

	//used in gui
	public bool CONNECT_WEBCAM_ON_START;
	public float streamUpdateNum = 1.5f;
	public bool GUI_ON = true;

	//used in code
	private bool webcam_online;
	private bool webcam_stream_on;
	private bool incoming_stream;
	private Rect webcam_rect;
	private Rect incomingWebcam_rect;
	private Texture2D stream;

	/// <summary>
	/// Next time a snapshot may be sent; Update moves it forward by 1 / streamUpdateNum seconds.
	/// </summary>
	private double nextStreamTime = 1.5;

	public ConnectType _ct;

	// Use this for initialization
	void Start () {
		StartCam ();


	}

	public void StartCam(){

		webcam_rect = new Rect (20,20,300,340);
		incomingWebcam_rect = new Rect (Screen.width / 2 - 150, Screen.height / 2 - 150, 300, 300);
		// Placeholder sizes; the frame holders are resized to the camera size on each copy, and
		// LoadImage resizes stream to fit each snapshot.
		stream = new Texture2D (32, 32);
		w_FrameHolder = new Texture2D(32, 32);
		stream_FramHolder = new Texture2D (32, 32);

		// With no devices, or with the flag off, nothing starts and the user picks a camera from
		// the window list.
		if (CONNECT_WEBCAM_ON_START && WebCamTexture.devices.Length > 0) {
			switch (_ct) {
			case(ConnectType.PC):
				webcam_online = true;
				webcamTexture = new WebCamTexture (selectedWebcamName, requestedWidth, requestedHeight, webcamFPS);
				webcamTexture.Play ();
				// The sizes read right after Play are a placeholder until the first frame arrives;
				// Update resizes the holders again before each copy.
				w_FrameHolder.Resize (webcamTexture.width, webcamTexture.height);
				w_FrameHolder.Apply ();

				stream_FramHolder.Resize (webcamTexture.width, webcamTexture.height);
				stream_FramHolder.Apply ();
				break;
			case(ConnectType.FrontFacing):
				for (int i = 0; i < WebCamTexture.devices.Length; i++) {
					if (WebCamTexture.devices [i].isFrontFacing) {
						webcam_online = true;
						webcamTexture = new WebCamTexture (WebCamTexture.devices [i].name, requestedWidth, requestedHeight, webcamFPS);
						webcamTexture.Play ();
						w_FrameHolder.Resize (webcamTexture.width, webcamTexture.height);
						w_FrameHolder.Apply ();

						stream_FramHolder.Resize (webcamTexture.width, webcamTexture.height);
						stream_FramHolder.Apply ();
						// Only the first matching front-facing device is opened.
						break;
					}
				}
				break;
			case(ConnectType.BackFacing):
				for (int i = 0; i < WebCamTexture.devices.Length; i++) {
					// Any device that is not front-facing counts as back-facing, so the first one
					// in the list is used.
					if (!WebCamTexture.devices [i].isFrontFacing) {
						webcam_online = true;
						webcamTexture = new WebCamTexture (WebCamTexture.devices [i].name, requestedWidth, requestedHeight, webcamFPS);
						webcamTexture.Play ();
						w_FrameHolder.Resize (webcamTexture.width, webcamTexture.height);
						w_FrameHolder.Apply ();

						stream_FramHolder.Resize (webcamTexture.width, webcamTexture.height);
						stream_FramHolder.Apply ();
						break;
					}
				}
				break;
			}
		}
	
	}
	
	// Update is called once per frame
	void Update () {

		// The non-short-circuit & evaluates both sides; targetObject is still checked before
		// GetComponent is called on it.
		if (webcam_online & targetObject != null) {
			
			// Copying into a Texture2D needs the holder to match the camera size, which changes
			// once the first frame arrives.
			w_FrameHolder.Resize (webcamTexture.width, webcamTexture.height);
			w_FrameHolder.SetPixels (webcamTexture.GetPixels ());
			w_FrameHolder.Apply ();

			targetObject.GetComponent<Renderer> ().material.mainTexture = w_FrameHolder;
		}

		if (Time.time > nextStreamTime) {
			// With streamUpdateNum = 1.5, snapshots go out every 0.67 s. The slider range 0.5 to 2
			// gives intervals of 2 s down to 0.5 s.
			nextStreamTime = Time.time + 1.0 / streamUpdateNum;
			if (webcam_stream_on) {
				stream_FramHolder.Resize (webcamTexture.width, webcamTexture.height);
				stream_FramHolder.SetPixels (webcamTexture.GetPixels ());
				stream_FramHolder.Apply ();

				byte[] bytes = stream_FramHolder.EncodeToPNG ();
				// Each send is a whole PNG of the frame, so bigger requested sizes make every RPC
				// larger.
				GetComponent<NetworkView> ().RPC ("getStream", RPCMode.Others, bytes);
				Debug.Log ("sending stream");

			}
		}
	}

	void OnGUI(){

		if (GUI_ON) {
			// The window IDs 0 and 1 must differ so both windows can be open together.
			webcam_rect = GUILayout.Window (0, webcam_rect, DoMyWindow_webcam, "My Webcam", GUI.skin.GetStyle ("window"));
		}

		if (incoming_stream) {
			incomingWebcam_rect = GUILayout.Window (1, incomingWebcam_rect, DoMyWindow_stream, "Incoming Stream", GUI.skin.GetStyle ("window"));
		}
	}

	void DoMyWindow_stream(int windowID)
	{	
		GUILayout.BeginVertical ();
		GUILayout.Label ("Streaming Webcam");
		GUILayout.Space(8);
			GUILayout.Label (stream_receiver);
		if (GUILayout.Button ("Stop Stream")) {
			incoming_stream = false;
			// Tells the sending peer to turn its webcam_stream_on off, which stops its snapshots.
			GetComponent<NetworkView> ().RPC ("stop_sender", RPCMode.Others, false);
		}
		GUILayout.EndVertical ();

		GUI.DragWindow(); // Second parameter may contain a Rect to define draggable area.

	}
	
	void DoMyWindow_webcam(int windowID)
	{	
		GUILayout.BeginVertical ();
		GUILayout.Label ("Your webcam:");
		GUILayout.Space(8);
		if (webcam_online) {
			GUILayout.Label (webcamTexture);
			if (webcamTexture.isPlaying) {
				GUILayout.BeginHorizontal ();
				if (GUILayout.Button ("Pause")) {
					webcamTexture.Pause ();
				}
				if (GUILayout.Button ("Disconnect")) {
					webcamTexture.Stop ();
					webcam_online = false;
					StopStream ();
				}
				GUILayout.EndHorizontal ();

				if (webcam_stream_on) {
					if (GUILayout.Button ("Stop Stream")) {
						StopStream ();
					}
				} else {
					if (GUILayout.Button ("Stream Webcam")) {
						webcam_stream_on = true;
						GetComponent<NetworkView> ().RPC ("switchStream", RPCMode.Others, webcam_stream_on);
					}
				}
				GUILayout.BeginHorizontal ();
				// Shows seconds between snapshots (1 / streamUpdateNum), even though it is
				// labelled "ps".
				GUILayout.Label ("Stream Frequency: " + (1.0 / streamUpdateNum).ToString("#.00") + " ps");
				streamUpdateNum = GUILayout.HorizontalSlider (streamUpdateNum, 0.5f, 2f);
				GUILayout.EndHorizontal ();
			} else {
				// When the devices disappear while paused, this drops back to the device list.
				if(WebCamTexture.devices.Length <= 0){ 
					webcamTexture.Stop ();
					webcam_online = false;
					StopStream ();
				}
				if (GUILayout.Button ("Play")) {
					webcamTexture.Play ();
				}
			}

		}
 		else {
			if(WebCamTexture.devices.Length <= 0){ 
				GUILayout.Label ("No webcam detected. \nPlease connect a webcam.");
				GUILayout.Space(8);
			}

			GUILayout.Label ("Webcams connected: " + WebCamTexture.devices.Length);
				WebCamDevice[] devices = WebCamTexture.devices;
				foreach (var d in devices) {
					if (GUILayout.Button (d.name)) {
						webcam_online = true;
						// A new WebCamTexture is made on each click; the one made before was
						// stopped when it went offline.
						webcamTexture = new WebCamTexture (d.name, requestedWidth, requestedHeight, webcamFPS);
						webcamTexture.Play ();
						w_FrameHolder.Resize (webcamTexture.width, webcamTexture.height);
						w_FrameHolder.Apply ();
						stream_FramHolder.Resize (webcamTexture.width, webcamTexture.height);
						stream_FramHolder.Apply ();
					}
				}
		} 
		GUILayout.EndVertical ();
		
		GUI.DragWindow(); // Second parameter may contain a Rect to define draggable area.

	}

	/// <summary>
	/// Needs a camera to have been started, because webcamTexture stays null until then.
	/// </summary>
	public void DisconnectCam(){
		webcamTexture.Stop();
		webcam_online = false;
		StopStream ();
	}

	/// <summary>
	/// Turns a running stream off and tells the other peers; the Stop Stream button and each way
	/// the camera goes offline call it.
	/// </summary>
	void StopStream(){
		if (webcam_stream_on) {
			webcam_stream_on = false;
			// Remote peers show or hide their Incoming Stream window according to this flag.
			GetComponent<NetworkView> ().RPC ("switchStream", RPCMode.Others, webcam_stream_on);
		}
	}

	/// <summary>
	/// A pause freezes the last frame on the target, which serves as the snapshot.
	/// </summary>
	public void Capture(){
		webcamTexture.Pause ();
	}

	[RPC] 
	void switchStream(bool a)
	{
		incoming_stream = a;
	}

	[RPC] 
	void stop_sender(bool a)
	{
		webcam_stream_on = a;
	}

	[RPC]
	void getStream(byte[] bytes){
				
		// LoadImage resizes stream to the PNG size, so senders may use any resolution.
		stream.LoadImage (bytes);
		stream_receiver = stream;
	}

}
