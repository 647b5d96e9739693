/*
 * Singleton holding the selected chat category and channel, the fixed table of chat rooms, and the
 * actions the chat UI triggers. On first start it picks a random channel and joins or creates that
 * group room, retrying after a second when the server reports the room already exists. It tracks
 * whether the chat log window is open, so the one-line message pauses while it is and runs Setup
 * again when it closes. It also opens friend and guild dialogs, caching fetched friend profiles,
 * and chains the guild join windows. Guild invitations and guild point requests all go through one
 * connector.
 */
using UnityEngine;
using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using SPECIAL_QUEST_TYPE = CommonQuestType.SPECIAL_QUEST_TYPE;

/// <summary>
/// ChatViewController
/// </summary>
public class ChatViewController : SingletonBase<ChatViewController>
{
	/// <summary>
	/// These are static, so the selection outlives a recreated singleton. null and -1 mean "not
	/// chosen yet", which Start checks for.
	/// </summary>
	static string s_select_category = null;
	static int s_select_channel = -1;

	/// <summary>
	/// Friend profiles fetched by OpenFriendDialog are kept here, so reopening the same user sends
	/// no request.
	/// </summary>
	static ChatCasheHolder<SvFriendProfileData> s_user_cache = new ChatCasheHolder<SvFriendProfileData>(30);
	/// <summary>
	/// Each room's disp_cats lists the message categories shown while that room is selected. The
	/// channel room shows system, channel, all, alliance and GvG messages, while the GvG room shows
	/// only GvG. tab_index -1 and an empty name_key mark the two rooms without a tab, system and
	/// GvG.
	/// </summary>
	static Dictionary<string, ChatRoomData> s_room_defines = new Dictionary<string, ChatRoomData>()
	{
		{
			ChatCategoryName.SYSTEM,
			new ChatRoomData() {
				cat_type = ChatCategory.System,
				name_key = string.Empty,
				tab_index = -1,
				color = ChatColor.Type.System,
				disp_cats = new string[]{
					ChatCategoryName.SYSTEM,
				},
			}
		},
		{
			ChatCategoryName.CHANNEL,
			new ChatRoomData() {
				cat_type = ChatCategory.Channel,
				name_key = "CHAT_CHANNEL_TAB",
				tab_index = 0,
				color = ChatColor.Type.Channel,
				disp_cats = new string[]{
					ChatCategoryName.SYSTEM,
					ChatCategoryName.CHANNEL,
					ChatCategoryName.ALL,
					ChatCategoryName.ALLIANCE,
					ChatCategoryName.GVG,
				},
			}
		},
		{
			ChatCategoryName.ALL,
			new ChatRoomData() {
				cat_type = ChatCategory.All,
				name_key = "CHAT_ALL_TAB",
				tab_index = 1,
				color = ChatColor.Type.All,
				disp_cats = new string[]{
					ChatCategoryName.SYSTEM,
					ChatCategoryName.ALL,
					ChatCategoryName.ALLIANCE,
					ChatCategoryName.GVG,
				},
			}
		},
		{
			ChatCategoryName.ALLIANCE,
			new ChatRoomData() {
				cat_type = ChatCategory.Alliance,
				name_key = "CHAT_ALLIANCE_TAB",
				tab_index = 2,
				color = ChatColor.Type.Alliance,
				disp_cats = new string[]{
					ChatCategoryName.SYSTEM,
					ChatCategoryName.ALLIANCE,
					ChatCategoryName.GVG,
				},
			}
		},
		{
			ChatCategoryName.GVG,
			new ChatRoomData() {
				cat_type = ChatCategory.GvG,
				name_key = string.Empty,
				tab_index = -1,
				color = ChatColor.Type.GvG,
				disp_cats = new string[]{
					ChatCategoryName.GVG,
				},
			}
		},
		{
			ChatCategoryName.INVITATION,
			new ChatRoomData() {
				cat_type = ChatCategory.Invitation,
				name_key = "CHAT_GUILD_INVITATION_TAB",
				tab_index = 3,
				color = ChatColor.Type.Invitation,
				disp_cats = new string[]{
					ChatCategoryName.INVITATION,
				},
			}
		},
	};
	
