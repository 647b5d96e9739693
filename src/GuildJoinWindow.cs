/*
 * Runs the guild tab window for a player with no guild, with search, create and join-request tabs.
 * CreateAndOpen builds the prefab, keeps the component in s_window, and calls Load. Load hooks the
 * window's open, close and Android back events, labels and wires the three tabs, and shows the
 * search content. Each tab handler first hides every content and then shows its own. The
 * join-request tab waits for the list to load before deciding between the list and a centered
 * message. OnClose clears s_window and destroys the full window. OnDestroy also pops the object
 * that Load pushed onto StaticManager.
 */
using UnityEngine;

public class GuildJoinWindow : MonoBehaviour
{
	[SerializeField]
	private GuildCreate m_guild_create;
	[SerializeField]
	private GuildSearch m_guid_search;
	[SerializeField]
	private GuildJoinRequestList m_join_request;
	[SerializeField]
	private UIButton m_button_ranking;

	/// <summary>
	/// The constants are the toggle indices passed to ScrollListWithTabWindow, and they also
	/// identify the selected tab in OnAndroidBackKey.
	/// </summary>
	private class TabType
	{
		public const int GuildSearch = 0;
		public const int GuildCreate = 1;
		public const int JoinRequestList = 2;
	}

	private ScrollListWithTabWindow m_window;
    /// <summary>
    /// Holds only the most recently created window; the static Close acts on it and does nothing
    /// once OnClose has cleared it.
    /// </summary>
    private static GuildJoinWindow s_window = null;

    public static GuildJoinWindow CreateAndOpen()
    {
        var window = (ScrollListWithTabWindow)FullWindowBase.CreateContentAndFullWindow(
            "Assets/Resources/Prefabs/Interfaces/Guild/guild_tab_list.prefab", PANEL_TYPE.UI_DIALOG);
        window.SetDelegate();

        s_window = window.gameObject.GetComponent<GuildJoinWindow>();
        s_window.Load();
        s_window.SetActive(true);

        return s_window;
    }
    public static void Close()
    {
        if(s_window != null)
        {
            s_window.m_window.Close();
        }
    }

	/// <summary>
	/// Must run before SetActive or any tab handler, because it assigns m_window, which they all
	/// use.
	/// </summary>
	public void Load()
	{
		m_window = this.GetComponent<ScrollListWithTabWindow>();
		m_window.OpenedDelegate += OnOpen;
        m_window.ClosedDelegate += OnClose;
        m_window.eventAndroidBackKey += this.OnAndroidBackKey;

        // Replaces any existing click handler on the ranking button and opens the guild-point
        // ranking with 0 as its second argument.
        UIEventListener.Get(m_button_ranking.gameObject).onClick = delegate(GameObject obj)
        {
            RankingWindow.OpenGuildRanking( GuildRankingCountTypeDef.GUILD_POINT, 0 );
        };
        // ヒント情報
        m_window.m_full_window.m_hint_button.SetPlaceID(HintPlacementDef.GUILD_TOP_NOT_ENTRY);

        m_window.SetTabLayout(ScrollListWithTabWindow.TabLayout.Three);
		// The search toggle is marked selected, matching the search contents shown below.
		m_window.SelectToggle(TabType.GuildSearch);
		m_window.SetToggleText(TabType.GuildCreate, Localization.Get("GUILD_JOIN_TAB_GUILD_CREATE"));
		m_window.SetToggleText(TabType.GuildSearch, Localization.Get("GUILD_JOIN_TAB_GUILD_SEARCH"));
		m_window.SetToggleText(TabType.JoinRequestList, Localization.Get("GUILD_JOIN_TAB_JOIN_REQUEST_LIST"));
		m_window.SetToggleChangeEvent(TabType.GuildCreate, OnClickGuildCreate);
		m_window.SetToggleChangeEvent(TabType.GuildSearch, OnClickGuildSearch);
		m_window.SetToggleChangeEvent(TabType.JoinRequestList, OnClickJoinRequestList);
		m_window.SetToggleMarkNum(TabType.GuildCreate, 0);
		m_window.SetToggleMarkNum(TabType.GuildSearch, 0);
		m_window.SetToggleMarkNum(TabType.JoinRequestList, 0);

		// Content is set up directly, since selecting the toggle above does not show the search
		// content.
		HideAllContents();
		SelectGuildSearch();

		// Asks for the in-game guild join tutorial once the window is built.
		TutorialManager.RequestTutorial_Ingame(new TutorialIngameDef[]{TutorialIngameDef.GUILD_Join});

        // Balanced by StaticManager.Pop in OnDestroy.
        StaticManager.Push(this.gameObject);
    }

