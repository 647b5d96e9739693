/*
 * Collects an account ID and password, then requests a data transfer with the ID, a hash of the
 * password, and the uuid and platform ID of a LoginInfo. The OK button enables under the same rule
 * as the linking window. On success the window closes, local PlayerPrefs are reset to the new
 * account and SceneManager.ReDownload restarts. On failure, a hash that existed before is
 * restored.
 */
using UnityEngine;

public class DataTransferWindow : WindowContentBase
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
		m_ok_button.gameObject.GetComponent<UIButton>().isEnabled = false;
		EventDelegate.Add(m_account_id.onChange, OnChangedInput);
		EventDelegate.Add(m_password.onChange, OnChangedInput);
	}

	private void OnChangedInput()
	{
		// At least 6 password characters and a non-empty account ID enable OK.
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
		m_window.TitleText = Localization.Get("OPTION_TRANSFER");
	}

	static public DataTransferWindow Open(System.Action<bool> closed)
	{
		var go = Create<DataTransferWindow>("Assets/Resources/Prefabs/Interfaces/Common/transfer_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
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
		bool had_hash = PlayerPrefs.HasKey("account_hash");
		string old_hash = PlayerPrefs.GetString("account_hash", "");
		// The saved hash is removed for the duration of the request and put back on failure only
		// if one existed before.
		PlayerPrefs.DeleteKey("account_hash");
		LoginUtil.LoginInfo login_info = new LoginUtil.LoginInfo("", 0);
		var account_hash = LoginUtil.CreateHash(m_password.value);
		m_connecter.Request(
			CommonAccountTransferRequest.Create(
				m_account_id.value,
				login_info.uuid,
				account_hash,
				login_info.platform_id
				), (bool success, ServerWebResponse response) =>{
			if( success == true ) {
				m_accept = true;
				Close();
				// 保存データは初期化
				int unity5_ready = PlayerPrefs.GetInt("UNITY5_READY", 0);
				PlayerPrefs.DeleteAll();
				PlayerPrefs.SetString("account_id", m_account_id.value);
				PlayerPrefs.SetString("account_hash", account_hash);
				PlayerPrefs.SetInt("UNITY5_READY", unity5_ready);
				SceneManager.ReDownload();
			} else if (had_hash) {
				PlayerPrefs.SetString("account_hash", old_hash);
			}
		}
		);
	}

	protected void OnClickBack(GameObject go)
	{
		m_accept = false;
		SeManager.PlayCancel();
		Close();
	}
}
