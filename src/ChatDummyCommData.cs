/*
 * Offers the same request methods and getters as ChatCommData but builds most replies locally.
 * Each method fills the cached fields at once and runs the caller's callback with true one frame
 * later through a coroutine, which keeps the asynchronous order callers expect. Messages get
 * random categories and kinds, uids come from a static counter, and generated user ids rise with
 * the instance field user. Only RequestGroupRoomCreate sends a request through the connector.
 * RequestUnfairReport and RequestGroupRoomJoin just report success.
 */
using UnityEngine;
using System;
using System.Collections;

public class ChatDummyCommData : MonoBehaviour
{
	private string m_AuthKey;
	private SSvChatRoom[] m_RoomList;
	private SSvChatMessage[] m_MessageList;
	private SSvChatGroupRoom[] m_GroupRoomList;
	private int[] m_BlackList;
	private int m_Interval;
	private string m_ResponseMessage;
	private ConnectBase m_Connector = new ConnectBase();
	private int m_ErrorResCode;
	private int user;

	/// <summary>
	/// The counter is static, so uids keep rising across instances; NextUID pre-increments, so the
	/// first uid issued is 1.
	/// </summary>
	private static long s_uid = 0;

	public string AuthKey { get { return m_AuthKey; } }
	public SSvChatRoom[] RoomList { get { return m_RoomList; } }
	public SSvChatMessage[] MessageList { get { return m_MessageList; } }
	public SSvChatGroupRoom[] GroupRoomList { get { return m_GroupRoomList; } }
	public int[] BlackList { get { return m_BlackList; } }
	public int Interval { get { return m_Interval; } }
	public string ResponseMessage { get { return m_ResponseMessage; } }
	public int ErrorResCode { get { return m_ErrorResCode; } }

	public Action ErrorDelegate { get; set; }
	public Action FatalErrorDelegate { get; set; }

	// Use this for initialization
	private void Start()
	{
	}

	public void Initialize()
	{
		m_AuthKey = string.Empty;
		m_RoomList = null;
		m_MessageList = null;
		m_GroupRoomList = null;
		m_BlackList = null;
		m_Interval = 0;
	}

	// 入室
	public bool RequestEntry(Action<bool> delg)
	{
		m_AuthKey = "ChatDummy";
		// Returning true before the callback fires matches an accepted request whose reply arrives
		// later.
		StartCoroutine(WaitOneFrame(delg));
		return true;
	}

	// チャット開始
	public bool RequestChatStart(Action<bool> delg)
	{
		m_RoomList = CreateRoomList();
		// Uses an empty array rather than null, so BlackList can be iterated straight away.
		m_BlackList = new int[0];
		StartCoroutine(WaitOneFrame(delg));
		return true;
	}

	private SSvChatRoom[] CreateRoomList()
	{
		SSvChatRoom[] result = new SSvChatRoom[4];
		result[0] = new SSvChatRoom { chan = 0, cat = "s", name = "システム", say = 0 };
		result[1] = new SSvChatRoom { chan = 0, cat = "w", name = "ワールド", say = 1 };
		result[2] = new SSvChatRoom { chan = 0, cat = "wa", name = "ギルド", say = 1 };
		result[3] = new SSvChatRoom { chan = 0, cat = "wb", name = "初心者", say = 1 };

		return result;
	}

	// チャットリクエスト
	public bool RequestChat(string category, int channel, string message, string whisper, int battleID, int allianceID, Action<bool> delg)
	{
		// An empty message acts as a poll that yields 0 to 2 random messages, because the integer
		// Random.Range excludes its upper bound. A non-empty message echoes only the player's own
		// text, in the Channel category.
		if (string.IsNullOrEmpty(message))
		{
			m_MessageList = CreateMessageList(UnityEngine.Random.Range(0, 3));
		}
		else
		{
			SSvChatMessage chatLog = new SSvChatMessage();
			chatLog.cat = ChatCategoryName.CHANNEL;
			chatLog.uid = NextUID();
			chatLog.user_id = UserDataManager.UserID;
			chatLog.user = UserDataManager.Param.name;
			chatLog.msg = message;
			chatLog.world_id = 0;

			m_MessageList = new SSvChatMessage[] {chatLog};
		}
		// Interval is always 5 on this path.
		m_Interval = 5;
		StartCoroutine(WaitOneFrame(delg));
		return true;
	}

	/// <summary>
	/// Nothing is cancelled here, including a create request pending on m_Connector.
	/// </summary>
	public void Abort()
	{
	}

	private SSvChatMessage[] CreateMessageList(int count)
	{
		SSvChatMessage[] messageList = new SSvChatMessage[count];
		for (int i = 0; i < count; ++i)
		{
			SSvChatMessage chatLog = null;
			// Range(0, 10) yields 0 to 9, and five of those are even, so half the messages are
			// normal. The rest split evenly between hero and quest messages, which makes each of
			// those about one in four.
			int rnd = UnityEngine.Random.Range(0, 10);
			if (rnd % 2 == 0)
			{
				chatLog = CreateNormalMessage();
			}
			else
			{
				rnd = UnityEngine.Random.Range(0, 10);
				if (rnd % 2 == 0)
				{
					chatLog = CreateHeroMessage();
				}
				else
				{
					chatLog = CreateQuestMessage();
				}
			}

			messageList[i] = chatLog;
		}
		return messageList;
	}

