using UnityEngine;

public class ClickPlanetFocus : MonoBehaviour
{
	public FlowPath dragFlow;
	public bool mouseEventHandled;
	public Planet hoverPlanet;
	public bool catchMouse = true;

	// Use this for initialization
	void Start () {
	
	}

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
		if (Input.GetMouseButtonUp(0) && catchMouse)
		{
			var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(ray, out hit, 1000, 1 << LayerMask.NameToLayer("Planets")))
			{
				Planet tmp = hit.collider.transform.parent.GetComponent<Planet>();
				if(dragFlow != null && tmp != null && tmp.transform != dragFlow.from)
				{
					foreach(FlowPath otherF in dragFlow.transform.parent.GetComponentsInChildren<FlowPath>())
					{
						if(otherF.transform.parent == dragFlow.transform.parent && otherF != dragFlow && otherF.flowDiplomacy == dragFlow.flowDiplomacy && otherF.flowMilitary == dragFlow.flowMilitary && otherF.flowGoods == dragFlow.flowGoods && otherF.flowScience == dragFlow.flowScience && otherF.flowPopulation == dragFlow.flowPopulation)
						{
							Destroy(otherF.gameObject);
						}
					}
					dragFlow.to = tmp.transform;
					dragFlow.toPos = Vector3.zero;
					dragFlow.highLight = false;
				}
				else
				{
					if(tmp != null)
					{
						GetComponent<DragMousePerspective>().target = tmp.transform;
						GameObject.Find("PlanetBox").GetComponent<PlanetBoxFill>().planet = tmp;
						tmp.selectRing.SetActive(true);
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
				Planet tmp = hit.collider.transform.parent.GetComponent<Planet>();
				if(!tmp.underControl)
				{
					tmp = null;
				}

				if(tmp != null)
				{
					if(GlobalTicker.filterDiplomacy.isOn || GlobalTicker.filterMilitary.isOn || GlobalTicker.filterScience.isOn || GlobalTicker.filterGoods.isOn || GlobalTicker.filterPopulation.isOn)
					{
						dragFlow = ((GameObject)Instantiate(Resources.Load("Prefabs/FlowPath") as GameObject)).GetComponent<FlowPath>();
						dragFlow.flowDiplomacy = GlobalTicker.filterDiplomacy.isOn;
						dragFlow.flowMilitary = GlobalTicker.filterMilitary.isOn;
						dragFlow.flowScience = GlobalTicker.filterScience.isOn;
						dragFlow.flowGoods = GlobalTicker.filterGoods.isOn;
						dragFlow.flowPopulation = GlobalTicker.filterPopulation.isOn;
						dragFlow.transform.parent = tmp.transform;
						dragFlow.transform.localPosition = Vector3.zero;
						dragFlow.from = tmp.transform;
						dragFlow.toPos = new Vector3(1,0,0);
						dragFlow.toWidth = 0;
						dragFlow.fromWidth = 5;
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
				Planet tmp = hit.collider.transform.parent.GetComponent<Planet>();
				if(tmp != dragFlow.from.GetComponent<Planet>())
				{
					dragFlow.highLight = true;
					hoverPlanet = tmp;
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
