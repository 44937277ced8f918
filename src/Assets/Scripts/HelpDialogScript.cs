/*
 * Dialog that keeps DialogScript's Continue behaviour unchanged.
 */
using UnityEngine;

public class HelpDialogScript : DialogScript 
{
	public override void Continue()
	{
		base.Continue();
	}
}
