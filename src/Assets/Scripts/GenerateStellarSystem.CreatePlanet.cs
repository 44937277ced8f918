/*
 * Loads and instantiates a planet prefab, names it "Planet N" from planetCounter, sets surface =
 * size² and a random life-support ratio, then calls CreateAlienGroup.
 */
using UnityEngine;

public partial class GenerateStellarSystem
{
	protected GameObject CreatePlanet(string prefab, float size)
	{
		GameObject planetObject = Instantiate(Resources.Load(prefab)) as GameObject;
		Planet planet = planetObject.GetComponent<Planet>();
		planet.size = size;
		planet.planetName = "Planet " + planetCounter++;
		planetObject.name = planet.planetName;
		planet.surface = size * size;
		planet.lifeSupportRatio = Random.Range(0.1f, 1f);
		CreateAlienGroup(planet);
		return planetObject;
	}
}
