/*
 * Moves the camera in LateUpdate in one of two modes. With a target, it sits at a zoom distance
 * back along its own forward axis from the target. Without one, a left-button drag grabs the
 * ground point under the cursor (plane y = 0) and keeps it there, and the wheel moves along the
 * cursor ray. moveFocusParent applies the moves to the parent instead, and catchMouse gates all
 * mouse input.
 */
using UnityEngine;

public class DragMousePerspective : MonoBehaviour {

	// Camera to drag
	public Transform target;
	public bool rotateWithTarget;
	public bool catchMouse;
	public bool moveFocusParent; // change camera focus point
	private Vector3 cameraHookPoint;
	private bool hooked;
	public float zoomMin = 200f;
	public float zoomMax = 8000f;
	public float zoomVelocity = 800f;
	public float dragRatio = 1.0f;
	public float manualZoomChange = 0f; // set zoom with matching planet

	// Use this for initialization
	void Start () {
	
	}
	
	void LateUpdate () {
		Camera camera = GetComponent<Camera>();
		// camera zoom
		if (target != null)
		{
			Vector3 forward = transform.rotation * Vector3.forward;
			// Distance along forward down to the target's height, e.g. 100 units above with
			// forward.y = -0.5 gives 200.
			float magnitude = (transform.position.y - target.position.y) / forward.y * -1;
			if (Input.GetAxis("Mouse ScrollWheel") != 0 && catchMouse) {
				// Scrolling up shortens the distance, e.g. 0.1 × 800 removes 80, kept within
				// zoomMin..zoomMax.
				magnitude = Mathf.Clamp(magnitude - zoomVelocity * Input.GetAxis("Mouse ScrollWheel"),zoomMin,zoomMax);
			}
			if (manualZoomChange != 0f) {
				// One-shot request: applied once, then cleared so later frames use the wheel
				// again.
				magnitude = Mathf.Clamp(manualZoomChange,zoomMin,zoomMax);
				manualZoomChange = 0f;
			}
			if (moveFocusParent) {
				transform.parent.position = target.position;
				transform.localPosition = magnitude * -1 * forward;
			} else {
				transform.position = target.position + magnitude * -1 * forward;
			}
			// Dropped so free panning after losing the target needs a fresh button press.
			hooked = false;
		} else {
			// camera pan with hook point
			if (!hooked && Input.GetMouseButtonDown(0) && catchMouse) { // set hook point
				hooked = true;
				Ray ray = camera.ScreenPointToRay( Input.mousePosition ); // plane: XZ
				// Ray length t where origin.y + t × direction.y reaches 0.
				float distance = ray.origin.y/(-ray.direction.y);
				Vector3 hit = ray.GetPoint(distance);
				cameraHookPoint = hit;
			}
			if (Input.GetMouseButton(0) && catchMouse && hooked) // if LMB down and hooked
			{
				Ray ray = camera.ScreenPointToRay( Input.mousePosition ); // plane: XZ
				float distance = ray.origin.y/(-ray.direction.y);
				Vector3 hit = ray.GetPoint(distance);
				if (moveFocusParent) {
					// Shifting by hook minus current hit puts the grabbed ground point back under
					// the cursor.
					transform.parent.position = transform.parent.position + (cameraHookPoint - hit);
				} else {
					transform.position = transform.position + (cameraHookPoint - hit);
				}
			}
			else if (hooked)
			{
				// The button was released or catchMouse was cleared mid-drag, so the grab ends.
				hooked = false;
			}
			if (Input.GetMouseButtonUp(0) && catchMouse) { // unset hook point
				hooked = false;
			}
			if (Input.GetAxis("Mouse ScrollWheel") != 0 && catchMouse) {
				Ray ray = camera.ScreenPointToRay( Input.mousePosition ); // plane: XZ
				float distance = ray.origin.y/(-ray.direction.y);
				
				float shift = zoomVelocity * Input.GetAxis("Mouse ScrollWheel");
				// Moving shift along the ray leaves distance - shift to the ground, so clamping
				// shift keeps that within zoomMin..zoomMax, e.g. distance 250 and shift 80 clamps
				// to 50, leaving 200.
				Vector3 hit = ray.GetPoint(Mathf.Clamp(shift,distance - zoomMax,distance - zoomMin));
				if (moveFocusParent) {
					Vector3 diff = hit - transform.position;
					// The camera takes the vertical change plus a z change in its current local
					// z:y ratio; the parent takes diff - fix, so the total world move is still
					// diff.
					Vector3 fix = new Vector3(0f,diff.y,diff.y * (transform.localPosition.z/transform.localPosition.y));
					transform.position += fix;
					transform.parent.position += diff - fix;
				} else {
					transform.position = hit;
				}
			}
		}
	}
}
