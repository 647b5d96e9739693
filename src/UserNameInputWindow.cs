using System;
using UnityEngine;

/// <summary>
/// A window with one text input: the player's name (sent to the server), or any other name a
/// caller asks for (handed back to the caller).
/// </summary>
public class UserNameInputWindow : WindowContentBase
{
	private const string PREFAB_PATH = "Assets/Resources/Prefabs/Interfaces/Common/user_name_input_window.prefab";

	[SerializeField]
	private UIInput m_input = null;

	[SerializeField]
	private UIEventListener m_ok_button = null;

	/// <summary>
	/// Raised once the player's name has been stored by the server.
	/// </summary>
	public event Action eventFinished;

	private Action<string> m_decided = null;

	private ConnectBase m_connector = new ConnectBase();

	/// <summary>
	/// Asks for the player's name.
	/// </summary>
	public static UserNameInputWindow CreateAndOpen()
	{
		return CreateAndOpen(PREFAB_PATH, Localization.Get("USER_NAME_INPUT_TITLE"), UserDataManager.Param.name, null);
	}

	/// <summary>
	/// Asks for a name, starting from text; decided gets the name the player confirms (without
	/// decided, the name is the player's own and goes to the server).
	/// </summary>
	public static UserNameInputWindow CreateAndOpen(string prefab_path, string title, string text, Action<string> decided)
	{
		UserNameInputWindow window = Create<UserNameInputWindow>(prefab_path, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
		window.SetTitle(title);
		window.m_input.value = text;
		window.m_decided = decided;
		window.Open();
		return window;
	}

	protected override void Awake()
	{
		base.Awake();
		m_input.onValidate = InputValidator.OnValidate_HasCharacter;
		m_ok_button.onClick = OnClickOK;
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		DestroyWindow();
	}

	public override void DestroyWindow()
	{
		if (m_connector.IsConnecting)
		{
			m_connector.Abort();
		}
		base.DestroyWindow();
	}

	private void OnClickOK(GameObject go)
	{
		string name = InputValidator.Escape(m_input.value.Trim());
		// An empty name is not taken.
		if (string.IsNullOrEmpty(name) || m_connector.IsConnecting) return;
		SeManager.PlaySelect();
		if (m_decided == null)
		{
			SendUserName(name);
			return;
		}
		m_decided(name);
		Close();
	}

	private void SendUserName(string name)
	{
		m_connector.Request(GameInputUserNameRequest.Create(name), (bool success, ServerWebResponse response) =>
		{
			if (success)
			{
				UserDataManager.Param.name = name;
				if (eventFinished != null) eventFinished();
				Close();
			}
		});
	}
}
