/*
 * One guild row, used both in the search result list and as a standalone display. The list
 * overload stores the parent list and index so clicks can select the row. The profile overload
 * only shows a guild with the requested state. The access status decides whether the request
 * button or the requested label is visible. A request click selects the row, then advances state
 * or shows a cannot-join dialog.
 */
using UnityEngine;

public class GuildSearchResultCell : MonoBehaviour
{
    [SerializeField]
    private GuildProfile m_guild_profile = null;
    [SerializeField]
    private GameObject m_frame = null;
    [SerializeField]
    private UIEventListener m_listener = null;
    [SerializeField]
    private UIButton m_button_request = null;
    [SerializeField]
    private GameObject m_obj_none = null;
    [SerializeField]
    private UILabel m_label_none = null;
    /// <summary>
    /// Set only by the list overload of Setup. The click handlers call into m_root and use m_index.
    /// </summary>
    private GuildSearchResult m_root = null;
    private SvGuildSearchResult m_result = null;
    private int m_index = 0;

    private void Awake()
    {
        // The button and listener are optional in the prefab, so each is null-checked.
        if(m_button_request)
        {
            UIEventListener.Get(m_button_request.gameObject).onClick = OnClickRequest;
        }

        if(m_listener)
        {
            m_listener.onClick = OnClickCell;
        }
    }

    public void SetFrameActive(bool is_active)
    {
        if(m_frame)
        {
            m_frame.SetActive(is_active);
        }
    }

    public void Setup(GuildSearchResult root, SvGuildSearchResult result, int index, bool is_frame_avtive)
    {
        m_root = root;
        m_result = result;
        m_index = index;
        m_guild_profile.SetGuildSearchResult(result);
        SetButtonByGuildStatus(result.guild_status);
        SetFrameActive(is_frame_avtive);
    }

    /// <summary>
    /// Always shows the REQUESTED state and no frame.
    /// </summary>
    public void Setup(GuildProfileBase profile, int guild_status = GuildUtil.AccessStatus.REQUESTED)
    {
        m_guild_profile.SetGuildProfile(profile);
        SetButtonByGuildStatus(GuildUtil.AccessStatus.REQUESTED);
        SetFrameActive(false);
    }

    public void Dispose()
    {
        SetFrameActive(false);
    }

    public void SetRequestButtonActive(bool is_active)
    {
        m_button_request.gameObject.SetActive(is_active);
    }

    private void SetButtonByGuildStatus(int status)
    {
        // Status display needs both the button and the requested-label object. If either is
        // missing, it is skipped.
        if(m_button_request == null)
        {
            return;
        }
        if(m_obj_none == null)
        {
            return;
        }

        switch(status)
        {
            case GuildUtil.AccessStatus.NORMAL:
            {
                m_button_request.gameObject.SetActive(true);
                m_obj_none.gameObject.SetActive(false);
                break;
            }

            // APPROVAL hides both the request button and the requested label.
            case GuildUtil.AccessStatus.APPROVAL:
            {
                m_button_request.gameObject.SetActive(false);
                m_obj_none.gameObject.SetActive(false);
                break;
            }

            case GuildUtil.AccessStatus.REQUESTED:
            {
                m_button_request.gameObject.SetActive(false);
                m_obj_none.gameObject.SetActive(true);
                m_label_none.text = Localization.Get("GUILD_SEARCH_RESULT_REQUESTED");
                break;
            }
        }
    }

    private void OnClickRequest(GameObject obj)
    {
        SeManager.PlaySelect();
        // Selects the row first, so SelectResultIndex points at this guild before NextState moves
        // on to the join form.
        OnClickCell(obj);

        // When CanJoinRequest is false, the state stays put and a dialog explains why.
        if(m_root.CanJoinRequest)
        {
            m_root.NextState();
        }
        else
        {
            DialogMessage.Open(DIALOG_KIND.GUILD_CAN_NOT_JOIN_REQUEST);
        }
    }

    private void OnClickCell(GameObject obj)
    {
        m_root.SelectResult(m_index);
        SetFrameActive(true);
    }
}
