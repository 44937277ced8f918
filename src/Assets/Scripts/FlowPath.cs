/*
 * Draws a line between two transforms and, once per global tick, moves resources between the
 * groups at its ends. Each frame it colours and places the line and its capsule collider and
 * lazily resolves the end planets and groups. For population flows it also creates a destination
 * group. Then it runs one of two branches. Between two controlled or two Virr-controlled planets
 * it transfers stock. Toward a planet on the other side it converts, fights, scans or delivers
 * goods, and the path can destroy itself. Most per-tick amounts are a constant divided by
 * distance, capped by the source's stock.
 */
using UnityEngine;

public class FlowPath : MonoBehaviour {
	/// <summary>
	/// Last tick on which transfers ran; this keeps transfers and group creation to once per tick.
	/// </summary>
	public int lastTick;
	
	public Transform from;
	public Transform to;

	/// <summary>
	/// Several flags may be set together: colour uses the first in this order, while transfers run
	/// for each flag that is set.
	/// </summary>
	public bool flowDiplomacy;
	public bool flowMilitary;
	public bool flowGoods;
	public bool flowScience;
	public bool flowPopulation;

	public float diplomacyStrengthTransfer;
	public float militaryStrengthTransfer;
	public float scienceStrengthTransfer;
	public float productionStrengthTransfer;
		
	/// <summary>
	/// When not the zero vector, this point replaces `to` as the drawn end of the line.
	/// </summary>
	public Vector3 toPos = Vector3.zero;

	public float fromWidth = 0.8f;
	public float toWidth = 0.8f;

	public LineRenderer lineRenderer;
	public AlienGroup fromGroup;
	public AlienGroup toGroup;
	public Planet fromPlanet;
	public Planet toPlanet;

	protected CapsuleCollider capsuleCollider;

	public Color dColor;
	public Color mColor;
	public Color sColor;
	public Color gColor;
	public Color pColor;

	public bool highLight;
	
	/// <summary>
	/// GlobalTicker's filter buttons must exist, since each flow colour is copied from its label.
	/// </summary>
	void Start () {
		lineRenderer = GetComponent<LineRenderer>();
		lineRenderer.SetVertexCount(2); 
		dColor = GlobalTicker.filterDiplomacy.GetComponentInChildren<TextMesh>().color;
		mColor = GlobalTicker.filterMilitary.GetComponentInChildren<TextMesh>().color;
		sColor = GlobalTicker.filterScience.GetComponentInChildren<TextMesh>().color;
		gColor = GlobalTicker.filterGoods.GetComponentInChildren<TextMesh>().color;
		pColor = GlobalTicker.filterPopulation.GetComponentInChildren<TextMesh>().color;

		capsuleCollider = GetComponentInChildren<CapsuleCollider>();
	}
	
