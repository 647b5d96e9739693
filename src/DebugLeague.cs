/*
 * Debug menu entry for league matches, with an empty page whose Back button closes the debug menu
 * entirely.
 */
using UnityEngine;

/// <summary>
/// リーグマッチのデバッグメニュー
/// </summary>
public class DebugLeague : AbstractDebugMenu
{
    public override void OnGUI()
    {
    }

    public override string GetMenuName()
    {
        return "League";
    }

    public override DebugState ThisState()
    {
        return DebugState.League;
    }

    public override DebugState PrevState()
    {
        return DebugState.Close;
    }
}
