/*
 * Plays each job from a fresh game on the example host's scene, through Play's helpers. Each test
 * calls Start with a fixed seed, which rebuilds the whole scene, so no test depends on another's
 * state. Input goes in as host command lines, such as click, key, point or wait, and each one runs
 * whole frames of EngineLoop. The checks then read game fields directly, or the GUI text that
 * Host.Screen reports.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// One test a job of ../shared/JOBS.md, played from the example host's scene.
public class JobTests
{
	[Fact]
	public void J01_StartAGame()
	{
		// The seed is 7 with dismissIntro false, so the intro message stays up and time stays
		// paused. Suns are the planets directly under -Planets- with a positive size. Every other
		// planet is a moon, and its parent must be larger than 3.
		Start(7, false);
		Transform planets = GameObject.Find("-Planets-").transform;
		Planet[] suns = Planets.Where(p => p.transform.parent == planets && p.size > 0).ToArray();
		Assert.InRange(suns.Length, 4, 7);
		Assert.All(Planets.Where(p => p.transform.parent != planets), moon => Assert.True(moon.transform.parent.GetComponent<Planet>().size > 3f));
		Assert.All(Planets.Where(p => p.size > 0), p => Assert.Single(p.alienGroups, g => !g.isTheInfected));
		// Exactly one infected group exists in the whole system, it is still hidden, and it is not
		// on Gates, the planet the player starts with.
		AlienGroup virr = Assert.Single(planets.GetComponentsInChildren<AlienGroup>(), g => g.isTheInfected);
		Assert.True(virr.isHiddenInfected);
		Assert.NotEqual("Gates", virr.transform.parent.name);
		Assert.True(Find<Planet>("Gates").underControl);
		Assert.NotNull(Shown("Center/MessageBoxIntro1/Description"));
		Assert.Null(Shown("TopLeft/Speed/Text"));
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void J02_Messages()
	{
		Start(7, false);
		// The conversion dialog is raised by hand while the intro is still open. After the help
		// and intro boxes are closed it shows, and time stays at 0 until its OK is clicked.
		DialogScript.CreateDialog("MessageBoxConverted").Show();
		// When several objects share a name, GameObject.Find takes the first active one in scene
		// order, so a plain OK resolves to the dialog now in front.
		Do("click HelpButton");
		Assert.NotNull(Shown("Center/MessageBoxHelp/Description"));
		Do("click MessageBoxHelp/OK", "click MessageBoxIntro1/OK");
		Assert.Null(Shown("Center/MessageBoxIntro1/Description"));
		Assert.NotNull(Shown("TopLeft/Speed/Text"));
		Assert.NotNull(Shown("Center/MessageBoxConverted(Clone)/Description"));
		Assert.Equal(0f, Time.timeScale);
		Do("click OK");
		Assert.Null(Shown("Center/MessageBoxConverted(Clone)/Description"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void J03_TimeAndSpeed()
	{
		Start(7);
		// At FrameLength 1/30, wait 1.9 runs RoundToInt(57) = 57 frames and wait 0.2 runs 6 more,
		// 63 frames in all, about 2.1 s. The first tick must therefore fall between 1.9 s and 2.1
		// s.
		Do("wait 1.9");
		Assert.Equal(0, GlobalTicker.tick);
		Do("wait 0.2");
		Assert.Equal(1, GlobalTicker.tick);
		// One button click and one key press together take the speed from 1 to 4. The matching
		// slow-down pair brings it back to 1.
		Do("click FasterButton", "key Equals");
		Assert.Equal(4f, Time.timeScale);
		Do("key Minus", "click SlowerButton");
		Assert.Equal(1f, Time.timeScale);
		Do("click PauseButton");
		Assert.Equal(0f, Time.timeScale);
		// While paused, the label keeps showing the speed that the pause interrupted.
		Assert.Equal("1x", Shown("TopLeft/Speed/Text"));
		Do("key Space", "click FasterButton", "wait 0.1");
		Assert.Equal("2x", Shown("TopLeft/Speed/Text"));
	}

	[Fact]
	public void J04_SpeciesLive()
	{
		Start(7);
		// Planet 5's first group is its natives. One tick, reached after 2.1 s, adds each strength
		// to its resource once and multiplies the population by 1 + growthFactor, within 0.5.
		AlienGroup group = Native("Planet 5");
		int diplomacy = group.diplomacy, science = group.science;
		float population = group.population;
		Do("wait 2.1");
		Assert.Equal(diplomacy + group.diplomacyStrength, group.diplomacy);
		Assert.Equal(science + group.scienceStrength, group.science);
		Assert.Equal(population * (1 + group.growthFactor), group.population, 0.5f);
		Assert.Equal("Hi, we're ok. No worries.", group.message);
	}

	[Fact]
	public void J05_TheInfection()
	{
		Start(7);
		// Five Faster clicks shorten the wait for the scripted infection, and WaitForMessage
		// dismisses any other message that shows in the meantime.
		Fastest();
		Planet planet = Find<Planet>("Planet 4");
		AlienGroup native = planet.alienGroups[0], virr = planet.alienGroups[1];
		DialogScript infect = WaitForMessage("MessageBoxInfect");
		Assert.Equal("The Virr show themselves in the Orsonians of Planet 4: " + virr.population.ToString("#,0") + " Virr.", infect.GetText());
		Assert.Equal(planet.transform, CameraTarget);
		Assert.False(virr.isHiddenInfected);
		Assert.Equal(0f, native.infectedPopulation);
		WaitForMessage("MessageBoxRecover");
		Do("click OK");
		Assert.True(planet.virrControl);
		FlowPath attack = Assert.Single(Flows("Planet 4"));
		Assert.True(attack.flowMilitary);
		// The military flow the Virr start must point at the nearest other planet that still has
		// population, measured by world-space distance.
		Planet nearest = Planets.Where(p => p != planet && p.totalPopulation > 0).OrderBy(p => (p.transform.position - planet.transform.position).magnitude).First();
		Assert.Equal(nearest.transform, attack.to);
	}

	[Fact]
	public void J06_ChooseAResource()
	{
		Start(7);
		// Turning on M after D leaves D off, so at most one resource filter is on at a time, and
		// its sprite is named on or off.
		Do("click ResourceBox-D", "click ResourceBox-M");
		Assert.False(Find<ResourceFilterClick>("ResourceBox-D").isOn);
		Assert.True(Find<ResourceFilterClick>("ResourceBox-M").isOn);
		Assert.Equal("on", Find<SpriteRenderer>("ResourceBox-M").sprite.name);
		Do("click ResourceBox-M");
		Assert.False(Find<ResourceFilterClick>("ResourceBox-M").isOn);
		Assert.Equal("off", Find<SpriteRenderer>("ResourceBox-M").sprite.name);
	}

	[Fact]
	public void J07_DrawAFlow()
	{
		Start(7);
		// Flow turns the resource filter on, drags from the first planet to the second, and turns
		// the filter off again.
		Flow("D", "Gates", "Planet 1");
		FlowPath flow = Assert.Single(Flows("Gates"));
		Assert.True(flow.flowDiplomacy);
		Assert.Equal(Find<Transform>("Planet 1"), flow.to);
	}

	[Fact]
	public void J08_FlowsAtWork()
	{
		Start(7);
		Flow("D", "Gates", "Planet 1");
		// Conversion must happen within 10 s. After it, the flow that did the work is removed.
		DialogScript converted = WaitForMessage("MessageBoxConverted", 10);
		Assert.Equal("The Orsonians of Planet 1 join the Concordium.", converted.GetText());
		Assert.True(Native("Planet 1").underControl);
		Assert.Empty(Flows("Gates"));
	}

	[Fact]
	public void J09_CutAFlow()
	{
		Start(7);
		Flow("S", "Gates", "Planet 5");
		Do("click CutFlowButton");
		Assert.True(GlobalTicker.cutFlow);
		// Each flow is cloned under its source planet, and the click lands on its child Collider.
		Do("click Gates/FlowPath(Clone)/Collider");
		Assert.Empty(Flows("Gates"));
		Assert.False(GlobalTicker.cutFlow);
	}

	[Fact]
	public void J10_SelectAndLook()
	{
		Start(7);
		Do("point Planet 5", "press", "release");
		Assert.Equal("Planet 5", CameraTarget.name);
		Assert.Equal("Planet 5", Shown("TopRight/PlanetBox/Title"));
		float distance = (Camera.main.transform.position - CameraTarget.position).magnitude;
		Do("scroll -0.5");
		// Scrolling -0.5 on the target moves the camera 400 units further away, within 1.
		Assert.Equal(distance + 400f, (Camera.main.transform.position - CameraTarget.position).magnitude, 1f);
		Do("key Tab");
		Assert.Equal("Planet 6", Shown("TopRight/PlanetBox/Title"));
		Do("key LeftShift Tab");
		Assert.Equal("Planet 5", Shown("TopRight/PlanetBox/Title"));
		Do("point -Sun-", "press", "release");
		Assert.Null(CameraTarget);
		Vector3 before = Camera.main.transform.position;
		// A drag that starts on the sun and ends on another planet moves the camera, and it does
		// not select the planet it ends on.
		Do("point -Sun-", "press", "point Gates", "release");
		Assert.NotEqual(before, Camera.main.transform.position);
	}

	[Fact]
	public void J11_ThePlanetBox()
	{
		Start(7);
		Do("point Planet 5", "press", "release", "wait 2");
		// Both checks run after a wait so the planet box has refreshed. The title is white for a
		// planet not under control and green for Gates.
		Assert.Equal(Color.white, Find<TextMesh>("PlanetBox/Title").color);
		Planet planet = Find<Planet>("Planet 5");
		Assert.Equal("Planet 5", Shown("TopRight/PlanetBox/Title"));
		Assert.Equal(planet.maxPopulation.ToString("#,0") + " / " + planet.supportPopulation.ToString("#,0") + " / 700,000 / ", Shown("TopRight/PlanetBox/Description"));
		Assert.Equal("Ockti", Shown("TopRight/PlanetBox/Group1/GroupName"));
		Assert.Equal("\"Hi, we're ok. No worries.\"", Shown("TopRight/PlanetBox/Group1/Message"));
		Assert.Equal("Ockti", Find<SpriteRenderer>("Group1/Face").sprite.name);
		// Military strength shows as "?" until enough intel has been gathered. Gates is under
		// control, so its military shows as a number.
		Assert.Equal("?", Shown("TopRight/PlanetBox/Group1/Stats/Military/Strength"));
		Assert.Null(Shown("TopRight/PlanetBox/Group2/GroupName"));
		Do("click Group1/Expand");
		Assert.NotNull(Shown("TopRight/PlanetBox/Group1/Stats/Intel/Resources"));
		Do("point Gates", "press", "release", "wait 0.1");
		Assert.Equal(Color.green, Find<TextMesh>("PlanetBox/Title").color);
		Assert.Equal(Native("Gates").military.ToString(), Shown("TopRight/PlanetBox/Group1/Stats/Military/Resources"));
	}

	[Fact]
	public void J12_AbandonedGroups()
	{
		Start(7);
		Fastest();
		AlienGroup native = Native("Planet 4"), virr = Find<Planet>("Planet 4").alienGroups[1];
		WaitForMessage("MessageBoxInfect");
		Do("click OK");
		// These strengths are read after the infection message is closed but before the recovery
		// message. At recovery the natives drop to zero and the Virr gain half of each, rounded
		// down by integer division, plus 5 on military. For example, a military of 7 gives 5 + 3 =
		// 8.
		int[] strengths = { native.diplomacyStrength, native.militaryStrength, native.productionStrength, native.scienceStrength };
		DialogScript recover = WaitForMessage("MessageBoxRecover");
		Assert.Equal("The Orsonians of Planet 4 are gone; the Virr take what they left.", recover.GetText());
		Assert.Equal(0, native.diplomacyStrength + native.militaryStrength + native.productionStrength + native.scienceStrength);
		Assert.Equal(new[] { strengths[0] / 2, 5 + strengths[1] / 2, strengths[2] / 2, strengths[3] / 2 }, new[] { virr.diplomacyStrength, virr.militaryStrength, virr.productionStrength, virr.scienceStrength });
	}

	[Fact]
	public void J13_WinOrLose()
	{
		// Seed 10 is won within 30 s by a military flow sent to the infected planet. Seed 3, left
		// alone at top speed, is lost within 60 s, and after the loss no controlled group has any
		// population left.
		Start(10);
		Fastest();
		DialogScript infect = WaitForMessage("MessageBoxInfect");
		string planet = infect.focus.name;
		Do("click OK");
		Flow("M", "Gates", planet);
		Assert.NotNull(WaitForMessage("MessageBoxVictory", 30));
		Start(3);
		Fastest();
		Assert.NotNull(WaitForMessage("MessageBoxDefeat", 60));
		Assert.DoesNotContain(GameObject.Find("-Planets-").GetComponentsInChildren<AlienGroup>(), g => g.underControl && g.population > 0);
	}

	[Fact]
	public void J14_Retry()
	{
		Start(7);
		Planet old = Find<Planet>("Planet 1");
		Do("wait 3", "click RetryButton");
		// The old planet has been destroyed, so the overloaded == in Object makes it compare equal
		// to null even though the reference is still held.
		Assert.True(old == null);
		Assert.Equal(0, GlobalTicker.tick);
		Assert.NotNull(Shown("Center/MessageBoxIntro1/Description"));
		// The new system is built from a prefab with Instantiate, which is why Gates now carries
		// the (Clone) suffix.
		Assert.True(Find<Planet>("Gates(Clone)").underControl);
		Assert.Single(GameObject.Find("-Planets-").GetComponentsInChildren<AlienGroup>(), g => g.isTheInfected);
		Do("click OK", "wait 2.1");
		Assert.Equal(1, GlobalTicker.tick);
	}

	[Fact]
	public void J15_Sound()
	{
		Start(7);
		Do("click SoundButton");
		Assert.True(Camera.main.GetComponent<AudioSource>().mute);
		Assert.Equal("Sound: off", Shown("TopLeft/SoundButton/Label"));
		Do("click SoundButton");
		Assert.False(Camera.main.GetComponent<AudioSource>().mute);
		Assert.Equal("Sound: on", Shown("TopLeft/SoundButton/Label"));
	}

	[Fact]
	public void J16_Exit()
	{
		Start(7);
		Do("click ExitButton");
		Assert.True(Application.quitCalled);
		// isWebPlayer is set only around the Start call, so no later test sees it. The check below
		// then reads the screen state that the game built at start.
		Application.isWebPlayer = true;
		Start(7);
		Application.isWebPlayer = false;
		Assert.Null(Shown("TopLeft/ExitButton/Label"));
	}

	[Fact]
	public void J17_ScreenUpkeep()
	{
		Start(7);
		Transform planet = GameObject.Find("Planet 5").transform, moon = GameObject.Find("Planet 6").transform;
		Vector3 before = planet.position;
		Do("wait 1");
		Assert.NotEqual(before, planet.position);
		// The distance from the world origin stays the same while the planet moves, to within
		// 0.01.
		Assert.Equal(before.magnitude, planet.position.magnitude, 0.01f);
		Assert.Equal(80, planet.GetComponent<LineRenderer>().positions.Length);
		Assert.True(planet.GetComponentInChildren<TrailRenderer>().enabled);
		Assert.False(moon.GetComponentInChildren<TrailRenderer>().enabled);
		Assert.Equal(Color.green, GameObject.Find("Gates/SelectRing").GetComponent<LineRenderer>().startColor);
		Assert.Equal(Color.black, planet.FindChild("SelectRing").GetComponent<LineRenderer>().startColor);
		Camera gui = Find<Camera>("GuiCamera");
		// The GUI camera's orthographic size is half the screen height divided by 50, and the
		// TopRight anchor sits at the viewport's top right corner.
		Assert.Equal(Screen.height / 2 / 50f, gui.orthographicSize);
		Assert.Equal(gui.ViewportToWorldPoint(new Vector3(1f, 1f, 1f)), GameObject.Find("Root/TopRight").transform.position);
		Assert.Equal("1234", LdTools.FormatNumber(1234));
	}
}
