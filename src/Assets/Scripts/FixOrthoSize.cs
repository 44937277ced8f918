using UnityEngine;

public class FixOrthoSize : MonoBehaviour {

	protected Camera guiCamera;
	public float ratioSize = 50f;

	// Use this for initialization
	void Start () {
		guiCamera = GameObject.Find("GuiCamera").GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {
		// Integer halving comes first: a 1080-pixel screen gives 540/50 = 10.8 units.
		guiCamera.orthographicSize = Screen.height/2 / ratioSize;
	}
}
