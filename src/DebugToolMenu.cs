/*
 * Debug page of tool buttons placed on a grid through GetRect, with cells 200 wide and 100 tall
 * starting at (50, 50). x picks the column and y the row, so ++x moves right within a row and ++y
 * with x reset to 0 starts a new row. The buttons load scenes or flip static test flags.
 */
using System;
using UnityEngine;

public class DebugToolMenu : AbstractDebugMenu
{
    public DebugToolMenu()
        : base()
    {
    }

    public override void OnGUI()
    {
        float left = 50.0f;
        float top = 50.0f;
        float width = 200.0f;
        float height = 100.0f;
        int x = 0;
        int y = 0;

        if (GUI.Button(GetRect(left + x * width, top + height * y, 120, 60), "MODLE_VIEWER"))
        {
            // Loads ModelViewer through Unity's Application.LoadLevel, not through the
            // SceneManager.ChangeScene used by the other scene buttons.
            Application.LoadLevel("ModelViewer");
        }

        // ++x inside the call places this button one column right, at x = 250.
        if (GUI.Button(GetRect(left + (++x) * width, top + height * y, 120, 60), "EDIT"))
        {
            SceneManager.ChangeScene("edit", SceneManager.Type.Object, false, false, true, true, true);
        }

        ++y;
        x = 0;
        if (GUI.Button(GetRect(left + x * width, top + height * y, 120, 60), "DEBUG BATTLE"))
        {
            SceneManager.ChangeScene("title");
        }

        ++y;
        x = 0;
        if (GUI.Button(GetRect(left + x * width, top + height * y, 120, 60), "MONKEY : " + DebugManager.monkeyTest))
        {
            DebugManager.monkeyTest = !DebugManager.monkeyTest;
        }

        if (GUI.Button(GetRect(left + (++x) * width, top + height * y, 120, 60), "CHIMPANZEE : " + DebugManager.chimpanzeeTest))
        {
            DebugManager.chimpanzeeTest = !DebugManager.chimpanzeeTest;
        }

        ++y;
        x = 0;
        if (GUI.Button(GetRect(left + x * width, top + height * y, 120, 60), "AUTO_CHAT : " + ChatUtil.s_auto_chat))
        {
            ChatUtil.s_auto_chat = ! ChatUtil.s_auto_chat;
            // Turning auto chat on starts SubmitRandomMessage with an argument of 2.5 on
            // DebugManager's coroutine host; turning it off only clears the flag in this method.
            if( ChatUtil.s_auto_chat )
            {
                DebugManager.Instance.StopCoroutine(ChatUtil.SubmitRandomMessage(2.5f));
                DebugManager.Instance.StartCoroutine(ChatUtil.SubmitRandomMessage(2.5f));
            }
        }
    }

    public override string GetMenuName()
    {
        return "TOOL";
    }

    public override DebugState ThisState()
    {
        return DebugState.Tool;
    }

    public override DebugState PrevState()
    {
        return DebugState.Top;
    }
}
