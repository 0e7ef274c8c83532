using UnityEngine;

public class EditDecalsPanel : MonoBehaviour {

	
	public UIInput textEdit;
	
	
	// Use this for initialization
	void Start () {
	
		// Reading selectedText saves the default text if none exists yet.
		textEdit.label.text = BackDecals.selectedText;
	}
	
	// Update is called once per frame
	void Update () {
		
		
		
	}
	
	public void onUpdateText()
	{
		BackDecals.selectedText = textEdit.label.text;
	}
	
	public void onUpdateIcon()
	{
		
	}
}
