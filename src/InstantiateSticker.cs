/*
 * Disables the Sticker component on every object tagged "Sticker", then instantiates the sticker
 * prefab at the z depth held by the Player's CurrentStickerDepth and gives it this object's
 * texture.
 */
using UnityEngine;

public class InstantiateSticker : MonoBehaviour {

	public Texture2D ThisStickerTexture;
	public GameObject Sticker;

	private Sticker StickerScript;

	// Use this for initialization
	void Start () {
	
	}

	public void SpawnSticker(){
		//spawn a sticker
		GameObject[] allObjects = GameObject.FindGameObjectsWithTag("Sticker");
		CurrentStickerDepth c = GameObject.FindGameObjectWithTag("Player").GetComponent<CurrentStickerDepth>();

		foreach (var obj in allObjects) {
			Sticker stick = obj.GetComponent<Sticker>();

			if (stick != null) { 
				stick.enabled = false;

			}
		}

		GameObject tempSticker = Instantiate(Sticker, new Vector3(0,0, c.CurrentStickerZDepth), Quaternion.identity) as GameObject;


		StickerScript = tempSticker.GetComponent<Sticker>();
		StickerScript.StickerTexture = ThisStickerTexture;
		// Each spawn lowers the shared depth by 0.005, so successive stickers sit at 0, -0.005,
		// -0.01 and so on.
		c.CurrentStickerZDepth -= 0.005f;
		StickerScript.SetStickerTexture();
	}



	// Update is called once per frame
	void Update () {
	
	}

}
