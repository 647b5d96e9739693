/*
 * Hosts two tabs, guild search and the player's join-request list, inside a
 * ScrollListWithTabWindow. Create instantiates the prefab under a parent and calls Load to set up
 * the toggles. SetActive queues Open or Close into a Procedure that Update runs each frame. Open
 * plays the current tab's tweens forward and finishes on the next step. Close plays them in
 * reverse, and WaitClose polls until they stop before deactivating the object. Switching tabs
 * hides both contents first. The join-request list is fetched before its tweens start.
 */
using UnityEngine;

public class GuildSearchMenu : MonoBehaviour
{
    private class TabType
    {
        /// <summary>
        /// Values are the toggle indices on the tab window, so their order must match the toggle
        /// layout.
        /// </summary>
        public const int GuildSerach = 0;
        public const int JoinRequestList = 1;
    }

    [SerializeField]
    private GuildSearch m_guid_search = null;
    [SerializeField]
    private GuildJoinRequestList m_join_request = null;
    [SerializeField]
    private ScrollListWithTabWindow m_window = null;
    [SerializeField]
    private UITweener[] m_tween_sub_menu = null;
    [SerializeField]
    private UITweener[] m_tween_search = null;
    [SerializeField]
    private UITweener[] m_tween_join_req = null;

    private Procedure m_proc = new Procedure();
    public GuildSearch Search { get { return m_guid_search; } }
    /// <summary>
    /// Read live from the window, so Open and Close always animate whichever tab is selected at
    /// that moment.
    /// </summary>
    private int SelectTabIndex { get { return m_window.GetSelectedToggleIndex(); } }

    public static GuildSearchMenu Create(Transform parent)
    {
        var prefab = (GameObject)ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Guild/guild_search_tab_list.prefab");
        var obj = Instantiate<GameObject>(prefab);
        // The local transform is reset after parenting, so the menu sits at the parent's origin
        // with unit scale and no rotation.
        obj.transform.parent = parent;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        obj.transform.localRotation = Quaternion.identity;

        var window = obj.GetComponent<GuildSearchMenu>();
        // Load must run before SetActive, since Open and Close read m_window.
        window.Load();

        return window;
    }

    public void Load()
    {
        // Replaces any serialized reference with the ScrollListWithTabWindow on this same object.
        m_window = GetComponent<ScrollListWithTabWindow>();
        m_window.SetTabLayout(ScrollListWithTabWindow.TabLayout.Two);
        m_window.SelectToggle(TabType.GuildSerach);
        m_window.SetToggleText(TabType.GuildSerach, Localization.Get("GUILD_JOIN_TAB_GUILD_SEARCH"));
        m_window.SetToggleText(TabType.JoinRequestList, Localization.Get("GUILD_JOIN_TAB_JOIN_REQUEST_LIST"));
        m_window.SetToggleChangeEvent(TabType.GuildSerach, OnClickGuildSearch);
        m_window.SetToggleChangeEvent(TabType.JoinRequestList, OnClickJoinRequestList);
        // Both contents start hidden; the tab change handlers reveal them.
        HideAllContents();
    }

    public void SetActive(bool is_active)
    {
        if(is_active)
        {
            // The object is activated before Open is queued, because Update, which drives m_proc,
            // only runs on an active object.
            gameObject.SetActive(true);

            m_proc.Func = Open;
        }
        else
        {
            // The object stays active here; WaitClose deactivates it once the reverse tweens
            // finish.
            m_proc.Func = Close;
        }
    }

    private void Update()
    {
        m_proc.Execute();
    }

    private void Open()
    {
        switch(SelectTabIndex)
        {
            case TabType.GuildSerach:
                // Tweens for the search tab are handled by GuildSearch itself.
                m_guid_search.PlayTween(true);
                break;

            case TabType.JoinRequestList:
            {
                foreach(var t in m_tween_sub_menu)
                {
                    t.PlayForward();
                }

                foreach(var t in m_tween_join_req)
                {
                    t.PlayForward();
                }
                break;
            }
        }

        // WaitOpen only clears the procedure on the next frame; opening does not wait for tweens.
        m_proc.Func = WaitOpen;
    }

    private void WaitOpen()
    {
        m_proc.Func = null;
    }

    private void Close()
    {
        switch(SelectTabIndex)
        {
            case TabType.GuildSerach:
                m_guid_search.PlayTween(false);
                break;

            case TabType.JoinRequestList:
            {
                foreach(var t in m_tween_sub_menu)
                {
                    t.PlayReverse();
                }

                foreach(var t in m_tween_join_req)
                {
                    t.PlayReverse();
                }
                break;
            }
        }

        m_proc.Func = WaitClose;
    }

    private void WaitClose()
    {
        switch(SelectTabIndex)
        {
            case TabType.GuildSerach:
            {
                // Returning leaves m_proc.Func as WaitClose, so the check repeats every frame
                // until the tween stops.
                if(m_guid_search.IsPlayTween())
                {
                    return;
                }
                break;
            }

            case TabType.JoinRequestList:
            {
                foreach(var t in m_tween_sub_menu)
                {
                    // A tweener whose enabled flag is still set is treated as still playing.
                    if(t.enabled)
                    {
                        return;
                    }
                }

                foreach(var t in m_tween_join_req)
                {
                    if(t.enabled)
                    {
                        return;
                    }
                }
                break;
            }
        }

        // Reached only when every tween for the current tab has stopped.
        gameObject.SetActive(false);

        m_proc.Func = null;
    }

    private void OnClickGuildSearch(bool is_selected)
    {
        // Toggle events also fire on deselection; only the newly selected tab acts.
        if(is_selected)
        {
            HideAllContents();
            SelectGuildSearch();
        }
    }

    private void OnClickJoinRequestList(bool is_selected)
    {
        if(is_selected)
        {
            HideAllContents();
            // Tweens wait until the list has loaded, because ResetJoinRequestList runs as the
            // fetch callback.
            m_join_request.GetJoinRequestList(ResetJoinRequestList);
        }
    }

    private void SelectGuildSearch()
    {
        foreach(var t in m_tween_join_req)
        {
            t.PlayReverse();
        }

        foreach(var t in m_tween_search)
        {
            t.PlayForward();
        }
    }

    private void ResetJoinRequestList()
    {
        foreach(var t in m_tween_search)
        {
            t.PlayReverse();
        }

        // Shows either the request info or a centered empty-list message.
        if(m_join_request.HasSearchResult)
        {
            m_join_request.SetInfoActive(true);
        }
        else
        {
            m_window.SetCenterLabelText(Localization.Get("GUILD_JOIN_REQUEST_NOT_MESSAGE"));
        }

        foreach(var t in m_tween_join_req)
        {
            t.PlayForward();
        }
    }
    
    private void HideAllContents()
    {
        m_window.HideCenterLabel();
        m_join_request.SetInfoActive(false);
    }
}
