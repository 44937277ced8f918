/*
 * Fills a stat panel for one AlienGroup every frame. Awake looks up the child TextMeshes and the
 * face sprite by path once, and LateUpdate copies the group's values into them. For groups the
 * player does not control, values show "?" unless the group's intel is above the matching stat,
 * and each change row is hidden while its change is zero. Nothing is written while group is null,
 * so the panel keeps what it last showed.
 */
using UnityEngine;

public class GroupStatBoxFill : MonoBehaviour
{
	/// <summary>
	/// The group on display; it can be swapped at any time, and the next LateUpdate refreshes every
	/// field.
	/// </summary>
	public AlienGroup group;
	
	protected TextMesh nameText;
	protected TextMesh messageText;
	protected SpriteRenderer avatar;
	
	protected TextMesh dipStrengthText;
	protected TextMesh dipResourceText;
	protected TextMesh dipChangeText;
	protected TextMesh milStrengthText;
	protected TextMesh milResourceText;
	protected TextMesh milChangeText;
	protected TextMesh sciStrengthText;
	protected TextMesh sciResourceText;
	protected TextMesh sciChangeText;
	protected TextMesh prdStrengthText;
	protected TextMesh prdResourceText;
	protected TextMesh prdChangeText;
	
	protected TextMesh convertResourceText;
	protected TextMesh convertChangeText;
	protected TextMesh infectedResourceText;
	protected TextMesh infectedChangeText;
	protected TextMesh intelResourceText;
	protected TextMesh intelChangeText;
	protected TextMesh popResourceText;
	protected TextMesh popChangeText;

	/// <summary>
	/// Portraits picked in LateUpdate by species name, one for each of six fixed names.
	/// </summary>
	public Sprite sprite1;
	public Sprite sprite2;
	public Sprite sprite3;
	public Sprite sprite4;
	public Sprite sprite5;
	public Sprite sprite6;

	/// <summary>
	/// These paths must match the panel's child hierarchy; renaming or moving a child breaks the
	/// lookup.
	/// </summary>
	void Awake () 
	{
		nameText = transform.FindChild("GroupName").GetComponent<TextMesh>();
		messageText = transform.FindChild("Message").GetComponent<TextMesh>();
		avatar = transform.FindChild("Face").GetComponent<SpriteRenderer>();
		
		dipStrengthText = transform.FindChild("Stats/Diplomacy/Strength").GetComponentInChildren<TextMesh>();
		dipResourceText = transform.FindChild("Stats/Diplomacy/Resources").GetComponentInChildren<TextMesh>();
		dipChangeText = transform.FindChild("Stats/Diplomacy/FlowChange").GetComponentInChildren<TextMesh>();
		
		milStrengthText = transform.FindChild("Stats/Military/Strength").GetComponentInChildren<TextMesh>();
		milResourceText = transform.FindChild("Stats/Military/Resources").GetComponentInChildren<TextMesh>();
		milChangeText = transform.FindChild("Stats/Military/FlowChange").GetComponentInChildren<TextMesh>();

		sciStrengthText = transform.FindChild("Stats/Science/Strength").GetComponentInChildren<TextMesh>();
		sciResourceText = transform.FindChild("Stats/Science/Resources").GetComponentInChildren<TextMesh>();
		sciChangeText = transform.FindChild("Stats/Science/FlowChange").GetComponentInChildren<TextMesh>();
		
		prdStrengthText = transform.FindChild("Stats/Production/Strength").GetComponentInChildren<TextMesh>();
		prdResourceText = transform.FindChild("Stats/Production/Resources").GetComponentInChildren<TextMesh>();
		prdChangeText = transform.FindChild("Stats/Production/FlowChange").GetComponentInChildren<TextMesh>();

		popResourceText = transform.FindChild("Stats/Population/Resources").GetComponentInChildren<TextMesh>();
		popChangeText = transform.FindChild("Stats/Population/FlowChange").GetComponentInChildren<TextMesh>();
		
		intelResourceText = transform.FindChild("Stats/Intel/Resources").GetComponentInChildren<TextMesh>();
		intelChangeText = transform.FindChild("Stats/Intel/FlowChange").GetComponentInChildren<TextMesh>();
		
		convertResourceText = transform.FindChild("Stats/Converted/Resources").GetComponentInChildren<TextMesh>();
		convertChangeText = transform.FindChild("Stats/Converted/FlowChange").GetComponentInChildren<TextMesh>();
		
		infectedResourceText = transform.FindChild("Stats/Infected/Resources").GetComponentInChildren<TextMesh>();
		infectedChangeText = transform.FindChild("Stats/Infected/FlowChange").GetComponentInChildren<TextMesh>();
	}

