/*
 * Full-screen debug overlay that captures every Unity log message into three text buffers and
 * pages through registered debug views. CallbackLog is subscribed in OnSingletonAwake and copies
 * each message into cluster 0. Warnings also go to cluster 1, and errors, asserts and exceptions
 * go to cluster 2 with their stack trace. Other objects register pages with EntryDebug by object
 * and method name. OnGUI draws the selected page by sending that method name to the object inside
 * a scroll view, and the three built-in log pages render their cluster through DebugInfo. Enable
 * shows the overlay and locks touch input on the UI beneath it through UIManager.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class DebugLogView : SingletonBase<DebugLogView>
{
    /// <summary>
    /// Holds one log stream with the newest entry first: every entry is prepended, so the start of
    /// the text is the latest message.
    /// </summary>
    public class LogCluster
    {
        /// <summary>
        /// This is only the builder's initial capacity; the builder keeps growing past it, and only
        /// GetLog's output is capped.
        /// </summary>
        private const int LOG_CAPACITY = 131072;

        public Vector2 scrollPosition = Vector2.zero;

        private StringBuilder stringBuilder;

        public LogCluster()
        {
            this.stringBuilder = new StringBuilder(DebugLogView.LogCluster.LOG_CAPACITY);
        }

        /// <summary>
        /// Prepends one entry with the message cut to 256 characters. The inserts run in reverse,
        /// so the result reads header, message, "--", trace. For example, an Error "x" with trace
        /// "t" becomes the lines --[ Error ]--, x, --, t ahead of older text. The two trace lines
        /// are skipped when trace is null or empty.
        /// </summary>
        public void AddLog(LogType log_type, string str, string trace = null)
        {
            if (str.Length > 256)
            {
                str = str.Substring(0, 256);
            }
            if (!string.IsNullOrEmpty(trace))
            {
                this.stringBuilder.Insert(0, trace + "\n");
                this.stringBuilder.Insert(0, "--\n");
            }
            this.stringBuilder.Insert(0, str + "\n");
            this.stringBuilder.Insert(0, this.LogTypeToString(log_type) + "\n");
        }

        /// <summary>
        /// Returns at most the first 14500 characters, which are the newest entries; the cut can
        /// land in the middle of an older entry.
        /// </summary>
        public string GetLog()
        {
            string text = this.stringBuilder.ToString();
            if (text.Length > 14500)
            {
                text = text.Substring(0, 14500);
            }
            return text;
        }

        /// <summary>
        /// Header line written before each entry: Log gets a plain dashed rule, and values outside
        /// these five get an empty line.
        /// </summary>
        private string LogTypeToString(LogType log_type)
        {
            switch (log_type)
            {
                case LogType.Error:
                    return "--[ Error ]--";
                case LogType.Assert:
                    return "--[ Assert ]--";
                case LogType.Warning:
                    return "--[ Warning ]--";
                case LogType.Exception:
                    return "--[ Exception ]--";
                case LogType.Log:
                    return "----------------";
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// A registered page: each frame OnGUI sends funcname to obj to draw the page contents, and the
    /// page keeps its own scroll position.
    /// </summary>
    private class DebugDisplay
    {
        public GameObject obj;

        public string funcname;

        public string title;

        public Vector2 scrollPosition;

        /// <summary>
        /// SendMessage calls the named method on the components of obj, and a null or destroyed obj
        /// makes this a no-op.
        /// </summary>
        public void callFunc()
        {
            if (this.obj)
            {
                this.obj.SendMessage(this.funcname);
            }
        }
    }

    public enum DebugLogType
    {
        Log,
        Warning,
        Error,
        Max
    }

    public Font m_font;

    /// <summary>
    /// Index 0 receives every message, index 1 receives warnings, and index 2 receives errors,
    /// asserts and exceptions with traces; DebugLogType values cast to these indexes in DebugInfo.
    /// </summary>
    private DebugLogView.LogCluster[] m_LogClusters = new DebugLogView.LogCluster[3];

    private bool m_ErrorAutoDisplay;

    private Vector2 m_DebugListScroll;

    private bool m_ViewDebugList;

    private List<DebugLogView.DebugDisplay> m_DebugDisplayList = new List<DebugLogView.DebugDisplay>();

    private bool m_DebugLog;

    private int m_DebugDisplayIndex;

    private int m_SimAccessDebugDelay;

    private int m_AssetBundleDownloadDebugDelay;

    private int m_AssetBundleLoadDebugDelay;

    private bool m_collider;

    /// <summary>
    /// Draws nothing unless enabled. Otherwise it draws a toolbar row (previous, LIST, next, touch
    /// Block toggle, COPY), then either the page list or the selected page. Sizes are fractions of
    /// the screen; on a 1920x1080 screen each arrow button is about 154 by 108 pixels.
    /// </summary>
    private void OnGUI()
    {
        if (!this.m_DebugLog)
        {
            return;
        }
        GUI.Box(new Rect(0f, 0f, (float)Screen.width, (float)Screen.height), string.Empty);
        GUI.Box(new Rect(0f, 0f, (float)Screen.width, (float)Screen.height), string.Empty);
        float screen_width = (float)Screen.width;
        float screen_height = (float)Screen.height;
        GUILayout.BeginVertical(new GUILayoutOption[0]);
        GUILayout.BeginHorizontal(new GUILayoutOption[]
        {
            GUILayout.Width(screen_width)
        });
        if (GUILayout.Button("  <  ", new GUILayoutOption[]
        {
            GUILayout.Width(screen_width * 0.08f),
            GUILayout.Height(screen_height * 0.1f)
        }))
        {
            this.m_DebugDisplayIndex--;
        }
        if (GUILayout.Button("LIST", new GUILayoutOption[]
        {
            GUILayout.Width(screen_width * 0.15f),
            GUILayout.Height(screen_height * 0.1f)
        }))
        {
            this.m_ViewDebugList = !this.m_ViewDebugList;
            if (this.m_ViewDebugList)
            {
                this.m_DebugListScroll = Vector2.zero;
            }
        }
        if (GUILayout.Button("  >  ", new GUILayoutOption[]
        {
            GUILayout.Width(screen_width * 0.08f),
            GUILayout.Height(screen_height * 0.1f)
        }))
        {
            this.m_DebugDisplayIndex++;
        }
        // Wraps the index both ways: going left from 0 selects the last page, and going right past
        // the last page selects 0.
        if (this.m_DebugDisplayIndex < 0)
        {
            this.m_DebugDisplayIndex = this.m_DebugDisplayList.Count - 1;
        }
        else if (this.m_DebugDisplayIndex >= this.m_DebugDisplayList.Count)
        {
            this.m_DebugDisplayIndex = 0;
        }
        DebugLogView.DebugDisplay debugDisplay = this.m_DebugDisplayList[this.m_DebugDisplayIndex];
        bool collider = this.GetCollider();
        // The label shows the current touch-lock state, and pressing the button flips it through
        // SetCollider.
        string text = string.Format("Block\n[{0}]", (!collider) ? "OFF" : "ON");
        if (GUILayout.Button(text, new GUILayoutOption[]
        {
            GUILayout.Width(screen_width * 0.15f),
            GUILayout.Height(screen_height * 0.1f)
        }))
        {
            this.SetCollider(!collider);
        }
        if (GUILayout.Button("COPY", new GUILayoutOption[]
        {
            GUILayout.Width(screen_width * 0.15f),
            GUILayout.Height(screen_height * 0.1f)
        }))
        {
            // Copies errors first, then warnings, then the full log, each already capped by
            // GetLog.
            Clipboard.SetTextToClipboard(this.m_LogClusters[2].GetLog() + this.m_LogClusters[1].GetLog() + this.m_LogClusters[0].GetLog());
        }
        GUILayout.EndHorizontal();
        // While the list is open the selected page is not drawn; DebugList closes the list when an
        // entry is picked.
        if (this.m_ViewDebugList)
        {
            GUILayout.Label("======= Debug Mode List =======", new GUILayoutOption[0]);
            this.m_DebugListScroll = GUILayout.BeginScrollView(this.m_DebugListScroll, new GUILayoutOption[0]);
            this.DebugList();
            GUILayout.EndScrollView();
        }
        else
        {
            GUILayout.Label("------- " + debugDisplay.title + " -------", new GUILayoutOption[0]);
            debugDisplay.scrollPosition = GUILayout.BeginScrollView(debugDisplay.scrollPosition, new GUILayoutOption[0]);
            if (debugDisplay != null)
            {
                debugDisplay.callFunc();
            }
            GUILayout.EndScrollView();
        }
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Both static entry points do nothing before the singleton exists.
    /// </summary>
    public static void EntryDebug(GameObject obj, string funcname, string title = "")
    {
        if (SingletonBase<DebugLogView>.Instance != null)
        {
            SingletonBase<DebugLogView>.Instance.EntryDebugFunc(obj, funcname, title);
        }
    }

    public static void ReleaseDebug(GameObject obj, string funcname)
    {
        if (SingletonBase<DebugLogView>.Instance != null)
        {
            SingletonBase<DebugLogView>.Instance.ReleaseDebugFunc(obj, funcname);
        }
    }

    /// <summary>
    /// Showing the overlay also locks touch on the UI beneath it, and hiding it unlocks touch.
    /// </summary>
    public void Enable(bool b)
    {
        this.m_DebugLog = b;
        this.SetCollider(b);
    }

    /// <summary>
    /// The clusters are created before subscribing, so CallbackLog never finds an empty slot.
    /// </summary>
    protected override void OnSingletonAwake()
    {
        for (int i = 0; i < this.m_LogClusters.Length; i++)
        {
            this.m_LogClusters[i] = new DebugLogView.LogCluster();
        }
        Application.logMessageReceived += new Application.LogCallback(this.CallbackLog);
        this.EntryDebugFunc(base.gameObject, "DebugInfoLog", "Log[ Log ]");
        this.EntryDebugFunc(base.gameObject, "DebugInfoWarning", "Log[ Warning ]");
        this.EntryDebugFunc(base.gameObject, "DebugInfoError", "Log[ Error ]");
    }

    protected override void OnSingletonDestroy()
    {
        // Removal works with a fresh delegate because delegates with the same target and method
        // compare equal.
        Application.logMessageReceived -= new Application.LogCallback(this.CallbackLog);
    }

    /// <summary>
    /// Ignores a null obj and an already-registered (obj, funcname) pair, so repeated registration
    /// still adds only one page.
    /// </summary>
    private void EntryDebugFunc(GameObject obj, string funcname, string title = "")
    {
        DebugLogView.DebugDisplay debugDisplay = this.m_DebugDisplayList.Find((DebugLogView.DebugDisplay a) => a.obj == obj && a.funcname == funcname);
        if (obj != null && debugDisplay == null)
        {
            DebugLogView.DebugDisplay new_display = new DebugLogView.DebugDisplay();
            new_display.obj = obj;
            new_display.funcname = funcname;
            new_display.title = title;
            this.m_DebugDisplayList.Add(new_display);
        }
    }

    private void ReleaseDebugFunc(GameObject obj, string funcname)
    {
        DebugLogView.DebugDisplay debugDisplay = this.m_DebugDisplayList.Find((DebugLogView.DebugDisplay a) => a.obj == obj && a.funcname == funcname);
        if (debugDisplay != null)
        {
            this.m_DebugDisplayList.Remove(debugDisplay);
        }
    }

    /// <summary>
    /// Temporarily switches the shared Label style to m_font at size 24 for the log text. It then
    /// restores the old font and size, so other labels drawn with this style keep their look.
    /// </summary>
    private void DebugInfo(DebugLogView.DebugLogType type)
    {
        GUIStyle label_style = "Label";
        Font font = label_style.font;
        int fontSize = label_style.fontSize;
        label_style.font = this.m_font;
        label_style.fontSize = 24;
        GUILayout.Label(this.m_LogClusters[(int)type].GetLog(), label_style, new GUILayoutOption[0]);
        label_style.font = font;
        label_style.fontSize = fontSize;
    }

    private void DebugInfoLog()
    {
        this.DebugInfo(DebugLogView.DebugLogType.Log);
    }

    private void DebugInfoWarning()
    {
        this.DebugInfo(DebugLogView.DebugLogType.Warning);
    }

    private void DebugInfoError()
    {
        this.DebugInfo(DebugLogView.DebugLogType.Error);
    }

    private void SetCollider(bool b)
    {
        if (b)
        {
            UIManager.LockTouch();
        }
        else
        {
            UIManager.UnlockTouch();
        }
        this.m_collider = b;
    }

    private bool GetCollider()
    {
        return this.m_collider;
    }

    /// <summary>
    /// The toggle is on for the selected entry. Turning on another entry selects it and closes the
    /// list; turning the selected entry off closes the list and keeps the selection.
    /// </summary>
    private void DebugList()
    {
        float screen_height = (float)Screen.height;
        for (int i = 0; i < this.m_DebugDisplayList.Count; i++)
        {
            if (GUILayout.Toggle(i == this.m_DebugDisplayIndex, this.m_DebugDisplayList[i].title, new GUILayoutOption[]
            {
                GUILayout.Height(screen_height * 0.1f)
            }))
            {
                if (this.m_DebugDisplayIndex != i)
                {
                    this.m_DebugDisplayIndex = i;
                    this.m_ViewDebugList = false;
                }
            }
            else if (i == this.m_DebugDisplayIndex)
            {
                this.m_ViewDebugList = false;
            }
        }
    }

    /// <summary>
    /// Routes each message: Log goes to cluster 0 only, Warning goes to clusters 0 and 1, and
    /// anything else goes to clusters 0 and 2. The stack trace is stored only in cluster 2.
    /// </summary>
    private void CallbackLog(string logString, string stackTrace, LogType type)
    {
        if (type == LogType.Log)
        {
            if (logString.Length > 256)
            {
                logString = logString.Substring(0, 256);
            }
            this.m_LogClusters[0].AddLog(type, logString, null);
        }
        else if (type == LogType.Warning)
        {
            this.m_LogClusters[0].AddLog(type, logString, null);
            this.m_LogClusters[1].AddLog(type, logString, null);
        }
        else
        {
            this.m_LogClusters[0].AddLog(type, logString, null);
            this.m_LogClusters[2].AddLog(type, logString, stackTrace);
        }
    }
}
