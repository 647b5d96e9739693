/*
 * Static player state shared across the program. The popupMessage setter calls
 * popupMessageDelegate whenever a different, non-empty list is assigned.
 */
using UnityEngine;
using System.Collections.Generic;


public class PlayerContext
{
	/** 待機中のメッセージ */
	private static List<string> _popupMessage = null;
	public static List<string> popupMessage	{
		get { return _popupMessage; }
		set {
			// The check compares references, so re-assigning the same list after adding items does
			// not call the delegate. Assigning null or an empty list only stores it.
			if( _popupMessage != value ) {
				_popupMessage = value;
				if( _popupMessage != null && _popupMessage.Count > 0 && popupMessageDelegate != null ) {
					popupMessageDelegate();
				}
			}
		}
	}
	/** popupMessageが登録されると呼ばれる */
	public static System.Action popupMessageDelegate;

	/// アカウント登録用ID
	public static int userID = 0;
	/// 招待サーバURL
	public static string invitePageURL = string.Empty;
	/// 招待イベント用データ
	public static string inviteInputCode = string.Empty;
	/// 招待コード入力の有効性
	public static bool inviteInputEnabled = false;
}
