/*
 * A clickable filter button that switches its sprite on and off, keeping at most one button among
 * its siblings switched on. While it is pressed, the main camera's drag and planet-focus scripts
 * stop catching the mouse. On release the click is marked as handled, so it is not also taken as a
 * planet click.
 */
using UnityEngine;

public class ResourceFilterClick : MonoBehaviour {

	public Sprite onSprite, offSprite;
	public bool isOn;

	void Start () {
		
	}

	void OnMouseDown () {
		Camera.main.GetComponent<DragMousePerspective> ().catchMouse = false;
		Camera.main.GetComponent<ClickPlanetFocus> ().catchMouse = false;
	}

	void OnMouseUp() {
		Camera.main.GetComponent<DragMousePerspective> ().catchMouse = true;
		Camera.main.GetComponent<ClickPlanetFocus> ().catchMouse = true;
		Camera.main.GetComponent<ClickPlanetFocus> ().mouseEventHandled = true;
	}

	void OnMouseUpAsButton() {
        Toggle();
		Camera.main.GetComponent<DragMousePerspective> ().catchMouse = true;
		Camera.main.GetComponent<ClickPlanetFocus> ().catchMouse = true;
		Camera.main.GetComponent<ClickPlanetFocus> ().mouseEventHandled = true;
	}

    public void Toggle()
    {
        // Turning any sibling off first keeps at most one filter on, and clicking the active one
        // turns it off.
        foreach (ResourceFilterClick r in transform.parent.GetComponentsInChildren<ResourceFilterClick>())
        {
            if (r != this && r.isOn)
            {
                r.Toggle();
            }
        }
        isOn = !isOn;
        GetComponent<SpriteRenderer>().sprite = isOn ? onSprite : offSprite;
    }

}
