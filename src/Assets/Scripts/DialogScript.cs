/*
 * Modal dialog that pauses the game and blocks camera and planet input while it is shown, and can
 * also focus the camera on an object. Dialogs queue through nextDialog: Show appends to the chain
 * behind topDialog, and Continue hides the current one, resumes the game and activates the next
 * one. That next dialog's OnEnable then makes it the top dialog and pauses the game again.
 */
using UnityEngine;

public class DialogScript : MonoBehaviour
{	
	public GameObject focus;
	public float focusZoom = 10;
	
	public GameObject nextDialog;
	/// <summary>
	/// The dialog currently shown; set in OnEnable and Show, and cleared in Continue.
	/// </summary>
	public static DialogScript topDialog;

	/// <summary>
	/// When not empty, Continue writes this back into the Description text, undoing earlier SetText
	/// calls.
	/// </summary>
	public string resetDescription = string.Empty;
	
	public virtual void OnEnable()
	{	
		topDialog = this;
		Camera.main.GetComponent<DragMousePerspective>().catchMouse = false;
		Camera.main.GetComponent<ClickPlanetFocus>().catchMouse = false;
		// Toggles only while the game is running, because Toggle on a paused game would resume it.
		if(Time.timeScale != 0)
		{
			GameObject.Find("PauseButton").GetComponent<PauseButtonClick>().Toggle();
		}
		
		if(focus != null)
		{
			Camera.main.GetComponent<DragMousePerspective>().target = focus.transform;
			Camera.main.GetComponent<DragMousePerspective>().manualZoomChange = focusZoom;
			
			if(focus.GetComponent<Planet>() != null)
			{
				GameObject.Find("PlanetBox").GetComponent<PlanetBoxFill>().planet = focus.GetComponent<Planet>();
			}
		}
		Camera.main.GetComponent<ClickPlanetFocus>().catchMouse = false;
	}

	public string GetText()
	{
		return transform.FindChild("Description").GetComponent<TextMesh>().text;
	}

	public void SetText(string text)
	{
		transform.FindChild("Description").GetComponent<TextMesh>().text = text;
	}

	public void Show()
	{
		if(topDialog != null)
		{
			DialogScript last = topDialog;
			// Walks to the end of the chain so that dialogs queued by later Show calls appear in
			// order.
			while(last.nextDialog != null)
			{
				last = last.nextDialog.GetComponent<DialogScript>();
			}
			last.nextDialog = this.gameObject;
		}
		else
		{
			topDialog = this;
			gameObject.SetActive(true);
		}
	}
	
	public virtual void Continue()
	{
		gameObject.SetActive(false);
		topDialog = null;

		// Resumes the game, and OnMouseExit clears the hover sprite that Toggle leaves on the
		// pause button.
		if(Time.timeScale == 0)
		{
			GameObject.Find("PauseButton").GetComponent<PauseButtonClick>().Toggle();
			GameObject.Find("PauseButton").GetComponent<PauseButtonClick>().OnMouseExit();
		}

		if(resetDescription != string.Empty)
		{
			transform.FindChild("Description").GetComponent<TextMesh>().text = resetDescription;
		}
		Camera.main.GetComponent<DragMousePerspective>().catchMouse = true;
		Camera.main.GetComponent<ClickPlanetFocus>().catchMouse = true;
		
		if(nextDialog != null)
		{
			nextDialog.SetActive(true);
		}
	}
	
	/// <summary>
	/// Clones a template dialog found by name under GuiCamera's Root/Center, then places the copy
	/// centred in that same container.
	/// </summary>
	public static DialogScript CreateDialog(string dialog)
	{
		GameObject dialogObj = GameObject.Find("GuiCamera").transform.FindChild("Root/Center/" + dialog).gameObject;
		DialogScript toReturn = ((GameObject)Instantiate(dialogObj)).GetComponent<DialogScript>();
		toReturn.transform.parent = GameObject.Find("GuiCamera").transform.FindChild("Root/Center");
		toReturn.transform.localPosition = Vector3.zero;
		return toReturn;
	}
}
