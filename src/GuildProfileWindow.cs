/*
 * Shows a guild profile dialog. CreateAndOpen builds the window from its prefab, fills the profile
 * with the given guild data and opens it. The join button is enabled only when
 * UserDataManager.GuildID is 0 or less. Clicking it raises eventJoinRequest with the shown
 * profile, and closing destroys the window.
 */
using UnityEngine;
using System;

public class GuildProfileWindow : WindowContentBase
{
    [SerializeField]
    private GuildProfile m_guild_profile;
    [SerializeField]
    private UIButton m_button_request_join;

    //---------------------------------------------------
    // 生成・設定

    public static GuildProfileWindow CreateAndOpen(SvGuildData guild_data)
    {
        GuildProfileWindow progileWin = WindowBase.Create<GuildProfileWindow>("Assets/Resources/Prefabs/Interfaces/Guild/guild_profile_window.prefab",
            PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
        progileWin.Setup(guild_data);
        progileWin.Open();

        return progileWin;
    }
    protected override void Awake()
    {
        base.Awake();

        SetTitle(Localization.Get("GUILD_PROFILE_WINDOW_TITLE"));
        // Clearing first leaves this window's handler as the only onClick callback on the button.
        m_button_request_join.onClick.Clear();
        EventDelegate.Add(m_button_request_join.onClick, new EventDelegate.Callback(OnClicked_JoinRequest));
    }
    protected override void OnClosed()
    {
        base.OnClosed();
        // Destroyed on close, so every CreateAndOpen builds a fresh window.
        base.DestroyWindow();
    }

    //---------------------------------------------------
    // プロパティ

    public event Action<GuildProfile> eventJoinRequest;

    //---------------------------------------------------
    // 内部関数

    private void Setup(SvGuildData guild_data)
    {
        m_guild_profile.SetGuildData(guild_data);
        m_button_request_join.isEnabled = UserDataManager.GuildID <= 0;
    }
    private void OnClicked_JoinRequest()
    {
        if(eventJoinRequest != null)
        {
            eventJoinRequest(m_guild_profile);
        }
    }
}
