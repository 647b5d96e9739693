/*
 * Polls a chat backend through a Procedure whose current Func runs once per frame from Update.
 * Enabling sets Func to Init, which resets state and then chains GetKey, ChatStart,
 * GetGroupRommList and GetMessage. Each of those requests swaps Func to an empty wait method until
 * its callback picks the next step or schedules a retry through ChangeFuncTimer. GetMessage sends
 * the pending category, channel, message and whisper once CommInterval has elapsed, and
 * OnMessageResponse filters, stores and announces the result before looping back to GetMessage.
 * Messages live either in m_ChatMessageList or in a uid-sorted, capacity-trimmed m_MessageList,
 * chosen by USE_CHAT_MSG_LIST.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LinqWrapper;

public class ChatManager : SingletonBase<ChatManager>
{
	public class UnfairReportItem
	{
		public long uid;
		public Action<long> callback;
	}

	public static bool USE_CHAT_MSG_LIST = true;

	/// <summary>
	/// Order matters: group-room requests compare with &lt; ESTABLISH, so only ESTABLISH and
	/// ACCEPTING let them through, and RETRY sorts lowest.
	/// </summary>
	private enum ConnectState
	{
		RETRY,
		IDLE,
		AUTHERIZED,
		ESTABLISH,
		ACCEPTING,
	}
	private Procedure m_Proc;
	private ChatCommData m_Comm;

	public float m_CommIntervalMin = 1.0f;
	public float m_CommIntervalNormal = 20.0f;
	public float m_CommIntervalBackGround = 60.0f;
	public float m_CommIntervalIdle = 60.0f;
	public float m_CommIntervalRetry = 5.0f;
	public float m_CommIntervalReConnect = 20.0f;

	/// <summary>投稿をアイドルとみなすまでの経過時間 [sec]</summary>
	public float m_IdleThreshold = 60.0f;
	public int m_MessageCapacity = 60;
	public int m_RetryMax = 3;

	private float m_LastAccessTime;

	/// <summary>
	/// カテゴリは、送信時に指定するので、中途送信不可.
	/// </summary>
	private string m_SendCategory = string.Empty;

	/// <summary>
	/// チャンネルは、送信時にも指定がないので、入室前に中途送信できるが、未入室チャンネルを
	/// 指定しても、ルームリストとメッセージ、タイムラインと独立して常に受信処理を行うようになっているので、
	/// 意味がない.
	/// </summary>
	private int m_SendChannel = -1;
	private string m_SendMessage = string.Empty;
	private string m_SendWhisper = string.Empty;

	private bool m_Enable;
	private bool m_ForceGetMessage;

	private List<SSvChatRoom> m_RoomList;
	private List<SSvChatMessage> m_MessageList;
	private List<SSvChatMessage> m_PopMessageList;
	private List<UnfairReportItem> m_UnfairReportList;
	private List<SSvChatGroupRoom> m_GroupRoomList;
	private HashSet<int> m_BlackList;
	private Queue<ChatTimeLineData> m_TimeLineQueue;
	private ConnectState m_ConnState;
	private ChatMessageList m_ChatMessageList;
	bool m_InRequestChat;
	private int m_RetryCount;

	public Action OnRoomListUpdated { get; set; }
	public Action OnMessageUpdated { get; set; }
	public SSvChatMessage PrevMessage { get; set; }

	public int AllianceID { private get; set; }

	public long PrevUID
	{
		get
		{
			return PrevMessage != null ? PrevMessage.uid : -1;
		}
	}

	public bool Enable
	{
		get
		{
			return m_Enable;
		}
		set
		{
			if (m_Enable != value)
			{
				if (value)
				{
					// The step function changes only on a real transition, so setting the same
					// value twice neither re-inits nor uninits.
					m_Proc.Func = Init;
				}
				else
				{
					m_Proc.Func = Uninit;
				}
			}
			m_Enable = value;
		}
	}

	/// <summary>
	/// Becomes true only after the first successful message response sets ACCEPTING.
	/// </summary>
	public bool IsAvaliable { get { return Enable && m_ConnState == ConnectState.ACCEPTING; } }

	public List<SSvChatRoom> RoomList { get { return m_RoomList; } }
	public List<SSvChatMessage> MessageList { get { return m_MessageList; } }
	public List<SSvChatMessage> PopMessageList { get { return m_PopMessageList; } }
	public List<SSvChatGroupRoom> GroupRoomList { get { return m_GroupRoomList; } }
	public HashSet<int> BlackList { get { return m_BlackList; } }
	public string SelectCategory { get { return m_SendCategory; } }
	public int SelectChannel { get { return m_SendChannel; } }
	public bool IsBackGroundMode { get; set; }
	public int ErrorResCode { get { return m_Comm.ErrorResCode; } }
	private bool IsIdleMode { get { return FingerGestures.Instance.IdleLength >= m_IdleThreshold; } }

	private float CommInterval
	{
		get
		{
			/* 強制記事取得中は最短間隔、バックグラウンド時は最長間隔 */
			return m_ForceGetMessage ? m_CommIntervalMin : IsBackGroundMode ? m_CommIntervalBackGround :
				IsIdleMode ? m_CommIntervalIdle : ((m_Comm.Interval > 0) ? m_Comm.Interval : m_CommIntervalNormal);
		}
	}

	private System.Collections.IEnumerator Start()
	{
		/* イベント購読 */
		m_Comm.ErrorDelegate += OnError;
		m_Comm.FatalErrorDelegate += OnFatalError;

		// Created with no function, so Update executes nothing until Enable becomes true.
		m_Proc = new Procedure(null);

		// BootMainの終了を待つ
		while (BootMain.Instance == null || BootMain.IsDone == false)
		{
			yield return null;
		}

		// チュートリアルの終了を待つ
		while (TutorialManager.Instance == null || TutorialManager.IsIntroDone == false)
		{
			yield return null;
		}

		/* ギルド加入状況を確認 */
		SetGuildID(UserDataManager.GuildID);

		if (GameFunction.IsEnabled(GameFunction.EnableType.CHAT))
		{
			Enable = true;
		}
		// Later server toggles of the chat feature flip Enable, which re-inits or uninits through
		// the setter.
		GameFunction.eventUpdateSvGameFunctionData += (SvGameFunctionData data) =>
		{
			Enable = (data.enable_chat == 1);
		};

		ChatViewController.Instance.Start();
	}

	void Update()
	{
		m_Proc.Execute();
	}

	/// <summary>
	/// ロードボタンによる強制再読み込み要求
	/// </summary>
	public bool RequestReload()
	{
		// Forcing drops CommInterval to m_CommIntervalMin, so GetMessage fires within about a
		// second.
		m_ForceGetMessage = true;
		return true;
	}

	/// <summary>
	/// カテゴリ/チャンネルの選択
	/// メッセージは送信しない.
	/// </summary>
	public void SetCategoryAndChannel(string category, int channel)
	{
		m_SendCategory = category;
		m_SendChannel = channel;
	}

	/// <summary>
	/// チャットメッセージを送信する.
	/// カテゴリ/チャンネルを選択しない場合でも、
	/// 常に送信にはチャンネル指定が必要.
	///  =>
	///  バックエンドで判断して、部屋を入れるロジックにより、
	///    channel==0 の場合には、何も指定せず、
	///    channel==1 の場合には、Joinルーム[1] or Joinルーム[0] に対して発言.
	///    channel>=2 の場合には、Joinルーム[n] がない場合に、NGメッセージを返す.
	///    上記が仕様? => ChatController@renderNewMessages
	/// </summary>
	public void SubmitMessage(string category, int channel, string msg, int whisperWorldID, int whisperUserID)
	{
		SetCategoryAndChannel(category, channel);
		m_SendMessage = msg;
		// The whisper target is set only when both ids are nonzero. For world 3 and user 42 it
		// becomes "w3u42"; otherwise the field keeps its value, which RequestChat clears after
		// each accepted send.
		if (whisperWorldID != 0 && whisperUserID != 0)
		{
			m_SendWhisper = string.Format("w{0}u{1}", whisperWorldID, whisperUserID);
		}
		m_ForceGetMessage = true; /* 直ちに取りに行く */
	}

	public int GetIndex(long uid)
	{
		// Returns -1 when absent. Only m_MessageList is searched, and that list is filled only
		// when USE_CHAT_MSG_LIST is false.
		return m_MessageList.FindIndex((SSvChatMessage m) => { return m.uid == uid; });
	}

	/// <summary>
	/// 不適切報告
	/// </summary>
	public void UnfairReport(long uid, Action<long> callback)
	{
		// Reports are keyed by uid: a second report for the same uid is ignored and the first
		// callback is kept.
		UnfairReportItem item = m_UnfairReportList.Find((UnfairReportItem i) => { return i.uid == uid; });
		if (item == null)
		{
			m_UnfairReportList.Add(new UnfairReportItem(){ uid=uid, callback=callback});
		}
	}

	/// <summary>
	/// グループの取得
	/// </summary>
	public bool RequestGroupRoomList(Action<bool> delg)
	{
		if (m_ConnState < ConnectState.ESTABLISH)
		{
			return false;
		}

		// The returned bool is whatever m_Comm reports for accepting the request. The local group
		// list is replaced only when the callback reports success.
		return m_Comm.RequestGroupRoomList((bool success) =>
		{
			if (success)
			{
				m_GroupRoomList.Clear();
				foreach (SSvChatGroupRoom data in m_Comm.GroupRoomList)
				{
					m_GroupRoomList.Add(data);
				}
			}
			if (delg != null)
			{
				delg(success);
			}
		});
	}

	/// <summary>
	/// グループの作成
	/// </summary>
	public bool RequestGroupRoomCreate(int channel, string title, string password, Action<bool> delg)
	{
		if (m_ConnState < ConnectState.ESTABLISH)
		{
			return false;
		}

		return m_Comm.RequestGroupRoomCreate(channel, title, password, (bool success) =>
		{
			if (success)
			{
				m_GroupRoomList.Clear();
				if (m_Comm.GroupRoomList != null)
				{
					foreach (SSvChatGroupRoom data in m_Comm.GroupRoomList)
					{
						m_GroupRoomList.Add(data);
					}
				}
			}
			if (delg != null)
			{
				delg(success);
			}
		});
	}

	/// <summary>
	/// グループへの参加
	/// </summary>
	/// <param name="channel"></param>
	/// <returns></returns>
	public bool RequestGroupRoomJoin(int channel, string password, Action<bool> delg, Action<int> anotherRoomDelg = null)
	{
		if (m_ConnState < ConnectState.ESTABLISH)
		{
			return false;
		}

		// On success the local group list is not refreshed here; callers must request it again if
		// needed.
		return m_Comm.RequestGroupRoomJoin(channel, password, (bool success) =>
		{
				if (delg != null)
				{
					delg(success);
				}
		});
	}

	/// <summary>
	/// グループ取得
	/// </summary>
	/// <param name="channel">チャンネル</param>
	/// <returns></returns>
	public SSvChatGroupRoom GetGroupRoom(int chan)
	{
		// Returns the first room with a matching channel, or null.
		foreach (SSvChatGroupRoom data in m_GroupRoomList)
		{
			if (data.chan == chan)
			{
				return data;
			}
		}
		return null;
    }

	/// <summary>
	/// ルームが存在しているかどうか
	/// </summary>
	/// <param name="chan">チャンネル</param>
	/// <returns></returns>
	public bool IsCreatedGroupRomm(int chan)
	{
		// Returns false if no group room with that channel is in m_GroupRoomList, because
		// GetGroupRoom returns null.
		SSvChatGroupRoom room = GetGroupRoom(chan);
		// A room that exists but has an empty title counts as not created.
		return room != null && room.title != string.Empty;
	}

    /// <summary>
    /// タイムライン情報追加
    /// </summary>
    public void AddTimeLineData(ChatTimeLineData timeline_data)
    {
        m_TimeLineQueue.Enqueue(timeline_data);
    }

    /// <summary>
    /// タイムライン情報をチェック
    /// </summary>
    public void CheckTimeLineData()
    {
        // Timeline posts wait while a user message is pending, so they never overwrite it. At most
        // one entry is posted per call.
        if (m_TimeLineQueue.Count > 0 && string.IsNullOrEmpty(m_SendMessage))
        {
            SubmitTimeLine();
        }
    }

    /// <summary>
    /// タイムライン情報をチャットに投稿
    /// </summary>
    public void SubmitTimeLine()
    {
        // Dequeue throws on an empty queue, so callers must check Count first, as
        // CheckTimeLineData does. An entry with an empty message is dropped without sending
        // anything.
        ChatTimeLineData timeData = m_TimeLineQueue.Dequeue();
        string str = timeData.Message;
        if ( ! string.IsNullOrEmpty(str) )
        {
            m_SendCategory = timeData.Category;
            m_SendChannel = timeData.Channel;
            m_SendMessage = str;
            m_ForceGetMessage = true;
        }
    }

	public void AddClChatMessage( ClChatMessage chat_msg )
	{
		if( USE_CHAT_MSG_LIST )
		{
			this.m_ChatMessageList.Add( chat_msg );
			PopMessageList.Add( chat_msg );
		}
		else
		{
			MessageList.Add ( chat_msg );
			PopMessageList.Add ( chat_msg );
			// Locally added messages are merged by uid order and trimmed from the front. For
			// example, with capacity 60 and 62 entries, the two smallest uids are removed.
			m_MessageList = Linq.ToList(Linq.OrderBy(m_MessageList, m => m.uid));
			int remove_count = m_MessageList.Count - m_MessageCapacity;
			if (remove_count > 0)
			{
				for (; remove_count > 0; remove_count--)
				{
					m_MessageList.RemoveAt(0);
				}
			}
			// Later server messages with a uid at or below this one are filtered out in
			// OnMessageResponse.
			this.PrevMessage = chat_msg;
		}
	}

	/// <summary>
	/// 一定時間でポップアップから除く
	/// </summary>
	public void RemovePopupMessage( SSvChatMessage msg )
	{
		m_PopMessageList.Remove ( msg );
	}

	public void RemoveCategoryMessage(string cat)
	{
		StopCoroutine(_RemoveCategoryMessage(cat));
		StartCoroutine(_RemoveCategoryMessage(cat));
	}

	private System.Collections.IEnumerator _RemoveCategoryMessage(string cat)
	{
		// Waits for any in-flight chat request to finish so its response cannot add messages to a
		// category while it is being cleared.
		while ( this.m_InRequestChat )
		{
			yield return null;
		}
		if ( USE_CHAT_MSG_LIST )
		{
			this.m_ChatMessageList.Clear( cat );
			if (OnMessageUpdated != null)
			{
				OnMessageUpdated();
			}
			// Forces an immediate refetch after clearing.
			this.m_ForceGetMessage = true;
		}
		else
		{
			List<SSvChatMessage> new_list = this.m_MessageList.FindAll( msg => {
				return msg.cat == cat;
			} );
			
			if (Linq.Any(new_list))
			{
				foreach( SSvChatMessage msg in new_list )
				{
					this.m_MessageList.Remove( msg );
				}
				if (OnMessageUpdated != null)
				{
					OnMessageUpdated();
				}
				this.m_ForceGetMessage = true;
			}
			
			// Resetting PrevMessage makes PrevUID -1, so the next fetch accepts every uid again.
			PrevMessage = null;
		}
	}

	protected override void OnSingletonAwake()
	{
		m_Comm = gameObject.AddComponent<ChatCommData>();
		m_RoomList = new List<SSvChatRoom>();
		m_MessageList = new List<SSvChatMessage>();
		m_PopMessageList = new List<SSvChatMessage>();
		m_UnfairReportList = new List<UnfairReportItem>();
		m_GroupRoomList = new List<SSvChatGroupRoom>();
		m_BlackList = new HashSet<int>();
		m_TimeLineQueue = new Queue<ChatTimeLineData>();
		m_ChatMessageList = new ChatMessageList();
		// The value below -1 marks the guild as unknown, so the first SetGuildID only assigns and
		// skips the restart.
		AllianceID = -100;
	}

	protected override void OnSingletonDestroy()
	{
		StopAllCoroutines();
	}

	/// <summary>
	/// リトライのためのストップウォッチタイマー
	/// </summary>
	private IEnumerator ChangeFuncTimer(Action func, float wait)
	{
		yield return new WaitForSeconds(wait);
		// While the wait runs, Func is typically null, so Update does nothing until this
		// assignment resumes the step.
		m_Proc.Func = func;
	}

	/// <summary>
	/// チャットメッセージ取得・送信の要求
	/// </summary>
	private void RequestChat(string category, int channel, string message, string whisper, int battleID, int allianceID)
	{
		// The pending send fields are cleared only when the request is accepted, so each message
		// goes out once. If it is refused they stay, and GetMessage retries on the next frame
		// because m_LastAccessTime is unchanged.
		if (m_Comm.RequestChat(category, channel, message, whisper, battleID, allianceID, OnMessageResponse))
		{
			m_Proc.Func = WaitMessageComm;
			m_LastAccessTime = Time.realtimeSinceStartup;
			m_ForceGetMessage = false;
			m_SendMessage = string.Empty;
			m_SendWhisper = string.Empty;
			m_SendCategory = string.Empty;
			m_SendChannel = -1;
			// Stays true until OnMessageResponse clears it; _RemoveCategoryMessage waits on it.
			m_InRequestChat = true;
		}
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	private void Init()
	{
		/* 通信処理初期化 */
		m_Comm.Initialize();

		m_RoomList.Clear();
		m_MessageList.Clear();
		m_PopMessageList.Clear();
		m_UnfairReportList.Clear();
		m_GroupRoomList.Clear();
		m_TimeLineQueue.Clear();

		PrevMessage = null;

		m_ConnState = ConnectState.IDLE;

		m_RetryCount = 0;

		/* マスターからのデータ反映 */
		SvChatData chat = BaseDataManager.GetSvChatData();

		int max_message = chat.max_message;
		// The master value overrides capacity only when positive; otherwise the current
		// m_MessageCapacity is kept.
		if (max_message > 0)
		{
			m_MessageCapacity = max_message;
		}

		// The storage mode is re-chosen on every Init, based on whether max_save_num is nonempty.
		USE_CHAT_MSG_LIST = ! string.IsNullOrEmpty( chat.max_save_num );
		if( USE_CHAT_MSG_LIST )
		{
			this.m_ChatMessageList.Init();
		}
		// Hands control to GetKey through FuncExec rather than Func.
		m_Proc.FuncExec = GetKey;
	}

	/// <summary>
	/// 認証キーの取得
	/// </summary>
	private void GetKey()
	{
		// If RequestEntry refuses, Func stays GetKey and the request is tried again next frame. A
		// failed callback instead waits CommInterval before retrying.
		if (m_Comm.RequestEntry((bool success) =>
		{
			if (success)
			{
				m_ConnState = ConnectState.AUTHERIZED;
				m_Proc.Func = ChatStart;
			}
			else
			{
				m_Proc.Func = null;
				StartCoroutine(ChangeFuncTimer(GetKey, CommInterval));
			}
		}))
		{
			m_Proc.Func = WaitKeyComm;
		}
	}

	private void WaitKeyComm()
	{
	}

	/// <summary>
	/// チャット開始処理
	/// </summary>
	private void ChatStart()
	{
		if (m_Comm.RequestChatStart((bool success) =>
		{
			if (success)
			{
				m_RoomList.Clear();
				if (m_Comm.RoomList != null)
				{
					foreach (SSvChatRoom room in m_Comm.RoomList)
					{
						m_RoomList.Add(room);
					}
				}
				if (m_Comm.BlackList != null)
				{
					// The blacklist is merged, not replaced, and Init does not clear it, so
					// entries accumulate across reconnects.
					m_BlackList.UnionWith(m_Comm.BlackList);
				}

				if (OnRoomListUpdated != null)
				{
					OnRoomListUpdated();
				}

				// ESTABLISH unlocks the public group-room requests.
				m_ConnState = ConnectState.ESTABLISH;
				m_Proc.Func = GetGroupRommList;
			}
			else
			{
				m_Proc.Func = null;
				StartCoroutine(ChangeFuncTimer(ChatStart, CommInterval));
			}
		}))
		{
			m_Proc.Func = WaitChatStart;
			m_LastAccessTime = Time.realtimeSinceStartup;
		}
	}

	private void WaitChatStart()
	{
	}

	/// <summary>
	/// グループリスト取得
	/// </summary>
	private void GetGroupRommList()
	{
		if (m_Comm.RequestGroupRoomList((bool success) =>
		{
			if (success)
			{
				m_GroupRoomList.Clear();
				if (m_Comm.GroupRoomList != null)
				{
					foreach (SSvChatGroupRoom room in m_Comm.GroupRoomList)
					{
						m_GroupRoomList.Add(room);
					}
				}
				m_Proc.Func = GetMessage;
			}
			else
			{
				m_Proc.Func = null;
				StartCoroutine(ChangeFuncTimer(GetGroupRommList, CommInterval));
			}
		}))
		{
			m_Proc.Func = WaitGetGropuRommList;
			m_LastAccessTime = Time.realtimeSinceStartup;
		}
	}

	private void WaitGetGropuRommList()
	{
	}

	/// <summary>
	/// メッセージ取得開始
	/// </summary>
	private void GetMessage()
	{
		// Example: with interval 20 and the last access at 100.0, the request goes out once
		// realtime passes 120.0. A forced fetch cuts the wait to 1.
		if (Time.realtimeSinceStartup - m_LastAccessTime > CommInterval)
		{
			// The 1 is passed as the battleID argument.
			RequestChat(m_SendCategory, m_SendChannel, m_SendMessage, m_SendWhisper, 1, AllianceID);
		}
	}
	private void WaitMessageComm()
	{
	}

	private void WaitUnfairReportComm()
	{
	}

	/// <summary>
	/// 終了処理
	/// </summary>
	private void Uninit()
	{
		m_ForceGetMessage = false;

		PrevMessage = null;

		m_Proc.Func = null;

		// This also stops pending retry timers and category-clearing coroutines. Lists are kept
		// until the next Init clears them.
		StopAllCoroutines();

		// IDLE makes OnFatalError ignore errors until ChatStart has succeeded again.
		m_ConnState = ConnectState.IDLE;
	}

	private void OnPlayerContextUpdated()
	{
	}

	private void OnError()
	{
		if (Enable)
		{
			m_ForceGetMessage = false;
			m_Proc.Func = null;

			// The count resets to 0 on each successful response. With m_RetryMax 3, three
			// consecutive errors each schedule a retry, and the fourth escalates to OnFatalError.
			if (m_RetryCount >= m_RetryMax)
			{
				OnFatalError();
			}
			else
			{
				// RETRY sorts below ESTABLISH, so group-room requests are refused while retrying.
				m_ConnState = ConnectState.RETRY;
				m_RetryCount++;
				Debug.LogWarning(string.Format("[CHAT]リトライします.リトライ回数:{0}", m_RetryCount));
				StopCoroutine("ChangeFuncTimer");
				// The retry resumes at GetMessage, not at the key or room steps.
				StartCoroutine(ChangeFuncTimer(GetMessage, m_CommIntervalRetry));
			}
		}
	}

	private void OnFatalError()
	{
		// Errors in these states are ignored: IDLE during Init and GetKey, and AUTHERIZED during
		// ChatStart.
		if (m_ConnState == ConnectState.IDLE || m_ConnState == ConnectState.AUTHERIZED)
		{
			//最初はスルーさせる.
			return;
		}

		if (Enable)
		{
			m_ForceGetMessage = false;
			m_Proc.Func = null;

			Debug.LogWarning("[CHAT]再接続します.");
			StopCoroutine("ChangeFuncTimer");
			// A full reconnect restarts from Init after m_CommIntervalReConnect seconds, resetting
			// lists and the retry count.
			StartCoroutine(ChangeFuncTimer(Init, m_CommIntervalReConnect));
		}
	}

	/// <summary>
	/// ブラックリストに入っていないメッセージのみを残す.
	/// 応答できたとみなされた場合、メッセージを追加.
	/// </summary>
	private void OnMessageResponse(bool success)
	{
		if (success)
		{
			if (m_Comm.MessageList.Length > 0)
			{
				bool bUpdated = false;
				List<SSvChatMessage> list = new List<SSvChatMessage>(m_Comm.MessageList);
				if (USE_CHAT_MSG_LIST)
				{
					// In list mode, blacklisted users are dropped and the rest are sorted by uid;
					// deduplication is left to ChatMessageList.Add.
					list = Linq.ToList(Linq.OrderBy(Linq.Where(list, msg => { return !BlackList.Contains(msg.user_id); }),
						msg => msg.uid));
				}
				else
				{
					// In legacy mode, uids at or below PrevUID are also dropped, so only messages
					// newer than the last one kept are merged.
					list = Linq.ToList(Linq.OrderBy(Linq.Where(Linq.Where(list, msg => { return !BlackList.Contains(msg.user_id); }),
						msg => { return msg.uid > PrevUID;}),
						msg => msg.uid));
				}
				foreach (SSvChatMessage pop in list)
				{
					// The popup list is deduplicated by uid, so a message already shown as a popup
					// is not added again.
					if (m_PopMessageList.Find((SSvChatMessage m) => { return (m.uid == pop.uid); }) == null)
					{
						m_PopMessageList.Add(pop);
						bUpdated = true;
					}
				}
				if (USE_CHAT_MSG_LIST)
				{
					if (this.m_ChatMessageList.Add( list ))
					{
						bUpdated = true;
					}
				}
				else
				{
					if (list.Count > m_MessageCapacity)
					{
						// Keeps only the newest capacity entries. For example, 75 incoming with
						// capacity 60 keeps indices 15 through 74.
						list = list.GetRange(list.Count - m_MessageCapacity, m_MessageCapacity);
						bUpdated = true;
					}
					foreach (SSvChatMessage msg in list)
					{
						if (m_MessageList.Find((SSvChatMessage m) => { return (m.uid == msg.uid); }) == null)
						{
							m_MessageList.Add(msg);
							bUpdated = true;
						}
					}
					// Re-sorting after the merge lets the front trim below remove the oldest uids.
					m_MessageList = Linq.ToList(Linq.OrderBy(m_MessageList, m => m.uid));
					
					int remove_count = m_MessageList.Count - m_MessageCapacity;
					if (remove_count > 0)
					{
						while ( remove_count > 0 )
						{
							m_MessageList.RemoveAt(0);
							remove_count--;
							bUpdated = true;
						}
					}
				}

				if (bUpdated)
				{
					if ( ! USE_CHAT_MSG_LIST )
					{
						if (m_MessageList.Count > 0)
						{
							// PrevMessage tracks the highest uid kept, which drives the PrevUID
							// filter on the next fetch.
							PrevMessage = m_MessageList[m_MessageList.Count - 1];
						}
					}
					if (OnMessageUpdated != null)
					{
						OnMessageUpdated();
					}
				}
			}

            // タイムライン情報があったら表示する
            CheckTimeLineData();

			// Any successful response marks the connection as accepting and clears the retry
			// count, even when no messages arrived.
			m_ConnState = ConnectState.ACCEPTING;
			m_RetryCount = 0;
		}

		// On a failed response, polling resumes only if the state is still ACCEPTING; otherwise
		// Func is left as it was.
		if (m_ConnState == ConnectState.ACCEPTING)
		{
			m_Proc.Func = GetMessage;
		}

		// Cleared on every response, which releases any waiting _RemoveCategoryMessage.
		m_InRequestChat = false;
	}

	public string ResponseMessage { get { return m_Comm.ResponseMessage; } }

	public SSvChatMessage GetPrevMessage(string cat)
	{
		return m_ChatMessageList.PrevMessage( cat );
	}

	public void ReStart()
	{
		/* 強制リセット */
		m_Comm.Abort();
		Uninit();
		// Forcing false first guarantees that the next assignment is a transition, so the setter
		// installs Init when chat is enabled.
		Enable = false;

		Enable = GameFunction.IsEnabled(GameFunction.EnableType.CHAT);
		// Rejoins the group room for the channel currently selected in the view.
		ChatViewController.Instance.JoinGroupRoom(ChatViewController.SelectChannel, null);
	}

	/// <summary>
	/// 所属ギルド確定時に通知すると、必要ならリスタートする.
	/// 変更がない場合は関係なし.
	/// </summary>
	public void SetGuildID(int guild_id)
	{
		// A guild id of 0 is treated as no guild and stored as -1. For example, a first call with
		// 0 stores -1 without a restart; a later call with 57 clears the badge uid and restarts,
		// and a repeat of 57 does nothing.
		if (guild_id == 0)
		{
			guild_id = -1;
		}
		if (AllianceID < -1)
		{
			AllianceID = guild_id;
		}
		else
		{
			if (AllianceID != guild_id)
			{
				/* 機能リブート */
				ChatBadge.ClearUID();
				AllianceID = guild_id;
				ReStart();
			}
		}
	}

	public List<SSvChatMessage> GetMessageList( params string[] cats )
	{
		// Reads only from m_ChatMessageList, so it returns data only when USE_CHAT_MSG_LIST mode
		// has been filling that store.
		return m_ChatMessageList.GetMessages( cats );
	}
}
