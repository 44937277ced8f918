/*
 * Builds a random stellar system under this object from one seed: 4 to 7 planets on jittered,
 * widening orbits around the sun, larger planets with moons, and one hidden infection group on a
 * random planet of nonzero size. Generate reseeds Unity's Random first, so all later draws in the
 * same order repeat for the same seed. speciesNames is static and refilled on each Generate. The
 * group factories call Planet.Calculate first so population limits are current.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GenerateStellarSystem : MonoBehaviour
{
	public int seed = 42;
	public int planetCounter = 1;
	public static List<string> speciesNames = new List<string>();

	/// <summary>
	/// Rounding gives both ends half the odds of inner values, e.g. IntRange(4, 7) returns 4 only
	/// for Random.value below 1/6.
	/// </summary>
	protected int IntRange(int min, int max) { return Mathf.RoundToInt(min + Random.value * (max - min)); }

	protected AlienGroup CreateAlienGroup(Planet planet)
	{
		planet.Calculate();
		GameObject groupObject = Instantiate(Resources.Load("Prefabs/AlienGroup")) as GameObject;
		groupObject.transform.parent = planet.transform;
		AlienGroup group = groupObject.GetComponent<AlienGroup>();
		group.speciesName = speciesNames[IntRange(0,speciesNames.Count-1)];
		// The named species draws this strength from 4 to 9; any other draws from 1 to 7.
		group.diplomacyStrength = (group.speciesName == "Ockti") ? IntRange(4, 9) : IntRange(1, 7);
		group.militaryStrength = (group.speciesName == "Sharkkz") ? IntRange(4, 9) : IntRange(1, 7);
		group.productionStrength = (group.speciesName == "Njarchats") ? IntRange(4, 9) : IntRange(1, 7);
		group.scienceStrength = (group.speciesName == "Orsonians") ? IntRange(4, 9) : IntRange(1, 7);
		// Small planets halve every strength, rounding up, e.g. 7 becomes 4 and 1 stays 1.
		if (planet.size < 4f)
		{ // adjust for small planets
			group.diplomacyStrength = Mathf.CeilToInt(group.diplomacyStrength/2f);
			group.militaryStrength = Mathf.CeilToInt(group.militaryStrength/2f);
			group.productionStrength = Mathf.CeilToInt(group.productionStrength/2f);
			group.scienceStrength = Mathf.CeilToInt(group.scienceStrength/2f);
		}
		// Each resource is strength × 10..25, e.g. strength 4 × 15 = 60.
		group.diplomacy = group.diplomacyStrength * IntRange(10,25);
		group.military = group.militaryStrength * IntRange(10,25);
		group.production = group.productionStrength * IntRange(10,25);
		group.science = group.scienceStrength * IntRange(10,25);
		// Between 20% and 90% of the supportPopulation that Calculate just set.
		group.population = planet.supportPopulation * Random.Range(0.2f,0.9f);
		group.growthFactor = Random.Range(-0.001f,0.005f);
		if (GlobalTicker.debugIntel) { group.intel = 10000*1000; }
		return group;
	}
	/// <summary>
	/// The infection group has fixed stats, starts at one unit of population with fast growth, and
	/// is flagged hidden, so Planet leaves it out of totals and control until that flag is cleared.
	/// </summary>
	protected AlienGroup CreateInfectionGroup(Planet planet)
	{
		planet.Calculate();
		GameObject groupObject = Instantiate(Resources.Load("Prefabs/AlienGroup")) as GameObject;
		groupObject.transform.parent = planet.transform;
		AlienGroup group = groupObject.GetComponent<AlienGroup>();
		group.speciesName = "Virr";
		group.name = group.speciesName;
		group.diplomacyStrength = 0;
		group.militaryStrength = 5;
		group.productionStrength = 0;
		group.scienceStrength = 0;
		group.growthFactor = 0.1f;
		group.population = 1f;
		group.isTheInfected = true;
		group.isHiddenInfected = true;
		if (GlobalTicker.debugIntel) { group.intel = 10000*1000; }
		return group;
	}

	void Start ()
	{
		// This seed is drawn from whatever state Random has before Generate reseeds it.
		Generate(IntRange(1, 1000));
	}

	public void Generate(int seed)
	{
		// init vars
		this.seed = seed;
		speciesNames = new List<string>(new string[] { "Njarchats", "Sharkkz", "Orsonians", "Ockti" });
		// Every Random call below depends on this seed.
		Random.seed = this.seed;
		// planet count
		int planetCount = IntRange(4, 7);
		// create planets
		for (int i = 0; i < planetCount; i++) {
			float size = Random.Range(1f, 8f);
			GameObject planet = CreatePlanet("Prefabs/Planet", size);
			planet.transform.parent = GameObject.Find("-Planets-").transform;
			planet.GetComponentInChildren<RotateAroundTarget>().target = GameObject.Find("-Sun-").transform;
			// Base orbit widens with index, e.g. 5 planets: first 20, last 100 + 80 = 180, then
			// jittered ±20 and floored at 15.
			float distance = 100f/planetCount * (i+1) + i * 20f;
			distance += Random.Range(-20f,20f);
			distance = Mathf.Max(15f,distance); // fix overlaps
			planet.GetComponent<RotateAroundTarget>().radius = distance;
			Vector2 pos = Random.insideUnitCircle;
			pos = pos.normalized * distance;
			planet.transform.position = new Vector3(pos.x, 0, pos.y);
			if (size > 3f)
			{
				// The bound is redrawn at each loop test and each draw uses the seeded Random;
				// with size 6 each draw is IntRange(1, 4).
				for (int j = 0; j < IntRange(1,1+Mathf.RoundToInt(size-3f)); j++)
				{
					GameObject subplanet = CreatePlanet("Prefabs/Planet", Random.Range(0.5f,size/5f));
					subplanet.transform.parent = planet.transform;
					subplanet.GetComponentInChildren<RotateAroundTarget>().target = planet.transform;
					// Moon orbits start at 1.5 × planet size and step out 2 units per moon, with
					// ±0.5 jitter.
					float subdistance = (size*1.5f) + j*2f + Random.Range(-0.5f,0.5f);
					subplanet.GetComponent<RotateAroundTarget>().radius = subdistance;
					Vector2 subpos = Random.insideUnitCircle.normalized * subdistance;
					subplanet.transform.localPosition = new Vector3(subpos.x, 0, subpos.y);
				}
			}
			Debug.Log(i + " = size : " + size + "; distance : " + distance + ";");
		}
		// create alien groups
		List<Planet> planets = new List<Planet>(GetComponentsInChildren<Planet>());
		// Moons are nested under planets, so they can be picked too; picks with size 0 are
		// redrawn.
		Planet hostPlanet = planets[IntRange(0, planets.Count-1)];
		while (hostPlanet.size == 0) {
			hostPlanet = planets[IntRange(0, planets.Count-1)];
		}
		CreateInfectionGroup(hostPlanet);
	}

	void Update () {
	}
}
