using UnityEngine;

/// <summary>
/// MonoBehaviour のシングルトン基底
/// Instance is set in Awake and cleared in OnDestroy. A second instance of the same T destroys
/// itself, so the first one stays the singleton.
/// </summary>
public abstract class SingletonBase<T> : MonoBehaviour where T : MonoBehaviour
{
	//<---- スタティックメンバ ----------------------------------------
	static private T s_Instance = null;			// インスタンスへのスタティック参照
	static public T Instance { get { return s_Instance; } }

	// ----------------------------------------------------------------

	/////
	/// @brief   シングルトンの生成. 既にインスタンスがある場合は自身を破棄する.
	/////
	private void Awake()
	{
		if( s_Instance != null )
		{
			Destroy( this );
			return;
		}
		s_Instance = (object)this as T;
		// Runs only for the instance that became the singleton.
		OnSingletonAwake();
	}

	/////
	/// @brief   シングルトンの破棄.
	/////
	private void OnDestroy()
	{
		// A duplicate that destroyed itself in Awake never held the instance.
		if( (object)s_Instance != (object)this )
		{
			return;
		}
		OnSingletonDestroy();
		s_Instance = null;
	}

	// ----------------------------------------------------------------

	/// 生成時の処理
	protected virtual void OnSingletonAwake() { }

	/// 破棄時の処理
	protected virtual void OnSingletonDestroy() { }
}
