/*
 * Dialog for viewing and editing the guild's dictate comment. Open builds the window. Setup shows
 * the current comment and allows editing only for role status values below
 * GUILD_MEMBER_STATUS_NORMAL. Confirm sends the new text to the server and then updates the cached
 * guild profile and closes. Closing always runs the caller's closed callback through
 * DestroyWindow.
 */
using System;
using UnityEngine;

public class GuildCommentEditWindow : WindowContentBase
{
    [SerializeField]
    private UILabel m_comment_label;
    [SerializeField]
    private UIInput m_input;
    [SerializeField]
    private UILabel m_limit;

    [SerializeField]
    private UIButton m_confirm_button;
    [SerializeField]
    private UILabel m_confirm_label;
    [SerializeField]
    BoxCollider m_input_col;

    Action m_closed_delegate;

    private ConnectBase m_Connector = new ConnectBase();
    protected override void OnClosed()
    {
        base.OnClosed();
        DestroyWindow();
    }

    public override void DestroyWindow()
    {
        // Invoked without a null check, so the window expects a callback to have been passed to
        // Open.
        m_closed_delegate();
		base.DestroyWindow();
    }

    //  編集ウインドウを開く
    public static GuildCommentEditWindow Open(string before_comment, int roll_status, Action closed)
    {
        GuildCommentEditWindow window = WindowBase.Create<GuildCommentEditWindow>(
            "Assets/Resources/Prefabs/Interfaces/Guild/guild_comment_edit_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
        window.Setup(before_comment, roll_status);
        window.m_closed_delegate = closed;
        window.Open();

        return window;

    }
    public void Setup(string comment, int roll_status)
    {
        m_comment_label.text = comment;

        // For any other status the confirm button is hidden and the input collider disabled, which
        // leaves the comment read-only.
        bool is_active = roll_status < GameDef.GUILD_MEMBER_STATUS_NORMAL;
        m_confirm_button.gameObject.SetActive(is_active);
        m_input_col.enabled = is_active;
        SetInputSetting(comment);

        // The shown limit and characterLimit below both use 128, so the two values must stay
        // equal.
        m_limit.text = string.Format(Localization.Get("GUILD_WINDOW_TOP_COMMAND_CHARACTER_LIMIT"), 128);
        m_confirm_label.text = Localization.Get("GUILD_WINDOW_TOP_COMMAND_CONFIRM");

        UIEventListener.Get(m_confirm_button.gameObject).onClick = OnConfirm;


        // Confirm starts disabled; only the onChange handler enables it, once the text differs
        // from the stored comment.
        SetButtonEnable(false);
    }

    /// <summary> Input設定 </summary>
    void SetInputSetting(string comment)
    {
        m_input.value = comment;
        m_input.onValidate = InputValidator.OnValidate_HasCharacter;
        EventDelegate.Add(m_input.onChange, () =>
        {
            // Each change trims the start and escapes the text. The compare then uses the escaped
            // value, so re-entering the stored comment keeps Confirm off.
            m_input.value = InputValidator.Escape(m_input.value.TrimStart());
            SetButtonEnable(m_input.value != Guild.GuildData.guild_profile.dictate_comment);
        });

        m_input.label.maxLineCount = 7;
        m_input.characterLimit = 128;
    }

    void SetButtonEnable(bool enable)
    {
        if (m_confirm_button != null)
        {
            m_confirm_button.isEnabled = enable;
        }
    }

    //  識別文言決定
    void OnConfirm(GameObject go)
    {
        ChangeCommand();
    }

    /// <summary>  通信処理修正するときはここ  </summary>
    private void ChangeCommand()
    {
        // A request is sent only when the text differs from the cached comment. The cache is
        // written only after the server reports success, and on failure the window stays open and
        // Guild.GuildErrorHandler receives the error.
        if (m_comment_label.text != Guild.GuildData.guild_profile.dictate_comment)
        {
            SvGuildData param = Guild.GuildData;
            m_Connector.Request(
                GameGuildUpdateDictateCommentRequest.Create(Guild.GuildData.guild_id, m_comment_label.text),
                (success, response) =>
                {
                    if (success)
                    {
                        Guild.GuildData.guild_profile.dictate_comment = m_comment_label.text;
                        this.Close();
                    }
                },
                false,
                true,
                errmsgHandler: Guild.GuildErrorHandler
            );
        }
        else
        {
            //  識別文言に変更なければなにもしないで戻る
            Close();
        }
    }
}