	public static string SelectCategory { get { return s_select_category; } }
	public static int    SelectChannel { get { return s_select_channel; } }
	
	public static void ChangeCategory(string category)
	{
		s_select_category = category;
	}

	/// <summary>
	/// Messages from blacklisted users are hidden in every room. Otherwise the selected room
	/// decides by the message category, and an unknown selected category hides everything.
	/// </summary>
	public static bool IsDispOK(SSvChatMessage msg)
	{
		// 非表示リストに所属してないかチェック
		if (SingletonBase<ChatManager>.Instance.BlackList.Contains(msg.user_id)) {
			return false;
		}

		// 現在のカテゴリにdispするかどうか
		var room = ChatViewController.GetChatRoomData(SelectCategory);
		if (room != null) {
			return room.IsDispOK(msg.cat);
		}
		return false;
	}

	public static ChatRoomData[] GetChatRoomDataAll()
	{
		return s_room_defines.Values.ToArray();
	}
	
	public static ChatRoomData GetChatRoomData(string cat)
	{
		// Unknown categories return null rather than throwing, and the callers in this file check
		// for null.
		if (!s_room_defines.ContainsKey(cat)) {
			return null;
		}
		return s_room_defines[cat];
	}

	public static ChatRoomData GetSelectRoomData()
	{
		return GetChatRoomData(SelectCategory);
	}

	//--------------------------------------------------------------------------

	bool						m_open_window = false;
	/// <summary>
	/// This static property reads the singleton instance's field; ChatOneLineMessage polls it to
	/// pause its display.
	/// </summary>
	public static bool IsOpenWindow {
		get {
			return SingletonBase<ChatViewController>.Instance.m_open_window;
		}
	}

	const string KEY_LOAD_CHANNEL = "chat_channel_key";

	static void ChooseChannel()
	{
		SvChatData data = BaseDataManager.GetSvChatData();
		// Unity's integer Random.Range excludes its upper bound. The channel is therefore 0 to
		// channel_range - 1, or 0 to 19 when no chat data is loaded.
		int range = data != null ? data.channel_range : 20;
		s_select_channel = UnityEngine.Random.Range(0, range);
	}

	static void LoadChannel()
	{
		s_select_channel = SystemFunction.LoadLocalInt(KEY_LOAD_CHANNEL, 0);
	}

	static void SaveChannel()
	{
		// The value is clamped so an unchosen channel of -1 is stored as 0.
		SystemFunction.SaveLocalInt(KEY_LOAD_CHANNEL, Mathf.Max(SelectChannel, 0));
	}
	
	//--------------------------------------------------------------------------
	//	Life cycle
	//--------------------------------------------------------------------------
	protected override void OnSingletonDestroy()
	{
		if (SingletonBase<ChatManager>.Instance != null) {
			// This clears the handler that ChatOneLineMessage.Setup installs on the manager.
			SingletonBase<ChatManager>.Instance.OnMessageUpdated = null;
		}
	}
	
	void OnAppicationQuit()
	{
	}

	public void Start()
	{
		ChatColor.Setup();
		ChatBadge.Setup();
		
		if (s_select_category == null) {
			s_select_category = "wg";
		}
		
		// A channel is chosen and joined only while the selection is still -1 and the chat manager
		// is enabled. Otherwise it stays -1 and a later Start tries again.
		if (s_select_channel == -1) {
			if (SingletonBase<ChatManager>.Instance.Enable) {
				ChooseChannel();
				JoinGroupRoom(SelectChannel);
			}
		}
	}
	
	ChatOneLineMessage m_one_line_message;

