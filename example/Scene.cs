// The example host's scene: in Unity the engine loads it from the game's scene and prefab files;
// here it is built in code, with only the objects, components and values that the scripts look up.
using UnityEngine;

/// <summary>
/// Builds the example game's starting scene in code: it registers two layer names and four prefabs
/// under Resources paths, then makes the main camera, a GUI camera whose anchored children form the
/// HUD and the message dialogs, the sun's GlobalTicker, and the planet generator with the Gates
/// under it. Host.NewGame calls Build once per game, after the engine loop is cleared and before
/// the first frame. The helpers below put each new object at its parent's local origin, mostly on
/// the parent's layer. Names matter here: Host finds command targets by name and lists texts by
/// their path of names.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Layer indices that Build registers under the names "GUI" and "Planets"; a ray-cast mask for
	/// planet bodies is 1 &lt;&lt; 9 = 512.
	/// </summary>
	public const int Gui = 8, Planets = 9;
	static readonly Sprite normal = new Sprite { name = "normal" }, hover = new Sprite { name = "hover" };
	static readonly Sprite on = new Sprite { name = "on" }, off = new Sprite { name = "off" };

	public static void Build()
	{
		// Until these are added, LayerMask.NameToLayer knows only "Default" and gives -1 for "GUI"
		// or "Planets".
		LayerMask.layers["GUI"] = Gui;
		LayerMask.layers["Planets"] = Planets;
		// The prefabs must be registered before anything loads them: the Gates at the end of
		// Build, and CreatePlanet, which loads its prefab by path. The AlienGroup prefab is a bare
		// object holding only that script.
		Resources.Register("Prefabs/Planet", PlanetPrefab());
		Resources.Register("Prefabs/AlienGroup", new GameObject("AlienGroup").AddComponent<AlienGroup>().gameObject);
		Resources.Register("Prefabs/FlowPath", FlowPathPrefab());
		Resources.Register("Prefabs/Gates", GatesPrefab());

		// Tagged MainCamera so that Camera.main returns it. Euler(45, 0, 0) turns its forward axis
		// to (0, -0.707, 0.707), so from (0, 200, -200) its centre line reaches the origin after
		// about 283 units.
		GameObject main = new GameObject("Main Camera") { tag = "MainCamera" };
		main.transform.position = new Vector3(0f, 200f, -200f);
		main.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
		main.AddComponent<Camera>();
		main.AddComponent<DragMousePerspective>().catchMouse = true;
		main.AddComponent<ClickPlanetFocus>();
		main.AddComponent<AudioSource>();

		GameObject guiCamera = Make("GuiCamera", null, Gui);
		guiCamera.transform.position = new Vector3(0f, -1000f, 0f);
		guiCamera.AddComponent<Camera>().orthographic = true;
		guiCamera.AddComponent<FixOrthoSize>();
		Transform root = Make("Root", guiCamera.transform, Gui).transform;
		// TopLeft and TopRight are on layer 0, and so is everything built under them, since the
		// helpers copy the parent's layer; only Root, Center and the messages are on Gui, and
		// Host.Screen lists only Gui-layer texts. The anchors' FindGuiLoc values are (0, 1), (1,
		// 1) and (0.5, 0.5), each with z = 1.
		Transform topLeft = Anchor(root, "TopLeft", 0f, 1f, 0), topRight = Anchor(root, "TopRight", 1f, 1f, 0);
		Transform center = Anchor(root, "Center", 0.5f, 0.5f, Gui);

		// Five boxes named ResourceBox-D, -M, -G, -S and -P; each label takes the colour given,
		// and each box starts with the off sprite.
		Transform boxes = Make("ResourceBoxes", topLeft, 0).transform;
		ResourceBox(boxes, "D", new Color(0.3f, 0.6f, 1f));
		ResourceBox(boxes, "M", new Color(1f, 0.3f, 0.3f));
		ResourceBox(boxes, "G", new Color(1f, 0.9f, 0.2f));
		ResourceBox(boxes, "S", new Color(0.7f, 0.5f, 1f));
		ResourceBox(boxes, "P", new Color(1f, 0.6f, 0.2f));
		Transform speed = Make("Speed", topLeft, 0).transform;
		Text(speed, "Text", "1x");
		Button<PauseButtonClick>(speed, "PauseButton", "||");
		Button<DecelButtonClick>(speed, "SlowerButton", "<<");
		Button<AccelButtonClick>(speed, "FasterButton", ">>");
		// The label starts white, the TextMesh default, and is set gray here;
		// GetComponentInChildren finds the Label child that Button made.
		Button<CutFlowClick>(topLeft, "CutFlowButton", "Cut flow").GetComponentInChildren<TextMesh>().color = Color.gray;
		Button<SoundButtonClick>(topLeft, "SoundButton", "Sound: on");
		// The script is kept so that the help dialog, made further down, can be put in its dialog
		// field.
		HelpButtonPress help = Button<HelpButtonPress>(topLeft, "HelpButton", "Help");
		Button<RetryButton>(topLeft, "RetryButton", "Retry");
		Button<ExitButtonClick>(topLeft, "ExitButton", "Exit");

		// The planet box script gets its title, description and three group boxes through fields;
		// the Shadow text is a child of the description, so its path ends
		// PlanetBox/Description/Shadow.
		PlanetBoxFill planetBox = Make("PlanetBox", topRight, 0).AddComponent<PlanetBoxFill>();
		planetBox.title = Text(planetBox.transform, "Title", string.Empty);
		planetBox.description = Text(planetBox.transform, "Description", string.Empty);
		Text(planetBox.description.transform, "Shadow", string.Empty).gameObject.AddComponent<ShadowText>();
		planetBox.group1 = GroupBox(planetBox.transform, "Group1");
		planetBox.group2 = GroupBox(planetBox.transform, "Group2");
		planetBox.group3 = GroupBox(planetBox.transform, "Group3");

		// The texts keep their {name} placeholders as built, and each of these dialogs starts
		// inactive.
		Message<DialogScript>(center, "MessageBoxVictory", "Victory! No Virr remain in the system.");
		Message<DialogScript>(center, "MessageBoxDefeat", "Defeat. Nothing is left under your control.");
		Message<DialogScript>(center, "MessageBoxInfect", "The Virr show themselves in the {species} of {planet}: {infected} Virr.");
		Message<DialogScript>(center, "MessageBoxRecover", "The {species} of {planet} are gone; the {claimant} take what they left.");
		Message<DialogScript>(center, "MessageBoxConverted", "The {species} of {planet} join the Concordium.");
		Message<DialogScript>(center, "MessageBoxMilitaryControl", "Our forces hold the {species} of {planet}.");
		Message<DialogScript>(center, "MessageBoxVirrMilitaryConquest", "The Virr conquer the {species} of {planet}.");
		help.dialog = Message<HelpDialogScript>(center, "MessageBoxHelp", "Choose a resource, then drag from a planet under control to another planet. Find the Virr and rid the system of them.");
		// The intro is the one message created active; FindChild("OK") picks the button that
		// Message made for it and adds ShowGuiOnIntro there.
		Message<DialogScript>(center, "MessageBoxIntro1", "The Concordium arrives through the Gates. The Virr hide inside one species of this system: find them and stop them.", true)
			.transform.FindChild("OK").gameObject.AddComponent<ShowGuiOnIntro>();

		new GameObject("-Sun-").AddComponent<GlobalTicker>();
		GameObject planets = new GameObject("-Planets-");
		planets.AddComponent<GenerateStellarSystem>();
		GameObject gates = Object.Instantiate(Resources.Load("Prefabs/Gates")) as GameObject;
		gates.name = "Gates";
		gates.transform.parent = planets.transform;
	}

	static GameObject Make(string name, Transform parent, int layer)
	{
		// A null parent, as for GuiCamera, leaves the object at the top level; the local position
		// is zeroed after parenting, so the object starts at its parent's origin.
		GameObject made = new GameObject(name) { layer = layer };
		made.transform.parent = parent;
		made.transform.localPosition = Vector3.zero;
		return made;
	}

	static TextMesh Text(Transform parent, string name, string text)
	{
		TextMesh textMesh = Make(name, parent, parent.gameObject.layer).AddComponent<TextMesh>();
		textMesh.text = text;
		return textMesh;
	}

	static Transform Anchor(Transform root, string name, float x, float y, int layer)
	{
		GameObject anchor = Make(name, root, layer);
		anchor.AddComponent<FindGuiLoc>().guiLoc = new Vector3(x, y, 1f);
		return anchor.transform;
	}

	// a button: its script, a sprite and a text child; the sprites go in the script's sprite fields
	static T Button<T>(Transform parent, string name, string label) where T : MonoBehaviour, new()
	{
		GameObject button = Make(name, parent, parent.gameObject.layer);
		button.AddComponent<SpriteRenderer>().sprite = normal;
		Text(button.transform, "Label", label);
		T script = button.AddComponent<T>();
		// The sprite fields are looked up by reflection: a script without a public normalSprite or
		// hoverSprite field gets nothing, because ?. skips SetValue when GetField returns null.
		typeof(T).GetField("normalSprite")?.SetValue(script, normal);
		typeof(T).GetField("hoverSprite")?.SetValue(script, hover);
		return script;
	}

	static void ResourceBox(Transform parent, string letter, Color color)
	{
		GameObject box = Make("ResourceBox-" + letter, parent, parent.gameObject.layer);
		box.AddComponent<SpriteRenderer>().sprite = off;
		Text(box.transform, "Label", letter).color = color;
		ResourceFilterClick filter = box.AddComponent<ResourceFilterClick>();
		filter.onSprite = on;
		filter.offSprite = off;
	}

	static GroupStatBoxFill GroupBox(Transform parent, string name)
	{
		GameObject box = Make(name, parent, parent.gameObject.layer);
		Text(box.transform, "GroupName", string.Empty);
		Text(box.transform, "Message", string.Empty);
		Make("Face", box.transform, box.layer).AddComponent<SpriteRenderer>();
		Make("Expand", box.transform, box.layer).AddComponent<ClickAlienExpand>();
		Transform stats = Make("Stats", box.transform, box.layer).transform;
		// Every row gets Resources and FlowChange/Text, but only the first four also get Strength,
		// so Group1/Stats/Military/Strength exists while Group1/Stats/Population/Strength does
		// not.
		foreach (string row in new[] { "Diplomacy", "Military", "Science", "Production", "Population", "Intel", "Converted", "Infected" }) {
			Transform rowObject = Make(row, stats, box.layer).transform;
			if (row == "Diplomacy" || row == "Military" || row == "Science" || row == "Production") {
				Text(rowObject, "Strength", string.Empty);
			}
			Text(rowObject, "Resources", string.Empty);
			Text(Make("FlowChange", rowObject, box.layer).transform, "Text", string.Empty);
		}
		GroupStatBoxFill fill = box.AddComponent<GroupStatBoxFill>();
		// Faces fill sprite1 to sprite6 in this order, from sprite1 = Sharkkz to sprite6 = Virr.
		// GetField is not checked for null here, so GroupStatBoxFill needs all six public fields,
		// or SetValue throws NullReferenceException.
		string[] faces = { "Sharkkz", "Njarchats", "Orsonians", "Ockti", "Concordium", "Virr" };
		for (int i = 0; i < faces.Length; i++) {
			typeof(GroupStatBoxFill).GetField("sprite" + (i + 1)).SetValue(fill, new Sprite { name = faces[i] });
		}
		return fill;
	}

	// a message: its Description, an OK button, and the dialog script; all but the intro wait inactive
	static GameObject Message<T>(Transform center, string name, string text, bool active = false) where T : DialogScript, new()
	{
		// Messages are always on the Gui layer, whatever center's layer is, and SetActive runs
		// before the children are added, so they are made under a parent that may already be
		// inactive.
		GameObject message = Make(name, center, Gui);
		message.SetActive(active);
		Text(message.transform, "Description", text);
		Button<ButtonHoverOk>(message.transform, "OK", "OK");
		message.AddComponent<T>();
		return message;
	}

	static GameObject PlanetPrefab()
	{
		GameObject planet = new GameObject("Planet");
		planet.AddComponent<LineRenderer>();
		SelectRing(planet.transform);
		Make("Trail", planet.transform, 0).AddComponent<TrailRenderer>();
		Body(planet.transform);
		planet.AddComponent<Planet>();
		planet.AddComponent<RotateAroundTarget>();
		return planet;
	}

	static void SelectRing(Transform planet)
	{
		GameObject ring = Make("SelectRing", planet, 0);
		ring.AddComponent<LineRenderer>();
		// A radius of 3 puts the ring outside the body's collider, whose radius is 2.
		ring.AddComponent<RenderSelectRing>().radius = 3f;
	}

	static void Body(Transform planet)
	{
		// This sphere of radius 2 on the Planets layer is the only collider on a planet, and the
		// one a ray cast with mask 512 can hit.
		Make("Body", planet, Planets).AddComponent<SphereCollider>().radius = 2f;
	}

	static GameObject FlowPathPrefab()
	{
		GameObject flowPath = new GameObject("FlowPath");
		flowPath.AddComponent<LineRenderer>();
		GameObject collider = Make("Collider", flowPath.transform, 0);
		collider.AddComponent<CapsuleCollider>();
		collider.AddComponent<FlowClick>();
		flowPath.AddComponent<FlowPath>();
		return flowPath;
	}

	// the Gates: a planet of size 0 that supports the Concordium it starts with
	static GameObject GatesPrefab()
	{
		// Unlike the Planet prefab, it has no LineRenderer, trail or RotateAroundTarget, and it
		// starts at (0, 0, -30).
		GameObject gates = new GameObject("Gates");
		gates.transform.position = new Vector3(0f, 0f, -30f);
		SelectRing(gates.transform);
		Body(gates.transform);
		Planet planet = gates.AddComponent<Planet>();
		planet.planetName = "Gates";
		// Set directly: CreatePlanet would set surface to size × size, but size is left at its
		// default here.
		planet.surface = 1f;
		planet.lifeSupportRatio = 1f;
		// Its group is a plain child object made here, not an instance of Prefabs/AlienGroup.
		AlienGroup concordium = Make("Concordium", gates.transform, 0).AddComponent<AlienGroup>();
		concordium.speciesName = "Concordium";
		concordium.underControl = true;
		concordium.population = 50000f;
		concordium.diplomacyStrength = concordium.militaryStrength = concordium.productionStrength = concordium.scienceStrength = 5;
		concordium.diplomacy = concordium.military = concordium.production = concordium.science = 200;
		return gates;
	}
}
