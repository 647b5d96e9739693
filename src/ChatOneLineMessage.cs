/*
 * Shows pending chat popup messages one at a time in a single label. OnMessageUpdated copies
 * messages from the chat manager's popup list into a local queue, leaving out any that are already
 * queued or already shown. It then starts a coroutine. The coroutine dequeues each message,
 * formats it through Process, shows it for the update interval, records its uid as shown and
 * removes it from the manager's popup list. The shown-uid lists are static, so a message displayed
 * by one instance is not shown again by another. Setup must be called to hook the instance into
 * the chat manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChatOneLineMessage : MonoBehaviour
{
	const string SPACE = " ";

	[SerializeField]
	private UICustomLabel m_chat_label	    = null;
	[SerializeField]
	private float         m_update_interval = 0.5f;

	long                        m_last_pop_uid;
	Queue<SSvChatMessage>       m_pop_msg_queue;
	List<SSvChatMessage>        m_remove_work;
	bool                        m_update_on;

	/// <summary>
	/// Client and server uids are tracked in separate lists, so equal numbers from the two kinds do
	/// not collide.
	/// </summary>
	static List<long>           s_sv_disped_uid = new List<long>();
	static List<long>           s_cl_disped_uid = new List<long>();


	//--------------------------------------------------------------------------
	//	Methods
	//--------------------------------------------------------------------------
	public void Setup()
	{
		m_update_on = false;
		ForceUpdateOneLineMessage();
		// This is a plain assignment, not +=, so it replaces whatever handler the manager held
		// before.
		SingletonBase<ChatManager>.Instance.OnMessageUpdated = OnMessageUpdated;
	}

	void Awake()
	{
		// The shared lists are emptied once they exceed 100 entries. This caps their size, but
		// uids seen before the clear can be shown again.
		if (s_sv_disped_uid.Count > 100) {
			s_sv_disped_uid.Clear();
		}
		if (s_cl_disped_uid.Count > 100) {
			s_cl_disped_uid.Clear();
		}

		m_last_pop_uid = 0;
		m_pop_msg_queue = new Queue<SSvChatMessage>();
		m_remove_work = new List<SSvChatMessage>();

		SetOneLineMessage(string.Empty);
		m_update_on = false;
	}

	void OnDestroy()
	{
		StopUpdateOneLineMessage();
		if (SingletonBase<ChatViewController>.Instance != null) {
			SingletonBase<ChatViewController>.Instance.RemoveOneLineMessage(this);
		}
		if (SingletonBase<ChatManager>.Instance != null) {
			SingletonBase<ChatManager>.Instance.OnMessageUpdated -= OnMessageUpdated;
		}
	}

	/// <summary>
	/// 一行メッセージ
	/// </summary>
	void OnMessageUpdated()
	{
		System.Action remove = delegate {
			foreach (SSvChatMessage msg in m_remove_work) {
				SingletonBase<ChatManager>.Instance.RemovePopupMessage(msg);
			}
		};

		foreach (SSvChatMessage msg in SingletonBase<ChatManager>.Instance.PopMessageList) {
			long uid = msg.uid;
			// A message is queued only if it is not already in the queue and its uid is not in the
			// shown list for its kind. Any other message goes to the removal list so the manager
			// drops it.
			bool is_ok = !m_pop_msg_queue.Contains(msg);
			if (msg is ClChatMessage) {
				is_ok &= !s_cl_disped_uid.Contains(uid);
			} else {
				is_ok &= !s_sv_disped_uid.Contains(uid);
			}

			if (is_ok) {
				m_pop_msg_queue.Enqueue(msg);
			} else {
				m_remove_work.Add(msg);
			}
		}
		// Removal runs only after the foreach over PopMessageList has finished, not inside it.
		remove();

		// m_update_on stops a second display coroutine from starting while one is still running.
		if (m_update_on == false && 0 < m_pop_msg_queue.Count) {
			StartUpdateOneLineMessage();
		}
	}
	
	void SetOneLineMessage(string msg)
	{
		m_chat_label.SetTagText(msg);
	}

	void ForceUpdateOneLineMessage()
	{
		OnMessageUpdated();
	}

	void StopUpdateOneLineMessage()
	{
		StopCoroutine(UpdateOneLineMessage());
	}

	void StartUpdateOneLineMessage()
	{
		StartCoroutine(UpdateOneLineMessage());
	}

	IEnumerator UpdateOneLineMessage()
	{
		m_update_on = true;

		float update_interval = 0.0f;

		while (0 < m_pop_msg_queue.Count)
		{
			// While the chat log window is open the loop stops. The remaining messages stay queued
			// and the label is cleared below, and closing the window calls Setup again, which
			// restarts display.
			if (ChatViewController.IsOpenWindow) {
				break;
			}

			update_interval = m_update_interval;

			SSvChatMessage chat_msg = m_pop_msg_queue.Dequeue();
			ChatMessageProcessor.Tag.ParseData[] parse_datas = null;

			if (ChatMessageProcessor.TryParse(chat_msg, out parse_datas)) {
				SetOneLineMessage(Process(chat_msg, parse_datas));
			} else {
				// A message that fails to parse is skipped with no wait, so the next one shows at
				// once.
				update_interval = 0.0f;
			}

			// 描画済みに登録
			long uid = chat_msg.uid;
			if (chat_msg is ClChatMessage) {
				if (!s_cl_disped_uid.Contains(uid)) {
					s_cl_disped_uid.Add(uid);
				}
			} else {
				if (!s_sv_disped_uid.Contains(uid)) {
					s_sv_disped_uid.Add(uid);
				}
			}

			SingletonBase<ChatManager>.Instance.RemovePopupMessage(chat_msg);
			// With the default 0.5 interval and three parsable messages, the label changes every
			// half second and clears about 1.5 seconds after the first.
			yield return new WaitForSeconds(update_interval);
		}

		SetOneLineMessage(string.Empty);
		m_update_on = false;
	}

	string Process(SSvChatMessage chat_msg, ChatMessageProcessor.Tag.ParseData[] tags)
	{
		// A category with no room definition gives an empty string. Tagged messages use the parsed
		// tag texts, and plain ones get the user name plus text, coloured by the room.
		var room_data = ChatViewController.GetChatRoomData(chat_msg.cat);
		if (room_data != null) {
			if (ChatMessageProcessor.ContainsChatTag(chat_msg.msg)) {
				return Process_TagMessage(chat_msg, tags);
			} else {
				return Process_SimpleMessage(chat_msg, room_data.color);
			}
		}
		return string.Empty;
	}

	string Process_TagMessage(SSvChatMessage chat_msg, ChatMessageProcessor.Tag.ParseData[] parse_datas)
	{
		if (parse_datas == null) {
			return string.Empty;
		}

		string ret = string.Empty;
		foreach (ChatMessageProcessor.Tag.ParseData it in parse_datas) {
			ret += it.message;
			// Each tag text is followed by one space; two parts "A" and "B" give "A B ".
			ret += SPACE;
		}
		return ret;
	}

	string Process_SimpleMessage(SSvChatMessage chat_msg, ChatColor.Type color_type)
	{
		string ret = string.Empty;
		ret += ChatUtil.GetUserNameText(chat_msg.user, color_type);
		ret += chat_msg.msg;
		ret += SPACE;
		ret = SetColorTag(ret, color_type);
		return ret;
	}

	static string SetColorTag(string text, ChatColor.Type color_type)
	{
		return ChatMessageProcessor.SetColorTag(text, color_type);
	}
}