	private SSvChatMessage CreateNormalMessage()
	{
		// One roll picks both the category and the text, so an even roll always pairs ALL with the
		// all-chat text.
		int rnd = UnityEngine.Random.Range(0, 10);
		SSvChatMessage chatLog = new SSvChatMessage();
		chatLog.cat = rnd % 2 == 0 ? ChatCategoryName.ALL : ChatCategoryName.CHANNEL;
		chatLog.uid = NextUID();
		// Each normal message takes a new user id and a matching name. For example, the third one
		// gets user_id 3 and USER_00003.
		chatLog.user_id = ++user;
		chatLog.user = string.Format("USER_{0:00000}", user);
		chatLog.msg = rnd % 2 == 0 ? "全体チャットメッセージテスト" : "チャンネルメッセージテスト";
		chatLog.world_id = 0;
		return chatLog;
	}
	private SSvChatMessage CreateHeroMessage()
	{
		SSvChatMessage chatLog = new SSvChatMessage();
		chatLog.cat = ChatCategoryName.CHANNEL;
		chatLog.uid = NextUID();
		chatLog.user_id = 0;
		chatLog.user = "DUMMY";
		chatLog.msg = "${h:test_user:10100020_3_1_5_0}$";
		chatLog.world_id = 0;
		return chatLog;
	}
	private SSvChatMessage CreateQuestMessage()
	{
		SSvChatMessage chatLog = new SSvChatMessage();
		chatLog.cat = ChatCategoryName.CHANNEL;
		chatLog.uid = NextUID();
		chatLog.user_id = 0;
		chatLog.user = "DUMMY";
		chatLog.msg = "${q:test_user:100010}$";
		chatLog.world_id = 0;
		return chatLog;
	}

	/// <summary>
	/// Yielding null resumes on the next frame, so the callback never runs inside the request call
	/// itself.
	/// </summary>
	private IEnumerator WaitOneFrame(Action<bool> delg)
	{
		// 一フレーム待ち
		yield return null;

		if (delg != null)
		{
			delg(true);
		}
	}

	public bool RequestUnfairReport(long uid, Action<bool> delg)
	{
		StartCoroutine(WaitOneFrame(delg));
		return true;
	}

	// グループチャットの部屋情報取得
	public bool RequestGroupRoomList(Action<bool> delg)
	{
		// Builds 100 rooms on channels 0 to 99, each with the same title and a user_num of 10.
		m_GroupRoomList = CreateGropuRoomList(100);
		StartCoroutine(WaitOneFrame(delg));
		return true;
	}
	private SSvChatGroupRoom[] CreateGropuRoomList(int count)
	{
		SSvChatGroupRoom[] result = new SSvChatGroupRoom[count];
		for (int i = 0; i < result.Length; ++i)
		{
			SSvChatGroupRoom room = new SSvChatGroupRoom
			{
				title = "dummy_room",
				chan = i,
				user_num = 10,
			};
			result[i] = room;
		}
		return result;
	}

	// グループチャットの部屋を作成
	public bool RequestGroupRoomCreate(int channel, string title, string password, Action<bool> delg)
	{
		// This request really goes through the connector. Its handlers come from the factories
		// below, which ignore their name argument: ordinary errors are swallowed, and fatal ones
		// raise FatalErrorDelegate.
		bool isSuccess = RequestComm(
			ChatGroupRoomCreateRequest.Create(channel, title, password),
			(bool success, ServerWebResponse response) =>
			{
				ChatGroupRoomCreateResponse chatRoomResponse = response as ChatGroupRoomCreateResponse;
				m_GroupRoomList = chatRoomResponse.group_room_array;

				m_ResponseMessage = string.Empty;

				if (delg != null)
				{
					delg(success);
				}
			},
			_ChatErrorDelegate("ChatGroupRoomCreate"),
			_ChatFatalErrorDelegate("ChatGroupRoomCreate")
		);
		return isSuccess;
	}

	public bool RequestGroupRoomJoin(int channel, string password, Action<bool> delg)
	{
		StartCoroutine(WaitOneFrame(delg));
		return true;
	}

	private bool RequestComm(ServerWebRequestFunctions reqFunc, Action<bool, ServerWebResponse> procDelg,
										ServerWebAccessManager.ErrorMessageHandler errmsgHandler = null, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal = null)
	{
		bool result = m_Connector.Request(reqFunc, procDelg, false, false, errmsgHandler, errmsgHandlerFatal);
		// Unlike ChatCommData, an accepted request clears only m_ResponseMessage, and nothing in
		// this class writes m_ErrorResCode.
		if (result)
		{
			m_ResponseMessage = string.Empty;
		}

		return result;
	}

	private ServerWebAccessManager.ErrorMessageHandler _ChatErrorDelegate(string name)
	{
		return (ServerWebResponse response) =>
		{
			return true;
		};
	}

	private ServerWebAccessManager.ErrorMessageHandler _ChatFatalErrorDelegate(string name)
	{
		return (ServerWebResponse response) =>
		{
			if (FatalErrorDelegate != null)
			{
				FatalErrorDelegate();
			}
			return true;
		};
	}

	private static long NextUID()
	{
		return ++s_uid;
	}
}
