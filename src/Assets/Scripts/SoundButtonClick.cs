/*
 * Each click flips mute on the main camera's AudioSource and sets the label to match.
 */
using UnityEngine;

public class SoundButtonClick : MonoBehaviour {
	
	void OnMouseUpAsButton() 
	{
		Camera.main.GetComponent<AudioSource>().mute = !Camera.main.GetComponent<AudioSource>().mute;
		if (Camera.main.GetComponent<AudioSource>().mute) {
			GetComponentInChildren<TextMesh>().text = "Sound: off";
		} else {
			GetComponentInChildren<TextMesh>().text = "Sound: on";
		}
	}
}