	public void OnOpen()
	{
		m_window.Open();
	}

	public void OnClose()
	{
        // Runs both from the close delegate and from OnDestroy, so it can run twice for one
        // window.
        s_window = null;
        UIManager.DestroyUIObject(m_window.m_full_window.gameObject);
	}

	public void SetActive(bool is_active)
	{
		m_window.m_full_window.gameObject.SetActive(is_active);
	}

    private void OnDestroy()
    {
        OnClose();
        StaticManager.Pop(this.gameObject);
    }

    /// <summary>
    /// The toggle handlers also fire on deselection; only the newly selected tab acts.
    /// </summary>
    private void OnClickGuildCreate(bool is_selected)
    {
        if (is_selected)
        {
            this.HideAllContents();
            SelectGuildCreate();
        }
    }

	private void OnClickGuildSearch(bool is_selected)
    {
        if (is_selected)
        {
            this.HideAllContents();
            SelectGuildSearch();
        }
    }

 	private void OnClickJoinRequestList(bool is_selected)
    {
        if (is_selected)
        {
            this.HideAllContents();
            // May answer at once from the cached list or only after the server responds; either
            // way ResetJoinRequestList decides what to show.
            m_join_request.GetJoinRequestList(ResetJoinRequestList);
        }
    }

    private void SelectGuildCreate()
	{
        // When the player is below the level needed to create a guild, the create form stays
        // hidden and a centered message explains why.
        if (GuildUtil.CanGuildCreateLevel())
        {
            m_guild_create.SetActive(true);
        }
        else
        {
            m_window.SetCenterLabelText(Localization.Get("GUILD_CREATE_NOT_MESSAGE"));
        }
	}

    private void SelectGuildSearch()
    {
        m_guid_search.SetActive(true);
    }

    private void ResetJoinRequestList()
    {
    	// An empty or missing list shows the "no requests" message instead of the list.
    	if (m_join_request.HasSearchResult)
    	{
			m_join_request.SetActive(true);
			m_window.HideCenterLabel();
			// Repositioned here because SetJoinRequestList only adds the cells.
			m_join_request.m_ui_grid.Reposition();
			m_join_request.m_scroll_view.ResetPosition();
			m_join_request.m_scroll_view.UpdateScrollbars();
    	}
    	else
    	{
    		m_window.SetCenterLabelText(Localization.Get("GUILD_JOIN_REQUEST_NOT_MESSAGE"));
    	}
    }

	private void HideAllContents()
	{
		m_window.HideCenterLabel();
		m_guild_create.SetActive(false);
		m_guid_search.SetActive(false);
		m_join_request.SetActive(false);
	}

    private void OnAndroidBackKey()
    {
        if (TutorialManager.IsTutorial)
        {
            ApplicationQuitConfirmDialog.Open();
        }
		else if(m_window.GetSelectedToggleIndex() == TabType.GuildSearch)
		{
            if (m_guid_search.CurrentState == GuildSearch.State.Input)
            {
                m_window.Close();
            }
            else
            {
                m_guid_search.BackState(false);
            }
		}
		else
		{
			m_window.Close();
		}
    }
}
