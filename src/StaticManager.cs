using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 常駐オブジェクト管理
/// The persistent root (sound objects and the like hang under it). It also keeps the stack of
/// objects that take the back key: Push on open, Pop on close; the back key sends
/// "SendMessageBack" to the newest one unless the key is locked.
/// </summary>
public class StaticManager : SingletonBase<StaticManager>
{
	//<---- スタティックメンバ ----------------------------------------
	private static List<GameObject> s_back_key_stack = new List<GameObject>();	// 戻るキーの受け取り先
	private static int s_back_key_lock = 0;											// 戻るキーのロック数

	/// <summary>
	/// メモリ不足の警告があったか (cleared on each scene change)
	/// </summary>
	public static bool LowMemoryWarning { get; set; }

	// ----------------------------------------------------------------

	void Update()
	{
		if( ! Input.GetKeyDown( KeyCode.Escape ) || s_back_key_lock > 0 )
		{
			return;
		}

		// Objects destroyed without a Pop are dropped.
		s_back_key_stack.RemoveAll( go => go == null );
		if( s_back_key_stack.Count > 0 )
		{
			s_back_key_stack[s_back_key_stack.Count - 1].SendMessage( "SendMessageBack", SendMessageOptions.DontRequireReceiver );
		}
	}

	// ----------------------------------------------------------------
	// 戻るキー
	// ----------------------------------------------------------------

	/// 戻るキーの受け取り先を積む
	public static void Push( GameObject go )
	{
		if( go == null )
		{
			return;
		}
		s_back_key_stack.Remove( go );
		s_back_key_stack.Add( go );
	}

	/// 戻るキーの受け取り先を外す
	public static void Pop( GameObject go )
	{
		s_back_key_stack.Remove( go );
	}

	/// 戻るキーのロック (nests: each Lock needs an Unlock)
	public static void LockBackKey()
	{
		s_back_key_lock++;
	}

	public static void UnlockBackKey()
	{
		if( s_back_key_lock > 0 )
		{
			s_back_key_lock--;
		}
	}
}
