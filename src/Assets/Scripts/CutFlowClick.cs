/*
 * Toolbar button that toggles GlobalTicker.cutFlow, the mode in which clicking a flow deletes it.
 * It blocks camera and planet input while pressed, and it keeps its hover sprite for as long as
 * the mode is on.
 */
using UnityEngine;

public class CutFlowClick : MonoBehaviour
{	
	public Sprite normalSprite;
	public Sprite hoverSprite;
	
	public void OnMouseUpAsButton()
	{
		// Unity calls this only when the release happens over this button; OnMouseUp also runs on
		// a release elsewhere, so input is restored in either case.
		GlobalTicker.cutFlow = !GlobalTicker.cutFlow;
		GetComponent<SpriteRenderer>().sprite = hoverSprite;
		GetComponentInChildren<TextMesh>().color = GlobalTicker.cutFlow? Color.white : Color.gray;
		Camera.main.GetComponent<DragMousePerspective>().catchMouse = true;
		Camera.main.GetComponent<ClickPlanetFocus>().catchMouse = true;
		Camera.main.GetComponent<ClickPlanetFocus>().mouseEventHandled = true;
	}	

	void OnMouseUp()
	{
		
		Camera.main.GetComponent<DragMousePerspective>().catchMouse = true;
		Camera.main.GetComponent<ClickPlanetFocus>().catchMouse = true;
		Camera.main.GetComponent<ClickPlanetFocus>().mouseEventHandled = true;
	}
	
	void OnMouseOver()
	{
		GetComponent<SpriteRenderer>().sprite = hoverSprite;
	}
	
	void OnMouseDown()
	{
		GetComponentInChildren<TextMesh>().color = GlobalTicker.activeColor;
		Camera.main.GetComponent<DragMousePerspective>().catchMouse = false;
		Camera.main.GetComponent<ClickPlanetFocus>().catchMouse = false;
	}
	
	public void OnMouseExit()
	{
		// Staying highlighted marks cut mode as active.
		if(!GlobalTicker.cutFlow)
		{
			GetComponent<SpriteRenderer>().sprite = normalSprite;
		}
	}
}
