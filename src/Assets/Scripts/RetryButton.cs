/*
 * Restarts a round: hides open dialogs, destroys everything under -Planets-, generates a new
 * system from a random seed, re-adds the gates, reopens the first intro message, clears
 * GlobalTicker's win and loss flags and resets the tick.
 */
using UnityEngine;

public class RetryButton : MonoBehaviour {
	
	void OnMouseUpAsButton() 
	{
		// windows
		foreach (DialogScript dialog in GameObject.Find("GuiCamera").transform.FindChild("Root/Center").GetComponentsInChildren<DialogScript>()) {
			dialog.gameObject.SetActive(false);
		}
		// delete everything
		foreach (Transform planet in GameObject.Find("-Planets-").transform) {
			// Destroy takes effect at frame end, after Generate below has run.
			Destroy(planet.gameObject);
		}
		// create a new system
		GameObject.Find("-Planets-").GetComponent<GenerateStellarSystem>().Generate(Mathf.RoundToInt(Random.value*1000));
		// load gates
		GameObject gates = Instantiate(Resources.Load("Prefabs/Gates")) as GameObject;
		gates.transform.parent = GameObject.Find("-Planets-").transform;
		// restart dialog
		GameObject intro = GameObject.Find("GuiCamera").transform.FindChild("Root/Center/MessageBoxIntro1").gameObject;
		intro.SetActive(true);
		// Cleared so the victory or defeat check can fire again in the new round.
		GameObject.Find("-Sun-").GetComponent<GlobalTicker>().win = false;
		GameObject.Find("-Sun-").GetComponent<GlobalTicker>().loss = false;
		// reset tick
		GlobalTicker.tick = 0;
	}
}
