using UnityEngine;

public class StickerItem : MonoBehaviour {
	public UISprite spr;
	public UIDragScrollView dragger;
	public StickerSel selector;
	public int id;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// NGUI click callback; selector has to be set first, which StickerSel.addItem does.
	/// </summary>
	void OnClick() {
		selector.onItemClick (this);
	}
}
