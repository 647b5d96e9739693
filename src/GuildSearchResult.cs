/*
 * Lists guild search results from GuildSearch.Results in a dynamic scroll list. Cells are bound as
 * they scroll in and cleared as they scroll out. The selected index lives in
 * GuildSearch.SelectResultIndex, and the comment pane shows that guild's comment. Setup, and
 * Reflesh through it, resets the selection to the first result.
 */
using UnityEngine;

public class GuildSearchResult : GuildSearchState
{
    [SerializeField]
    private UIScrollView m_scroll_view_comment = null;
    [SerializeField]
    private UILabel m_label_comment = null;
    [SerializeField]
    private UILabel m_label_result_count = null;
    [SerializeField]
    private UIButton m_button_back = null;
    [SerializeField]
    private UIDynamicContent m_guild_serach_list = null;
    [SerializeField]
    private UIScrollView m_scroll_view_guild_serach_list = null;
    [SerializeField]
    private UILabel m_label_not_found = null;
    /// <summary>
    /// Inspector flag that hides the request button on every bound cell.
    /// </summary>
    [SerializeField]
    private bool m_ignore_request_button = false;
    /// <summary>
    /// Whether the player may send a join request. It is set in Setup from
    /// GuildUtil.CanGuildCreateLevel and read by cells through CanJoinRequest.
    /// </summary>
    private bool m_can_join_request = false;
    public bool CanJoinRequest { get { return m_can_join_request; } }
    public override void Setup()
    {
        // Reset to 0 on every Setup, including through Reflesh.
        GuildSearch.SelectResultIndex = 0;
        m_label_result_count.text = string.Format(
            Localization.Get("GUILD_SEARCH_RESULT_COUNT"),
            GuildSearch.Results.Length);

        m_can_join_request = GuildUtil.CanGuildCreateLevel();

        m_guild_serach_list.Initialize(
            GuildSearch.Results.Length,
            GuildSearchResultScrollInEvent,
            GuildSearchResultScrollOutEvent);

        // The not-found label shows only when there are zero results.
        m_label_not_found.gameObject.SetActive(GuildSearch.Results.Length < 1);

        // Guards the index-0 read; an empty result set clears the comment instead.
        if(GuildSearch.Results.Length > 0)
        {
            SetComment(GuildSearch.Results[GuildSearch.SelectResultIndex].guild_profile.comment);
        }
        else
        {
            SetComment(string.Empty);
        }

        // Scrolling is enabled only when the content overflows the view.
        m_scroll_view_guild_serach_list.enabled = m_guild_serach_list.CanScroll();
    }

    public override void Reflesh()
    {
        Setup();
    }

    public void SelectResult(int index)
    {
        // Clears the frame on every live cell; the clicked cell then turns its own frame back on.
        foreach(var trans in m_guild_serach_list.GetChildren())
        {
            var cell = trans.transform.GetComponent<GuildSearchResultCell>();
            if(cell)
            {
                cell.SetFrameActive(false);
            }
        }

        GuildSearch.SelectResultIndex = index;
        SetComment(GuildSearch.Results[index].guild_profile.comment);
    }

    private void Awake()
    {
        SetComment(string.Empty);
        UIEventListener.Get(m_button_back.gameObject).onClick = OnClickBack;
    }

    private void SetComment(string comment)
    {
        m_label_comment.text = comment;
        m_scroll_view_comment.ResetPosition();
    }

    private void OnClickBack(GameObject obj)
    {
        SeManager.PlaySelect();
        BackState();
    }

    private void GuildSearchResultScrollInEvent(int index, Transform go)
    {
        var cell = go.GetComponent<GuildSearchResultCell>();
        // The frame flag is recomputed from the selected index, so a selected row keeps its
        // highlight after scrolling out and back in.
        cell.Setup(this, GuildSearch.Results[index], index, GuildSearch.SelectResultIndex == index);
        if(m_ignore_request_button)
        {
            cell.SetRequestButtonActive(false);
        }
    }

    private void GuildSearchResultScrollOutEvent(int index, Transform go)
    {
        var cell = go.GetComponent<GuildSearchResultCell>();
        // Scroll-out only clears the frame; the next scroll-in rebinds the cell.
        cell.Dispose();
    }
}
