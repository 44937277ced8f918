/*
 * Once per global tick, this component advances one species group that sits under a Planet. Each
 * tick it adds its strengths to its stocks. An infected group then absorbs population from the
 * other groups on the planet, while any other group grows and eats production when the planet
 * cannot support it. Afterwards it hands its leftovers to a neighbour once emptied, sets its
 * abandoned or dead status, checks for control by conversion, and may launch a military FlowPath
 * from a Virr-controlled planet. The *Change fields are zeroed at the start of each tick and
 * collect that tick's deltas, from this class and from FlowPath.
 */
using UnityEngine;
using System.Collections.Generic;

public class AlienGroup : MonoBehaviour {
	/// <summary>
	/// Tick last processed: Update does its work only when GlobalTicker.tick has moved past this
	/// value, so each tick is applied once however many frames pass.
	/// </summary>
	public int lastTick;
		
	public string speciesName;
	public int diplomacy;
	public int military;
	public int science;
	public int production;

	/// <summary>
	/// Per-tick increments, each added to its matching stock (diplomacy, military and so on) at the
	/// start of every tick.
	/// </summary>
	public int diplomacyStrength;
	public int militaryStrength;
	public int scienceStrength;
	public int productionStrength;
	
	public int diplomacyChange;
	public int militaryChange;
	public int scienceChange;
	public int productionChange;
	
	public float population;
	public float populationChange;

	public float infectedPopulation;
	public float infectedPopulationChange;

	public float convertedPopulation;
	public float convertedPopulationChange;

	public float intel;
	public float intelChange;

	/// <summary>
	/// Growth fraction per tick for a group that is not infected, and the scale of infection
	/// spread; 1000 population at 0.002 gains 2.
	/// </summary>
	public float growthFactor = 0.002f;
	/// <summary>
	/// A hidden infection records its spread in the victims' infectedPopulation; an open one
	/// removes the spread from their population outright.
	/// </summary>
	public bool isTheInfected;
	public bool isHiddenInfected;

	public bool isAbandonded;
	public bool isDead;

	public string message = string.Empty;

	public bool underControl;
	
	void Start () {
	
	
	}
	
