/*
 * Turns left-mouse input into planet selection and into drawing resource flows between planets,
 * with one press, drag and release cycle handled inside Update. Pressing on a controlled planet
 * while at least one GlobalTicker filter is on spawns a FlowPath as dragFlow and stops camera
 * panning. Holding the button moves the flow's loose end along the ground plane and highlights it
 * over another planet. Releasing either connects the flow, replacing a matching flow from the same
 * source, or destroys it. Clicks that start no flow select a planet instead, and UI buttons use
 * catchMouse and mouseEventHandled to keep their clicks out of this cycle.
 */
using UnityEngine;

public class ClickPlanetFocus : MonoBehaviour
{
	/// <summary>
	/// The flow being dragged out of a planet; null when no drag is in progress, and set back to
	/// null on every left-button release.
	/// </summary>
	public FlowPath dragFlow;
	/// <summary>
	/// UI buttons set this on release; the next Update clears it and returns at once, so that click
	/// is not also taken as a planet click.
	/// </summary>
	public bool mouseEventHandled;
	/// <summary>
	/// Last planet other than the source that was hovered during a drag; it is written here but
	/// never cleared.
	/// </summary>
	public Planet hoverPlanet;
	public bool catchMouse = true;

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Projects a screen point onto the y = 0 world plane, which is the plane through the three
	/// given points; the drag branch uses it to place the loose end of a flow.
	/// </summary>
	public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition)
	{
		// The Unity 3D Plane Primitive is in X-Z plane, facing up (+Y).
		// So, get a ray through the scene
		var ray = Camera.main.ScreenPointToRay(screenPosition);

		// Now, cast that ray against this specific plane.
		var plane = new Plane(new Vector3(1, 0, 0), new Vector3(0, 0, 1), new Vector3(0, 0, 0));
		float distance;
		plane.Raycast(ray, out distance);

		// Lastly, we can reverse the ray to find the mouse position on the plane
		return ray.GetPoint(distance);
	}

	void Update () {
		if(mouseEventHandled)
		{
			mouseEventHandled = false;
			return;
		}
		// Release is checked before press and hold, so a flow is finished or thrown away before a
		// new one can start in the same frame.
		if (Input.GetMouseButtonUp(0) && catchMouse)
		{
			var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(ray, out hit, 1000, 1 << LayerMask.NameToLayer("Planets")))
			{
				Planet planet = hit.collider.transform.parent.GetComponent<Planet>();
				// Dropping on the source planet, or releasing with no drag, falls through to
				// ordinary selection below.
				if(dragFlow != null && planet != null && planet.transform != dragFlow.from)
				{
					foreach(FlowPath otherFlow in dragFlow.transform.parent.GetComponentsInChildren<FlowPath>())
					{
						// Only direct children of the source planet carrying exactly the same five
						// resource flags are removed, so the new link replaces an identical one
						// rather than stacking on it.
						if(otherFlow.transform.parent == dragFlow.transform.parent && otherFlow != dragFlow && otherFlow.flowDiplomacy == dragFlow.flowDiplomacy && otherFlow.flowMilitary == dragFlow.flowMilitary && otherFlow.flowGoods == dragFlow.flowGoods && otherFlow.flowScience == dragFlow.flowScience && otherFlow.flowPopulation == dragFlow.flowPopulation)
						{
							Destroy(otherFlow.gameObject);
						}
					}
					dragFlow.to = planet.transform;
					// Zeroed because the end now follows the target planet instead of the cursor.
					dragFlow.toPos = Vector3.zero;
					dragFlow.highLight = false;
				}
				else
				{
					if(planet != null)
					{
						GetComponent<DragMousePerspective>().target = planet.transform;
						GameObject.Find("PlanetBox").GetComponent<PlanetBoxFill>().planet = planet;
						planet.selectRing.SetActive(true);
					}
				}
			}
			else
			{
				if(dragFlow == null)
				{
					GetComponent<DragMousePerspective>().target = null;
				}
			}
			// A flow that never got a target is removed rather than left hanging from its source.
			if(dragFlow != null && dragFlow.to == null)
			{
				Destroy(dragFlow.gameObject);
			}
			dragFlow = null;
			Camera.main.GetComponent<DragMousePerspective>().catchMouse = true;
		}
		if (Input.GetMouseButtonDown(0) && dragFlow == null && catchMouse)
		{
			var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(ray, out hit, 1000, 1 << LayerMask.NameToLayer("Planets")))
			{
				Planet planet = hit.collider.transform.parent.GetComponent<Planet>();
				// Only planets the player controls can start a flow.
				if(!planet.underControl)
				{
					planet = null;
				}

				if(planet != null)
				{
					if(GlobalTicker.filterDiplomacy.isOn || GlobalTicker.filterMilitary.isOn || GlobalTicker.filterScience.isOn || GlobalTicker.filterGoods.isOn || GlobalTicker.filterPopulation.isOn)
					{
						dragFlow = (Instantiate(Resources.Load("Prefabs/FlowPath")) as GameObject).GetComponent<FlowPath>();
						dragFlow.flowDiplomacy = GlobalTicker.filterDiplomacy.isOn;
						dragFlow.flowMilitary = GlobalTicker.filterMilitary.isOn;
						dragFlow.flowScience = GlobalTicker.filterScience.isOn;
						dragFlow.flowGoods = GlobalTicker.filterGoods.isOn;
						dragFlow.flowPopulation = GlobalTicker.filterPopulation.isOn;
						dragFlow.transform.parent = planet.transform;
						dragFlow.transform.localPosition = Vector3.zero;
						dragFlow.from = planet.transform;
						dragFlow.toPos = new Vector3(1,0,0);
						dragFlow.toWidth = 0;
						dragFlow.fromWidth = 5;
						// Camera panning stays off for the whole drag and is switched back on at
						// release.
						Camera.main.GetComponent<DragMousePerspective>().catchMouse = false;
					}
				}
			}
			else
			{
				GetComponent<DragMousePerspective>().target = null;
			}
		}
		if(Input.GetMouseButton(0) && dragFlow != null && catchMouse)
		{
			var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(ray, out hit, 1000, 1 << LayerMask.NameToLayer("Planets")))
			{
				Planet planet = hit.collider.transform.parent.GetComponent<Planet>();
				// Hovering the source planet itself leaves the highlight and hoverPlanet
				// unchanged.
				if(planet != dragFlow.from.GetComponent<Planet>())
				{
					dragFlow.highLight = true;
					hoverPlanet = planet;
				}
			}
			else
			{
				dragFlow.highLight = false;
			}
			dragFlow.toPos = GetWorldPositionOnPlane(Input.mousePosition);
		}
	}
}
