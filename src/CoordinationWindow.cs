/*
 * Collects an account ID and password, then sends a link request with the ID and a hash of the
 * password. The OK button stays disabled until the input is valid. A successful response sets
 * m_accept, closes the window and shows a completion message, and OnClosed passes m_accept to the
 * callback given to Open.
 */
using UnityEngine;

public class CoordinationWindow : WindowContentBase
{
	[SerializeField]
	protected UIInput m_password;
	[SerializeField]
	protected UIInput m_account_id;
	[SerializeField]
	protected UIEventListener m_back_button;
	[SerializeField]
	protected UIEventListener m_ok_button;

	private bool m_accept;
	private ConnectBase m_connecter = new ConnectBase();
	public event System.Action<bool> m_closed_delegate;
	
	protected override void Awake()
	{
		base.Awake();

		m_back_button.onClick = OnClickBack;
		m_ok_button.onClick = OnClickOk;
		// Stays disabled until OnChangedInput sees valid input after either field changes.
		m_ok_button.gameObject.GetComponent<UIButton>().isEnabled = false;
		EventDelegate.Add(m_account_id.onChange, OnChangedInput);
		EventDelegate.Add(m_password.onChange, OnChangedInput);
	}

	private void OnChangedInput()
	{
		// Requires at least 6 password characters and a non-empty account ID; for example, a
		// 5-character password keeps OK disabled.
		if (m_password.value.Length >= 6 && m_account_id.value.Length>0) {
			m_ok_button.gameObject.GetComponent<UIButton>().isEnabled = true;
		} else {
			m_ok_button.gameObject.GetComponent<UIButton>().isEnabled = false;
		}
	}

	protected override void OnOpend()
	{
		base.OnOpend();
	}

	protected override void OnClosed() 
	{
		if (m_closed_delegate != null) {
			m_closed_delegate(m_accept);
		}
		base.OnClosed();
		DestroyWindow();
	}

	public override void Close()
	{
		base.Close();
	}

	public override void DestroyWindow ()
	{
		base.DestroyWindow ();
		m_closed_delegate = null;
	}

	public void Set()
	{
		m_window.TitleText = Localization.Get("OPTION_COORDINATION");
	}

	static public CoordinationWindow Open(System.Action<bool> closed)
	{
		var go = Create<CoordinationWindow>("Assets/Resources/Prefabs/Interfaces/Common/coordination_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
		if (closed!=null) {
			go.m_closed_delegate = closed;
		}
		go.Set();
		go.Open();
		return go;
	}


	protected void OnClickOk(GameObject go)
	{
		SeManager.PlaySelect();
		// The saved hash is deleted before the request and put back if linking fails.
		bool had_hash = PlayerPrefs.HasKey("account_hash");
		string old_hash = PlayerPrefs.GetString("account_hash", "");
		PlayerPrefs.DeleteKey("account_hash");
		LoginUtil.LoginInfo login_info = new LoginUtil.LoginInfo("", 0);
		var account_hash = LoginUtil.CreateHash(m_password.value);
		m_connecter.Request(
			CommonAccountCooperateRequest.Create(
				m_account_id.value,
				account_hash
				), (bool success, ServerWebResponse response) =>{
			if( success == true ) {
				m_accept = true;
				Close();
				SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("OPTION_COORDINATION_COMPLETE"), ColorType.InstMessage_Accept);
			} else if (had_hash) {
				PlayerPrefs.SetString("account_hash", old_hash);
			}
		}
		);
	}

	protected void OnClickBack(GameObject go)
	{
		// Back reports false to the closed callback.
		m_accept = false;
		SeManager.PlayCancel();
		Close();
	}
}
