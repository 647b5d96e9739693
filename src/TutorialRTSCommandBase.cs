/*
 * Base for RTS tutorial commands. m_done tells the owner to move to the next drama command, m_end
 * tells it to finish the tutorial, and m_proc holds the step that Update runs. Update does nothing
 * while no BtlMain exists. Once the battle is in NEXT_SCENE, it clears the step and sets both
 * flags.
 */
using System;

/// <summary>
/// RTS チュートリアル基底コマンド
/// </summary>
public abstract class TutorialRTSCommandBase
{
	protected bool m_end = false;
	protected bool m_done = false;
	protected TutorialRTSBase m_tutorial;
	protected BtlMain m_btl_main;
	protected Procedure m_proc = new Procedure();

	protected TutorialRTSCommandBase( TutorialRTSBase tutorial )
	{
		m_tutorial = tutorial;
		m_btl_main = BtlMain.GetBtlMain();
	}

	// 終了したかの判定を教えてくれる
	public bool IsTutorialCommandDone()
	{
		return m_done;
	}
	public bool IsTutorialEnd()
	{
		return m_end;
	}

	// 実行処理
	public virtual void Update()
	{
		if( BtlMain.GetBtlMain() == null )
		{
			return;
		}
		if( BtlMain.GetBtlMain().m_mode == BATTLE_MODE.NEXT_SCENE )
		{
			m_proc.Func = null;
			m_done = true;
			m_end = true;
		}

		m_proc.Execute();
	}

	// 実行処理内のコマンド
	public virtual bool DummyCommunication( Type type, Action<bool, ServerWebResponse> callback )
	{
		return false;
	}
}
