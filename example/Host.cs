// The example host plays Unity's part: it starts a game on the scene, runs the frames
// and passes on the player's input, given as typed commands.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host
{
	public const float FrameLength = 1f / 30f;

	public static void NewGame(int? seed)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		EngineLoop.Clear();
		GlobalTicker.cutFlow = false;
		if (seed.HasValue) {
			Random.seed = seed.Value;
		}
		Scene.Build();
		EngineLoop.Frame(FrameLength);
	}

	public static void Wait(float seconds)
	{
		for (int i = 0; i < Mathf.RoundToInt(seconds / FrameLength) && !Application.quitCalled; i++) {
			EngineLoop.Frame(FrameLength);
		}
	}

	// runs one command; returns what it prints, or null for a line that is not a command
	public static List<string> Run(string line)
	{
		string[] words = line.Trim().Split(' ', 2);
		string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
		GameObject target = GameObject.Find(argument);
		List<string> printed = new List<string>();
		switch (words[0]) {
		case "wait" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
			Wait(seconds);
			break;
		case "click" when target != null:
			foreach (string message in new[] { "OnMouseOver", "OnMouseDown", "OnMouseUp OnMouseUpAsButton", "OnMouseExit" }) {
				foreach (string part in message.Split(' ').Where(_ => target && target.activeInHierarchy)) {
					target.SendMessage(part);
				}
				EngineLoop.Frame(FrameLength);
			}
			break;
		case "key" when argument.Split(' ').All(k => System.Enum.TryParse(k, out KeyCode _)):
			Input.keys.UnionWith(argument.Split(' ').Select(k => System.Enum.Parse<KeyCode>(k)));
			EngineLoop.Frame(FrameLength);
			Input.keys.Clear();
			EngineLoop.Frame(FrameLength);
			break;
		case "point" when target != null:
			Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
			EngineLoop.Frame(FrameLength);
			break;
		case "press":
		case "release":
			Input.mouseButton = words[0] == "press";
			EngineLoop.Frame(FrameLength);
			break;
		case "scroll" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float turn):
			Input.scrollWheel = turn;
			EngineLoop.Frame(FrameLength);
			break;
		case "show":
			printed.AddRange(Screen());
			break;
		default:
			return null;
		}
		return printed;
	}

	// what the GUI camera shows: each text on an active object of the GUI layer, by its path
	public static IEnumerable<string> Screen()
	{
		foreach (TextMesh text in GameObject.Find("GuiCamera").GetComponentsInChildren<TextMesh>().Where(t => t.gameObject.layer == Scene.Gui)) {
			string path = text.name;
			for (Transform parent = text.transform.parent; parent != null; parent = parent.parent) {
				path = parent.name + "/" + path;
			}
			yield return path + ": " + text.text.Replace("\n", " / ");
		}
	}
}