	/// <summary>
	/// Runs after every Update of the frame, so it shows the group's values as they stand at the
	/// end of the frame.
	/// </summary>
	void LateUpdate ()
	{
		if(group != null)
		{
			// Intel decides what is visible: above diplomacy reveals diplomacy and science, above
			// military reveals military, either one reveals production and exact population, and
			// above the uninfected population reveals infection. For example, intel 50, diplomacy
			// 40 and military 60 show diplomacy and science but hide military.
			bool hasSociology = group.intel > group.diplomacy;
			bool hasForensics = group.intel > group.military;
			bool hasEpidemiology = group.intel > (group.population - group.infectedPopulation);
			
			nameText.text = group.speciesName;
			// The first matching status wins, so abandoned takes precedence over controlled, and
			// controlled over infected.
			if(group.isAbandonded)
			{
				nameText.color = Color.gray;
			}
			else if(group.underControl)
			{
				nameText.color = Color.green;
			}
			else if(group.isTheInfected)
			{
				nameText.color = Color.magenta;
			}
			else
			{
				nameText.color = Color.white;
			}
			
			messageText.text = "\"" + group.message + "\"";
			
			// A name other than these six leaves the previous portrait in place.
			if(group.speciesName == "Sharkkz")
			{
				avatar.sprite = sprite1;
			}
			else if(group.speciesName == "Njarchats")
			{
				avatar.sprite = sprite2;
			}
			else if(group.speciesName == "Orsonians")
			{
				avatar.sprite = sprite3;
			}
			else if(group.speciesName == "Ockti")
			{
				avatar.sprite = sprite4;
			}
			else if(group.speciesName == "Concordium")
			{
				avatar.sprite = sprite5;
			}
			else if(group.speciesName == "Virr")
			{
				avatar.sprite = sprite6;
			}

			dipStrengthText.text = !group.underControl && !hasSociology? "?" : group.diplomacyStrength.ToString();
			dipResourceText.text = !group.underControl && !hasSociology? "?" : group.diplomacy.ToString();
			// The format "+#;-#;0" prints 5 as "+5", -3 as "-3" and 0 as "0".
			dipChangeText.text = group.diplomacyChange.ToString("+#;-#;0");
			// SetActive is called only when the wanted state differs from the current one; the row
			// is hidden while the change is zero.
			if(dipChangeText.transform.parent.gameObject.activeSelf != (group.diplomacyChange != 0))
			{
				dipChangeText.transform.parent.gameObject.SetActive(group.diplomacyChange != 0);
			}

			milStrengthText.text = !group.underControl && !hasForensics? "?" : group.militaryStrength.ToString();
			milResourceText.text = !group.underControl && !hasForensics? "?" : group.military.ToString();
			milChangeText.text = group.militaryChange.ToString("+#;-#;0");
			if(milChangeText.transform.parent.gameObject.activeSelf != (group.militaryChange != 0))
			{
				milChangeText.transform.parent.gameObject.SetActive(group.militaryChange != 0);
			}

			sciStrengthText.text = !group.underControl && !hasSociology? "?" : group.scienceStrength.ToString();
			sciResourceText.text = !group.underControl && !hasSociology? "?" : group.science.ToString();
			sciChangeText.text = group.scienceChange.ToString("+#;-#;0");
			if(sciChangeText.transform.parent.gameObject.activeSelf != (group.scienceChange != 0))
			{
				sciChangeText.transform.parent.gameObject.SetActive(group.scienceChange != 0);
			}
			
			// Production is hidden only when neither intel test passes.
			prdStrengthText.text = !group.underControl && !hasSociology && !hasForensics? "?" : group.productionStrength.ToString();
			prdResourceText.text = !group.underControl && !hasSociology && !hasForensics? "?" : group.production.ToString();
			prdChangeText.text = group.productionChange.ToString("+#;-#;0");
			if(prdChangeText.transform.parent.gameObject.activeSelf != (group.productionChange != 0))
			{
				prdChangeText.transform.parent.gameObject.SetActive(group.productionChange != 0);
			}

			// Intel is always shown, without decimals, whatever the group's status.
			intelResourceText.text = group.intel.ToString("0");
			intelChangeText.text = group.intelChange.ToString("+#;-#;0");
			if(intelChangeText.transform.parent.gameObject.activeSelf != (group.intelChange != 0))
			{
				intelChangeText.transform.parent.gameObject.SetActive(group.intelChange != 0);
			}
			
			// "#,0" adds digit grouping in the current culture, for example 1234567 as
			// "1,234,567".
			convertResourceText.text = group.convertedPopulation.ToString("#,0");
			convertChangeText.text = group.convertedPopulationChange.ToString("+#;-#;0");
			if(convertChangeText.transform.parent.gameObject.activeSelf != (group.convertedPopulationChange != 0))
			{
				convertChangeText.transform.parent.gameObject.SetActive(group.convertedPopulationChange != 0);
			}
			
			// Infection ignores underControl: even the player's own groups show "?" unless intel
			// is above the uninfected population.
			infectedResourceText.text = !hasEpidemiology? "?" : group.infectedPopulation.ToString("#,0");
			infectedChangeText.text = !hasEpidemiology? "?" : group.infectedPopulationChange.ToString("+#;-#;0");
			// The infection change row is also hidden while infection is unknown, not only while
			// its change is zero.
			if(infectedChangeText.transform.parent.gameObject.activeSelf != (group.infectedPopulationChange != 0 && hasEpidemiology))
			{
				infectedChangeText.transform.parent.gameObject.SetActive(group.infectedPopulationChange != 0 && hasEpidemiology);
			}

			// Without either skill, population is rounded to the nearest 100,000: 1,234,567 /
			// 100000 = 12.35, which rounds to 12 and is shown as "~1,200,000".
			popResourceText.text = !group.underControl && !hasSociology && !hasForensics? "~" + (Mathf.RoundToInt(group.population / 100000.0f) * 100000).ToString("#,0") : group.population.ToString("#,0");
			popChangeText.text = !group.underControl && !hasSociology && !hasForensics? "?" : group.populationChange.ToString("+#,0;-#,0;0");
			// This row's visibility depends on the change value alone, so it can be shown holding
			// "?".
			if(popChangeText.transform.parent.gameObject.activeSelf != (group.populationChange != 0))
			{
				popChangeText.transform.parent.gameObject.SetActive(group.populationChange != 0);
			}
		}
	}	
}
