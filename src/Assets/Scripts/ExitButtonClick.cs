/*
 * Hidden in web player builds; otherwise clicking it quits the application.
 */
using UnityEngine;

public class ExitButtonClick : MonoBehaviour {
	void Start() {
		if (Application.isWebPlayer) {
			gameObject.SetActive(false);
		}
	}

	void OnMouseUpAsButton() {
		Application.Quit();
	}
}
