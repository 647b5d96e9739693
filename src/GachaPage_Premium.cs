/*
 * Premium gacha tab, which adds only its tab identity to the base page.
 */
using UnityEngine;

public class GachaPage_Premium : GachaPageBase
{
	public override GachaTabDef Tab
	{
		get{ return GachaTabDef.Premium; }
	}
}
