/*
 * Debug page for GVG that shows a single button, only while the current scene is named gvg; the
 * button goes back to the previous scene.
 */
using UnityEngine;

public class DebugGvGMenu : AbstractDebugMenu
{
	public override void OnGUI()
	{
		if (SceneManager.CurrentScene.name == "gvg")
		{
			int width = 100;
			int height = 50;
			GUILayout.BeginVertical(new GUILayoutOption[0]);
			// MaxWidth and MaxHeight cap the button at 100 by 50.
			if (GUILayout.Button("BackScene", new GUILayoutOption[]
			{
				GUILayout.MaxWidth((float)width),
				GUILayout.MaxHeight((float)height)
			}))
			{
				SceneManager.BackScene();
			}
			GUILayout.EndVertical();
		}
	}

	public override string GetMenuName()
	{
		return "GVG";
	}

	public override DebugState ThisState()
	{
		return DebugState.GVG;
	}

	public override DebugState PrevState()
	{
		return DebugState.Top;
	}
}
