/*
 * Runs the guild invitation input panel. It prefills a localized invitation text with the guild
 * name and shows how many characters remain. Send is enabled only while the trimmed, escaped text
 * is non-empty, and that text goes to ChatViewController with Close as the completion.
 */
using UnityEngine;

public class ChatGuildInvitaion : MonoBehaviour
{
	[SerializeField] private UIInput  m_input;
	[SerializeField] private UIButton m_send_button;
	[SerializeField] private UILabel  m_character_remain;
	[SerializeField] private UIEventListener[] m_close_listeners;

	private string	InputMsg
	{
		// Trimming and escaping happen on every read, so the enable check, the remaining count and
		// the sent text all use the processed form.
		get { return InputValidator.Escape(m_input.value.Trim()); }
	}

	public void Open()
	{
		Init();
		this.gameObject.SetActive(true);
	}

	public void Close()
	{
		this.gameObject.SetActive(false);
	}

	void Awake()
	{
		m_input.characterLimit = ChatDef.CHARACTER_LIMIT;

		m_input.onChange.Clear();
		EventDelegate.Add(m_input.onChange, OnChanged_Input);
		m_input.onValidate = InputValidator.OnValidate_HasCharacter;

		m_send_button.onClick.Clear();
		EventDelegate.Add(m_send_button.onClick, OnClicked_Send);

		for(int i = 0; i < m_close_listeners.Length; i++)
		{
			m_close_listeners[i].onClick = OnClose;
		}

		m_input.defaultText = Localization.Get("CHAT_DEFAULT_MSG");
	}

	private void Init()
	{
		m_input.value = string.Format(Localization.Get("CHAT_GUILD_INVITATION_DEFAULT_MSG"), UserDataManager.GuildName);
		UpdateCharacterRemain();
	}

	private void UpdateCharacterRemain()
	{
		// Remaining equals the limit minus the processed length. For example, a limit of 32 with
		// 10 processed characters shows 22; the result can differ from the visible character
		// count.
		int inputRemainLength = m_input.characterLimit - InputMsg.Length;
		m_character_remain.text = string.Format(Localization.Get("CHAT_GUILD_INVITATION_REMAIN_NUM"), inputRemainLength);
	}

	void OnChanged_Input()
	{
		// Reading the cleaned value keeps the limit count equal to what will be sent, while the
		// text shown stays as typed.
		string cleanedMsg = InputMsg;
		m_send_button.isEnabled = cleanedMsg.Length > 0;

		this.UpdateCharacterRemain();
	}

	void OnClicked_Send()
	{
		SingletonBase<ChatViewController>.Instance.SendGuildInvitaion(this.InputMsg, Close);
	}

	void OnClose(GameObject obj)
	{
		Close();
	}
}
