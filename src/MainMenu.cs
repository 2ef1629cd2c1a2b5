/*
 * Each button handler stores the chosen mode under the PlayerPrefs key "Type" and then starts
 * loading that mode's scene asynchronously. The choice stays readable after the scene loads.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void LoadCameraScene(){
		PlayerPrefs.SetString ("Type", "Camera");
		Application.LoadLevelAsync ("WrapTheBodyCamera");
	}
	public void LoadLibaryScene(){
		PlayerPrefs.SetString ("Type", "Libary");
		Application.LoadLevelAsync ("WrapTheBodyLibary");
	}
	public void LoadPresetScene(){
		PlayerPrefs.SetString ("Type", "Preset");
		Application.LoadLevelAsync ("WrapTheBodyPreset");
	}
}
