/*
 * Wraps the chat server requests behind one ConnectBase and caches what each reply carries, so
 * callers read the results through the getters. Each public Request method builds a request object
 * and passes it to RequestComm with a success lambda and two error handlers. The return value only
 * says whether the request was accepted; the caller's callback runs later with the success flag,
 * after the lambda has stored the reply. RequestEntry stores the auth key that RequestChatStart
 * sends, so entry has to finish first. Error handlers record res_code in m_ErrorResCode and route
 * to ErrorDelegate or FatalErrorDelegate.
 */
using UnityEngine;
using System;

public class ChatCommData : MonoBehaviour
{
	/// <summary>
	/// Every request goes through this one connector, so Abort stops whichever request is in flight
	/// on it.
	/// </summary>
	private ConnectBase m_Connector = new ConnectBase();
	private string m_AuthKey;
	private SSvChatRoom[] m_RoomList;
	private SSvChatMessage[] m_MessageList;
	private SSvChatGroupRoom[] m_GroupRoomList;
	private int[] m_BlackList;
	private int m_Interval;
	private string m_ResponseMessage;
	private int m_ErrorResCode;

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

	/// <summary>
	/// Clears the cached reply data and the auth key; m_ResponseMessage and m_ErrorResCode keep
	/// their values.
	/// </summary>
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
		// Both error slots get lambdas that only return true, so an entry failure neither records
		// a code in m_ErrorResCode nor raises either delegate.
		bool isSuccess = RequestComm(
				ChatChatEntryRequest.Create(),
				(bool success, ServerWebResponse response) =>
				{
					ChatChatEntryResponse chatEntryResponse = response as ChatChatEntryResponse;
					// The key is stored before the callback runs, so a callback that goes on to
					// RequestChatStart already sends it.
					m_AuthKey = chatEntryResponse.key;
					if (delg != null)
					{
						delg(success);
					}
				},
				(ServerWebResponse response) => true,
				(ServerWebResponse response) => true
			);
		return isSuccess;
	}

	// チャット開始
	public bool RequestChatStart(Action<bool> delg)
	{
		bool isSuccess = RequestComm(
				ChatStartRequest.Create(m_AuthKey),
				(bool success, ServerWebResponse response) =>
				{
					ChatStartResponse chatStartResponse = response as ChatStartResponse;
					// Each reply replaces the room list and blacklist as whole arrays rather than
					// merging them.
					m_RoomList = chatStartResponse.room;
					m_BlackList = chatStartResponse.black_list;
					if (delg != null)
					{
						delg(success);
					}
				},
				(ServerWebResponse response) => true,
				(ServerWebResponse response) => true
			);

		return isSuccess;
	}

	// グループチャットの部屋情報取得
	public bool RequestGroupRoomList(Action<bool> delg)
	{
		bool isSuccess = RequestComm(
				ChatGroupRoomListRequest.Create(),
				(bool success, ServerWebResponse response) =>
				{
					ChatGroupRoomListResponse chatRoomResponse = response as ChatGroupRoomListResponse;
					m_GroupRoomList = chatRoomResponse.group_room_array;
					if (delg != null)
					{
						delg(success);
					}
				},
				(ServerWebResponse response) => true,
				(ServerWebResponse response) => true
			);
		return isSuccess;
	}

	// グループチャットの部屋を作成
	public bool RequestGroupRoomCreate(int channel, string title, string password, Action<bool> delg)
	{
		bool isSuccess = RequestComm(
				ChatGroupRoomCreateRequest.Create(channel, title, password),
				(bool success, ServerWebResponse response) =>
				{
					ChatGroupRoomCreateResponse chatRoomResponse = response as ChatGroupRoomCreateResponse;
					// The create reply carries the updated room list, so m_GroupRoomList is
					// refreshed without a separate RequestGroupRoomList call.
					m_GroupRoomList = chatRoomResponse.group_room_array;

					m_ResponseMessage = string.Empty;

					if (delg != null)
					{
						delg(success);
					}
				},
				_CreateGroupRoomErrorDelegate,
				_CreateGroupRoomErrorDelegate
			);
		return isSuccess;
	}

	public bool RequestGroupRoomJoin(int channel, string password, Action<bool> delg)
	{
		// Every error response on join, in either handler slot, goes to _ChatFatalErrorDelegate
		// and so raises FatalErrorDelegate.
		bool isSuccess = RequestComm(
				ChatGroupRoomJoinRequest.Create(channel, password),
				(bool success, ServerWebResponse response) =>
				{
					m_ResponseMessage = string.Empty;

					if (delg != null)
					{
						delg(success);
					}
				},
				(ServerWebResponse response) => _ChatFatalErrorDelegate(response),
				(ServerWebResponse response) => _ChatFatalErrorDelegate(response)
			);
		return isSuccess;
	}

	// チャットリクエスト
	public bool RequestChat(string category, int channel, string message, string whisper, int battleID, int allianceID, Action<bool> delg)
	{
		// A reply replaces MessageList with the returned batch and Interval with the returned
		// value. Error codes go through _ChatErrorDelegate, which sends some to the fatal path.
		bool isSuccess = RequestComm(
				ChatRequest.Create(category, channel, message, whisper, battleID, allianceID),
				(bool success, ServerWebResponse response) =>
				{
					ChatResponse chatResponse = response as ChatResponse;
					m_MessageList = chatResponse.chat;
					m_Interval = chatResponse.interval;
					if (delg != null)
					{
						delg(success);
					}
				},
				(ServerWebResponse response) => _ChatErrorDelegate(response),
				(ServerWebResponse response) => _ChatErrorDelegate(response)
			);
		return isSuccess;
	}

	public void Abort()
	{
		// Abort runs only while a request is active, so calling this when idle does nothing.
		if (m_Connector.IsConnecting)
		{
			m_Connector.Abort();
		}
	}

	// 通信リクエスト
	private bool RequestComm(ServerWebRequestFunctions reqFunc, Action<bool, ServerWebResponse> procDelg,
										ServerWebAccessManager.ErrorMessageHandler errmsgHandler = null, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal = null)
	{
		bool result = m_Connector.Request(reqFunc, procDelg, false, false, errmsgHandler, errmsgHandlerFatal);
		// An accepted request clears the previous error state, and m_ErrorResCode stays -1 until
		// an error handler records a res_code. A rejected request leaves the old values.
		if (result)
		{
			m_ErrorResCode = -1;
			m_ResponseMessage = string.Empty;
		}

		return result;
	}

	private bool _ChatErrorDelegate(ServerWebResponse response)
	{
		m_ErrorResCode = response.res_code;

		// BAN_WORD and DB_ERROR escalate to FatalErrorDelegate, and every other code goes to
		// ErrorDelegate. For example, a BAN_WORD reply stores that code and raises only the fatal
		// delegate.
		switch (m_ErrorResCode)
		{
			default:
				if (ErrorDelegate != null)
				{
					ErrorDelegate();
				}
				break;

			// サーバーエラー
			case (int)ServerDefine.ErrorResponseCode.BAN_WORD:
			case (int)ServerDefine.ErrorResponseCode.DB_ERROR:
				if (FatalErrorDelegate != null)
				{
					FatalErrorDelegate();
				}
				break;
		}

		return true;
	}

	private bool _ChatFatalErrorDelegate(ServerWebResponse response)
	{
		m_ErrorResCode = response.res_code;

		if (FatalErrorDelegate != null)
		{
			FatalErrorDelegate();
		}
		return true;
	}

	private bool _CreateGroupRoomErrorDelegate(ServerWebResponse response)
	{
		// GROUP_ROOM_ALREADY_CREATED is recorded but raises no delegate, so the caller can check
		// ErrorResCode and react. Any other code is treated as fatal.
		m_ErrorResCode = response.res_code;

		// 重複
		if (response.res_code == (int)ServerDefine.ErrorResponseCode.GROUP_ROOM_ALREADY_CREATED)
		{
			return true;
		}

		if (FatalErrorDelegate != null)
		{
			FatalErrorDelegate();
		}
		return true;
	}
}
