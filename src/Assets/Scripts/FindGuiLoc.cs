using UnityEngine;

public class FindGuiLoc : MonoBehaviour {

	protected Camera guiCamera;
	public Vector3 guiLoc = new Vector3(0f,1f,1f);

	// Use this for initialization
	void Start () {
		guiCamera = GameObject.Find("GuiCamera").GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {
		// This pins the object to a GUI camera viewport point each frame; (0,1) is the top-left
		// corner.
		transform.position = guiCamera.ViewportToWorldPoint(guiLoc);
	}
}
