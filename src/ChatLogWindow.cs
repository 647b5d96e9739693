/*
 * Chat window with category tabs, a channel picker, an input box with a send button, and a
 * virtualised message list. Awake builds the tabs from the ChatManager room list and wires up the
 * input and buttons. CreateAndOpen then runs Setup, which selects a tab, fills the channel list,
 * draws the buffered messages, starts the send-button monitor and registers OnMessageUpdated with
 * the manager. OnMessageUpdated filters and parses the messages into m_msg_work_list and
 * reinitialises UIDynamicContent, which calls ScrollInEvent and ScrollOutEvent to Setup and
 * Dispose pooled ChatLogCells by index. m_force_scroll_end is set by opening, sending and
 * switching tabs, and is consumed on the next update.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// チャットのログを表示して、入力するウィンドウ.
/// </summary>
public class ChatLogWindow : WindowContentBase {
	/// <summary>チャットウィンドウのタブ位置</summary>
	public class TabIndex {
		public const int Channel = 0;		// リージョン(チャンネル)は先頭
		public const int All = 1;			// オールは2番目
		public const int Alliance = 2;		// 3.ギルド
		public const int GuildInvitation = 3;	// 4.ギルド一斉送信
		public const int Empty_02 = 4;			// 5.レイドルームは未実装

		/// <summary>
		/// Any category not listed falls through the default label to the Channel tab.
		/// </summary>
		public static int CategoryToTabIndex(ChatCategory cat)
		{
			switch (cat)
			{
				default:
				case ChatCategory.Channel:					return Channel;
				case ChatCategory.All:						return All;
				case ChatCategory.Alliance:					return Alliance;
				case ChatCategory.Invitation:				return GuildInvitation;
			}
		}
	}

	/// <summary>
	/// タブボタンの状態を保持して、アニメーションなどを含めて記述
	/// </summary>
	[System.Serializable]
	public class Toggle
	{
		[SerializeField] UIToggle		  m_toggle;
		[SerializeField] UILabel		  m_label;
		[SerializeField] UIPlayAnimation  m_animatin;

		ChatRoomData m_room_data;

		public void Set(bool value){ m_toggle.value = value; }
		public bool IsSelected() { return m_toggle.value; }
		public void SetRoomData(ChatRoomData m_room_data) { this.m_room_data = m_room_data; }
		public void SetLabelText(string label_text) { m_label.text = label_text; }
		/// <summary>
		/// The handler reads m_room_data when it fires, so SetRoomData may come before or after
		/// this. Each call adds another handler.
		/// </summary>
		public void SetChangeEvent(System.Action<bool, ChatRoomData> change_event)
		{
			EventDelegate.Add(m_toggle.onChange, () => {
				change_event(m_toggle.value, m_room_data);
			});
		}

		/// <summary>
		/// 選択リストを閉じるアニメーション.
		/// </summary>
		public void PlayAnimation()
		{
			m_animatin.Play(true, false);
		}

		public void SetButtonEnable(bool is_enable)
		{
			m_toggle.gameObject.GetComponent<UIButton>().isEnabled = is_enable;
		}

		/// <summary>
		/// Deselects the toggle, turns off its collider and deactivates it, so it can neither show
		/// nor take input.
		/// </summary>
		public void Hide()
		{
			m_toggle.value = false;
			m_toggle.GetComponent<Collider>().enabled = false;
			m_toggle.gameObject.SetActive(false);
		}
	}

	[System.Serializable]
	public class ScrollList
	{
		[SerializeField] UIScrollView	m_scroll_view;
		[SerializeField] UIScrollBar	m_scroll_bar;
		[SerializeField] UIGrid			m_ui_grid;

		public bool CanScroll { get { return m_scroll_view.shouldMoveVertically; } }

		/// <summary>
		/// リストに項目を追加する.
		/// </summary>
		/// <param name="child">Child.</param>
		public void AddChild(Transform child)
		{
			// After the grid takes the child, its local transform is reset so a freshly
			// instantiated prefab sits at the grid origin with unit scale.
			m_ui_grid.AddChild(child);

			child.localPosition = Vector3.zero;
			child.localScale = Vector3.one;
			child.localRotation = Quaternion.identity;
		}

		/// <summary>
		/// リスト項目を削除する
		/// </summary>
		/// <param name="child">Child.</param>
		public void RemoveChild(Transform child)
		{
			// UIGridから削除
			m_ui_grid.RemoveChild(child);
			// GameObject を削除
			GameObject.Destroy(child.gameObject);
		}

		public void RemoveChildAll()
		{
			// Each child is removed from the grid and then destroyed; Unity defers Destroy to the
			// end of the frame.
			foreach(var go in m_ui_grid.GetChildList())
			{
				RemoveChild(go);
			}
		}

		public void RepostionNow()
		{
			// Sets the flag only; the grid repositions on its own next update.
			m_ui_grid.repositionNow = true;
		}

		/// <summary>
		/// リストの表示箇所をもとに戻す.
		/// </summary>
		public void ResetPostion()
		{
			m_scroll_view.ResetPosition();
		}

		/// <summary>
		/// スクロールバーの値を設定する.
		/// </summary>
		/// <param name="val">Value.</param>
		public void SetScrollBarValue(float val)
		{
			m_scroll_bar.value = val;
		}

		public void SetDisableDragIfFits(bool is_enable)
		{
			m_scroll_view.disableDragIfFits = is_enable;
		}

		public void SetCustomSort()
		{
			m_ui_grid.sorting = UIGrid.Sorting.Custom;
			m_ui_grid.onCustomSort = SortItem;
		}

		/// <summary>
		/// Sorts by ascending UID; for equal UIDs the higher priority comes first. For example,
		/// UIDs 5 and 7 return -1, putting 5 above 7. For the same UID with priorities 0 and 2,
		/// a=0, b=2 returns 1, putting b first. It never returns 0.
		/// </summary>
		public int SortItem(Transform a, Transform b){
			var cell_a = a.GetComponent<ChatLogCell>();
			var cell_b = b.GetComponent<ChatLogCell>();

			if (cell_a.UID == cell_b.UID) {
				// プライオリティの高い方は上
				return (cell_a.Prority < cell_b.Prority) ? 1 : -1;
			} else {
				return (cell_a.UID > cell_b.UID) ? 1 : -1;
			}
		}
	}
	// チャットメッセージとパース済みのチャットタグを一緒に保持します
	private class ChatMessageWork
	{
		public ChatMessageWork(SSvChatMessage msg, ChatMessageProcessor.Tag.ParseData[] tags)
		{ 
			ChatMsg = msg;
			ParseTags = tags;
		}
		public SSvChatMessage ChatMsg { get; private set; }
		public ChatMessageProcessor.Tag.ParseData[] ParseTags { get; private set; }
	}

    //! m_toggles
    [SerializeField]
    private Toggle[] m_toggles;

	/// <summary>
	/// Holds the channel toggles created by CreateChannelToggle.
	/// </summary>
	[SerializeField] ScrollList m_chanel_list;

    //! m_message_input
    [SerializeField]
    private UIInput m_input;

    [SerializeField]
    private UIButton m_send_button;

	[SerializeField] private UIButton m_guild_invite_button;

    [SerializeField]
    private GameObject m_channel_toggle_prefab;

    [SerializeField]
    private GameObject m_chat_cell_prefab;

	[SerializeField] private GameObject m_chat_friend_window;

	[SerializeField] private GameObject m_chat_hero_window;

    [SerializeField]
    private UIEventListener m_channel_list_bg;

	/// <summary>
	/// Virtualised list: only visible rows exist, and they are filled through ScrollInEvent and
	/// ScrollOutEvent by index.
	/// </summary>
	[SerializeField] private UIDynamicContent m_dynamic_contents;

	[SerializeField] private ChatGuildInvitaion m_guild_invitation;

    // Managerから受け取った新たにチャットに表示すべき情報.
    private List<ChatMessageWork> m_msg_work_list = new List<ChatMessageWork>();

    // サーバから受け取ったチャットメッセージのDictionary.uidで判別
    private Dictionary<long, ChatLogCell> m_sv_chat_cell_dict;

    //! クライアントから受け取ったチャットメッセージ
    private Dictionary<long, ChatLogCell> m_cl_chat_cell_dict;

    //! 削除予約内容
    private List<long> m_remove_work;

	// チャンネル一覧が初めて開いたか
	private bool m_channel_list_first_open = true;

	// 送信ボタンの常態監視頻度
	private WaitForSeconds m_send_monitor_interval = new WaitForSeconds(5.0f);

    // 入力された文字列をゲッター
    private string ChatInputMsg { get { return InputValidator.Escape(m_input.value.Trim()); } }

	// 一番下に到達するように強制スクロール
	private bool m_force_scroll_end = false;

    protected override void Awake()
    {
        base.Awake();

		m_sv_chat_cell_dict = new Dictionary<long, ChatLogCell>();
		m_cl_chat_cell_dict = new Dictionary<long, ChatLogCell>();
		m_remove_work = new List<long>();

		ClearInputValue();

		// 入力フィーチャーを設定する.
		EventDelegate.Add(m_input.onChange, OnInputChanged);
		// Input must contain a character to validate, and it is capped at 32 characters.
		m_input.onValidate = InputValidator.OnValidate_HasCharacter;
		m_input.characterLimit = 32;

        //create toggle button
		var room_list = new List<ChatRoomData>();
		// A room gets a tab only if it has room data and a tab_index of 0 or more; tab_index
		// indexes m_toggles directly.
		foreach(var room in SingletonBase<ChatManager>.Instance.RoomList)
		{
			var room_data = ChatViewController.GetChatRoomData(room.cat);
			if (room_data != null)
			{
				if (room_data.tab_index >= 0)
				{
					room_list.Add(room_data);
				}
			}
		}

	    foreach(var room in room_list)
        {
			m_toggles[room.tab_index].SetRoomData(room);
			m_toggles[room.tab_index].SetLabelText(room.GetRoomName());
			m_toggles[room.tab_index].SetChangeEvent(OnClicked_Tab);
        }
		// 「まだない」チャットルームはボタン無効化
		m_toggles[ChatLogWindow.TabIndex.Empty_02].Hide();

		UIEventListener.Get(m_send_button.gameObject).onClick = OnClicked_Send;
		UIEventListener.Get(m_guild_invite_button.gameObject).onClick = OnClicked_GuildInvite;

		// ギルド未加入ならタブ押下不可
		bool is_enable_btn = UserDataManager.GuildID > 0;
		// The guild tab is clickable only when the user's GuildID is above 0.
		m_toggles[ChatLogWindow.TabIndex.Alliance].SetButtonEnable(is_enable_btn);
		// The invite button also needs roll_status of 2 or less; with a guild and a roll_status of
		// 3 it is hidden.
		is_enable_btn &= (UserDataManager.UserGuildData.roll_status <= 2);	// メンバー未満の役職ならタブ無効
		m_guild_invite_button.gameObject.SetActive(is_enable_btn);

		// Tapping the list background closes the channel list.
		m_channel_list_bg.onClick = (obj)=>{CloseChannelList();};

		m_input.defaultText = Localization.Get("CHAT_DEFAULT_MSG");
	}

	/// <summary>
	/// 開く前に必ず呼び出す
	/// </summary>
	/// <param name="select_cat">初めに開くタブのカテゴリ</param>
	/// <returns>The and open.</returns>
	public static ChatLogWindow CreateAndOpen(ChatCategory select_cat)
	{
		// Setup runs before Open, so the tabs and message list are ready when the window appears.
		var window = WindowBase.Create<ChatLogWindow>("Assets/Resources/Prefabs/Interfaces/Sim/chat_log_window.prefab", PANEL_TYPE.UI_DIALOG);

		window.Setup(select_cat);

		window.Open();

		return window;
	}

	public override void DestroyWindow()
	{
		base.DestroyWindow();
	}

	protected override void OnClosed()
	{
		base.OnClosed();

		// Closing always destroys the window; it is not kept for reuse.
		DestroyWindow();
	}

	protected override void OnOpend()
	{
		base.OnOpend();

		TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.SIM_Chat);
	}

	/// <summary>
	/// 破棄時のイベント解除
	/// </summary>
	private void OnDestroy()
	{
		// Stops the send monitor, unsubscribes from manager updates and saves the last seen UID
		// for the badge.
		StopAllCoroutines();

		// ログ開いた最後のUIDを保存する
		var manager = SingletonBase<ChatManager>.Instance;
		manager.OnMessageUpdated -= OnMessageUpdated;
		ChatBadge.SaveLastUID();
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	private void Setup(ChatCategory select_cat)
	{
		// The channel tab shows the currently selected channel rather than a room name.
		m_toggles[ChatLogWindow.TabIndex.Channel].SetLabelText(ChatUtil.GetChannelText(ChatViewController.SelectChannel));
		var idx = TabIndex.CategoryToTabIndex(select_cat);
		// Exactly one toggle, the one for the requested category, is selected; all others are
		// cleared.
		for (int i = 0; i < m_toggles.Length; i++)
		{
			m_toggles[i].Set(i == idx);
		}

		// Set before the first OnMessageUpdated, so that call jumps to the newest message and
		// clears the flag.
		m_force_scroll_end = true;
		CreateChannelToggle();
		// バッファされているチャットの情報があれば表示に反映する
		OnMessageUpdated();

		// 送信ボタン監視コルーチン
		StartCoroutine(MonitorSendCondition());

        // チャット通信中に開かれた場合、初期化処理後、チャット情報の更新イベントを拾う
        SingletonBase<ChatManager>.Instance.OnMessageUpdated = OnMessageUpdated;
    }

    private void CreateChannelToggle()
    {
		// One channel toggle per group room, each routed to OnClicked_Channel and the close
		// handler.
		foreach (var info in SingletonBase<ChatManager>.Instance.GroupRoomList)
        {
            //to spawn
            var obj = Object.Instantiate(m_channel_toggle_prefab);
            var toggle = obj.GetComponent<ChatChannelToggle>();
			toggle.Setup(info.chan);
            toggle.eventClicked += OnClicked_Channel;
			toggle.eventCloseChannelSelect += OnClicked_ChannelSelectClose;

            //add to parent
			m_chanel_list.AddChild(obj.transform);
        }
    }

	/// <summary>
	/// 送信ボタンの決定方法を監視するコルーチン
	/// </summary>
	/// <returns>The send condition.</returns>
	private IEnumerator MonitorSendCondition()
	{
		// Re-evaluates every 5 seconds until stopped in OnDestroy, which catches availability
		// changes that no input event reports.
		while (true)
		{
			yield return m_send_monitor_interval;
			// Same rule as OnInputChanged and OnClicked_Tab: the chat must be available, the
			// trimmed and escaped input non-empty, and the room not the guild broadcast tab.
			m_send_button.isEnabled = SingletonBase<ChatManager>.Instance.IsAvaliable		// メンテ時は送信不可
				&& (0 < ChatInputMsg.Length)												// 入力文字数ゼロは不可
				&& (ChatViewController.GetSelectRoomData().cat_type != ChatCategory.Invitation);	// ギルド一斉送信欄は表示のみ送信不可
		}
	}

    /// <summary>
    /// Managerから情報を受け取ったら実行する
    /// </summary>
    private void OnMessageUpdated()
    {
		List<SSvChatMessage> msg = null;
		// One path drops blacklisted senders and sorts by uid; the other keeps the manager's order
		// and filters only with IsDispOK.
		if (ChatManager.USE_CHAT_MSG_LIST) {
			var select_room = ChatViewController.GetSelectRoomData();
			msg = SingletonBase<ChatManager>.Instance.GetMessageList(select_room.disp_cats);
			// ブラックリストに入ってるプレイヤーのメッセージはフィルタ
			msg = (from m in msg
				   where SingletonBase<ChatManager>.Instance.BlackList.Contains(m.user_id) == false
				   orderby m.uid
				   select m).ToList();
		} else {
			msg = (from m in SingletonBase<ChatManager>.Instance.MessageList
				   where ChatViewController.IsDispOK(m) // 表示可能なメッセージのみ
				   select m).ToList();
		}

		if (msg != null && 0 < msg.Count)
        {
			// 新規情報の格納
			m_msg_work_list.Clear();
            // Client-made and server messages are looked up in separate dictionaries by uid; a uid
            // already present in the matching one is skipped.
            foreach (var m in msg)
            {
                // すでに描画済みか確認
                if (m is ClChatMessage)
                {// クライアントで作ったチャットメッセージ
                    if (!m_cl_chat_cell_dict.ContainsKey(m.uid))
                    {// 描画対象外でない限りは作ってみる
						ChatMessageProcessor.Tag.ParseData[] tags;
						// A message is queued only if TryParse succeeds; otherwise it is left out
						// of the list.
						if (ChatMessageProcessor.TryParse(m, out tags))
							m_msg_work_list.Add(new ChatMessageWork(m, tags));
                    }
                }
                else
                {
                    if (!m_sv_chat_cell_dict.ContainsKey(m.uid))
                    {// 描画対象外でない限りは作ってみる
						ChatMessageProcessor.Tag.ParseData[] tags;
						if (ChatMessageProcessor.TryParse(m, out tags))
							m_msg_work_list.Add(new ChatMessageWork(m, tags));
                    }
                }
            }

			// The scroll bar value and position are captured before Initialize rebuilds the list.
			var scroll_bar_val = m_dynamic_contents.ScrollBarValue;
			var scroll_view_pos = m_dynamic_contents.ScrollViewLocallPosition;
			scroll_view_pos.x = 0;
			scroll_view_pos.z = 0;
			m_dynamic_contents.Initialize(m_msg_work_list.Count, ScrollInEvent, ScrollOutEvent);

			// スクロールビューが一番下にいたら最下部へ配置
			// Yが吹っ飛び過ぎたか
			scroll_view_pos.y -= m_dynamic_contents.ScrollViewLocallPosition.y;
			// scroll_view_pos.y is now the old y minus the new y, meaning how far the list moved.
			// If that is at least the total item height, the view is forced to the end: with an
			// itemHeight of 60 and 10 items, a shift of 650 is at least 600.
			if(m_dynamic_contents.itemHeight * m_msg_work_list.Count <= scroll_view_pos.y)
			{
				m_force_scroll_end = true;
			}
			// 一番下付近にいたらスクロールしたままにする
            if (m_force_scroll_end || scroll_bar_val >= 0.97f)
			{
				// The view also stays pinned to the bottom when the scroll bar was at 0.97 or
				// more, meaning within 3% of the end.
				m_dynamic_contents.ScrollToEndLine();
			}
			else
			{
				// Otherwise the view is moved back by the recorded shift so the reader keeps their
				// place.
				m_dynamic_contents.MoveRelative(scroll_view_pos);
			}

			// フラグOFF
			m_force_scroll_end = false;
        }
		else
		{
			// 表示可能なメッセージがなくなっていたらリストを空にして終了
			m_msg_work_list.Clear();
			// With no displayable messages the list is rebuilt with zero items.
			m_dynamic_contents.Initialize(m_msg_work_list.Count, ScrollInEvent, ScrollOutEvent);
		}
    }

	/// <summary>
	/// The row's index selects its message in m_msg_work_list; every cell gets priority 0.
	/// </summary>
	private void ScrollInEvent(int index, Transform go)
	{
		var cell = go.GetComponent<ChatLogCell>();
		// 表示して
		// メッセージ処理
		cell.Setup(m_msg_work_list[index].ChatMsg, m_msg_work_list[index].ParseTags, 0); // 現在プライオリティは未実装
	}
	private void ScrollOutEvent(int index, Transform go)
	{
		var cell = go.GetComponent<ChatLogCell>();
		cell.Dispose();
	}

	/// <summary>
	/// 入力欄を空にする
	/// </summary>
	private void ClearInputValue()
    {
        m_input.value = string.Empty;
        // Called explicitly so the send button is refreshed after the input is cleared.
        OnInputChanged();
    }

    /// <summary>チャンネルリストを最初に開いたときのスクロール値を計算する関数</summary>
    /// <returns>スクロールバーに設定する値</returns>
	private float CalcChannelList_FirstScrollValue()
    {
		// The selected channel's fraction of the list plus 1%: channel 3 of 10 gives 0.3, then
		// 0.303.
		var val = (float)ChatViewController.SelectChannel / SingletonBase<ChatManager>.Instance.GroupRoomList.Count;
        val += val * 0.01f;
        return val;
    }

	/// <summary>
	/// チャンネルリストを閉じる処理.
	/// </summary>
	private void CloseChannelList()
	{
		m_toggles[ChatLogWindow.TabIndex.Channel].PlayAnimation();
	}

    #region callback
	private void OnInputChanged()
	{
		// Writing the escaped value back into the input triggers onChange again; it
		// settles after one pass because the value no longer changes.
		m_input.value = InputValidator.Escape(m_input.value);
        m_send_button.isEnabled = SingletonBase<ChatManager>.Instance.IsAvaliable// メンテ時は送信不可
			&& (0 < ChatInputMsg.Length)												// 入力文字数ゼロは不可
			&& (ChatViewController.GetSelectRoomData().cat_type != ChatCategory.Invitation);	// ギルド一斉送信欄は表示のみ送信不可
	}

	/// <summary>
	/// The message is read before ClearInputValue empties the input, and the flag makes the next
	/// update scroll to the bottom.
	/// </summary>
	private void OnClicked_Send(GameObject obj)
    {
		// メッセージを送ったらスクロールを一番下に移動する
		m_force_scroll_end = true;
        SingletonBase<ChatViewController>.Instance.SubmitMessage(ChatInputMsg);
		ClearInputValue();
    }

	private void OnClicked_GuildInvite(GameObject obj)
	{
		if (CanUseGuildInvite(UserDataManager.LastGuildInviteTime))
		{
			m_guild_invitation.Open();
		}
		else// クールタイム中
		{
			DialogMessage.Open(DIALOG_KIND.GUILD_INVITE_COOL_TIME);
		}
	}

	/// <summary>
	/// A time below 1 means no invite was ever sent, so one is allowed. Otherwise invites resume
	/// once the server time plus the configured cooldown in seconds has passed. For example, a
	/// 300-second cooldown after an invite at 12:00:00 allows the next one from 12:05:00.
	/// </summary>
	private bool CanUseGuildInvite(long last_invite_time)
	{
		if (last_invite_time < 1) return true;

		float cool_time = BaseDataManager.GetDefineData(DefineDataType.TIME_GUILD_INVITATION);
		System.DateTime now = TimeUtil.Now;
		System.DateTime cool_time_finish = TimeUtil.ServerTime2DateTime(last_invite_time);
		cool_time_finish = cool_time_finish.AddSeconds(cool_time);

		return cool_time_finish <= now;
	}

    //リージョン,全て,ギルド,ギルド宣伝
	private void OnClicked_Tab(bool is_selected, ChatRoomData room)
    {
		// Only the toggle that became selected changes the category and redraws; toggles firing as
		// deselected skip this.
		if (is_selected)
		{
			ChatViewController.ChangeCategory(ChatCategoryName.TypeToName(room.cat_type));
			// タブを切り替えたらスクロールを一番下に移動する
			m_force_scroll_end = true;
			OnMessageUpdated();
		}
		// タブをトグルで遷移
		var data = ChatViewController.GetSelectRoomData();
		// Every toggle is reset to match the room now selected, whatever event arrived.
		for (int i = 0; i <  m_toggles.Length; i++)
		{
			if(i == data.tab_index)
			{
				m_toggles[i].Set(true);
			}
			else
			{
				m_toggles[i].Set(false);
			}
		}

		m_send_button.isEnabled = SingletonBase<ChatManager>.Instance.IsAvaliable// メンテ時は送信不可
			&& (0 < ChatInputMsg.Length)												// 入力文字数ゼロは不可
			&& (data.cat_type != ChatCategory.Invitation);	// ギルド一斉送信欄は表示のみ送信不可
    }
	
	/// <summary>
	/// A channel is joined only when it differs from the current one. The callback clears the
	/// channel's messages and updates the tab label.
	/// </summary>
	private void OnClicked_Channel(int chan)
    {
		// チャンネルを選んでいない場合に限りチャンネルを切り替えて、過去ログを消去
		if (ChatViewController.SelectChannel != chan)
		{
			// 切り替え
			SingletonBase<ChatViewController>.Instance.JoinGroupRoom(chan,
				() =>
				    {
					    // 入り直し直前に削除することで残っているメッセージをなくす
					    SingletonBase<ChatManager>.Instance.RemoveCategoryMessage(ChatCategoryName.CHANNEL);
					    m_toggles[ChatLogWindow.TabIndex.Channel].SetLabelText(ChatUtil.GetChannelText(chan));
				    });
		}

		// The first call scrolls the channel list to the selected channel instead of closing it;
		// later calls close the list.
		if (m_channel_list_first_open)
		{
			m_chanel_list.ResetPostion();
			m_chanel_list.SetScrollBarValue(CalcChannelList_FirstScrollValue());
			m_channel_list_first_open = false;
		}
		else
		{
			CloseChannelList();
		}
	}

	private void OnClicked_ChannelSelectClose()
	{
		CloseChannelList();
	}
    #endregion
}
