/*
 * Button that activates a help dialog on release and swaps its sprite and text colour for hover
 * and press.
 */
using UnityEngine;

public class HelpButtonPress : MonoBehaviour 
{
	public Sprite normalSprite;
	public Sprite hoverSprite;
	public GameObject dialog;
	
	/// <summary>
	/// Unity calls OnMouseUp even when the button is released off the collider, so the dialog still
	/// opens then.
	/// </summary>
	void OnMouseUp()
	{
		GetComponentInChildren<TextMesh>().color = Color.white;
		dialog.SetActive(true);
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
