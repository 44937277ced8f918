using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Drives a game the way the example host does, with its commands.
static class Play
{
	/// <summary>
	/// The seed picks the generated system. Without dismissing, the intro stays up and game time
	/// stays at zero.
	/// </summary>
	public static void Start(int seed, bool dismissIntro = true)
	{
		Host.NewGame(seed);
		if (dismissIntro) {
			Do("click OK");
		}
	}

	/// <summary>
	/// A null reply from the host fails the test at that command, so a click or key the host cannot
	/// carry out stops the test where it happened.
	/// </summary>
	public static void Do(params string[] lines)
	{
		foreach (string line in lines) {
			Assert.NotNull(Host.Run(line));
		}
	}

	// what the screen shows at a path under GuiCamera/Root, or null
	public static string Shown(string path) => Host.Screen().Where(l => l.StartsWith("GuiCamera/Root/" + path + ": ")).Select(l => l.Substring(l.IndexOf(": ") + 2)).FirstOrDefault();

	public static void Flow(string resource, string from, string to)
	{
		Do("click ResourceBox-" + resource, "point " + from, "press", "point " + to, "release", "click ResourceBox-" + resource);
	}

	/// <summary>
	/// Speed is held at maxSpeed, so clicks past the limit change nothing.
	/// </summary>
	public static void Fastest() => Do("click FasterButton", "click FasterButton", "click FasterButton", "click FasterButton", "click FasterButton");

	// waits a second at a time, dismissing other messages, until the named message shows
	public static DialogScript WaitForMessage(string name, int seconds = 300)
	{
		for (int i = 0; i < seconds; i++) {
			DialogScript top = DialogScript.topDialog;
			if (top && top.gameObject.activeSelf) {
				if (top.name.StartsWith(name)) {
					return top;
				}
				Do("click OK");
			}
			Host.Wait(1f);
		}
		return null;
	}

	public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
	public static Planet[] Planets => GameObject.Find("-Planets-").GetComponentsInChildren<Planet>();
	/// <summary>
	/// Index 0 is the planet's first group; the tests take index 1 as the Virr on an infected
	/// planet.
	/// </summary>
	public static AlienGroup Native(string planet) => Find<Planet>(planet).alienGroups[0];
	public static FlowPath[] Flows(string planet) => Find<Planet>(planet).GetComponentsInChildren<FlowPath>();
	public static Transform CameraTarget => Camera.main.GetComponent<DragMousePerspective>().target;
}
