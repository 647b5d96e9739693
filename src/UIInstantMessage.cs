/*
 * Shows short popup text messages. Each Add call splits its text on line breaks, clones a hidden
 * template row for each line into a grid, and keeps the group in a list. Each row counts down its
 * own display time and then fades. When the first row of a group finishes its alpha fade, the
 * group leaves the list. Each row destroys its own object after its scale tween. Only the newest
 * three groups wait out their time, because older ones are told to start vanishing early.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class UIInstantMessage : SingletonBase<UIInstantMessage>
{
    /// <summary>
    /// Seconds per character of the whole message, line breaks included, so a 20-character message
    /// stays 3.6 seconds before fading.
    /// </summary>
    const float PER_WORD_SEC = 0.18f;
    const int MAX_COUNT = 3;

    [SerializeField] UITable m_table;
    [SerializeField] UIGrid m_grid;
    [SerializeField]
    UIInstantMessageText m_original;

    /// <summary>
    /// One group of rows built from a single message; every row gets the same duration.
    /// </summary>
    class MessageSet
    {
        public Action<MessageSet> onAlphaFadeDone;
        public UIInstantMessageText[] messages = null;

        public MessageSet(string[] strs, float _duration,UIInstantMessageText original, UIGrid grid)
        {
            messages = new UIInstantMessageText[strs.Length];
            for (int i = 0; i < strs.Length; i++)
            {
                // The clone is reset to unit scale and zero position again after AddChild
                // reparents it under the grid.
                original.transform.localPosition = Vector3.zero;
                GameObject c = UnityEngine.Object.Instantiate<GameObject>(original.gameObject);
                grid.AddChild(c.transform);
                c.transform.localScale = Vector3.one;
                c.transform.localPosition = Vector3.zero;
                c.SetActive(true);
                messages[i] = c.GetComponent<UIInstantMessageText>();
                messages[i].SetText(strs[i], _duration);
                // Each row destroys its own GameObject once its scale tween ends, whatever happens
                // to the group.
                messages[i].eventVanished = OnVanished;
            }
            // Only the first line reports its fade, so a set with several lines calls
            // onAlphaFadeDone once.
            messages[0].eventAlphaDone = OnAlphaFadeDone;
        }
        void OnAlphaFadeDone(UIInstantMessageText text)
        {
            if(onAlphaFadeDone != null)
            {
                onAlphaFadeDone(this);
            }
        }
        void OnVanished(UIInstantMessageText text)
        {
            GameObject.Destroy(text.gameObject);
        }

        public void StartVanishing()
        {
            // Clear sets messages to null, so calls after Clear do nothing.
            if(messages == null) return;
            foreach (var v in messages)
            {
                v.StartVanishing();
            }
        }
        public void Clear()
        {
            if(messages == null) return;
            foreach (var v in messages)
            {
                // Disabling first stops the row's Update from starting a fade before the deferred
                // Destroy takes effect.
                v.enabled = false;
                UnityEngine.Object.Destroy(v.gameObject);
            }
            messages = null;
        }
    }

    List<MessageSet> messages = new List<MessageSet>(4);
    int visible_counter = 0;

    protected override void OnSingletonAwake()
    {
        base.OnSingletonAwake();

        m_original.gameObject.SetActive(false);
        // Grid rows are as tall as the template label, and the table is shifted left by half the
        // label width.
        m_grid.cellHeight = m_original.m_label.height;
        m_table.padding = new Vector2(-m_original.m_label.width * 0.5f, 0.0f);

    }
    protected override void OnSingletonDestroy()
    {
        base.OnSingletonDestroy();
    }

    MessageSet _Add(string message)
    {
        float sec = message.Length * PER_WORD_SEC;
        // Both separators are split on individually, so "a\r\nb" yields three rows, one of them
        // empty.
        string[] split = message.Split(new char[] { '\n', '\r' });
        MessageSet messageset = new MessageSet(split, sec, m_original, m_grid);
        messageset.onAlphaFadeDone = OnAlphaFadeDone;
        messages.Add(messageset);

        // With five groups the loop runs for i = 0 and 1, starting the two oldest; rows already
        // fading ignore the call because they are disabled.
        if(MAX_COUNT < messages.Count)
        {
            for (int i = 0; i < messages.Count - MAX_COUNT; i++)
            {
                messages[i].StartVanishing();
            }
        }

        // Counts groups added but not yet faded; the fade callback decrements it.
        ++visible_counter;

        m_grid.Reposition();

        return messageset;
    }

    void _Destroy(GameObject text)
    {
        UnityEngine.Object.Destroy(text.gameObject);
    }

    void OnAlphaFadeDone(MessageSet texts)
    {
        messages.Remove(texts);

        // When the group fading now is the last one counted, every grid child is destroyed at
        // once, including rows still in their scale tween.
        if (visible_counter == 1)
        {
            foreach (Transform trans in m_grid.GetChildList())
            {
                _Destroy(trans.gameObject);
            }
            messages.Clear();
        }

        --visible_counter;
    }

    /// <summary>
    /// Loads the prefab from a fixed path and parents the copy under the centre anchor of the
    /// dialog panel at unit scale.
    /// </summary>
    static public GameObject Instantiate()
    {
        string path = "Assets/Resources/Prefabs/Interfaces/Common/instant_message.prefab";
        var prefab = (GameObject)ResourceLoader.Load(path);
        var result = UnityEngine.Object.Instantiate(prefab);
        var attach_trans = UIManager.GetAnchorTransform(PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
        result.transform.parent = attach_trans;
        result.transform.localScale = Vector3.one;
        result.transform.localPosition = Vector3.zero;

        return result;
    }

    public void Add(
        string message)
    {
        _Add(message);
    }

    public void Add(
        string message,
        ColorType color)
    {
        var message_set = _Add(message);
        foreach (var v in message_set.messages)
        {
            ColorCode.ApplyColor_Label(v.m_label, color);
        }
    }
    public void Add(
        string message,
        byte r,
        byte g,
        byte b)
    {
        var message_set = _Add(message);
        foreach (var v in message_set.messages)
        {
            // Bytes map to 0–1 (255 becomes 1.0), and the label's alpha is kept so the fade tween
            // still controls it.
            v.m_label.color = new Color(r / 255.0f, g / 255.0f, b / 255.0f, v.m_label.color.a);
        }
    }
    /// <summary>
    /// Destroys all rows immediately and resets the counter, so no fade callbacks are expected
    /// afterwards.
    /// </summary>
    public void Clear()
    {
        foreach (var v in messages)
        {
            v.Clear();
        }
        messages.Clear();
        visible_counter = 0;
    }
}