	void Update () {
		if (lastTick < GlobalTicker.tick) {
			// The group must be parented under a Planet GameObject.
			Planet planet = transform.parent.GetComponent<Planet>();

			diplomacyChange = 0; 
			militaryChange = 0;
			scienceChange = 0;
			productionChange = 0;

			populationChange = 0;
			convertedPopulationChange = 0;
			intelChange = 0;
			infectedPopulationChange = 0;

			diplomacy += diplomacyStrength;
			science += scienceStrength;
			military += militaryStrength;
			production += productionStrength;

			if (speciesName == "Ockti") {
				message = "Hi, we're ok. No worries.";
			} else if (speciesName == "Concordium") {
				message = "All clear, sir!";
			} else if (speciesName == "Njarchats") {
				message = "Care to buy sum prize mice?";
			} else if (speciesName == "Orsonians") {
				message = "We seee you.";
			} else if (speciesName == "Sharkkz") {
				message = "Harr, you look ravashing.";
			} else if (speciesName == "Virr") {
				message = "Inside you, you will find me.";			
			}

			if (isTheInfected && population > 0) {
				foreach (AlienGroup group in planet.alienGroups) {
					if (group != this) {
						// Hidden spread is the least of the victim's population, an eighth of
						// ours, and growthFactor times its uninfected part; victim 10000 with none
						// infected and ours 800 gives min(10000, 100, 20) = 20.
						float spread = Mathf.Min(new float[]{group.population, population/8, Mathf.Max (0, group.population - group.infectedPopulation)*growthFactor});
						if (isHiddenInfected) {
							group.infectedPopulation += spread;
							group.infectedPopulationChange += spread;
						} else {
							// Open spread adds a quarter of our population to the base; with the
							// same numbers, min(10000, 800, 10200*0.002) = 20.4.
							spread = Mathf.Min(new float[]{group.population, population, Mathf.Max (0, population/4 + group.population - group.infectedPopulation)*growthFactor});
							if (group.infectedPopulation > 0) {
								group.population -= group.infectedPopulation;
								group.populationChange -= group.infectedPopulation;
							}

							group.population -= spread;
							group.populationChange -= spread;
						}
						// In both modes the spread joins this group's population.
						population += spread;
						populationChange += spread;

						// When the hidden infection holds more than half the victim, the group
						// goes open and the victim loses its infected count. Later groups in the
						// same loop then take the open branch.
						if (group.infectedPopulation > group.population/2 && isHiddenInfected) {
							isHiddenInfected = false;
							
							group.population -= group.infectedPopulation;
							group.infectedPopulation = 0;

							DialogScript dialog = DialogScript.CreateDialog("MessageBoxInfect");	
							dialog.SetText(dialog.GetText().Replace("{species}", group.speciesName).Replace("{planet}", planet.planetName).Replace("{infected}", population.ToString("#,0")));
							dialog.focus = planet.gameObject;
							dialog.Show();

						}

						// Subtractions can overshoot, so the victim is clamped at zero.
						if (group.population < 0) {
							group.population = 0;
						}
						
					}
				}
				
				
			} else {
				population += population*growthFactor;
				populationChange += population*growthFactor;

				// Each full 100 people above planet support eat one production per tick; a surplus
				// of 1250 eats 12. If production cannot cover it, production is zeroed and 2 to 9
				// times the surplus die, capped at the population.
				float supported = population - planet.supportPopulation;
				if (supported > 0) {
					int produce = Mathf.FloorToInt (supported/100);				
					if (produce > production) {
						production = 0;
						float riot = Mathf.Min(population, supported*Random.Range(2, 10));
						population -= riot;
						populationChange -= riot;
						message = "Food riots! Oh help us!";
					} else {
						production -= produce;
						productionChange -= produce;

						if (speciesName != "Concordium") {
							message = "They're eating everything!";
						}						
					}
				}
				

			}


			// An emptied group that still holds stock or strength gives half of each, rounded
			// down, to the first other group on the planet. Its own values are then zeroed, so 7
			// science becomes 3 for the claimant.
			if (!isAbandonded && population == 0 && diplomacy + military + production + science + diplomacyStrength + militaryStrength + productionStrength + scienceStrength > 0) {
				isAbandonded = population == 0;
				AlienGroup leftoverAlien = null;
				foreach (AlienGroup group in planet.alienGroups) {
					if (group == this) { continue; }
					leftoverAlien = group;
					break;
				}
				// With no other group nothing moves, and the stocks stay for the status checks
				// below.
				if (leftoverAlien != null) {
					leftoverAlien.diplomacyStrength += Mathf.FloorToInt(diplomacyStrength /2);
					leftoverAlien.productionStrength += Mathf.FloorToInt(productionStrength/2);
					leftoverAlien.militaryStrength += Mathf.FloorToInt (militaryStrength/2);
					leftoverAlien.scienceStrength += Mathf.FloorToInt (scienceStrength/2);
					
					leftoverAlien.diplomacy += diplomacy/2; leftoverAlien.diplomacyChange += diplomacy/2;
					leftoverAlien.production += production/2; leftoverAlien.productionChange += production/2;
					leftoverAlien.military += military/2; leftoverAlien.militaryChange += military/2;
					leftoverAlien.science += science/2; leftoverAlien.scienceChange += science/2;
					
					diplomacyStrength = 0;
					productionStrength = 0;
					militaryStrength = 0;
					scienceStrength = 0;

					diplomacy = 0;
					production = 0;
					military = 0;
					science = 0;
					
					DialogScript dialog = DialogScript.CreateDialog("MessageBoxRecover");	
					dialog.SetText(dialog.GetText().Replace("{species}", speciesName).Replace("{planet}", planet.planetName).Replace("{claimant}", leftoverAlien.speciesName));
					dialog.focus = planet.gameObject;
					dialog.Show();
				}
			}

			
			// Status order: leftover strength keeps the infrastructure message, then leftover
			// production or science; only when neither remains is the group marked dead.
			isAbandonded = population == 0;
			if (isAbandonded && diplomacyStrength + militaryStrength + productionStrength + scienceStrength > 0) {
				message = "The infrastructure remains...";
			} else if (isAbandonded && production + science > 0) {
				message = "Only some goods left...";

			} else if (isAbandonded)  {
				isDead = true;
			}
					

			// Conversion takes effect once, when converted people outnumber the living. An
			// infected group is wiped instead but still marked controlled.
			if (population < convertedPopulation && population > 0 && !underControl) {
				underControl = true;
				if (isTheInfected) {
					population = 0;
				}

				DialogScript dialog = DialogScript.CreateDialog("MessageBoxConverted");	
				dialog.SetText(dialog.GetText().Replace("{species}", speciesName).Replace("{planet}", planet.planetName));
				dialog.focus = planet.gameObject;
				dialog.Show();
			}

			// Expansion runs only while the planet has no FlowPath directly parented to it, so one
			// attack path exists at a time.
			if (isTheInfected && !isHiddenInfected && planet.virrControl && military > 0) {
				FlowPath[] paths = planet.GetComponentsInChildren<FlowPath>();
				List<FlowPath> myPaths = new List<FlowPath>();
				foreach (FlowPath fp in paths) {
					if (fp.transform.parent == planet.transform) {
						myPaths.Add(fp);
					}
				}

				if (myPaths.Count < 1) {
					Planet bestShot = null;
					Planet militarized = null;
					float distance = 100000; 
					foreach (Planet target in GameObject.Find ("-Planets-").GetComponentsInChildren<Planet>()) {
						if (target.virrControl || target == planet || target.virrPresent) { continue; }
						bool alreadyMarked = false;
						foreach (FlowPath fp in myPaths) {
							if (fp.toPlanet == target) {
								alreadyMarked = true;
								break;
							}
						}
						
						if (alreadyMarked) { continue; }
						if (target.totalPopulation == 0) {continue;}
						// Once a target is chosen, only strictly nearer planets can replace it.
						if (bestShot != null && !((target.transform.position - planet.transform.position).magnitude < distance)) { continue; }
						// Targets whose active group beats us in both military and
						// militaryStrength are kept aside and used only when no weaker target was
						// found.
						if (target.activeAlienGroup.military > military && target.activeAlienGroup.militaryStrength > militaryStrength) {
							militarized = target;
						} else {
							bestShot = target;
							distance = (target.transform.position - planet.transform.position).magnitude;
						}
					}
					if (bestShot == null && militarized != null) { bestShot = militarized; }
					if (bestShot != null) {
						// The path tapers from width 2 to 0. FlowPath.Update resolves toPlanet and
						// toGroup from the `to` transform.
						FlowPath flowPath = (Object.Instantiate(Resources.Load ("Prefabs/FlowPath")) as GameObject).GetComponent<FlowPath>();
						flowPath.flowMilitary = true;
						flowPath.transform.parent = planet.transform;
						flowPath.transform.localPosition = Vector3.zero;
						flowPath.from = planet.transform;
						flowPath.fromGroup = this;
						flowPath.to = bestShot.transform;
						flowPath.toWidth = 0;
						flowPath.fromWidth = 2f;
					}
				}

			}
			lastTick = GlobalTicker.tick;
		}
	}
	
}
