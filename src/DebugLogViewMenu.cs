/*
 * Log viewer page: Begin shows the DebugLogView overlay and locks touch before calling the base
 * Begin, End hides it again, and Back returns to Top.
 */
using UnityEngine;

public class DebugLogViewMenu : AbstractDebugMenu
{
	public override void OnGUI()
	{
	}

	public override string GetMenuName()
	{
		return "LOG View";
	}

	public override DebugState ThisState()
	{
		return DebugState.LogView;
	}

	public override DebugState PrevState()
	{
		return DebugState.Top;
	}

	public override void Begin()
	{
		DebugLogView instance = SingletonBase<DebugLogView>.Instance;
		instance.Enable(true);
		base.Begin();
	}

	public override void End()
	{
		DebugLogView instance = SingletonBase<DebugLogView>.Instance;
		instance.Enable(false);
		base.End();
	}
}
