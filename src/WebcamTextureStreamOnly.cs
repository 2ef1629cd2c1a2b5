/*
 * Holds one object's camera settings: device name, requested size, frame rate and connection type.
 * WebcamTextureStreamOnlyManager reads these settings and writes the device name back.
 */
using UnityEngine;

public class WebcamTextureStreamOnly : MonoBehaviour {

	public int webcamFPS;
	public string selectedWebcamName  = "None selected.";
	public int requestedWidth  = 100;
	public int requestedHeight  = 100;
	private WebCamTexture webcamTexture;
	private Texture2D w_FrameHolder;
	public bool webcam_online;
	public ConnectType _ct;


	public WebCamTexture WebcamTexture {
		get {
			return this.webcamTexture;
		}
		set {
			webcamTexture = value;
		}
	}
}