	/// <summary>
	/// Setup hooks the label to the manager and shows already queued messages at once. The window
	/// is treated as closed from here on.
	/// </summary>
	public void SetOneLineMessage(ChatOneLineMessage one_line_message)
	{
		m_one_line_message = one_line_message;
		m_one_line_message.Setup();
		m_open_window = false;
	}

	public void RemoveOneLineMessage(ChatOneLineMessage one_line_message)
	{
		if (m_one_line_message == one_line_message) {
			m_one_line_message = null;
		}
	}

	public ChatLogWindow OpenChatLogWindow(ChatCategory select_cat = ChatCategory.Channel)
	{
		
		// Returns null when chat is disabled, so callers must check the result.
		if(GameFunction.IsEnabled(GameFunction.EnableType.CHAT) == false){
			return null ;
		}
		s_select_category = ChatCategoryName.TypeToName(select_cat);
		m_open_window = true;
		ChatLogWindow window = ChatLogWindow.CreateAndOpen(select_cat);
		// Closing the log window clears the open flag and reruns Setup on the one-line label, so
		// messages held back while it was open start showing again.
		window.m_window.CloseButtonDelegate = delegate(GameObject obj) { 
			m_open_window = false;
			if(m_one_line_message){
				m_one_line_message.Setup();
			}
		};
		return window;
	}

	readonly ConnectBase m_Connector = new ConnectBase();

	public void SubmitMessage(string message)
	{
		// Only the channel category sends the selected channel number; every other category uses
		// channel 0.
		int channel = (SelectCategory == ChatCategoryName.CHANNEL) ? SelectChannel : 0;
		SingletonBase<ChatManager>.Instance.SubmitMessage(SelectCategory, channel, message, 0, 0);

		// ギルドポイントを加算（一日の上限に達するまで）
		GainGuildPoint();
	}

	public void JoinGroupRoom(int chan, System.Action delg = null)
	{
		StopCoroutine(_JoinGroupRoom(chan, delg));
		StartCoroutine(_JoinGroupRoom(chan, delg));
	}

	IEnumerator _JoinGroupRoom(int chan, System.Action delg)
	{
		// Polls once per frame until the manager is available. It then joins the room if it
		// already exists, or creates it otherwise.
		while (!SingletonBase<ChatManager>.Instance.IsAvaliable) {
			yield return null;
		}

		if (SingletonBase<ChatManager>.Instance.IsCreatedGroupRomm(chan)) {
			RequestGroupRoomJoin(chan, delg);
		} else {
			RequestGroupRoomCreate(chan, delg);
		}
	}

	void RetryJoinGroupRoom(int chan, System.Action delg, float wait = 1.0f)
	{
		StopCoroutine(_RetryJoinGroupRoom(chan, delg, wait));
		StartCoroutine(_RetryJoinGroupRoom(chan, delg, wait));
	}

	IEnumerator _RetryJoinGroupRoom(int chan, System.Action delg, float wait)
	{
		yield return new WaitForSeconds(wait);
		JoinGroupRoom(chan, delg);
	}

	// 新規参加
	void RequestGroupRoomJoin(int chan, System.Action delg)
	{
		SingletonBase<ChatManager>.Instance.RequestGroupRoomJoin(chan, string.Empty, (bool is_success) => {
			if (is_success) {
				// The current category is saved because EnterGroupRoom switches it to the channel
				// category. Restoring it afterwards means a background channel join leaves the
				// user's selected category as it was.
				string cat = SelectCategory;
				EnterGroupRoom(ChatCategoryName.CHANNEL, chan, delg);
				if (cat != ChatCategoryName.CHANNEL) {
					ChatViewController.ChangeCategory(cat);
				}
			}
		});
	}

