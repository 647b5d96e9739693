/*
 * Hands control from this scene to the battle scene once it starts running. Start wraps Init in a
 * Procedure, and Update calls Execute on it every frame. Init clears the procedure's Func and then
 * requests the change to the "battle" scene. m_Proc is shared by all three methods and is set to
 * null when the singleton is destroyed.
 */
using UnityEngine;

//===========================================================================
// <summary>コンティニュー用Procedure</summary>
//===========================================================================
public class ContinueMain : SingletonBase<ContinueMain>
{
	private Procedure m_Proc = null;
	
	//-----------------------------------------------------------------------
	/// <summary>初期化前</summary>
	//-----------------------------------------------------------------------
	private void Start()
	{
		// Created in Start, which Unity runs before the first Update, so the first Update finds
		// m_Proc set.
		m_Proc = new Procedure( Init );
	}
	
	//-----------------------------------------------------------------------
	/// <summary>初期化後常時実行</summary>
	//-----------------------------------------------------------------------
	private void Update()
	{
		m_Proc.Execute();
	}
	
	//-----------------------------------------------------------------------
	/// <summary>Singletonインスタンス初期化時</summary>
	//-----------------------------------------------------------------------
	protected override void OnSingletonAwake()
	{
	}
	
	//-----------------------------------------------------------------------
	/// <summary>Singletonインスタンス破棄時</summary>
	//-----------------------------------------------------------------------
	protected override void OnSingletonDestroy()
	{
		m_Proc = null;
	}
	
	//-----------------------------------------------------------------------
	/// <summary>バトルに繋ぐ</summary>
	//-----------------------------------------------------------------------
	private void Init()
	{
		m_Proc.Func = null;

		SceneManager.ChangeScene( "battle", SceneManager.Type.Object, false, false, true, true, true );
	}
}
