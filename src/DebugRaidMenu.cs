/*
 * Empty Raid debug page: OnGUI draws nothing, and going back from it leads to the Top menu.
 */
using UnityEngine;

public class DebugRaidMenu : AbstractDebugMenu
{
    public DebugRaidMenu()
        : base()
    {
    }

    public override void OnGUI()
    {
    }

    public override string GetMenuName()
    {
        return "Raid";
    }

    public override DebugState ThisState()
    {
        return DebugState.Raid;
    }

    public override DebugState PrevState()
    {
        return DebugState.Top;
    }
}
