/*
 * Shows details for a selected planet, picked by cycling through the planets with Tab. Each frame
 * it sets the title colour from the planet's control flags and builds a three-line description:
 * maximum population, supported population, and the summed population of its visible alien groups.
 * Up to three group panels are shown and bound to the first three groups that are neither
 * hidden-infected nor dead.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlanetBoxFill : MonoBehaviour {

	public TextMesh title, description;
	public Planet planet, lastPlanet;
	public GroupStatBoxFill group1, group2, group3;

	void Start () {
		group1.gameObject.SetActive(false);
		group2.gameObject.SetActive(false);
		group3.gameObject.SetActive(false);
	}

	void Update () {
		// Tab picks the planet after the current one in child order, and Shift+Tab picks the one
		// before it. After the last planet the selection becomes null, and the next press picks
		// the first.
		if (Input.GetKeyDown (KeyCode.Tab)) {
			List<Planet> planets = new List<Planet> (GameObject.Find ("-Planets-").GetComponentsInChildren<Planet> ());
			if (Input.GetKey (KeyCode.LeftShift)) {
				planets.Reverse();
			}
			foreach (Planet p in planets) {
				// Once the current planet is passed it is set to null, so the next planet in the
				// loop is taken.
				if (planet == null){
					planet = p;
					Camera.main.GetComponent<DragMousePerspective> ().target = p.transform;
					Camera.main.GetComponent<DragMousePerspective> ().manualZoomChange = 60;
					break;
				} else if (planet == p) {
					planet = null;
				}
			}
		}
		if (planet != null) {
			title.text = planet.planetName; 
			if (planet.virrControl) {
				title.color = Color.magenta;
			} else if(planet.underControl) {
				title.color = Color.green;
			} else {
				title.color = Color.white;
			}
			string desc = string.Empty;
			desc += (Mathf.RoundToInt (planet.maxPopulation).ToString ("#,0") + "\n");
			desc += (Mathf.RoundToInt (planet.supportPopulation).ToString ("#,0") + "\n");
			if (planet.alienGroups.Count < 1) {
				group1.gameObject.SetActive(false);
			}
			if (planet.alienGroups.Count < 2) {
				group2.gameObject.SetActive(false);
			}
			if (planet.alienGroups.Count < 3) {
				group3.gameObject.SetActive(false);
			}
			// The counter starts at 1, so after the loop it is one more than the number of panels
			// filled. For example, two visible groups leave it at 3, and only the third panel is
			// then hidden.
			int i = 1;
			float planetPop = 0;
			foreach (AlienGroup ag in planet.alienGroups) {
				if (ag.isHiddenInfected || ag.isDead)
					continue;
				if (i == 1) {
					group1.gameObject.SetActive (true);
					group1.group = ag;
				} else if (i == 2) {
					group2.gameObject.SetActive (true);
					group2.group = ag;
				} else if (i == 3) {
					group3.gameObject.SetActive (true);
					group3.group = ag;
				}
				i++;
				planetPop += ag.isTheInfected && ag.isHiddenInfected ? 0f : ag.population;
			}
			if (i <= 1) 
				group1.gameObject.SetActive (false);
			if (i <= 2) 
				group2.gameObject.SetActive (false);
			if (i <= 3) 
				group3.gameObject.SetActive (false);
			if (!planet.underControl) {
				// Uncontrolled planets show a rounded estimate, for example 1,234,567 becomes
				// 1,200,000.
				planetPop = Mathf.RoundToInt (planetPop / 100000) * 100000;
			}
			if (planetPop > planet.supportPopulation) {
				desc += "<color=red>" + Mathf.RoundToInt(planetPop).ToString("#,0") + "</color>\n";
			} else {
				desc += (Mathf.RoundToInt (planetPop).ToString ("#,0") + "\n");
			}
			description.text = desc;
			// On a newly selected planet, a click is simulated on the first group panel's
			// expander.
			if (planet != lastPlanet) {
				if (group1.gameObject.activeSelf) {
					group1.GetComponentInChildren<ClickAlienExpand> ().OnMouseUp ();
				}
			}
			lastPlanet = planet;
		}
	}

}
