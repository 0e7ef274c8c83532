/*
 * Stores the back decal's sticker sprite name and text in PlayerPrefs through two static
 * properties, and copies them into a UISprite and a UILabel once on Start and again every frame
 * when constantUpdate is set.
 */
using UnityEngine;

public class BackDecals : MonoBehaviour 
{
	public UILabel textDecals;
	public UISprite sticker;
	
	public bool constantUpdate;

	void Start () 
	{
		updateStuff();
	}
	
	void Update () {
		if(constantUpdate)updateStuff();
	}
	
	private void updateStuff()	
	{
		// Writes only when the stored value differs, so repeated frames leave the widgets
		// untouched.
		if(selectedSticker != sticker.spriteName)	
		{
			sticker.spriteName = selectedSticker;
		}
		if(textDecals.text != selectedText)	
		{
			textDecals.text = selectedText;
		}
	}
	
	public static string selectedText
	{
		get
		{
			if (PlayerPrefs.HasKey ("back-text")) 
			{
				return PlayerPrefs.GetString ("back-text");
			} 
			else 
			{
				// The default is saved on the first read, so later reads find the key.
				string value  = "ملك الترفيع";
				PlayerPrefs.SetString ("back-text", value);
				return value;
			}
		}
		set 
		{
			PlayerPrefs.SetString ("back-text", value);
		}
	}
	
	public static string selectedSticker
	{
		get
		{
			if (PlayerPrefs.HasKey ("back-sticker")) 
			{
				return PlayerPrefs.GetString ("back-sticker");
			} 
			else 
			{
				string value = "tarfee3";
				PlayerPrefs.SetString ("back-sticker",value);
				return value;
			}
		}
		set 
		{
			PlayerPrefs.SetString ("back-sticker", value);
		}
	}
	
}