	// 新規作成 or 参加
	void RequestGroupRoomCreate(int chan, System.Action delg)
	{
		SingletonBase<ChatManager>.Instance.RequestGroupRoomCreate(chan, ChatUtil.GetChannelText(chan), string.Empty, (bool is_success) => {
			if (is_success) {
				string cat = SelectCategory;
				EnterGroupRoom(ChatCategoryName.CHANNEL, chan, delg);
				if (cat != ChatCategoryName.CHANNEL) {
					ChatViewController.ChangeCategory(cat);
				}
			} else {
				// If creation failed because the room already exists, the room title is set and
				// the join is retried after the default one-second wait. Other failures end the
				// attempt silently.
				if (SingletonBase<ChatManager>.Instance.ErrorResCode == (int)ServerDefine.ErrorResponseCode.GROUP_ROOM_ALREADY_CREATED) {
					SingletonBase<ChatManager>.Instance.GetGroupRoom(chan).title = ChatUtil.GetChannelText(chan);
					RetryJoinGroupRoom(chan, delg); // リトライ
				}
			}
		});
	}

	/// <summary>
	/// The selection is stored before delg runs, so the callback sees the new category and channel.
	/// The manager is then told the same pair.
	/// </summary>
	void EnterGroupRoom(string cat, int chan, System.Action delg)
	{
		s_select_category = cat;
		s_select_channel = chan;
		if (delg != null) {
			delg();
		}
		SingletonBase<ChatManager>.Instance.SetCategoryAndChannel(SelectCategory, SelectChannel);
	}
	
	// フレンド情報ウィンドウの表示

	public void OpenFriendDialog(int user_id)
	{
		// Invalid ids and the user's own id open nothing.
		if (user_id <= 0) {
			return;
		}

		if (user_id == UserDataManager.UserID) {
			return;
		}

		// A cached profile opens at once. Otherwise the dialog opens from CallbackGetProfile once
		// the request succeeds.
		if (s_user_cache.Has(user_id)) {
			// キャッシュデータあり
			ChatFriendWindow.CreateAndOpen(s_user_cache.GetData(user_id), m_Connector);
		} else {
			// キャッシュデータなし　要リクエスト
			GetProfileRequest(user_id);
		}
	}

	void GetProfileRequest(int user_id)
	{
		m_Connector.Request(GameGetProfileRequest.Create(user_id), CallbackGetProfile);
	}
	
	void CallbackGetProfile(bool success, ServerWebResponse response)
	{
		// A failed request neither caches nor opens anything.
		if (success) {
			// 要求成功
			GameGetProfileResponse result = response as GameGetProfileResponse;
			var data = result.user;
			
			// キャッシュに乗せる
			s_user_cache.Add(data.user_id, data);
			
			// ダイアログ展開
			ChatFriendWindow.CreateAndOpen(data, m_Connector);
		}
	}

	// 非表示確認ダイアログの表示

