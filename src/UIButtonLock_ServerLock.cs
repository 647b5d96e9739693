/*
 * Locks a button from a server feature switch: IsLock passes the feature's enabled state and the
 * localized server-lock reason to the base, then reports locked when disabled.
 */
using UnityEngine;

/// <summary>
/// サーバー側の機能有効設定に応じたボタンロック
///  ロック中はロック理由ラベルに#SERVER_LOCKの文言を表示
///  ボタンに触ると#SERVER_LOCKのダイアログを表示
/// </summary>
public class UIButtonLock_ServerLock : UIButtonLock
{
	public GameFunction.EnableType	type;

	public override bool IsLock ()
	{
		bool enabled	= GameFunction.IsEnabled (this.type);
		string reasonStr= Localization.Get ("SERVER_LOCK");
		ApplyButonState ( enabled, reasonStr );
		return !enabled;
	}

	void OnClick()
	{
		DialogMessage.Open (DIALOG_KIND.SERVER_LOCK);
	}
}
