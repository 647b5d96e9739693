using System.Reflection;
using UnityEngine;

/// <summary>
/// テスト用ユーティリティ. 非公開のフィールド・メソッドをリフレクションで読み・呼び, 画面の位置をタップする.
/// </summary>
public static class TestUtil
{
	const BindingFlags INSTANCE = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	const BindingFlags STATIC = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

	/// <summary>
	/// T に宣言されたフィールドの値 (非公開も).
	/// </summary>
	public static object GetValue<T>(object obj, string field_name)
	{
		return typeof(T).GetField(field_name, INSTANCE).GetValue(obj);
	}

	/// <summary>
	/// T に宣言された static フィールドの値 (非公開も).
	/// </summary>
	public static object GetStaticValue<T>(string field_name)
	{
		return typeof(T).GetField(field_name, STATIC).GetValue(null);
	}

	/// <summary>
	/// T に宣言されたメソッドを呼ぶ (非公開も).
	/// </summary>
	public static object Invoke<T>(object obj, string method_name, object[] args = null)
	{
		return typeof(T).GetMethod(method_name, INSTANCE).Invoke(obj, args);
	}

	/// <summary>
	/// obj の型のメソッドを呼ぶ (非公開も).
	/// </summary>
	public static object Invoke(object obj, string method_name, object[] args = null)
	{
		return obj.GetType().GetMethod(method_name, INSTANCE).Invoke(obj, args);
	}

	/// <summary>
	/// 画面の位置をタップする: UIカメラからのレイが当たった最初のオブジェクトに OnClick を送る. 当たったら真.
	/// </summary>
	public static bool TryClick(Vector2 screen_pos)
	{
		Camera camera = UICamera.mainCamera;
		if (camera == null)
		{
			return false;
		}
		RaycastHit[] hits = Physics.RaycastAll(camera.ScreenPointToRay(screen_pos));
		if (hits.Length == 0)
		{
			return false;
		}
		hits[0].collider.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}
}
