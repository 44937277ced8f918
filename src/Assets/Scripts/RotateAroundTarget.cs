/*
 * Orbits this object around its target, the sun by default, and redraws the orbit as an 80-point
 * circle around the parent's position every frame. A radius of 0 is replaced by the current
 * distance to the target, and objects orbiting anything else have their trail hidden.
 */
using UnityEngine;

public class RotateAroundTarget : MonoBehaviour {

	public Transform target;
	public float speed = 1f;
	public float radius = 10f;
	protected LineRenderer lineRenderer;
	public float widthLine = 0.4f;
	
	void Start () {
		lineRenderer = GetComponent<LineRenderer>();
		if (target == null) {
			target = GameObject.Find("-Sun-").transform;
		}
	}

	void Update () {
		if (target == null) {
			return;
		}
		if (radius == 0f) {
			radius = (transform.position - target.position).magnitude;
		}
		if (target.name != "-Sun-") {
			GetComponentInChildren<TrailRenderer>().enabled = false;
		}
		// RotateAround takes degrees, so speed is degrees per second of scaled time.
		transform.RotateAround(target.position, Vector3.up, speed * Time.deltaTime);
		// set circle
		int corners = 80;
		float angle = Mathf.PI*2/(corners-1);
		lineRenderer.SetWidth(widthLine, widthLine);
		lineRenderer.SetVertexCount(corners);
		float vertAngle = 0f;
		for(int i = 0; i < corners; ++i)
		{
			vertAngle += angle;
			var x = radius * Mathf.Cos(vertAngle);
			var y = radius * Mathf.Sin(vertAngle);
			Vector3 pos = new Vector3(x,0,y);
			// Points are offset from the parent, which for moons is the planet they circle.
			lineRenderer.SetPosition(i, transform.parent.position + pos);
		}
	}
}
