/*
 * Shows a dialog where the player sets a password for the account id stored in PlayerPrefs under
 * "account_id". Open creates the window from its prefab and calls Set, which sets the title, fills
 * the id label, wires the copy and OK buttons and attaches OnChangedPassword to both input fields;
 * only then is the window shown. Pressing OK compares the two fields, hashes the password with
 * LoginUtil.CreateHash and sends it with the id in a cooperate-setting request. A mismatch shows a
 * warning and empties only the confirmation field. Closing the window destroys it.
 */
using System;
using UnityEngine;


/// <summary>
/// 認証コード設定ウィンドウ
/// </summary>
public class OptionCoordination : WindowContentBase
{
	// 現在のトランスファーID（仮）
	[SerializeField]
	private UILabel m_transfer_id;

	[SerializeField]
	private UIInput m_password;

	[SerializeField]
	private UIInput m_password_confirm;

	[SerializeField]
	private UIEventListener m_ok_button;

	[SerializeField]
	private UIEventListener m_copy_clip_board_button;

	// internal変数
	ConnectBase m_connecter = new ConnectBase();

	/// <summary>
	/// パスワードの変更
	/// </summary>
	private void OnChangedPassword()
	{
		// Only length is checked here, not whether the fields match. For example, "abcdef" and
		// "abcdeg" enable OK, and OnClickSetting then rejects them.
		if( m_password.value.Length >= 6 && m_password_confirm.value.Length >= 6 )
		{
			// 有効
			m_ok_button.gameObject.GetComponent<UIButton>().isEnabled = true ;
		}
		else
		{
			// 無効
			m_ok_button.gameObject.GetComponent<UIButton>().isEnabled = false ;

		}

	}


	/// <summary>
	/// 認証コード登録
	/// </summary>
	/// <param name="go">GameObject.</param>
	void OnClickSetting(GameObject go)
	{
		// pass == pass_confirm　チェック
		if( m_password.value == m_password_confirm.value )
		{
			// ハッシュ値に変換
			string password = LoginUtil.CreateHash( m_password.value ) ;

			// 認証コード登録
			m_connecter.Request(
				CommonAccountCooperateSettingRequest.Create( m_transfer_id.text, password ) ,
				(bool success, ServerWebResponse response)=>
				{
					// On failure this callback does nothing, so both fields keep what the player
					// typed.
					if(success)
					{
						// 成功時メッセージ
						SingletonBase<UIInstantMessage>
						.Instance.Add(Localization.Get("OPTION_COORDINATION_RESIST_COMPLETE"), ColorType.InstMessage_Accept);
					}
				} 
			);
		}
		else
		{
			// エラー表示
			SingletonBase<UIInstantMessage>.Instance
				.Add( Localization.Get( "OPTION_COORDINATION_WARNING_PASSWORD" ) ) ;
			// 再設定
			m_password_confirm.value = string.Empty ;
		}
	}

	/// <summary>
	/// クリップボードにコピー
	/// </summary>
	/// <param name="go">GameObject.</param>
	void OnClickCopyClipBoard(GameObject go)
	{
		Clipboard.SetTextToClipboard( m_transfer_id.text ) ;
	}

	#region opened(開く前後処理)
	/// <summary>
	/// 開き始める前の処理
	/// </summary>
	protected override void OnOpend()
	{
		base.OnOpend();
	}

	/// <summary>
	/// 閉じ終わった後の処理
	/// </summary>
	protected override void OnClosed()
	{
		// Destroying the window after the base close step means no closed window is reused, and
		// each Open builds a new one from the prefab.
		base.OnClosed();
		// 破棄
		DestroyWindow() ;
	}

	/// <summary>
	/// UIWindowの終了処理
	/// </summary>
	public override void Close()
	{
		// 親呼び出し
		base.Close();
	}
	#endregion

	/// <summary>
	/// UIWindowの破棄
	/// </summary>
	public override void DestroyWindow()
	{
		base.DestroyWindow();
	}

	/// <summary>
	/// 認証コードウィンドウ設定
	/// </summary>
	void Set()
	{
		m_window.TitleText = Localization.Get( "OPTION_COORDINATION_CODE" ) ;

		//ボタン登録
		m_copy_clip_board_button.onClick = OnClickCopyClipBoard ;
		// OK is disabled right after it is wired, so the empty form cannot be sent before any
		// onChange event has run.
		m_ok_button.onClick = OnClickSetting ;
		// 無効化
		m_ok_button.gameObject.GetComponent<UIButton>().isEnabled = false ;

		// 認証コード
		m_transfer_id.text = PlayerPrefs.GetString("account_id") ;
		// イベント登録
		EventDelegate.Add( m_password.onChange, OnChangedPassword ) ;
		EventDelegate.Add( m_password_confirm.onChange, OnChangedPassword ) ;
	}

	#region main(開始)
	/// <summary>
	/// ウィンドウを開く
	/// </summary>
	/// <param name="closed">閉じた時のコールバック.</param>
	/// <remarks>トランスファーウィンドウをほぼそのまま使用しました</remarks>
	public static OptionCoordination Open(Action closed)
	{
		OptionCoordination window;

		window = WindowBase.Create<OptionCoordination>( "Assets/Resources/Prefabs/Interfaces/Option/option_05.prefab",
			PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null );

		// 設定
		window.Set() ;

		// 開いて表示
		window.Open();

		return window;
	}
	#endregion
}