	void Update () {
		Color color = Color.white;
		if (flowDiplomacy) {
			color = dColor;
		} else if (flowMilitary) {
			color = mColor;
		} else if (flowScience) {
			color = sColor;
		} else if (flowGoods) {
			color = gColor;
		} else if (flowPopulation) {
			color = pColor;
		}

		Color upper = color;
		if (toPlanet != null || highLight) {
			if (fromGroup != null && fromGroup.speciesName != "Virr") {
				upper = Color.green;
			}
			if (fromGroup != null && fromGroup.speciesName == "Virr") {
				upper = Color.magenta;
			}
		}
		
		if (fromGroup != null && fromGroup.speciesName == "Virr") {
			color = Color.magenta;
		}
		// The line fades from black at the source to the flow colour, magenta for Virr, and turns
		// cyan throughout when highlighted.
		lineRenderer.SetColors(highLight ? Color.cyan : Color.black, highLight ? Color.cyan : color);
		
		if (from != null) {
			if (to != null || toPos != Vector3.zero) {
				lineRenderer.SetWidth(fromWidth, toWidth);
				lineRenderer.SetPosition(0, from.position);
				lineRenderer.SetPosition(1, toPos == Vector3.zero ? to.position : toPos);
			}
		}
		
		
		// Planets and groups are resolved once and then kept; each group is the planet's active
		// group at the time.
		if (from != null && fromPlanet == null) {
			fromPlanet = from.GetComponent<Planet>();
		}
		
		if (to != null && toPlanet == null) {
			toPlanet = to.GetComponent<Planet>();
		}
		
		if (fromPlanet != null && fromGroup == null) {
			fromGroup = fromPlanet.activeAlienGroup;
		}
		
		if (toGroup == null && toPlanet != null) {
			toGroup = toPlanet.activeAlienGroup;
		}
		
		if (from != null && to != null) {
			// The collider sits midway, aimed along the path, and is shortened by the smaller
			// planet size: distance 20 with sizes 4 and 6 gives height 16. Both planets must
			// resolve here.
			capsuleCollider.transform.position = from.position + (to.position-from.position)/2;
			capsuleCollider.transform.LookAt(from.position);
			capsuleCollider.height = (to.position-from.position).magnitude - Mathf.Min(toPlanet.size/2, fromPlanet.size/2)*2;
			capsuleCollider.radius = Mathf.Max(fromWidth, toWidth)/2;
		}
		
		if (fromGroup != null && toPlanet != null ) {
			// Virr population flows go anywhere; other species' population flows go only to
			// controlled planets. The destination group is the first one of the same species,
			// created with population 1 if none exists.
			if ((fromGroup.speciesName != "Virr" && toPlanet.underControl) || fromGroup.speciesName == "Virr") {
				if (flowPopulation && lastTick != GlobalTicker.tick) {
					toGroup = null;
					foreach (AlienGroup group in toPlanet.alienGroups) {
						if (group.speciesName == fromGroup.speciesName) {
							toGroup = group;
							break;
						}
					}
					
					if (toGroup == null) {
						AlienGroup alienGroup = (Object.Instantiate(Resources.Load("Prefabs/AlienGroup")) as GameObject).GetComponent<AlienGroup>(); 
						if (GlobalTicker.debugIntel) {
							alienGroup.intel = 100000000;
						}
						alienGroup.transform.parent = to.transform;
						alienGroup.transform.localPosition = Vector3.zero;
						// Copying the source's lastTick puts the new group on the same tick
						// schedule as the source.
						alienGroup.lastTick = fromGroup.lastTick;
						
						alienGroup.speciesName = fromGroup.speciesName;
						alienGroup.underControl = fromGroup.underControl;
						alienGroup.growthFactor = fromGroup.growthFactor;
						alienGroup.isTheInfected = fromGroup.isTheInfected;
						alienGroup.population = 1;
						toGroup = alienGroup;
						
						toPlanet.Calculate();
					}
				}
			}
		}
		
		if (lastTick != GlobalTicker.tick) {
			// && binds tighter than ||, so this is the case of both ends under control or both
			// under Virr control.
			if (fromPlanet.underControl && toPlanet != null && toPlanet.underControl || fromPlanet.virrControl && toPlanet != null && toPlanet.virrControl) {
				if (fromGroup != null && toGroup != null) {
					Vector3 diff = to.position -from.position;

					float dist = diff.magnitude;

					if (flowDiplomacy) {
						// Per-tick amount is min(stock, ceil(3000 / distance)); at distance 40 up
						// to 75 diplomacy moves.
						int flow = Mathf.Min(fromGroup.diplomacy, Mathf.CeilToInt (3000/dist));
						
						fromGroup.diplomacy -= flow;
						toGroup.diplomacy += flow;
					
						fromGroup.diplomacyChange -= flow;
						toGroup.diplomacyChange += flow;
					}
					
					if (flowMilitary) {
						int flow = Mathf.Min(fromGroup.military, Mathf.CeilToInt (2000/dist));
						
						fromGroup.military -= flow;
						toGroup.military += flow;

						fromGroup.militaryChange -= flow;
						toGroup.militaryChange += flow;
					}

					if (flowGoods) {
						int flow = Mathf.Min(fromGroup.production, Mathf.CeilToInt (2000/dist));
						
						fromGroup.production -= flow;
						toGroup.production += flow;
						
						fromGroup.productionChange -= flow;
						toGroup.productionChange += flow;
					}
					
					if (flowScience) {
						int flow = Mathf.Min(fromGroup.science, Mathf.CeilToInt (4000/dist));
						
						fromGroup.science -= flow;
						toGroup.science += flow;
						
						fromGroup.scienceChange -= flow;
						toGroup.scienceChange += flow;
					}
					
					if (flowPopulation) { 
						// Population moved scales with source military and always leaves one
						// behind; distance 50 and military 20 give ceil(250 / 50 * 20) = 100.
						float flow = Mathf.Min(fromGroup.population-1, Mathf.CeilToInt (250/dist*fromGroup.military));
						
						fromGroup.population -= flow;
						toGroup.population += flow;
						
						fromGroup.populationChange -= flow;
						toGroup.populationChange += flow;
						
						// The path removes itself once the source is down to one person, unless it
						// also carries diplomacy or goods, or once an infected source has filled
						// the destination past 1000.
						if (fromGroup.population == 1 && !flowDiplomacy && !flowGoods) {
							Destroy(gameObject);
						} else if (toGroup.population > 1000 && fromGroup.isTheInfected) {
							Destroy(gameObject);
						}

						
					}
				}
			} 
			// This branch covers a controlled source attacking an uncontrolled planet, or an
			// infected source acting on a planet not under Virr control.
			if (fromGroup != null && fromGroup.underControl && fromPlanet.underControl && toPlanet != null && !toPlanet.underControl || fromGroup != null && fromGroup.isTheInfected && toPlanet != null && !toPlanet.virrControl) { 
				if (lastTick != GlobalTicker.tick) {
					float dist = (to.position-from.position).magnitude;
					if (flowDiplomacy) {
						// Each flow point converts 3000 people, split by each non-infected group's
						// share of the planet; a flow of 10 on a half share adds 15000. Once any
						// group has more converted than living, the path ends and AlienGroup then
						// applies control.
						int flow = Mathf.Min(fromGroup.diplomacy, Mathf.CeilToInt (3000/dist));
						
							fromGroup.diplomacy -= flow;
							fromGroup.diplomacyChange -= flow;

							foreach (AlienGroup alien in toPlanet.alienGroups) {
								if (!alien.isTheInfected) {
									alien.convertedPopulationChange += flow*(alien.population / toPlanet.totalPopulation)*3000;
									alien.convertedPopulation += flow*(alien.population / toPlanet.totalPopulation)*3000;
									Debug.Log ("DIP battle at "+dist+": "+(fromGroup.diplomacy+flow)+" - "+flow+" = "+alien.convertedPopulation);
									if (alien.population < alien.convertedPopulation) {
										Destroy(gameObject);
									}
								}
							}
					}

					if (flowPopulation && fromGroup.isTheInfected) {
						// Infected population flows stop once the destination holds over 1000 or
						// the planet is not Virr-controlled.
						if (toGroup.population > 1000 || !toPlanet.virrControl) {
							Destroy(gameObject);
						}
					}
					if (flowMilitary && toGroup) {
						foreach (AlienGroup alien in toPlanet.alienGroups) {
							// A group counts as an opponent if it differs in control or infection.
							// Only the first visible opponent fights each tick, and both sides
							// lose the same min of the two militaries and ceil(2000 / distance).
							if (fromGroup.underControl != alien.underControl || fromGroup.isTheInfected != alien.isTheInfected) { 
								if (!alien.isHiddenInfected) {
									int flow = Mathf.Min (new int[]{fromGroup.military, alien.military, Mathf.CeilToInt (2000/dist)});
									
									Debug.Log ("MIL battle at "+dist+": "+fromGroup.military+" - "+flow+" VS "+alien.military);
									fromGroup.military -= flow;
									alien.military -= flow;
									
									fromGroup.militaryChange -= flow;
									alien.militaryChange -= flow;
									
									// A defender at zero military falls. A non-infected attacker
									// takes control and wipes infected defenders, while an
									// infected attacker only reports the conquest. The path then
									// ends unless Virr are on the planet.
									if (alien.military == 0 && fromGroup.underControl) {
										if (!fromGroup.isTheInfected) {
											if (alien.isTheInfected) {
												alien.population = 0;
											}
											alien.underControl = true;
											
										
											DialogScript dialog = DialogScript.CreateDialog("MessageBoxMilitaryControl");	
											dialog.SetText(dialog.GetText().Replace("{species}", alien.speciesName).Replace("{planet}", toPlanet.planetName));
											dialog.focus = toPlanet.gameObject;
											dialog.Show();
										} else {
										
											DialogScript dialog = DialogScript.CreateDialog("MessageBoxVirrMilitaryConquest");	
											dialog.SetText(dialog.GetText().Replace("{species}", alien.speciesName).Replace("{planet}", toPlanet.planetName));
											dialog.focus = toPlanet.gameObject;
											dialog.Show();									
										}
										
										
										if (!toPlanet.virrControl && !toPlanet.virrPresent) {
											Destroy(gameObject);
										}
									}
									// After winning, an infected attacker turns the path into a
									// population flow, so the Virr move in on later ticks.
									if (alien.military == 0 && fromGroup.isTheInfected) {
										flowMilitary = false;
										flowPopulation = true;
									}
									break;
								}
							}
						}
					}
					
					if (flowGoods) {
						// Goods are delivered into the destination group even on a hostile planet.
						int flow = Mathf.Min(fromGroup.production, Mathf.CeilToInt (2000/dist));
											
						fromGroup.production -= flow;
						toGroup.production += flow;
						
						fromGroup.productionChange -= flow;
						toGroup.productionChange += flow;
					}
					
					if (flowScience) {
						// Scanning raises each group's intel by twice the flow times its
						// population share; a flow of 30 on a quarter share adds 15.
						int flow = Mathf.Min(fromGroup.science, Mathf.CeilToInt (3000/dist));
						Debug.Log ("SCI scan at "+dist+": "+fromGroup.science+" - "+flow+" TO "+toGroup.intel);
						
						fromGroup.science -= flow;
						fromGroup.scienceChange -= flow;
						
						foreach (AlienGroup alien in toPlanet.alienGroups) {
							alien.intelChange += flow*(alien.population / toPlanet.totalPopulation)*2;
							alien.intel += flow*(alien.population / toPlanet.totalPopulation)*2;
							Debug.Log ("SCI scan at "+dist+": "+(fromGroup.science+flow)+" - "+flow+" = "+alien.intel);
						}
					}
				}
			} 
			
			lastTick = GlobalTicker.tick;
		}
	}
}
