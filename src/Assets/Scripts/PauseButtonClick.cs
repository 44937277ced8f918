/*
 * Pause control, toggled by click or space bar and also called by dialogs. It saves the running
 * Time.timeScale in prevSpeed and shows the speed in a sibling label.
 */
using UnityEngine;

public class PauseButtonClick : MonoBehaviour 
{	
	public Sprite normalSprite;
	public Sprite hoverSprite;

	/// <summary>
	/// The speed to restore on resume; 0 while the game is running, and DecelButtonClick halves it
	/// while the game is paused.
	/// </summary>
	public float prevSpeed;

	/// <summary>
	/// Pausing at speed 2 stores prevSpeed 2 and sets timeScale to 0; resuming restores 2 and
	/// zeroes prevSpeed. The hover sprite is set in both cases, and OnMouseExit later clears it
	/// only while running.
	/// </summary>
	public void Toggle()
	{
		if(Time.timeScale != 0)
		{
			prevSpeed = Time.timeScale;
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = prevSpeed;
			prevSpeed = 0;
		}
		GetComponent<SpriteRenderer>().sprite = hoverSprite;
		GetComponentInChildren<TextMesh>().color = Color.white;
	}

	public void OnMouseUpAsButton()
	{
		Toggle();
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
		// Keeping the hover sprite while paused marks the paused state.
		if(Time.timeScale != 0)
		{
			GetComponent<SpriteRenderer>().sprite = normalSprite;
		}
	}

	public void Update()
	{
		if(Input.GetKeyDown(KeyCode.Space))
		{
			// The space bar takes the same path as a click, then drops the hover sprite if the
			// game is now running.
			OnMouseUpAsButton();
			OnMouseExit();
		}

		// While paused, the label shows the speed that will be restored, for example "2x".
		transform.parent.FindChild("Text").GetComponentInChildren<TextMesh>().text = (Time.timeScale != 0? Time.timeScale.ToString() : prevSpeed.ToString()) + "x";
	}
}
