/*
 * Builds a horizontal row of sticker buttons from an atlas inside a scroll view, with a no-sticker
 * entry first, and tracks which one is selected. Start fills the list, then picks the index whose
 * sprite matches BackDecals.selectedSticker and moves the highlighter onto it. Item clicks come
 * back through onItemClick, which updates the shared choice and the highlighter.
 */
using UnityEngine;
using System.Collections.Generic;

public class StickerSel : MonoBehaviour {
	public UIAtlas stickerAtlas;
	public UIScrollView scrollView;
	public GameObject stickerItemPrefab;
	public UISprite highlighter;
	List<UISpriteData> _sprites;
	int _count;
	List<StickerItem> _stickerItems;
	int _itemCount;
	/// <summary>
	/// Index into _stickerItems, equal to the clicked item's id.
	/// </summary>
	int _selected;

	// Use this for initialization
	void Start () {
		_sprites = stickerAtlas.spriteList;
		_count = _sprites.Count;
		_stickerItems = new List<StickerItem>();
		addItem ("no-sticker");
		populateItems ();
		// Must run after all items exist, since savedStickerId searches them.
		_selected = savedStickerId;
		updateHighlighter ();
	}

	int savedStickerId {
		get{
			string savedStickerName = BackDecals.selectedSticker;
			for (int i = 0; i < _itemCount; i ++){
				StickerItem item = _stickerItems[i];
				if (item.spr.spriteName == savedStickerName)
					return i;
			}
			// No match, including an empty saved name, falls back to index 0, the no-sticker entry
			// added first.
			return 0;
		}
	}
	
	void populateItems() {
		int count = 0;
		foreach(UISpriteData sprite in _sprites) {
			// Skipped because Start already placed it at index 0.
			if (sprite.name == "no-sticker")
				continue;
			addItem(sprite.name);	
		}

		scrollView.ResetPosition ();
		scrollView.UpdatePosition ();
		scrollView.UpdateScrollbars (true);
	}

	void scrollToSelected(){
		if (_itemCount > 0){
			scrollView.ResetPosition ();
			Vector3 targetPos = Vector3.zero;
			targetPos.x = _stickerItems[_selected].transform.localPosition.x;
			scrollView.MoveAbsolute (targetPos);
			scrollView.UpdatePosition ();
			scrollView.UpdateScrollbars (true);
		}
	}

	void updateHighlighter(){
		// With no items there is nothing to mark, so the highlighter is hidden.
		if (_itemCount == 0){
			highlighter.gameObject.SetActive (false);
			return;
		} else {
			highlighter.gameObject.SetActive (true);
		}
		highlighter.transform.position = _stickerItems [_selected].transform.position;
	}

	void addItem(string stickerName) {
		GameObject newItemGO = Instantiate (stickerItemPrefab) as GameObject;
		StickerItem item = newItemGO.transform.GetComponent<StickerItem> ();
		// The id is the list position, so onItemClick can use it directly as _selected.
		item.id = _itemCount;
		item.selector = this;
		item.dragger.scrollView = scrollView;
		item.transform.parent = scrollView.transform;
		item.spr.width = 80;
		item.spr.height = 80;
		item.transform.localScale = new Vector3(1, 1, 1);
		Vector3 newPos = Vector3.zero;
		// Items are 80 wide and 90 apart, leaving a gap of 10; the item at index 2 sits at x 180.
		newPos.x = _itemCount * 90;
		newPos.y = 90;
		item.transform.localPosition = newPos;
		item.spr.spriteName = stickerName;
		newItemGO.name = stickerName;
		_stickerItems.Add (item);
		_itemCount ++;
	}

	public void onItemClick(StickerItem item){
		_selected = item.id;
		if (item.name != "no-sticker")
			BackDecals.selectedSticker = item.spr.name;
		else
			BackDecals.selectedSticker = string.Empty;
		updateHighlighter ();
	}

	// Update is called once per frame
	void Update () {
	
	}
}
