/*
 * Holds one planet's stats and tracks its alien groups. Calculate derives population caps from
 * surface and lifeSupportRatio, sizes the selection ring and collects directly attached groups; it
 * can run more than once. Update re-sums visible population and sets the control flags that
 * RenderSelectRing colours by.
 */
using UnityEngine;
using System.Collections.Generic;

public class Planet : MonoBehaviour
{
	public string planetName;
	public float size;
	public float surface;
	public float lifeSupportRatio;
	public float radiusFrom;
	public int maxPopulation;
	public int supportPopulation;
	public int totalPopulation;
	public bool underControl;
	public bool virrPresent;
	public bool virrControl;
	public AlienGroup activeAlienGroup;
	public List<AlienGroup> alienGroups = new List<AlienGroup>();
	// render
	public GameObject selectRing;
	//indicators - assets
	public FlowPath dragFlow;

	void Start() {
		Calculate();
	}

	public void Calculate()
	{
		if (selectRing == null) {
			selectRing = transform.FindChild("SelectRing").gameObject;
		}
		// Rounded up to 10,000s, e.g. surface 2.35 gives ceil(23.5) = 24, so 240,000.
		maxPopulation = Mathf.CeilToInt(surface * 10) * 10000;
		// Also rounded up to 10,000s, e.g. 240,000 × 0.3 = 72,000 gives 80,000.
		supportPopulation = Mathf.CeilToInt(maxPopulation * lifeSupportRatio / 10000) * 10000;
		if (size > 0f) {
			selectRing.GetComponent<RenderSelectRing>().radius = size;
			selectRing.GetComponent<RenderSelectRing>().widthLine = Mathf.Min(2f,size/2f);
		}
		selectRing.GetComponent<RenderSelectRing>().RenderOnce();
		// search for alien groups
		foreach (AlienGroup group in GetComponentsInChildren<AlienGroup>()) {
			// Only direct children count, and the Contains check stops repeated Calculate calls
			// from adding duplicates.
			if (group.transform.parent == transform && !alienGroups.Contains(group)) {
				alienGroups.Add(group);
			}
		}
	}

	void Update() {
		// total population - summmm
		float totalPopulation = 0;
		foreach (AlienGroup group in alienGroups) { 
			// Groups both infected and hidden are left out of the total.
			if (!group.isTheInfected || !group.isHiddenInfected) {
				totalPopulation += group.population;
			}
		}
		this.totalPopulation = Mathf.RoundToInt(totalPopulation);
		
		// get influences
		underControl = false;
		virrPresent = false;
		virrControl = false;
		foreach (AlienGroup group in alienGroups) {
			// The first non-abandoned group becomes active when none is set.
			if (activeAlienGroup == null && !group.isAbandonded) {
				activeAlienGroup = group;
			}
			if (group.underControl && group.population > 0f && !group.isHiddenInfected) {
				underControl = true;
			}
			// A visible infected group with population cancels control and ends the loop, so later
			// groups are not checked; it has full control only when its population equals the
			// whole total.
			if (group.isTheInfected && !group.isHiddenInfected && group.population > 0f) {
				underControl = false;
				virrPresent = true;
				if (group.population == totalPopulation) {
					virrControl = true;
				}
				break;
			}
		}
		
		
	}
}
