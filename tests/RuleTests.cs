/*
 * Checks the limits and branches under the jobs: how far the speed can go, which flows can be
 * drawn, replaced or cut, intel, military takeover, goods and settlers, overpopulation and food
 * riots, and the end messages. Each test starts its own seeded game through Play and drives it
 * only with host commands. Most check game fields after waiting a fixed time, or until a named
 * message or group message appears.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// The rules and branches that the jobs rest on.
public class RuleTests
{
	[Fact]
	public void Speed_HeldBetweenItsLimits_AlsoWhilePaused()
	{
		Start(7);
		// Sixteen speed-ups, from button and keypad together, pin the speed at maxSpeed, and
		// sixteen slow-downs stop it at 0.125.
		for (int i = 0; i < 8; i++) {
			Do("click FasterButton", "key KeypadPlus");
		}
		Assert.Equal(GlobalTicker.maxSpeed, Time.timeScale);
		for (int i = 0; i < 8; i++) {
			Do("click SlowerButton", "key KeypadMinus");
		}
		Assert.Equal(0.125f, Time.timeScale);
		PauseButtonClick pause = Find<PauseButtonClick>("PauseButton");
		// While paused, speed changes go into prevSpeed and timeScale stays 0. Space then restores
		// the stored speed.
		Do("key Space");
		for (int i = 0; i < 8; i++) {
			Do("click FasterButton", "key Equals");
		}
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(GlobalTicker.maxSpeed, pause.prevSpeed);
		for (int i = 0; i < 8; i++) {
			Do("click SlowerButton", "key Minus");
		}
		Assert.Equal(0.125f, pause.prevSpeed);
		Do("key Space");
		Assert.Equal(0.125f, Time.timeScale);
	}

	[Fact]
	public void Flow_OfTheSameResourceReplacesTheOld_OthersStay()
	{
		Start(7);
		Flow("D", "Gates", "Planet 1");
		Flow("S", "Gates", "Planet 1");
		// A second flow of the same resource from Gates replaces the first one, whatever its
		// target. The science flow stays, leaving two flows.
		Flow("D", "Gates", "Planet 5");
		FlowPath[] flows = Flows("Gates");
		Assert.Equal(2, flows.Length);
		Assert.Equal("Planet 5", flows.Single(f => f.flowDiplomacy).to.name);
		Assert.Equal("Planet 1", flows.Single(f => f.flowScience).to.name);
	}

	[Fact]
	public void Flow_IsDrawnOnlyFromControlToAnotherPlanet()
	{
		Start(7);
		// No flow is made to the sun, from a planet to itself, or from a planet not under control.
		// A plain click on Gates afterwards still selects it.
		Flow("D", "Gates", "-Sun-");
		Flow("D", "Gates", "Gates");
		Flow("D", "Planet 5", "Planet 1");
		Assert.Empty(Flows("Gates"));
		Assert.Empty(Flows("Planet 5"));
		Do("point Gates", "press", "release");
		Assert.Equal("Gates", CameraTarget.name);
	}

	[Fact]
	public void Flow_IsCutOnlyInCutMode()
	{
		Start(7);
		Flow("S", "Gates", "Planet 5");
		Do("click Gates/FlowPath(Clone)/Collider");
		Assert.Single(Flows("Gates"));
		// The second click on CutFlowButton turns cut mode off again, so the click on the flow
		// leaves it in place.
		Do("click CutFlowButton", "click CutFlowButton", "click Gates/FlowPath(Clone)/Collider");
		Assert.Single(Flows("Gates"));
	}

	[Fact]
	public void Science_RaisesIntel_UntilTheStatisticsShow()
	{
		Start(7);
		Do("point Planet 5", "press", "release", "wait 0.1");
		Assert.Equal("?", Shown("TopRight/PlanetBox/Group1/Stats/Diplomacy/Resources"));
		Assert.Equal("?", Shown("TopRight/PlanetBox/Group1/Stats/Infected/Resources"));
		Flow("S", "Gates", "Planet 5");
		Do("wait 2");
		AlienGroup ockti = Native("Planet 5");
		// The science flow raises intel above diplomacy, which makes the diplomacy figure show.
		// Military still shows "?", and Gates spends science on the flow.
		Assert.True(ockti.intel > ockti.diplomacy);
		Assert.Equal(ockti.diplomacy.ToString(), Shown("TopRight/PlanetBox/Group1/Stats/Diplomacy/Resources"));
		Assert.Equal("?", Shown("TopRight/PlanetBox/Group1/Stats/Military/Resources"));
		Assert.True(Native("Gates").scienceChange < 0);
	}

	[Fact]
	public void Military_TakesAGroupWhenItsMilitaryIsGone()
	{
		Start(7);
		Flow("M", "Gates", "Planet 2");
		DialogScript taken = WaitForMessage("MessageBoxMilitaryControl", 20);
		Assert.Equal("Our forces hold the Ockti of Planet 2.", taken.GetText());
		Assert.Equal(0, Native("Planet 2").military);
		Assert.True(Native("Planet 2").underControl);
		Assert.Empty(Flows("Gates"));
	}

	[Fact]
	public void FlowsBetweenPlanetsUnderControl_MoveGoodsAndSettlePopulation()
	{
		Start(7);
		Flow("D", "Gates", "Planet 1");
		WaitForMessage("MessageBoxConverted", 10);
		Do("click OK");
		Flow("G", "Gates", "Planet 1");
		Flow("P", "Gates", "Planet 1");
		int goods = Native("Planet 1").production;
		float population = Native("Gates").population;
		Do("wait 2");
		// Once Planet 1 is under control, the goods flow adds more than its own production
		// strength. The population flow settles a Concordium group there, drawn from Gates'
		// natives.
		Assert.True(Native("Planet 1").production > goods + Native("Planet 1").productionStrength);
		AlienGroup settlers = Find<Planet>("Planet 1").alienGroups.Single(g => g.speciesName == "Concordium");
		Assert.True(settlers.underControl);
		Assert.True(settlers.population > 1f);
		Assert.True(Native("Gates").population < population);
	}

	[Fact]
	public void OverPopulation_EatsGoods_ThenStartsFoodRiots()
	{
		Start(7);
		Fastest();
		AlienGroup group = Native("Planet 10");
		Planet planet = Find<Planet>("Planet 10");
		// The loop waits at most 3000 frames, about 100 s of frames, for the group's message to
		// change. The second loop does the same for the riot message.
		for (int i = 0; i < 3000 && group.message != "They're eating everything!"; i++) {
			Host.Wait(Host.FrameLength);
		}
		int goods = group.production;
		Do("wait 0.5");
		Assert.True(group.production < goods);
		for (int i = 0; i < 3000 && group.message != "Food riots! Oh help us!"; i++) {
			Host.Wait(Host.FrameLength);
		}
		Assert.Equal(0, group.production);
		Assert.True(group.population < planet.supportPopulation);
		// settlers far over a moon's support riot down to no one, not below
		Start(7);
		Fastest();
		Flow("D", "Gates", "Planet 2");
		WaitForMessage("MessageBoxConverted", 20);
		Do("click OK");
		Flow("P", "Gates", "Planet 2");
		Assert.Null(WaitForMessage("MessageBoxNone", 20)); // 20 s, dismissing messages
		Assert.DoesNotContain(Find<Planet>("Planet 2").alienGroups, g => g.population < 0);
	}

	[Fact]
	public void PlanetBox_ShowsOverPopulationInRed_AndTheShadowWithoutTags()
	{
		Start(7);
		Do("point Planet 6", "press", "release", "wait 0.1");
		// Overpopulation is wrapped in red colour tags in the description, while its shadow text
		// shows the bare number.
		Assert.EndsWith("<color=red>100,000</color> / ", Shown("TopRight/PlanetBox/Description"));
		Assert.EndsWith(" / 100,000 / ", Shown("TopRight/PlanetBox/Description/Shadow"));
	}

	[Fact]
	public void VictoryAndDefeat_AreEachShownOnce()
	{
		Start(3);
		Fastest();
		// After the defeat is dismissed, 20 more seconds at top speed bring neither a second
		// defeat nor a victory message.
		WaitForMessage("MessageBoxDefeat", 60);
		Do("click OK");
		Assert.Null(WaitForMessage("MessageBoxDefeat", 20));
		Assert.Null(WaitForMessage("MessageBoxVictory", 1));
	}
}
