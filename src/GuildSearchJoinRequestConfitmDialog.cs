/*
 * Shows a read-only copy of a profile and asks the player to confirm a guild join request.
 * CreateAndOpen loads the prefab, fills the profile and opens the window. Back closes the window,
 * and closing always destroys it. Request raises eventJoinRequest with the shown profile and
 * leaves closing to the subscriber.
 */
using UnityEngine;

public class GuildSearchJoinRequestConfitmDialog : WindowContentBase
{
    [SerializeField]
    private GuildProfile m_guild_profile = null;
    [SerializeField]
    private UIButton m_button_back = null;
    [SerializeField]
    private UIButton m_button_request = null;
    [SerializeField] 
    private UILabel m_label_request_time_title = null;
    /// <summary>
    /// With no subscriber, the request button only plays the sound.
    /// </summary>
    public event System.Action<GuildProfile> eventJoinRequest = null;

    protected override void Awake()
    {
        base.Awake();
        SetTitle(Localization.Get("GUILD_JOIN_REQUEST_COMFIRM_WINDOW_TITLE"));

        m_label_request_time_title.text = Localization.Get("GUILD_SEARCH_REQUEST_JOIN_TIME");
        
        UIEventListener.Get(m_button_back.gameObject).onClick = OnClickClose;
        UIEventListener.Get(m_button_request.gameObject).onClick = OnClickRequest;
    }

    public void Setup(GuildProfileBase guild_profile)
    {
        m_guild_profile.SetGuildProfile(guild_profile);
    }

    protected override void OnOpend()
    {
        base.OnOpend();
    }

    protected override void OnClosed()
    {
        base.OnClosed();
        // The window is destroyed on every close, so each CreateAndOpen builds a fresh instance.
        DestroyWindow();
    }

    private void OnClickClose(GameObject obj)
    {
        SeManager.PlaySelect();
        Close();
    }

    private void OnClickRequest(GameObject obj)
    {
        SeManager.PlaySelect();

        // Does not close the window; the subscriber decides when to close it after the server
        // replies.
        if(eventJoinRequest != null)
        {
            eventJoinRequest(m_guild_profile);
        }
    }

    public static GuildSearchJoinRequestConfitmDialog CreateAndOpen(GuildProfileBase guild_profile)
    {
        string path = "Assets/Resources/Prefabs/Interfaces/Guild/guild_search_join_req_confirm_dialog.prefab";
        var window = Create<GuildSearchJoinRequestConfitmDialog>(path, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, "dialog_join_request_confirm");
        window.Setup(guild_profile);
        window.Open();
        return window;
    }
}
