/*
 * Puts StickerTexture on this object's Renderer when SetStickerTexture is called.
 */
using UnityEngine;

public class Sticker : MonoBehaviour {

	public Texture2D StickerTexture;

	public void SetStickerTexture(){
		GetComponent<Renderer> ().material.mainTexture = StickerTexture;
	}
}
