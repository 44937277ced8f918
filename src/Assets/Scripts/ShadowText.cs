using UnityEngine;

public class ShadowText : MonoBehaviour {
	// thats not a shadow, thats a drop

	protected TextMesh parentText;

	// Use this for initialization
	void Start () {
		parentText = transform.parent.GetComponent<TextMesh>();
	}
	
	// Update is called once per frame
	void Update () {
		// Copies the parent text without red colour tags, so the drop copy keeps its own colour.
		GetComponent<TextMesh>().text = parentText.text.Replace("<color=red>",string.Empty).Replace("</color>",string.Empty);
	}
}
