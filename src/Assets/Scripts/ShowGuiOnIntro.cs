/*
 * On release, moves the TopLeft and TopRight GUI trees, including every descendant, into the GUI
 * layer.
 */
using UnityEngine;

public class ShowGuiOnIntro : MonoBehaviour {
	
	/// <summary>
	/// Recursive, since setting a layer on one object leaves its children as they were.
	/// </summary>
	void MoveToLayer(Transform root, int layer)
	{
		root.gameObject.layer = layer;
		foreach (Transform child in root) {
			MoveToLayer(child, layer);
		}
	}
	
	void OnMouseUp() // show gui
	{
		MoveToLayer(GameObject.Find("GuiCamera").transform.FindChild("Root/TopLeft"), LayerMask.NameToLayer("GUI"));
		MoveToLayer(GameObject.Find("GuiCamera").transform.FindChild("Root/TopRight"), LayerMask.NameToLayer("GUI"));
	}
}