	public void OpenConfirmBlackListDialog(SvFriendProfileData friend_data,
		                                   System.Action opened = null, System.Action<WindowResponse.Reply> closed = null)
	{
		UIDialogData dialog_data;
		dialog_data = new UIDialogData(
			null,
			string.Format(Localization.Get("CHAT_HIDE_DIALOG_COTEXT"), friend_data.name),
			DialogBase.Type.Confirm,
			Localization.Get("DIALOG_BUTTON_OK"),null);
		// Delegates combined with += run in the order added, so any closed handler passed in by
		// the caller runs before this one. The user is blacklisted only on a YES reply.
		closed += delegate(WindowResponse.Reply reply) {

			if (reply == WindowResponse.Reply.YES) {
				AddBlackList(friend_data.user_id);
			}
		};
		DialogMessage.Open(dialog_data, opened, closed, false, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
	}
	
	void AddBlackList(int user_id)
	{
		SingletonBase<ChatManager>.Instance.BlackList.Add(user_id);
		// Fires the manager's update handler right after the blacklist changes, since IsDispOK
		// filters on that list.
		SingletonBase<ChatManager>.Instance.OnMessageUpdated.Invoke();
	}

	// フレンド貢献クエスト情報を通知

	public void SubmitTimeLine_FriendShareQuest()
	{
		// Selects quests whose friend share is opened, whose base quest is rare, and which another
		// user opened. ChatUtil then filters them further by expiration time.
		System.Func<SvQuestAllData, bool> find_cond = q => {
			var base_data = QuestUtil.GetBaseQuestByID(q.quest_id);
			return (QuestUtil.IsFriendShareOpened(q.quest_id) &&
			        (SPECIAL_QUEST_TYPE.RARE == base_data.is_rare) &&
			        (q.open_user_id != UserDataManager.UserID));
		};
		
		SvQuestAllData[] friend_share_opend_quests = UserDataManager.Quests.Values.Where(find_cond).ToArray();
		ChatUtil.SubmitTimeLine_FriendShareQuest(friend_share_opend_quests);
	}

	// ギルドポイント増加

	void GainGuildPoint()
	{
		// Guild points are requested only for messages sent in the alliance category while in a
		// guild, and only while today's count is below the daily limit from the define data.
		if (SelectCategory != ChatCategoryName.ALLIANCE) {
			return;
		}

		if (!(UserDataManager.GuildID > 0)) {
			return;
		}

		if (UserDataManager.UserGuildData.todays_chat_gain_num < BaseDataManager.GetDefineData(DefineDataType.GUILD_POINT_CHAT_NUM)) {
			m_Connector.Request(GameGuildGainPointByChatRequest.Create(UserDataManager.UserID),
			                    (bool success, ServerWebResponse responce) => {
					if(success){
						// The local counter grows only on success; with a limit of 3, the fourth
						// alliance message of the day sends no request.
						UserDataManager.UserGuildData.todays_chat_gain_num++;
					}
			}, false, false);
		}
	}

	public void SendGuildInvitaion(string msg, System.Action delg = null)
	{
		// The invitation text is wrapped in a tag carrying the guild id. On success, the stored
		// last invite time is updated before delg runs.
		string invite_msg = ChatMessageProcessor.CreateInvitaionTag(UserDataManager.GuildID, new object[] { msg });
		m_Connector.Request(GameGuildSendInviteMsgRequest.Create(invite_msg), (bool success, ServerWebResponse response) => {
			if (success) {
				var res = response as GameGuildSendInviteMsgResponse;
				long time = res.last_guild_invite_time;
				UserDataManager.SetUserGuildData(UserDataManager.UserGuildData, UserDataManager.GuildName, time);

				if (delg != null) {
					delg();
				}
			}
		});
	}

	public void OpenGuildProfileWindow(int guild_id)
	{
		if (guild_id <= 0) {
			return;
		}

		GetGuildProfileRequest(guild_id);
	}

	void OpenGuildProfiliWindow(SvGuildData guild_data)
	{
		// The queue of join-flow windows is reset for each new profile window. Every window opened
		// along the chain is queued so the final result dialog can close them all.
		m_guild_join_windows.Clear();

		var win = GuildProfileWindow.CreateAndOpen(guild_data);
		// Users who fail the guild create level check get a refusal dialog instead of the join
		// request window.
		if (GuildUtil.CanGuildCreateLevel()) {
			win.eventJoinRequest += OpenGuildJoinRequestWindow;
			m_guild_join_windows.Enqueue(win);
		} else {
			win.eventJoinRequest += guild_profile => {
				// ギルド作成制限
				DialogMessage.Open(DIALOG_KIND.GUILD_CAN_NOT_JOIN_REQUEST);
			};
		}
	}

	void OpenGuildJoinRequestWindow(GuildProfile guild_profile)
	{
		// The join flow goes profile window, then join request window, then confirm dialog, then
		// GuildJoinRequest; each step is wired through its window's eventJoinRequest.
		var win = GuildJoinRequestWindow.CreateAndOpen(guild_profile);
		win.eventJoinRequest += OpenGuildJoinRequestComfirmWindow;
		m_guild_join_windows.Enqueue(win);
	}

	void OpenGuildJoinRequestComfirmWindow(GuildProfileBase guild_profile)
	{
		var win = GuildSearchJoinRequestConfitmDialog.CreateAndOpen(guild_profile);
		win.eventJoinRequest += GuildJoinRequest;
		m_guild_join_windows.Enqueue(win);
	}

	void GetGuildProfileRequest(int guild_id)
	{
		m_Connector.Request(GameGuildGetDataOtherRequest.Create(guild_id), CallbackGetGuildProfile);
	}
	
	void CallbackGetGuildProfile(bool success, ServerWebResponse response)
	{
		// ギルドプロフィールダイアログ展開
		if (success) {
			// 要求成功
			GameGuildGetDataOtherResponse result = response as GameGuildGetDataOtherResponse;
			SvGuildData data = result.guild_data;
			OpenGuildProfiliWindow(data);
		}
	}

	void GuildJoinRequest(GuildProfileBase guild_profile)
	{
		m_Connector.Request(GameGuildJoinRequestRequest.Create(guild_profile.GuildID, UserDataManager.UserID,
		                                                       guild_profile.UserHeroID, guild_profile.UserShipID , guild_profile.Comment),
		                    (bool success, ServerWebResponse response) => {
			// The callback can arrive after the controller is destroyed. Unity's overloaded ==
			// makes a destroyed object equal null, so the callback returns early.
			if (this == null) {
				return;
			}
			if (success) {
				GameGuildJoinRequestResponse result = response as GameGuildJoinRequestResponse;
				// Status 1 fetches the full guild data before its dialog opens. Any value other
				// than 0, 1 or 2 shows nothing.
				switch (result.accept_status)
				{
					case 0: // 承認待ち
						OpenJoinRequestSentDialog(Localization.Get("GUILD_JOIN_REQUEST_SENT_DIALOG_CONTEXT_SENT"));
						break;
						
					case 1: // 加入
						GetGuildData();
						break;
						
					case 2: // ギルド満員
						OpenJoinRequestSentDialog(Localization.Get("GUILD_JOIN_REQUEST_SENT_DIALOG_CONTEXT_MEMBER_MAX"));
						break;
				}
			}
		});
	}

	void GetGuildData()
	{
		m_Connector.Request(GameGuildGetDataRequest.Create(), CallBackGetGuildData);
	}

	void CallBackGetGuildData(bool success, ServerWebResponse response)
	{
		if (this == null) {
			return;
		}
		if (success) {
			GameGuildGetDataResponse result = response as GameGuildGetDataResponse;
			// The user's own member record, the guild name and the last invite time are stored
			// locally before the joined dialog opens.
			var self = result.guild_data.guild_member.Where(member => { return (member.user_id == UserDataManager.UserID); }).First();
			string name = result.guild_data.guild_profile.guild_name;
			long time = result.guild_data.guild_header.last_guild_invite_time;
			UserDataManager.SetUserGuildData(self, name, time);
			
			// ギルド参加ダイアログを出す
			OpenJoinRequestSentDialog(string.Format(Localization.Get("GUILD_JOIN_REQUEST_SENT_DIALOG_CONTEXT_JOIN"), name));
		}
	}

	Queue<WindowContentBase> m_guild_join_windows = new Queue<WindowContentBase>();

	void OpenJoinRequestSentDialog(string context)
	{
		DialogMessage.Open(DialogBase.Type.Confirm, context,
		                   Localization.Get("GUILD_JOIN_REQUEST_SENT_DIALOG_TITLE"),
		                   Localization.Get("DIALOG_BUTTON_YES"), null, null,
		 (WindowResponse.Reply replay) => {
			// Any reply closes every queued join-flow window. Entries already destroyed test false
			// under Unity's bool conversion and are skipped.
			while (0 < m_guild_join_windows.Count) {
				WindowContentBase win = m_guild_join_windows.Dequeue();
				if (win) {
					win.Close();
				}
			}
		}, NGUIText.Alignment.Left, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
	}
}
