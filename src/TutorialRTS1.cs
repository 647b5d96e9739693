/*
 * Runs the second RTS intro battle with a single command. battle_start points the arrow and focus
 * at the start button and forces its click when the focus is tapped. It then polls until the
 * battle reaches NEXT_SCENE and sets both flags, so TutorialRTSBase ends the tutorial.
 */
using UnityEngine;

/// <summary>
/// RTS 1 チュートリアル
/// </summary>
public class TutorialRTS1 : TutorialRTSBase
{
	//---コントローラ基本継承抽象クラス定義(TutorialPhaseSequenceBaseの実装部)---//

	// 定数定義&変数定義
	protected override string DramaFilePath { 
		get { 
			return "Tutorial/intro/rts_01"; 
		} 
	}
	public override int PhaseNumber { 
		get { 
			return 4;
		} 
	}
	public override TutorialType TutorialType { 
		get { 
			return TutorialType.Intro;
		} 
	}
	// コマンド初期化用メソッド定義(DramaScript.Pase)
	protected override void OnTutorialCommand (string param)
	{
		switch (param) {
		case "battle_start":  m_current = new TutorialRTS1_BattleStart (this);   break;

		default:    TutorialCommandWarning (param);   break;
		}
	}
	// 初期化(共通)
	public override void Begin (System.Action callbackDone)
	{
		// Set before base.Begin, which starts quest battle m_quest_id; the scripted replies in
		// DummyCommunication load these JSON names.
		m_quest_id		= 101;
		m_battle_start_json  = "RTS1_START";
		m_battle_end_json  = "RTS1_END";
		m_battle_result_json  = "RTS1_RESULT";

		base.Begin (callbackDone);
	}

	//---シークエンス内部コマンド定義---//
	#region シークエンス内部コマンド定義

	// バトル開始コマンド
	class TutorialRTS1_BattleStart : TutorialRTSCommandBase
	{
		public TutorialRTS1_BattleStart( TutorialRTS1 tutorial ) : base( tutorial )
		{
			m_tutorial.m_focus = FocusCircle.Create ();
			m_tutorial.m_arrow = PointingArrow.Create ();
			m_proc.Func = SetBattleStartFocus;
		}
		// バトルスタートボタンをフォーカスし、スタートボタンを押すまで待つ
		void SetBattleStartFocus()
		{
			GameObject start_btn = BtlUI.Instance.m_start_btn.gameObject;
			m_tutorial.m_arrow.SetTarget (start_btn.GetComponent<UIWidget>(), UIAnchor.Side.Bottom, Vector3.zero);  // ボタンが押せない可能性もあるので、タップしたら矢印を消す事。
			BoxCollider box_col = start_btn.GetComponent<BoxCollider> ();
			m_tutorial.m_focus.SetTarget (start_btn, (int)(box_col.size.x * 2), (int)(box_col.size.y * 2), Vector3.zero, this.WaitBattleStart);  // ボタンが押せない可能性もあるので、タップしたら画面を戻す。

			// 次のシークエンスへ
			m_proc.Func = null;
		}
		// スタートボタンを押すのを今か今かと待つ
		void WaitBattleStart(GameObject go)
		{
			// ボタンを強制的に押す
			UIEventListener.Get (go).onClick (go);
			Object.Destroy (m_tutorial.m_arrow.gameObject);
			Object.Destroy (m_tutorial.m_focus.gameObject);

			// 次のシークエンスへ
			m_proc.Func = WaitResultEnd;
		}
		// クリアを待つ
		void WaitResultEnd()
		{
			if( m_btl_main.m_mode == BATTLE_MODE.NEXT_SCENE )
			{
			
				// 次のシークエンスへ
				m_proc.Func = null;
				m_done = true;
				// m_end routes TutorialRTSBase to End() rather than to the next drama command.
				m_end = true;
			}
		}
	}
	#endregion
}
