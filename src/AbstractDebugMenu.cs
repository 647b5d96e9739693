/*
 * Base for debug menu pages. Each page draws itself in OnGUI, reports a display name, and names
 * its own DebugState and the state to return to, which links the pages into a tree. Begin and End
 * are optional hooks that do nothing by default. The rect helpers forward to the DebugManager
 * singleton.
 */
using UnityEngine;

public abstract class AbstractDebugMenu
{
	public abstract void OnGUI();

	public virtual void Begin()
	{
	}

	public virtual void End()
	{
	}

	public abstract string GetMenuName();

	public abstract DebugState ThisState();

	public abstract DebugState PrevState();

	protected DebugManager manager
	{
		get
		{
			return SingletonBase<DebugManager>.Instance;
		}
	}

	protected Rect GetRect(float x, float y, float width, float height)
	{
		return this.manager.GetRect(x, y, width, height);
	}

	protected Rect GetRectBasedOnScreenSize(float screen_width, float x, float screen_height, float y)
	{
		return this.manager.GetRectBasedOnScreenSize(screen_width, x, screen_height, y);
	}

	protected Rect GetRectBasedOnScreenSize(float screen_width, float x, float screen_height, float y, float width, float height)
	{
		return this.manager.GetRectBasedOnScreenSize(screen_width, x, screen_height, y, width, height);
	}
}
