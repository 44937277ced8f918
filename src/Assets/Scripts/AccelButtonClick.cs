/*
 * A speed-up button: each completed click doubles Time.timeScale while it is below
 * GlobalTicker.maxSpeed, swaps sprites on hover and tints its label while pressed. Pressing clears
 * the camera scripts' catchMouse flags so the click does not also pan, zoom or focus; releasing
 * restores them and marks the event handled.
 */
using UnityEngine;

public class AccelButtonClick : MonoBehaviour {

	public Sprite normalSprite;
	public Sprite hoverSprite;
	
	void OnMouseUpAsButton() 
	{
		if (Time.timeScale < GlobalTicker.maxSpeed) {
			Time.timeScale *= 2;
			// Doubling leaves 0 at 0, so while paused the pause button's saved speed is doubled
			// instead, e.g. 8 becomes 16.
			if (Time.timeScale == 0 && transform.parent.GetComponentInChildren<PauseButtonClick>().prevSpeed < GlobalTicker.maxSpeed) {
				transform.parent.GetComponentInChildren<PauseButtonClick>().prevSpeed *= 2;
			}
		}
		GetComponentInChildren<TextMesh>().color = Color.white;

		Camera.main.GetComponent<DragMousePerspective>().catchMouse = true;
		Camera.main.GetComponent<ClickPlanetFocus>().catchMouse = true;
		Camera.main.GetComponent<ClickPlanetFocus>().mouseEventHandled = true;
	}
	void OnMouseUp() // postponed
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
		// Cleared on press so the same click does not start a camera drag or a planet focus.
		Camera.main.GetComponent<DragMousePerspective>().catchMouse = false;
		Camera.main.GetComponent<ClickPlanetFocus>().catchMouse = false;
	}
	
	void OnMouseExit() 
	{
		GetComponent<SpriteRenderer>().sprite = normalSprite;
	}
}
