/*
 * Debug menu page that shows the in-game tutorial picker and blocks touch input while open. On
 * close, it pushes an in-game progress value to TutorialManager.
 */
using UnityEngine;
using BitEnumExtension;

public class DebugTutorialMenu : AbstractDebugMenu
{
	public DebugTutorialMenu()
	{
	}

	public override void OnGUI()
	{
		SingletonBase<DebugTutorial>.Instance.DrawGUI_Ingame();
	}
	
	public override string GetMenuName(){ return "Tutorial"; }
	public override DebugState ThisState() { return DebugState.Tutorial; }
	public override DebugState PrevState() { return DebugState.Top;	}

	public override void Begin()
	{
		base.Begin();
		
		UIManager.LockTouch();
	}
	public override void End()
	{
		base.End();
		
		if(SingletonBase<DebugTutorial>.Instance.ingame.do_debug)
		{
			// Clears a single bit from a fixed starting pattern: with IngameNumber 3 the mask is
			// ~8, so bit 3 of the constant becomes 0.
			var mask = ~(1L << SingletonBase<DebugTutorial>.Instance.IngameNumber);
			var prev = 0x0FFFFFFFFFFFFFFEL;
			var num = prev & mask;
			TutorialManager.SetProgress_Ingame(num);
		}
		else
		{
			TutorialManager.SetProgress_Ingame(SingletonBase<DebugTutorial>.Instance.ingame.server_progress);
		}
		UIManager.UnlockTouch();
	}
}
