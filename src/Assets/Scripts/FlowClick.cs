/*
 * In cut mode, clicking a flow whose source group is under control deletes its parent FlowPath and
 * switches cut mode off through the cut button.
 */
using UnityEngine;

public class FlowClick : MonoBehaviour
{	
	void OnMouseUp()
	{
		if(GlobalTicker.cutFlow && transform.parent.GetComponent<FlowPath>().fromGroup.underControl)
		{
			GameObject.Find("CutFlowButton").GetComponent<CutFlowClick>().OnMouseUpAsButton();
			GameObject.Find("CutFlowButton").GetComponent<CutFlowClick>().OnMouseExit();
			Destroy(transform.parent.gameObject);
		}
	}
}
