using UnityEngine;

public class CurrentStickerDepth : MonoBehaviour {

	// InstantiateSticker places each new sticker at this depth, then moves it 0.005 closer.
	public float CurrentStickerZDepth;
}
