/*
 * Runs a three-tab friend dialog with a friend list, a list of received requests awaiting
 * approval, and a search by friend code. On open it copies the cached friends into
 * m_friend_all_list, sorted by last play time with the newest first. Each list tab filters that
 * one list by status inside a coroutine and feeds the result to a UIDynamicContent scroll view.
 * Release, accept, deny and request actions first store a closure in a field and then send a
 * request through the shared ConnectBase. The success callback runs that closure to patch the
 * local lists and badges, then rebuilds the selected tab. New marks are counted from is_new flags,
 * cleared when a tab is left, and reported to the server as read.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using LinqWrapper;
using UnityEngine;

#endregion

public class FriendWindow : MonoBehaviour
{
    /// <summary>
    /// Values compared against SvFriendProfileData.status. Entries with any other status appear in
    /// neither list and count toward neither badge.
    /// </summary>
    public class FriendStatus
    {
        public const int RecievedApproval = 2;
        public const int Friend = 3;
    }

    /// <summary>
    /// Tab indices, used both as toggle indices on m_tab_window and as indices into
    /// m_friend_contents.
    /// </summary>
    public class TabType
    {
        public const int FriendList = 0;
        public const int FriendApproval = 1;
        public const int FriendSearch = 2;
    }

    /// <summary>
    /// Value sent with the read request to say which kinds of new marks were seen. Both equals
    /// FriendOnly plus ApprovalOnly.
    /// </summary>
    public class ReadTarget
    {
        public const int FriendOnly = 1;
        public const int ApprovalOnly = 2;
        public const int Both = 3;
    }

    [SerializeField] ScrollListWithTabWindow m_tab_window;
    [SerializeField] UIDynamicContent m_friend_scroll_list;
    [SerializeField] UIDynamicContent m_approval_scroll_list;
    [SerializeField] FriendSearch m_friend_search;
	/// <summary>
	/// One content root per tab, indexed by TabType. SwitchContents activates only the root at the
	/// selected index.
	/// </summary>
	[SerializeField] GameObject[] m_friend_contents;

    [SerializeField] GameObject m_friend_list_cell_prefab;

    [SerializeField] GameObject m_approval_remove_info;

    /// <summary>
    /// Rebuilt from m_friend_all_list each time the friend tab is drawn. ScrollIn_FriendList
    /// indexes into it, so it must match the count given to the scroll list.
    /// </summary>
    List<SvFriendProfileData> m_friend_list;
    /// <summary>
    /// Rebuilt from m_friend_all_list each time the approval tab is drawn, and indexed by
    /// ScrollIn_FriendApprovalList.
    /// </summary>
    List<SvFriendProfileData> m_approval_list;
    /// <summary>
    /// Single source for both tabs, the tab label count and the new-mark counts.
    /// </summary>
    List<SvFriendProfileData> m_friend_all_list;
    /// <summary>
    /// User ids already present in m_friend_all_list, plus users requested in this session.
    /// CanRequest disables the search result's request button for these ids.
    /// </summary>
    List<int>                 m_ignore_request_user_id;
    SvFriendProfileData       m_find_friend;
    FriendCell                m_find_friend_cell;

    /// <summary>
    /// Pending success actions. Each is assigned just before its server request and is run by the
    /// matching callback on success, and each clears its own field when it runs.
    /// </summary>
    Action m_RelasedFunc;
    Action m_ApprovedFunc;
    Action m_RequestedFunc;
    Action m_DenyedFunc;

    /// <summary>
    /// Counts of entries with is_new == 1 for each status, set by CalcNewMarkNum. The m_exist flags
    /// record that a tab's marks were cleared locally, so GetReadTarget can report them.
    /// </summary>
    int  m_friend_new_count;
    int  m_approval_new_count;
    bool m_exist_friend_new;
    bool m_exist_approval_new;

    /// <summary>
    /// Shared by every request this window sends. OnClose aborts it if a request is still in
    /// flight.
    /// </summary>
    ConnectBase m_Connector = new ConnectBase();

    /// <summary>
    /// 生成.
    /// </summary>
    public static FriendWindow CreateAndOpen()
    {
        // Builds the dialog from the prefab and expects the FriendWindow component on the same
        // GameObject as the ScrollListWithTabWindow. Load must run before Open, because OnOpen is
        // reached only through the delegate that Load registers.
        ScrollListWithTabWindow window = (ScrollListWithTabWindow) FullWindowBase.CreateContentAndFullWindow(
            "Assets/Resources/Prefabs/Interfaces/Sim/friend_tab_list.prefab"
            , PANEL_TYPE.UI_DIALOG
            );

        window.SetDelegate();
        FriendWindow friend_window = window.gameObject.GetComponent<FriendWindow>();
        friend_window.Load();
        friend_window.Open();

        return friend_window;
    }

    public void Load()
    {
        // OnOpen and OnClose are driven by the tab window's open and close events, not called
        // directly.
        m_tab_window.OpenedDelegate += OnOpen;
        m_tab_window.ClosedDelegate += OnClose;
        m_tab_window.SetTabLayout(ScrollListWithTabWindow.TabLayout.Three);

        m_tab_window.SelectToggle(TabType.FriendList);
        m_tab_window.SetToggleText(TabType.FriendList, Localization.Get("FRIEND_TAB_FRIEND_LIST"));
        m_tab_window.SetToggleText(TabType.FriendApproval,  Localization.Get("FRIEND_TAB_FRIEND_APPROVAL"));
        m_tab_window.SetToggleText(TabType.FriendSearch, Localization.Get("FRIEND_TAB_FRIEND_SEARCH"));
        m_tab_window.SetToggleChangeEvent(TabType.FriendList, OnClickFriendListTab);
        m_tab_window.SetToggleChangeEvent(TabType.FriendApproval, OnClickFriendApprovalTab );
        m_tab_window.SetToggleChangeEvent(TabType.FriendSearch, OnClickFriendSearchTab);
        // Marks start at zero and get their real values once OnOpen has counted the new entries.
        m_tab_window.SetToggleMarkNum(TabType.FriendList, 0);
        m_tab_window.SetToggleMarkNum(TabType.FriendApproval, 0);
        m_tab_window.SetToggleMarkNum(TabType.FriendSearch, 0);
    }

    public void SetActive(bool is_active)
    {
        // Toggles the outer full window rather than this component's GameObject.
        m_tab_window.m_full_window.gameObject.SetActive(is_active);
    }

    public void Open()
    {
        SetActive(true);
        m_tab_window.Open();
    }

    /// <summary>
    /// 開始.
    /// </summary>
    void OnOpen()
    {
        // 初期表示の設定.
        m_friend_search.SetMyFriendCode(UserDataManager.FriendCode);
        // Search results return through SearchFriendRequest and then CallbackSearchFriendRequest.
        m_friend_search.eventSearch += SearchFriendRequest;

        // 全ての友達リスト取得(ゲームでキャッシュしている).
        m_friend_all_list = new List<SvFriendProfileData>(UserDataManager.Friends.Values);
		// Sorted once here, and sorted again only when RequestedFriend adds an entry.
		m_friend_all_list.Sort (OrderDescByLastPlayTime);

        // Order matters: the label, the ignore list and the counts all read m_friend_all_list,
        // which must be filled first. SetContents comes last so the selected tab draws from the
        // final data.
        UpdateFirnedListTabLabel();
        CreateRequestIgnoreUserIdList();
        CalcNewMarkNum();
        SetNewMarkNum();
        SetContents();
    }

    /// <summary>
    /// 終了.
    /// </summary>
    void OnClose()
    {
        // Aborting keeps a late callback from touching the lists after the window is destroyed.
        if (m_Connector.IsConnecting)
        {
            m_Connector.Abort();
        }

        // Clears the marks on the open tab and sends the accumulated read target before the dialog
        // object is destroyed.
        UpdateNewCount();

        if (SingletonBase<SimNewBadgeManager>.Instance != null)
        {
            SimNewBadgeManager.Instance.InvalidateBadge(GameDef.BADGE_FRIEND);
        }

        UIManager.DestroyUIObject(m_tab_window.m_full_window.gameObject);
    }


    void OnDestroy()
    {
        // Stops any pending list-building coroutine that would otherwise touch destroyed UI.
        StopAllCoroutines();
    }

    /// <summary>
    /// 解除要求を送る.
    /// </summary>
    /// <param name="user_id">対象の id.</param>
    void ReleaseFriendRequest(int user_id)
    {
        // The result arrives in CallbackReleaseFriendRequest, which depends on m_RelasedFunc being
        // set by RelaseFriend.
        m_Connector.Request(GameReleaseFriendRequest.Create(user_id), CallbackReleaseFriendRequest);
    }

    /// <summary>
    /// 解除要求のコールバック.
    /// </summary>
    /// <param name="success">解除したか.</param>
    /// <param name="response">レスポンス.</param>
    void CallbackReleaseFriendRequest(bool success, ServerWebResponse response)
    {
        // 成功なら.
        if (success)
        {
            // Applies the local removal first, so SetContents redraws the tab from the updated
            // list.
            m_RelasedFunc();
            SetContents();
        }
    }

    /// <summary>
    /// 承認要求を送る.
    /// </summary>
    /// <param name="user_id">対象の id.</param>
    void AcceptFriendRequest(int user_id)
    {
        m_Connector.Request(GameAcceptFriendRequestRequest.Create(user_id), CallbackAcceptFriendRequest);
    }

    /// <summary>
    /// 承認要求のコールバック.
    /// </summary>
    /// <param name="success">成功したか.</param>
    /// <param name="response">レスポンス.</param>
    void CallbackAcceptFriendRequest(bool success, ServerWebResponse response)
    {
        // 成功なら.
        if (success)
        {
            // Runs the closure from ApprovedFriend, which changes the entry's status before the
            // tab is rebuilt.
            m_ApprovedFunc();
            SetContents();
        }
    }

    /// <summary>
    /// 拒否要求を送る.
    /// </summary>
    /// <param name="user_id">対象の id.</param>
    void DenyFriendRequest(int user_id)
    {
        m_Connector.Request(GameDenyFriendRequestRequest.Create(user_id), CallbackDenyFriendRequest);
    }

    /// <summary>
    /// 拒否要求のコールバック.
    /// </summary>
    /// <param name="success">成功したか.</param>
    /// <param name="response">レスポンス.</param>
    void CallbackDenyFriendRequest(bool success, ServerWebResponse response)
    {
        // 成功なら.
        if (success)
        {
            // Runs the closure from DenyFriend, which drops the entry from m_friend_all_list
            // before the redraw.
            m_DenyedFunc();
            SetContents();
        }
    }

    /// <summary>
    /// 検索要求を送る.
    /// </summary>
    /// <param name="friend_code">対象のフレンドコード.</param>
    void SearchFriendRequest(int friend_code)
    {
        m_Connector.Request(GameSearchFriendRequest.Create(friend_code), CallbackSearchFriendRequest);
    }

    /// <summary>
    /// 検索要求のコールバック.
    /// </summary>
    /// <param name="success">検索が成功したか.</param>
    /// <param name="response">レスポンス.</param>
    void CallbackSearchFriendRequest(bool success, ServerWebResponse response)
    {
        if (success)
        {
            // The response carries the found profile. It is stored so SetFriendSearchResult and
            // ExistSearchFriend can check it.
            GameSearchFriendResponse get_data = (GameSearchFriendResponse) response;
            m_find_friend = get_data.friend;
            SetFriendSearchResult();
        }
    }

    /// <summary>
    /// 要求を送る.
    /// </summary>
    /// <param name="user_id">対象の id.</param>
    void RequestFriendRequest(int user_id)
    {
        // Sent through FriendUtil with the search request-source constant. The closure set by
        // RequestedFriend runs on success.
        FriendUtil.CreateRequestFriend(m_Connector, CallbackRequestFriendRequest).SendRequest(user_id, GameDef.APOLLO_FRIEND_REQ_SEARCH);
    }

    /// <summary>
    /// 要求のコールバック.
    /// </summary>
    /// <param name="success">成功したか.</param>
    /// <param name="response">レスポンス.</param>
    void CallbackRequestFriendRequest(bool success, ServerWebResponse response)
    {
        // 成功なら.
        if (success)
        {
            m_RequestedFunc();
            SetContents();
        }
    }

    /// <summary>
    /// 要求を送る.
    /// </summary>
    /// <param name="target">既読にする対象.</param>
    void ReadFriendRequest(int target)
    {
        // The callback is empty, so the local is_new changes stay as they are whatever the server
        // answers.
        m_Connector.Request(GameReadFriendRequest.Create(target), CallbackReadFriendRequest, false, false, null, null);
    }

    /// <summary>
    /// 要求のコールバック.
    /// </summary>
    /// <param name="success">成功したか.</param>
    /// <param name="response">レスポンス.</param>
    void CallbackReadFriendRequest(bool success, ServerWebResponse response)
    {
    }

    /// <summary>
    /// 友達リストをクリック.
    /// </summary>
    /// <param name="is_selected">選択されたか.</param>
    void OnClickFriendListTab(bool is_selected)
    {
        // When the friend tab is deselected, its new marks are cleared locally. TARGET 0 equals
        // TabType.FriendList.
        if (is_selected)
        {
            m_tab_window.HideCenterLabel();
            SwitchContents(TabType.FriendList);
            SetFriendList();
        }
        else
        {
            const int TARGET = 0;
            UpdateNewCount(TARGET);
        }
    }

    /// <summary>
    /// 承認をクリック.
    /// </summary>
    void OnClickFriendApprovalTab(bool is_selected)
    {
        if (is_selected)
        {
            m_tab_window.HideCenterLabel();
            SwitchContents(TabType.FriendApproval);
            SetFriendApprovalList();
        }
        else
        {
            // TARGET 1 equals TabType.FriendApproval.
            const int TARGET = 1;
            UpdateNewCount(TARGET);
        }
    }

    /// <summary>
    /// 検索をクリック.
    /// </summary>
    void OnClickFriendSearchTab(bool is_selected)
    {
        // The search tab has no new marks, so deselecting it does nothing.
        if (is_selected)
        {
            m_tab_window.HideCenterLabel();
            SwitchContents(TabType.FriendSearch);
            SetFriendSearch();
        }
    }

    /// <summary>
    /// ニューマークをセットする.
    /// </summary>
    void CalcNewMarkNum()
    {
        // Counts only entries with is_new == 1, grouped by status. For example, friends with
        // is_new values 1, 0 and 1 plus one received request with 1 give counts of 2 and 1.
        m_friend_new_count = 0;
        m_approval_new_count = 0;
        foreach (var item in m_friend_all_list)
        {
            if (item.status == FriendStatus.Friend)
            {
                if (item.is_new == 1)
                {
                    m_friend_new_count++;
                }
            }
            else if (item.status == FriendStatus.RecievedApproval)
            {
                if (item.is_new == 1)
                {
                    m_approval_new_count++;
                }
            }
        }
    }

    void SetNewMarkNum()
    {
        m_tab_window.SetToggleMarkNum(TabType.FriendList, m_friend_new_count);
        m_tab_window.SetToggleMarkNum(TabType.FriendApproval, m_approval_new_count);
    }

    /// <summary>
    /// 各タブのコンテンツの内容を変える.
    /// </summary>
    void SetContents()
    {
        // An index outside 0 to 2 still goes to SwitchContents, where no root matches it, but the
        // switch falls to default and fills the friend list.
        int index = m_tab_window.GetSelectedToggleIndex();
        SwitchContents(index);
        switch (index)
        {
            case TabType.FriendList:
            default:
                SetFriendList();
                break;
            case TabType.FriendApproval:
                SetFriendApprovalList();
                break;
            case TabType.FriendSearch:
                SetFriendSearch();
                break;
        }
    }

    /// <summary>
    /// 友達リストページを準備する.
    /// </summary>
    void SetFriendList()
    {
        if (m_friend_all_list == null)
        {
            return;
        }

        // The filtering and scroll setup run one frame later, inside the coroutine.
        StartCoroutine(_SetFriendList());
    }

    IEnumerator _SetFriendList()
    {
        // Waits one frame before filtering and initializing the scroll list.
        yield return null;
        m_friend_list = m_friend_all_list.Where(item => item.status == FriendStatus.Friend).ToList();
        m_friend_scroll_list.Initialize(m_friend_list.Count, ScrollIn_FriendList, ScrollOut_FriendList);

        // The empty-list message goes to the shared center label. Only the tab click handlers hide
        // that label again.
        if (m_friend_list.Count() < 1)
        {
            SetUserSupportText(Localization.Get("FRIEND_ZERO_SUPPORT_MSG"));
        }
    }

    /// <summary>
    /// スクロールイン..友達リスト.
    /// </summary>
    /// <param name="index">index.</param>
    /// <param name="go">Go.</param>
    void ScrollIn_FriendList(int index, Transform go)
    {
        // index ranges over the count given to Initialize in _SetFriendList.
        var                data = m_friend_list[index];
        FriendCell friend_cell = go.GetComponent<FriendCell>();
        friend_cell.Init();
        // Passes the selected tab index along with the profile to the cell.
        friend_cell.SetFrinedData(data, m_tab_window.GetSelectedToggleIndex());
        // Handlers are added after Init on every scroll-in. ScrollOut_FriendList disposes the cell
        // when it leaves view.
        friend_cell.eventVisitAction += VisitFriend;
        friend_cell.eventMainAction += RelaseFriend;
        friend_cell.eventSubAction += JumpFriendShare;
        friend_cell.eventSimulationBattleAction += SimulationBattle;
    }

    /// <summary>
    /// スクロールアウト..友達リスト.
    /// </summary>
    /// <param name="index">index.</param>
    /// <param name="go">Go.</param>
    void ScrollOut_FriendList(int index, Transform go)
    {
        FriendCell friend_cell = go.GetComponent<FriendCell>();
        friend_cell.Dispose();
    }

    /// <summary>
    /// 承認リストページを準備する.
    /// </summary>
    void SetFriendApprovalList()
    {
        if (m_friend_all_list == null)
        {
            return;
        }

        StartCoroutine(_SetFriendApprovalList());
    }

    IEnumerator _SetFriendApprovalList()
    {
        yield return null;
        m_approval_list = m_friend_all_list.Where(item => item.status == FriendStatus.RecievedApproval).ToList();
        // The approval cells wire their main action to approve and their sub action to deny.
        m_approval_scroll_list.Initialize(m_approval_list.Count, ScrollIn_FriendApprovalList, ScrollOut_FriendApprovalList);

        if (m_approval_list.Count() > 0)
        {
            // The removal info is shown only while there is at least one pending request.
            m_approval_remove_info.SetActive(true);
        }
        else
        {
            SetUserSupportText(Localization.Get("FRIEND_APPROVAL_ZERO_SUPPORT_MSG"));
            m_approval_remove_info.SetActive(false);
        }
    }

    /// <summary>
    /// スクロールイン..友達承認リスト.
    /// </summary>
    /// <param name="index">index.</param>
    /// <param name="go">Go.</param>
    void ScrollIn_FriendApprovalList(int index, Transform go)
    {
        var                data = m_approval_list[index];
        FriendCell friend_cell = go.GetComponent<FriendCell>();
        friend_cell.Init();
        friend_cell.SetFrinedData(data, m_tab_window.GetSelectedToggleIndex());
        friend_cell.eventVisitAction += VisitFriend;
        friend_cell.eventMainAction += ApprovedFriend;
        friend_cell.eventSubAction += DenyFriend;
    }

    /// <summary>
    /// スクロールアウト..友達リスト.
    /// </summary>
    /// <param name="index">index.</param>
    /// <param name="go">Go.</param>
    void ScrollOut_FriendApprovalList(int index, Transform go)
    {
        FriendCell friend_cell = go.GetComponent<FriendCell>();
        friend_cell.Dispose();
    }

    /// <summary>
    /// 友達を検索ページを準備する.
    /// </summary>
    void SetFriendSearch()
    {
    }

    /// <summary>
    /// The result cell is created once from the prefab, parented into the search panel and reused.
    /// Later searches call Init on it again and rebind its handlers.
    /// </summary>
    void SetFriendSearchResult()
    {
        if (ExistSearchFriend())
        {
            if (m_find_friend_cell == null)
            {
                GameObject obj = SceneManager.Instantiate(m_friend_list_cell_prefab) as GameObject;
                m_find_friend_cell = obj.GetComponent<FriendCell>();
                m_friend_search.AddCell(m_find_friend_cell.transform);
            }
            m_find_friend_cell.Init();

            // リクエストボタンの制御.
            m_find_friend_cell.CanRequest += CanRequest;
            m_find_friend_cell.SetFrinedData(m_find_friend, m_tab_window.GetSelectedToggleIndex());
            m_find_friend_cell.eventVisitAction += VisitFriend;
            m_find_friend_cell.eventMainAction += RequestedFriend;
            m_find_friend_cell.SetActive(true);
            m_friend_search.SetSearchResult(true);
        }
        else
        {
            // An invalid or empty result hides any earlier result cell instead of destroying it.
            if (m_find_friend_cell != null)
            {
                m_find_friend_cell.SetActive(false);
            }

            m_friend_search.SetSearchResult(false);
        }
    }

    /// <summary>
    /// 友達の母港を訪問.
    /// </summary>
    /// <param name="data">友達データ.</param>
    void VisitFriend(SvFriendProfileData data)
    {
        // 非表示のニューマークを更新する.
        UpdateNewCount();
        // UpdateNewCount runs first so this tab's marks are reported as read before leaving.
        FriendUtil.VisitFriend(data, m_Connector);
    }

    /// <summary>
    /// 友達解除リクエスト.
    /// </summary>
    /// <param name="data">友達データ.</param>
    void RelaseFriend(SvFriendProfileData data)
    {
        // The closure captures data and runs only when the release succeeds. It updates the local
        // lists, the ignore list, the cache, the label and the badges.
        m_RelasedFunc = () =>
        {
            int user_id = data.user_id;
            m_friend_all_list.Remove(data);
            m_friend_list.Remove(data);

            // リクエスト判定から除外する.
            m_ignore_request_user_id.Remove(user_id);

            m_RelasedFunc = null;
            UserDataManager.Friends.Remove(user_id);
            UpdateFirnedListTabLabel();
            CalcNewMarkNum();
            SetNewMarkNum();
        };
        ReleaseFriendRequest(data.user_id);
    }

    /// <summary>
    /// 友達承認リクエスト.
    /// </summary>
    /// <param name="data">友達データ.</param>
    void ApprovedFriend(SvFriendProfileData data)
    {
        // The entry changes status in place inside m_friend_all_list, so on the next filter it
        // moves to the friend list and counts as new there.
        m_ApprovedFunc = () =>
        {
            data.status = FriendStatus.Friend;
            data.is_new = 1;
            m_approval_list.Remove(data);

            m_ApprovedFunc = null;
            UpdateFirnedListTabLabel();
            CalcNewMarkNum();
            SetNewMarkNum();
        };
        AcceptFriendRequest(data.user_id);
    }

    /// <summary>
    /// 友達拒否リクエスト.
    /// </summary>
    /// <param name="data">友達データ.</param>
    void DenyFriend(SvFriendProfileData data)
    {
        // A denied request is removed from m_friend_all_list and from the UserDataManager cache,
        // but not from m_ignore_request_user_id.
        m_DenyedFunc = () =>
        {
            m_friend_all_list.Remove(data);
            UserDataManager.Friends.Remove(data.user_id);

            m_DenyedFunc = null;
            CalcNewMarkNum();
            SetNewMarkNum();
        };
        DenyFriendRequest(data.user_id);
    }

    /// <summary>
    /// 友達要求.
    /// </summary>
    /// <param name="data">友達データ.</param>
    void RequestedFriend(SvFriendProfileData data)
    {
        // Adds the found profile with whatever status the search returned, records its id so it
        // cannot be requested again, and resorts the list.
        m_RequestedFunc = () =>
        {
            m_friend_all_list.Add(data);

            m_ignore_request_user_id.Add(data.user_id);
			m_friend_all_list.Sort (OrderDescByLastPlayTime);

            FriendUtil.OpenRequestedCompleteDialog(data.name);

            // 要求を送ったあとにボタンを無効化する.
            m_find_friend_cell.UpdateButtonState(FriendCell.ButtonType.Main, false);

            // 検索結果を初期化する.
            m_find_friend = null;

            m_RequestedFunc = null;
        };
        RequestFriendRequest(data.user_id);
    }

    /// <summary>
    /// The jump happens only when FriendUtil allows the shared quest. Otherwise a time-up dialog is
    /// shown, and marks are cleared only on the jump path.
    /// </summary>
    void JumpFriendShare(SvFriendProfileData data)
    {
        if (FriendUtil.CanPlayShareQuest(data))
        {
            UpdateNewCount();
            QuestUtil.JumpFriendShareHub(data.share_quest_area_id, data.share_quest_position_id);
        }
        else
        {
            DialogMessage.Open(DIALOG_KIND.FRIEND_SHARE_QUEST_TIMEUP, null, null);
        }
    }

    /// <summary>
	/// シミュレーション対戦.
    /// </summary>
    /// <param name="data">友達データ.</param>
    void SimulationBattle(SvFriendProfileData data)
    {
        // Opens the battle choice using the friend's pvp and ga data. The end point is set so the
        // flow returns to the friend window.
        SimulationBattleChoiceWindow.Open(
            data.user_id,
            data.name,
            data.ga,
            new MapStartData.BtlSimulationData(data.pvp, data.ga, MapStartData.BtlSimulationData.END_TRANS_POINT.FRIEND_WINDOW),
			null
        );
    }

    /// <summary>
    /// コンテンツ切り替え.
    /// </summary>
	/// <param name="tab_index">TabIndex.</param>
	void SwitchContents(int tab_index)
    {
		// Activates exactly the root whose index equals tab_index and deactivates the others.
		for(int i = 0; i < m_friend_contents.Length; ++i)
		{
			m_friend_contents[i].gameObject.SetActive(i == tab_index);
		}
    }

    void CreateRequestIgnoreUserIdList()
    {
        // Takes ids from every entry, whatever its status, so both friends and pending requests
        // block a new request.
        m_ignore_request_user_id = new List<int>(m_friend_all_list.Count);
        foreach (SvFriendProfileData data in m_friend_all_list)
        {
            m_ignore_request_user_id.Add(data.user_id);
        }
    }

    /// <summary>
    /// Returns false before OnOpen has built the list, which leaves the request button disabled.
    /// </summary>
    bool CanRequest(int user_id)
    {
        if (m_ignore_request_user_id != null)
        {
            return m_ignore_request_user_id.Contains(user_id) == false;
        }

        return false;
    }

    /// <summary>
    /// A result counts as valid only with a positive user_id and a non-empty name.
    /// </summary>
    bool ExistSearchFriend()
    {
        if (m_find_friend != null)
        {
            return (m_find_friend.user_id > 0) && (string.IsNullOrEmpty(m_find_friend.name) == false);
        }

        return false;
    }

    /// <summary>
    /// For example, a cleared friend tab and an untouched approval tab give FriendOnly (1). Neither
    /// cleared gives -1, which UpdateNewCount skips because it is not greater than 0.
    /// </summary>
    int GetReadTarget()
    {
        if (m_exist_friend_new && m_exist_approval_new)
        {
            return ReadTarget.Both;
        }
        else if (m_exist_friend_new)
        {
            return ReadTarget.FriendOnly;
        }
        else if (m_exist_approval_new)
        {
            return ReadTarget.ApprovalOnly;
        }

        return -1;
    }

    /// <summary>
    /// ニューを非表示に変える.
    /// </summary>
    void UpdateNewCount()
    {
        // Clears the selected tab, then sends a read target built from every tab cleared so far in
        // this session, including tabs cleared earlier on deselect.
        int tab_index = m_tab_window.GetSelectedToggleIndex();
        UpdateNewCount(tab_index);

        int target = GetReadTarget();
        if (target > 0)
        {
            ReadFriendRequest(target);
        }
    }

    /// <summary>
    /// ニューを非表示に変える.
    /// </summary>
    void UpdateNewCount(int tab_index)
    {
        // The search tab or any other index leaves has_new false, so nothing changes and no flag
        // is set.
        bool has_new = false;
        int status_target = 0;
        switch (tab_index)
        {
            case TabType.FriendList:
                has_new = m_friend_new_count > 0;
                status_target = FriendStatus.Friend;
                break;

            case TabType.FriendApproval:
                has_new = m_approval_new_count > 0;
                status_target = FriendStatus.RecievedApproval;
                break;
        }
        if (has_new)
        {
            // 既読ステータス更新.
            if (status_target == FriendStatus.Friend)
            {
                m_exist_friend_new = true;
            }

            if (status_target == FriendStatus.RecievedApproval)
            {
                m_exist_approval_new = true;
            }

            // Sets is_new to 0 on every entry with the tab's status, so the recount below drops
            // that tab's badge to 0.
            foreach (SvFriendProfileData data in m_friend_all_list)
            {
                if (data.status == status_target)
                {
                    data.is_new = 0;
                }
            }

            // new マークを再セットする.
            CalcNewMarkNum();
            SetNewMarkNum();
        }
    }

    /// <summary>
    /// タブのレベル表示.
    /// </summary>
    void UpdateFirnedListTabLabel()
    {
        int nFriends = 0;
        foreach (SvFriendProfileData data in m_friend_all_list)
        {
            if (data.status == FriendWindow.FriendStatus.Friend)
                nFriends++;
        }
        // For example, 12 friends and a maximum of 30 give the localized tab name followed by
        // "(12/30)". Without a summary the maximum shows as 0.
        int max_count = (UserDataManager.FriendSummary != null) ? UserDataManager.FriendSummary.friend_num_max : 0;
        string LabelText = Localization.Get("FRIEND_TAB_FRIEND_LIST");
        LabelText += string.Format("({0}/{1})", nFriends, max_count);
        m_tab_window.SetToggleText(FriendWindow.TabType.FriendList, LabelText);
    }

    int OrderDescByLastPlayTime(SvFriendProfileData a, SvFriendProfileData b)
    {
        // Orders by last_play_time with the largest first. Only the same object compares as 0.
        if ((object)a == (object)b) return 0;
        return (a.last_play_time > b.last_play_time) ? -1 : 1;
    }

    void SetUserSupportText(string text)
    {
        m_tab_window.SetCenterLabelText(text);
    }
}
