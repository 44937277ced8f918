/*
 * Draws a planet's selection circle with a LineRenderer and recolours it every frame from the
 * parent Planet's flags: magenta for infected control, green for player control, magenta for
 * infected presence, black otherwise. RenderOnce rebuilds the shape and runs at Start, when
 * Planet.Calculate calls it, or every frame while renderAgain is set.
 */
using UnityEngine;

public class RenderSelectRing : MonoBehaviour {

	protected LineRenderer lineRenderer;
	public float widthLine = 0.2f;
	public float radius = 1f;
	public bool renderAgain = false;
	
	// Use this for initialization
	void Start () {
		RenderOnce();
	}
	
	// Update is called once per frame
	public void Update () {
		if (!transform.parent.GetComponent<Planet>()) {
			lineRenderer.SetColors(Color.black,Color.black);
		} else if (transform.parent.GetComponent<Planet>().virrControl) {
			lineRenderer.SetColors(Color.magenta,Color.magenta);
		} else if (transform.parent.GetComponent<Planet>().underControl) {
			lineRenderer.SetColors(Color.green,Color.green);
		} else if (transform.parent.GetComponent<Planet>().virrPresent) {
			lineRenderer.SetColors(Color.magenta,Color.magenta);
		} else {
			lineRenderer.SetColors(Color.black,Color.black);
		}
		if (renderAgain) {
			RenderOnce();
		}
	}

	public void RenderOnce() { // once or by request
		// Fetched lazily so RenderOnce works when Planet.Calculate calls it before this
		// component's Start.
		if (lineRenderer == null) {
			lineRenderer = GetComponent<LineRenderer>();
		}
		// set circle
		int corners = 60;
		// 60 points 2π/59 apart, each advanced before use, so the first sits at one step and the
		// last at 2π plus one step, closing the circle.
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
			lineRenderer.SetPosition(i, pos);
		}
	}
}
