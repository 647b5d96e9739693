/*
 * Base class for dojo UI panels. Create instantiates the prefab for a content type. Open sets the
 * background and character texture on the dojo scene's UI and plays every tween forward. Close
 * plays the tweens in reverse and installs WaitClose in the Procedure that Update ticks before
 * Exec, and WaitClose destroys the object once no tween is playing.
 */
using UnityEngine;

public abstract class DojoUIContentBase : MonoBehaviour
{
	[SerializeField] TweenPosition[] m_tween;
	Procedure m_proc = new Procedure();

	/// <summary>UI生成
	/// </summary>
	public static T Create<T>( DojoUI.DojoContentType type ) where T : DojoUIContentBase
	{
		string path = string.Empty;

		// Only Top has a prefab path; any other type returns null.
		switch( type )
		{
			case DojoUI.DojoContentType.Top:
				path = "Assets/Resources/Prefabs/Interfaces/Dojo/dojo_top_part.prefab";
				break;

			default:
				break;
		}

		if( string.IsNullOrEmpty(path) == false )
		{
			var obj = ResourceLoader.Load( path ) as GameObject;
			GameObject instance = Object.Instantiate( obj );

			return instance.GetComponent<T>();
		}

		return null;
	}

	// リフレクション用 (この名前を変更しない)
	void Update()
	{
		m_proc.Execute();
		Exec();
	}

	/// <summary>継承用仮想関数1
	/// </summary>
	public virtual void Exec()
	{
	}

	/// <summary>開く
	/// </summary>
	public virtual void Open()
	{
		m_ui.SetBG( this.BGName, true );
		m_ui.SetCharaTex( this.CharaTexName );

		foreach( var t in m_tween )
		{
			t.PlayForward();
		}
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public virtual void Close()
	{
		foreach( var t in m_tween )
		{
			t.PlayReverse();
		}

		m_proc.Func = WaitClose;
	}
	void WaitClose()
	{
		if( IsTweenPlaying )
		{
			return;
		}

		m_proc.Func = null;
		Object.Destroy( gameObject );
	}

	/// <summary>トゥイーン再生中かどうか
	/// </summary>
	public virtual bool IsTweenPlaying
	{
		get
		{
			foreach( var t in m_tween )
			{
				// A tween counts as playing while it is non-null, its object is active and its
				// component is enabled.
				if( t == null || t.gameObject.activeSelf == false || t.enabled == false )
				{
					continue;
				}

				return true;
			}

			return false;
		}
	}

	/// <summary>背景画像名
	/// </summary>
	protected abstract string	BGName		{ get; }
	
	/// <summary>キャラテクスチャ名
	/// </summary>
	protected abstract string	CharaTexName{ get; }

	protected DojoUI m_ui
	{
		get
		{
			// Looked up on every access through the dojo scene object's DojoMain.
			var scene = SceneManager.GetSceneObject( "dojo" );
			var main = scene.GetComponent<SceneObject>() as DojoMain;
			return main.m_ui_main;
		}
	}
}
