/*
 * Button that halves game speed; while the game is paused it halves the speed the pause button
 * will later restore.
 */
using UnityEngine;

public class DecelButtonClick : MonoBehaviour 
{	
	public Sprite normalSprite;
	public Sprite hoverSprite;
	
	void OnMouseUpAsButton()
	{
		// A timeScale of 0 passes this test and stays 0 after halving, and then
		// PauseButtonClick.prevSpeed is halved instead, for example from 4 to 2. A running speed
		// at or below GlobalTicker.minSpeed is left as it is.
		if(Time.timeScale > GlobalTicker.minSpeed || Time.timeScale == 0)
		{
			Time.timeScale *= 0.5f;
			if(Time.timeScale == 0 && transform.parent.GetComponentInChildren<PauseButtonClick>().prevSpeed > GlobalTicker.minSpeed)
			{
				transform.parent.GetComponentInChildren<PauseButtonClick>().prevSpeed *= 0.5f;
			}
		}
		GetComponentInChildren<TextMesh>().color = Color.white;
		Camera.main.GetComponent<DragMousePerspective>().catchMouse = true;
		Camera.main.GetComponent<ClickPlanetFocus>().catchMouse = true;
		// Marks the click as handled so ClickPlanetFocus skips its next Update.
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
	
	void OnMouseExit()
	{
		// Unlike the pause and cut buttons, this one always drops its hover sprite on exit.
		GetComponent<SpriteRenderer>().sprite = normalSprite;
	}
}
