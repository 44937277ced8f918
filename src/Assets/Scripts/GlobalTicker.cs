/*
 * Runs the game clock, speed keys and win or loss check each frame. The static tick advances once
 * per tickLength seconds of scaled time, so it speeds up and slows down with Time.timeScale. Minus
 * and plus halve or double the speed between minSpeed and maxSpeed, or the pause button's saved
 * speed while paused. Static filter boxes and activeColor are shared with other scripts.
 */
using UnityEngine;

public class GlobalTicker : MonoBehaviour
{
	/// <summary>
	/// Static so other scripts read it without a reference; tickShadow copies it into an instance
	/// field.
	/// </summary>
	public static int tick;
	public int tickShadow;
	public float tickLength = 2f;
	public float ticker = 0f;
	public static bool debugIntel = false;
	public static ResourceFilterClick filterDiplomacy;
	public static ResourceFilterClick filterMilitary;
	public static ResourceFilterClick filterGoods;
	public static ResourceFilterClick filterScience;
	public static ResourceFilterClick filterPopulation;

	void Start () {
		tick = 0;
		filterDiplomacy = GameObject.Find("ResourceBox-D").GetComponent<ResourceFilterClick>();
		filterMilitary = GameObject.Find("ResourceBox-M").GetComponent<ResourceFilterClick>();
		filterGoods = GameObject.Find("ResourceBox-G").GetComponent<ResourceFilterClick>();
		filterScience = GameObject.Find("ResourceBox-S").GetComponent<ResourceFilterClick>();
		filterPopulation = GameObject.Find("ResourceBox-P").GetComponent<ResourceFilterClick>();
		// The pressed-label tint the buttons use.
		activeColor = Color.grey;
	}
	
	void OnGUI() {
	}
	
	public static float minSpeed = 0.128f;
	public static float maxSpeed = 32f;

	public static bool cutFlow;
	public static Color32 activeColor;
	public bool win;
	public bool loss;

	void Update () {
		ticker += Time.deltaTime;
		if (ticker > tickLength) {
			tick++;
			tickShadow = tick;
			// Subtracting keeps the overshoot, e.g. tickLength 2 and ticker 2.1 leave 0.1 toward
			// the next tick.
			ticker -= tickLength;
		}

		if (Input.GetKeyUp(KeyCode.Minus) ||
			Input.GetKeyUp(KeyCode.KeypadMinus))
		{
			// Halving stops below minSpeed, e.g. 0.25 halves to 0.125, then 0.125 is not above
			// 0.128 and stays; doubling stops once 32 is reached.
			if (Time.timeScale == 0f && GameObject.Find("PauseButton").GetComponent<PauseButtonClick>().prevSpeed > minSpeed) {
				GameObject.Find("PauseButton").GetComponent<PauseButtonClick>().prevSpeed *= 0.5f;
			} else if (Time.timeScale > minSpeed) {
				Time.timeScale *= 0.5f;
			}
		}
		if (Input.GetKeyUp(KeyCode.Equals) ||
			Input.GetKeyUp(KeyCode.KeypadPlus)) {
			if (Time.timeScale == 0f && GameObject.Find("PauseButton").GetComponent<PauseButtonClick>().prevSpeed < maxSpeed) {
				GameObject.Find("PauseButton").GetComponent<PauseButtonClick>().prevSpeed *= 2f;
			} else if (Time.timeScale < maxSpeed) {
				Time.timeScale *= 2f;
			}
		}

		// Re-summed every frame over all groups under -Planets-.
		float virrPop = 0f;
		float humPop = 0f;
		foreach (AlienGroup group in GameObject.Find("-Planets-").GetComponentsInChildren<AlienGroup>()) {
			if (group.isTheInfected) {
				virrPop += group.population;
			}
			if (group.underControl) {
				humPop += group.population;
			}
		}

		// The flags show each dialog once per round; if both sums are 0 in one frame only victory
		// shows, since the loss check needs !win.
		if (virrPop == 0f && !win && !loss) {
			win = true;
			DialogScript.CreateDialog("MessageBoxVictory").Show();
		}
		if (humPop == 0f && !win && !loss) {
			loss = true;
			DialogScript.CreateDialog("MessageBoxDefeat").Show();
		}
	}
}
