/*
 * Debug menu entry titled Tower that draws nothing and returns to Top.
 */
using UnityEngine;

public class DebugTowerMenu : AbstractDebugMenu
{
	public DebugTowerMenu()
	{
	}
	
	public override void OnGUI()
	{
	}
	
	public override string GetMenuName(){ return "Tower"; }
	public override DebugState ThisState() { return DebugState.Tower; }
	public override DebugState PrevState() { return DebugState.Top;	}
}
