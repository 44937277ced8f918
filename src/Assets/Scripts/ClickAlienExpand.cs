/*
 * Clicking a stat box's child lays out all sibling boxes from y = -2.13 downward: the clicked box
 * expands (4.61 tall, stats shown) and the others collapse (1.07 tall).
 */
using UnityEngine;

public class ClickAlienExpand : MonoBehaviour {
		
	public void OnMouseUp() {
		float y = -2.13f;
		foreach (GroupStatBoxFill fill in transform.parent.parent.GetComponentsInChildren<GroupStatBoxFill>()) {
			fill.transform.localPosition = new Vector3(0.2f, y, 0);
			if (fill.transform == transform.parent) {
				y-= 4.61f;
				fill.transform.FindChild("Stats").gameObject.SetActive(true);
			} else {
				y-=1.07f;
				fill.transform.FindChild("Stats").gameObject.SetActive(false);
			}
		}
	}

	void Update() {
	}
}
