/*
 * Runs the leader's profile screen. Create instantiates the leader prefab, and Setup fills the
 * editable profile from Guild.GuildData, wires the save button and subscribes to all six change
 * events. Every change reruns IsChange against the stored guild_profile, so the save button is
 * enabled only while the form differs from it. Saving sends only the changed fields, and on
 * success copies them into the stored profile, so the form and the stored profile match again.
 */
using UnityEngine;

/// <summary>
/// リーダー専用プロフィールメニュー.
/// </summary>
public class GuildProfileMenu_Leader : GuildProfileMenu_base
{
    [SerializeField] UIButton m_save_button;
    [SerializeField] UILabel m_save_button_title;

    [SerializeField] GuildProfileEditable m_profile;

    ConnectBase m_Connector = new ConnectBase();

    public static GuildProfileMenu_base Create()
    {
        GameObject prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Guild/guild_profile_leader.prefab") as GameObject;
        GameObject go = GameObject.Instantiate(prefab);
        // Returns the component on the instantiated root that derives from GuildProfileMenu_base.
        GuildProfileMenu_base ret = go.GetComponent<GuildProfileMenu_base>();

        return ret;
    }

    public override void Setup()
    {
        base.Setup();

        m_profile.SetGuildData(Guild.GuildData);

        UIEventListener.Get(m_save_button.gameObject).onClick = OnSaveButton;

        m_save_button_title.text = Localization.Get("GUILD_INFO_SAVE_BUTTON_TITLE");
        // The button starts disabled, and only a change event can enable it.
        SetButtonEnable(false);

        SetProfileDelegate();
    }

    /// <summary>
    /// プロフィールから通知が来たらボタンを変更する処理をセットする
    /// </summary>
    void SetProfileDelegate()
    {
        // Each handler recomputes the whole comparison rather than the one field. For example,
        // editing the name and then typing the original name back disables the button again.
        m_profile.eventChangeGuildName += (obj) => { SetButtonEnable(IsChange()); };
        m_profile.eventChangeComment += (obj) => { SetButtonEnable(IsChange()); };
        m_profile.eventChangeAttribute += (obj) => { SetButtonEnable(IsChange()); };
        m_profile.eventChangeLevelCondition += (obj) => { SetButtonEnable(IsChange()); };
        m_profile.eventChangeRookieCondition += (obj) => { SetButtonEnable(IsChange()); };
        m_profile.eventChangeApprovalStatus += (obj) => { SetButtonEnable(IsChange()); };
    }

    /// <summary>
    /// Returns true at the first differing field, checked in this order: name, attribute, level
    /// condition, rookie condition, approve status, comment. It returns false only when all six
    /// match.
    /// </summary>
    bool IsChange()
    {
        //名前が変わっていたら
        if ( Guild.GuildData.guild_profile.guild_name != m_profile.GuildName )
        {
            return true;
        }

        //アトリビュートが変わっていたら
        if ( Guild.GuildData.guild_profile.attribute != m_profile.Attribute )
        {
            return true; 
        }

        //ギルドレベル条件が変わっていたら
        if ( Guild.GuildData.guild_profile.level_condition != m_profile.LevelCondition )
        {
            return true;
        }

        if (Guild.GuildData.guild_profile.rookie_condition != m_profile.RookieCondition)
        {
            return true;
        }

        if (Guild.GuildData.guild_profile.approve_status != m_profile.ApproveStatus)
        {
            return true;
        }

        if (Guild.GuildData.guild_profile.comment != m_profile.Comment)
        {
            return true;
        }

        
        return false;
    }

    /// <summary>
    /// 更新要求ボタンの有効無効状態設定
    /// </summary>
    /// <param name="active"></param>
    void SetButtonEnable(bool active)
    {
        if (m_save_button != null)
        {
            m_save_button.isEnabled = active;
        }
    }

    /// <summary>
    /// ボタンUI通知処理
    /// </summary>
    void OnSaveButton(GameObject go)
    {
        bool is_change = false;
          
        // Unchanged fields keep a sentinel: an empty string for text, -1 for integers. The success
        // handler uses the same sentinels to decide which stored fields to overwrite.
        string guild_name = string.Empty;

        //名前が変わっていたらオブジェクトを作る
        if (Guild.GuildData.guild_profile.guild_name != m_profile.GuildName)
        {
            guild_name = m_profile.GuildName;
            is_change = true;
        }

        int attribute = -1;

        //アトリビュートが変わっていたらオブジェクトを作る
        if (Guild.GuildData.guild_profile.attribute != m_profile.Attribute)
        {
            attribute = m_profile.Attribute;
            is_change = true;
        }

        int level_condition = -1;

        //ギルドレベル条件が変わっていたらオブジェクトを作る
        if (Guild.GuildData.guild_profile.level_condition != m_profile.LevelCondition)
        {
            level_condition = m_profile.LevelCondition;
            is_change = true;
        }

        int rookie_condition = -1;

        if (Guild.GuildData.guild_profile.rookie_condition != m_profile.RookieCondition)
        {
            rookie_condition = m_profile.RookieCondition;
            is_change = true;
        }

        int approve_status = -1;

        if (Guild.GuildData.guild_profile.approve_status != m_profile.ApproveStatus)
        {
            approve_status = m_profile.ApproveStatus;
            is_change = true;
        }

        string comment = string.Empty;

        if (Guild.GuildData.guild_profile.comment != m_profile.Comment)
        {
            comment = m_profile.Comment;
            is_change = true;
        }

        // Without any difference no request is sent.
        if (is_change)
        {
            //Webに更新要求
            m_Connector.Request(GameGuildUpdateProfileRequest.Create(Guild.GuildData.guild_id, guild_name, attribute, level_condition, rookie_condition, approve_status, comment),
                (bool success, ServerWebResponse response) =>
                {
                    // On failure nothing is copied back, so the button stays enabled.
                    if (success)
                    {
                        SvGuildProfile prof = Guild.GuildData.guild_profile;

                        //反映されるのはサーバー側でバリデートしてOKだったら

                        prof.guild_name = guild_name == string.Empty ? prof.guild_name : guild_name;

                        // For example, if only the comment changed, guild_name is empty and
                        // attribute is -1, so both keep their stored values while the comment is
                        // replaced.
                        prof.attribute = attribute == -1 ? prof.attribute : attribute;

                        prof.level_condition = level_condition == -1 ? prof.level_condition : level_condition;

                        prof.rookie_condition = rookie_condition == -1 ? prof.rookie_condition : rookie_condition;

                        prof.approve_status = approve_status == -1 ? prof.approve_status : approve_status;

                        prof.comment = comment == string.Empty ? prof.comment : comment;

                        // The stored profile now matches the form, so saving is disabled until the
                        // next edit.
                        SetButtonEnable(false);
                       
                        // Passes the user's own member data, the stored guild name after the
                        // update and the guild header's last invite time.
                        UserDataManager.SetUserGuildData(Guild.MyGuildMemberData, prof.guild_name, Guild.GuildData.guild_header.last_guild_invite_time);//ユーザー情報のギルド名更新

                        SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("GUILD_INFO_SAVE_COMPLETE"), ColorType.InstMessage_Accept);
                    }
                },
                // 接続ウィンドウ表示
                false,
                // エラーダイアログを制御するハンドラ
                true,
                Guild.GuildErrorHandler,
                null);
        }
    }

}
