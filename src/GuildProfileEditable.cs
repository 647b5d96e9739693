/*
 * Runs the editable guild profile form. Awake sets up the name and comment inputs, the two toggles
 * and the two popup lists. It hooks each widget's change callback to a public event, and the first
 * handler on each event, added here, writes the normalized value back into the base-class
 * property. SetDefaultValue then loads the initial values and builds the attribute and
 * level-condition lists, attaching the popup callbacks as it does so. Handlers subscribed after
 * Awake run after these, so they see properties that are already updated.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// ギルドプロフィール編集部分.
/// </summary>
public class GuildProfileEditable : GuildProfileBase
{
    [SerializeField]
    UIInput m_input_guild_name;
    [SerializeField]
    PopupList m_plist_attribute;//ギルドの雰囲気筆頭
    [SerializeField]
    PopupList m_plist_level_condition;       //ギルドのレベル条件
    [SerializeField]
    UIToggle m_toggle_rookie_condition;//初心者歓迎
    [SerializeField]
    UIToggle m_toggle_approve_status;//承認制限状態
    [SerializeField]
    UIInput m_input_comment;
    [SerializeField]
    bool m_allow_comment_new_line = true;
    [SerializeField]
    UIScrollView m_scroll_view_comment;

    /// <summary>
    /// リストを組み立てる為のワークリスト.
    /// </summary>
    private class WorkList
    {
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="key">キー(マスタ上では主キー。サーバ上は各指標に固有の値なのでバリューを指定する).</param>
        /// <param name="val">バリュー(マスタでは主キーで指定したテキストの情報).</param>
        public WorkList(int key, string val)
        {
            Key = key;
            Value = val;
        }

        /// <summary>
        /// キー(マスタ上では主キー。サーバ上は各指標に固有の値なのでバリューを指定する)
        /// </summary>
        public int Key
        {
            get;
            private set;
        }

        /// <summary>
        /// バリュー(マスタでは主キーで指定したテキストの情報)
        /// </summary>
        public string Value
        {
            get;
            private set;
        }
    };

    /// <summary>
    /// Built by SetDefaultValue from GuildDef.ATTRIBUTE with key 0 left out, and null until then. A
    /// position in this list is the popup index, and its Key is the master key.
    /// </summary>
    List<WorkList> m_work_attribute;            //アトリビュートをリスト表示する為のリスト.
    /// <summary>
    /// Built the same way from GuildDef.LEVEL_CONDITION. The popup index maps to the list position,
    /// and the master key is in Key.
    /// </summary>
    List<WorkList> m_work_level_condition;      //レベル条件をリスト表示する為のリスト.

    /// <summary>
    /// 指標を渡すとマスタ上で管理している主キーを返す.
    /// </summary>
    /// <returns>The attribute.</returns>
    /// <param name="index">指標.</param>
    private int Index2Attribute(int index)
    {
        // Maps by position. For example, if the dictionary keys were 0, 1 and 2, the list holds 1
        // and 2, so index 0 returns 1. An index outside the list throws.
        return m_work_attribute[index].Key;
    }

    /// <summary>
    /// マスタ上で管理している主キーを渡すと指標を返す.
    /// </summary>
    /// <returns>The attribute.</returns>
    /// <param name="attribute">アトリビュート.</param>
    private int Attribute2Index(int attribute)
    {
        // Linear search for the first entry with this key. It returns -1 when the key is absent,
        // including key 0, which was skipped. SetDefaultValue passes that -1 straight to
        // CreateSortList as the initial selection.
        for (int i = 0; i < m_work_attribute.Count; i++)
        {
            if (m_work_attribute[i].Key == attribute)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// 指標を渡すとマスタ上で管理している主キーを返す.
    /// </summary>
    /// <returns>The level condition.</returns>
    /// <param name="index">指標.</param>
    private int Index2LevelCondition(int index)
    {
        // Same positional mapping as Index2Attribute, but it reads the level-condition list.
        return m_work_level_condition[index].Key;
    }

    /// <summary>
    /// マスタ上で管理している主キーを渡すと指標を返す.
    /// </summary>
    /// <returns>The index.</returns>
    /// <param name="level_condition">レベル条件.</param>
    private int LevelCondition2Index(int level_condition)
    {
        // Mirrors Attribute2Index. It returns -1 when no entry has this key.
        for (int i = 0; i < m_work_level_condition.Count; i++)
        {
            if (m_work_level_condition[i].Key == level_condition)
            {
                return i;
            }
        }

        return -1;
    }

    void Awake()
    {
        base.Awake();

        if (m_input_guild_name)
        {
            // Limits the guild name to 10 characters on a single line and clears the label text.
            m_input_guild_name.characterLimit = 10;
            m_input_guild_name.label.maxLineCount = 1;
            m_input_guild_name.label.text = string.Empty;
            m_input_guild_name.onValidate = InputValidator.OnValidate_HasCharacter;

            // Trims, then escapes. Because this handler runs first, a typed value such as "  abc "
            // is stored as "abc" before later handlers compare it.
            eventChangeGuildName += (guild_name)=> { GuildName = InputValidator.Escape(guild_name.Trim());};
            
            // Each edit raises onChange, which forwards the raw field value to
            // eventChangeGuildName.
            EventDelegate.Add(m_input_guild_name.onChange, () =>
            {
                OnChangeGuildName(m_input_guild_name.value);
            });
        }

        if (m_input_comment)
        {
            m_input_comment.characterLimit = 156;
            // A maxLineCount of 0 lets the label wrap onto any number of lines. A value of 1 keeps
            // the comment on one line.
            m_input_comment.label.maxLineCount = m_allow_comment_new_line ? 0 : 1;
            m_input_comment.label.text = Localization.Get("GUILD_PROFILE_PLEASE_COMMENT");
            m_input_comment.onValidate = InputValidator.OnValidate_HasCharacter;

            // The comment is escaped but not trimmed, unlike the guild name.
            eventChangeComment += (comment) => { Comment = InputValidator.Escape(comment); };

            EventDelegate.Add(m_input_comment.onChange, () =>
            {
                OnChangeComment(m_input_comment.value);
            });

            if (m_scroll_view_comment)
            {
                // A second onChange callback, added only when a scroll view is assigned, clamps
                // the scroll view and refreshes its scrollbars after every edit.
                EventDelegate.Add(m_input_comment.onChange, () =>
                {
                    m_scroll_view_comment.RestrictWithinBounds(true);
                    m_scroll_view_comment.UpdateScrollbars();
                });
            }
        }

        if (m_toggle_rookie_condition)
        {
            // Stores 1 when the toggle is on and 2 when it is off. SetDefaultValue turns the
            // toggle on only for 1.
            eventChangeRookieCondition += (rookie_condition) => { RookieCondition = rookie_condition ? 1 : 2; };

            EventDelegate.Add(m_toggle_rookie_condition.onChange, () =>
            {
                OnChangeRookieCondition(m_toggle_rookie_condition.value);
            });
        }

        if (m_toggle_approve_status)
        {
            eventChangeApprovalStatus += (approve_status) => { ApproveStatus = approve_status ? 1 : 2; };

            EventDelegate.Add(m_toggle_approve_status.onChange, () =>
            {
                OnChangeApprovalStatus(m_toggle_approve_status.value);
            });
        }

        if (m_plist_attribute)
        {
            // The popup reports an index, which is turned into a master key through
            // m_work_attribute. The popup callback is attached only in SetDefaultValue, after that
            // list exists.
            eventChangeAttribute += (attribute) => { Attribute = Index2Attribute(attribute); };
        }

        if (m_plist_level_condition)
        {
            // Same index-to-key conversion, using m_work_level_condition.
            eventChangeLevelCondition += (level_condition) => { LevelCondition = Index2LevelCondition(level_condition); };
        }

    }

    /// <summary>
    /// ギルドデータを受け取って、編集UIに表示する初期データとして設定する
    /// </summary>
    /// <param name="guild_name"></param>
    /// <param name="attribute"></param>
    /// <param name="level_condition"></param>
    /// <param name="rookie_condition"></param>
    /// <param name="approve_status"></param>
    /// <param name="comment"></param>
    /// <param name="max_len_comment">コメント最大文字数デフォルト:156.</param>
    public override void SetDefaultValue(
        string guild_name, 
        int attribute, 
        int level_condition, 
        int rookie_condition, 
        int approve_status, 
        string comment,
        int max_len_comment = 156)
    {
        //ギルド名表示
        if (m_input_guild_name)
        {
            m_input_guild_name.value = guild_name;
        }

        //ギルド属性初期値設定
        Attribute = attribute;

        //ギルドレベル条件初期値設定
        LevelCondition = level_condition;

        //新規さん初期値設定
        if (m_toggle_rookie_condition)
        {
            // Only 1 switches the toggle on. Any other value, such as 2 or 0, leaves it off.
            m_toggle_rookie_condition.value = rookie_condition == 1 ? true : false;
        }

        //承認制限初期値設定
        if (m_toggle_approve_status)
        {
            m_toggle_approve_status.value = approve_status == 1 ? true : false;
        }

        //コメント表示
        if (m_input_comment)
        {
            // Replaces the 156-character limit set in Awake with the caller's value.
            m_input_comment.characterLimit = max_len_comment;
            m_input_comment.value = comment;
        }
        
        //ギルド属性リスト作成
        if (m_plist_attribute)
        {
            // Rebuilt on every call. Capacity is the full dictionary size even though key 0 is
            // dropped.
            m_work_attribute = new List<WorkList>(GuildDef.ATTRIBUTE.Count);

            // The keys' enumeration order becomes the popup order, and therefore the index that
            // Index2Attribute maps back.
            foreach (var key in GuildDef.ATTRIBUTE.Keys)
            {
                //指標が0の場合は未指定なのでスキップする.
                if (key == 0)
                {
                    continue;
                }

                m_work_attribute.Add(new WorkList(key, GuildDef.ATTRIBUTE[key]));
            }

            string[] strings = m_work_attribute.Select(item => item.Value).ToArray();
            // The initial selection is the position of the current Attribute. For example,
            // Attribute 2 in a list [1,2,3] selects index 1.
            m_plist_attribute.CreateSortList(OnChangeAtrribute, strings, Attribute2Index(Attribute));
        }

        //ギルドレベル条件リスト作成
        if (m_plist_level_condition)
        {
            m_work_level_condition = new List<WorkList>(GuildDef.LEVEL_CONDITION.Count);

            foreach (var key in GuildDef.LEVEL_CONDITION.Keys)
            {
                //指標が0の場合は未指定なのでスキップする.
                if (key == 0)
                {
                    continue;
                }

                m_work_level_condition.Add(new WorkList(key, GuildDef.LEVEL_CONDITION[key]));
            }

            string[] strings = m_work_level_condition.Select(item => item.Value).ToArray();
            // Same as the attribute list. An absent LevelCondition gives -1 as the initial
            // selection.
            m_plist_level_condition.CreateSortList(OnChangeLevelCondtion, strings, LevelCondition2Index(LevelCondition));
        }
    }

    //UI変更通知

    public event Action<string> eventChangeGuildName;
    /// <summary>
    /// The attribute and level-condition events carry popup indices, not master keys. The toggle
    /// events carry raw bools. The Awake handlers convert both before storing.
    /// </summary>
    public event Action<string> eventChangeComment;
    public event Action<int> eventChangeAttribute;
    public event Action<int> eventChangeLevelCondition;
    public event Action<bool> eventChangeRookieCondition;
    public event Action<bool> eventChangeApprovalStatus;

    private void OnChangeGuildName(string guild_name)
    {
        // Each raiser fires only when at least one handler is subscribed.
        if (eventChangeGuildName != null)
        {
            eventChangeGuildName(guild_name);
        }
    }
    
    private void OnChangeComment(string comment)
    {
        if (eventChangeComment != null)
        {
            eventChangeComment(comment);
        }
    }

    private void OnChangeRookieCondition(bool rookie_condition)
    {
        if (eventChangeRookieCondition != null)
        {
            eventChangeRookieCondition(rookie_condition);
        }
    }

    private void OnChangeApprovalStatus(bool approval_status)
    {
        if (eventChangeApprovalStatus != null)
        {
            eventChangeApprovalStatus(approval_status);
        }
    }

    /// <summary>
    /// Passed to CreateSortList as the selection callback for the attribute popup.
    /// </summary>
    private void OnChangeAtrribute(int attribute)
    {
        if (eventChangeAttribute != null)
        {
            eventChangeAttribute(attribute);
        }
    }

    private void OnChangeLevelCondtion(int level_condition)
    {
        if (eventChangeLevelCondition != null)
        {
            eventChangeLevelCondition(level_condition);
        }
    }

}
