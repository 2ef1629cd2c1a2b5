/*
 * Opens one WebCamTexture for each distinct camera that the scene's WebcamTextureStreamOnly
 * objects need, and copies its frames onto the renderers of the objects that name that camera.
 * Start gathers those objects and turns each one's connection type into a device name. It skips
 * names that are already open and drops front- or back-facing objects that have no matching
 * device. It then gives each texture its own frame holder and starts playback. Update pairs
 * objects with textures by device name on every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class WebcamTextureStreamOnlyManager : MonoBehaviour {

	List<WebCamTexture> _devices;
	List<GameObject> _gameObjects;
	private Dictionary<WebCamTexture, Texture2D> w_FrameHolders;
	// Use this for initialization
	void Start () {
		_devices = new List<WebCamTexture> ();
		_gameObjects = new List<GameObject> ();

		w_FrameHolders = new Dictionary<WebCamTexture, Texture2D> ();


		GameObject[] objs = (GameObject[]) FindObjectsOfType (typeof(GameObject));
		foreach(GameObject obj in objs){
			if (obj.GetComponent<WebcamTextureStreamOnly>()) {
				_gameObjects.Add (obj);
			}
		}

		List<GameObject> todelete = new List<GameObject>();
		foreach (GameObject co in _gameObjects) {
			WebcamTextureStreamOnly _wtso = co.GetComponent<WebcamTextureStreamOnly> ();
			switch(_wtso._ct){
			case ConnectType.PC:
				// Two objects that name the same PC camera share one texture, and a name that
				// isn't among the connected devices opens nothing.
				if(IsWebcamSame(_wtso.selectedWebcamName)){
					break;
				}
				if(!IsConnectable(_wtso.selectedWebcamName)){
					
					break;
				}
				_devices.Add(new WebCamTexture(_wtso.selectedWebcamName, _wtso.requestedWidth, _wtso.requestedHeight, _wtso.webcamFPS));
				break;
			case ConnectType.FrontFacing: 
				bool front = false;
				for (int i=0; i<WebCamTexture.devices.Length; i++) {
					if (WebCamTexture.devices [i].isFrontFacing) {
						front = true;
						// The first matching device wins, and its name is written back to the
						// object. Update uses that name to pair the object with this texture.
						_wtso.selectedWebcamName = WebCamTexture.devices[i].name;
						if(IsWebcamSame(WebCamTexture.devices[i].name)){
							break;
						}
						_devices.Add(new WebCamTexture(_wtso.selectedWebcamName, _wtso.requestedWidth, _wtso.requestedHeight, _wtso.webcamFPS));
						break;
					}
				}
				if(!front){
					todelete.Add(co);
				}
				break;
			case ConnectType.BackFacing: 
				bool back = false;
				for (int i=0; i<WebCamTexture.devices.Length; i++) {
					if (!WebCamTexture.devices [i].isFrontFacing) {
						back = true;
						_wtso.selectedWebcamName = WebCamTexture.devices[i].name;
						if(IsWebcamSame(WebCamTexture.devices[i].name)){
							break;
						}
						_devices.Add(new WebCamTexture(_wtso.selectedWebcamName, _wtso.requestedWidth, _wtso.requestedHeight, _wtso.webcamFPS));
						break;
					}
				}
				if(!back){
					todelete.Add(co);
				}
				break;
			}
		}
		// The objects are removed after the loop because the list can't change while foreach walks
		// it.
		foreach (var a in todelete) {
			_gameObjects.Remove(a);
		}
		foreach (WebCamTexture wct in _devices) {
			// Holders start at 32×32, and Update resizes them to the camera size before each copy.
			w_FrameHolders[wct] = new Texture2D(32, 32);
			wct.Play();
		}
	
	}
	
	// Update is called once per frame
	void Update () {
	
		foreach (WebCamTexture wct in _devices) {
			Texture2D w_FrameHolder = w_FrameHolders[wct];
			foreach(GameObject co in _gameObjects){
				if(co.GetComponent<WebcamTextureStreamOnly>().selectedWebcamName == wct.deviceName){

					// Each device has a holder of its own, shared by the objects that use it.
					w_FrameHolder.Resize(wct.width, wct.height);
					w_FrameHolder.Apply();

					w_FrameHolder.SetPixels(wct.GetPixels());
					w_FrameHolder.Apply();
					
					co.GetComponent<Renderer> ().material.mainTexture = w_FrameHolder;
				}


			}
		}
	
	}


	/// <summary>
	/// Searches the opened textures and returns true when one already uses this device name.
	/// </summary>
	bool IsWebcamSame(string selectedWebcamName){
		bool found = false;
		foreach (WebCamTexture wct in _devices) {
			if (wct.deviceName == selectedWebcamName) {
				found = true;
				break;
			}
		}
		return found;
	
	}
	bool IsConnectable(string selectedWebcamName){
		foreach(WebCamDevice device in WebCamTexture.devices){
			if(selectedWebcamName == device.name){
				return true;
			}
		}
		return false;
	}
}
