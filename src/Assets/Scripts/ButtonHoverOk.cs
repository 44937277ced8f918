/*
 * A dialog's confirm button: pressing tints its label, releasing restores white and calls Continue
 * on the parent DialogScript, and hovering swaps sprites.
 */
using UnityEngine;

public class ButtonHoverOk : MonoBehaviour {
	
	public Sprite normalSprite;
	public Sprite hoverSprite;

	void OnMouseUp() 
	{
		GetComponentInChildren<TextMesh>().color = Color.white;
		transform.parent.GetComponent<DialogScript>().Continue();
	}
	
	void OnMouseOver() 
	{
		GetComponent<SpriteRenderer>().sprite = hoverSprite;
	}
	
	void OnMouseDown() 
	{	
		GetComponentInChildren<TextMesh>().color = GlobalTicker.activeColor;
	}
	
	void OnMouseExit() 
	{
		GetComponent<SpriteRenderer>().sprite = normalSprite;
	}
}
