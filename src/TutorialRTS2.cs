
/// <summary>
/// RTS 2 チュートリアル
/// </summary>
public class TutorialRTS2 : TutorialRTSBase
{
	//---コントローラ基本継承抽象クラス定義(TutorialPhaseSequenceBaseの実装部)---//

	// 定数定義&変数定義
	protected override string DramaFilePath { 
		get { 
			return "Tutorial/intro/rts_02"; 
		} 
	}
	public override int PhaseNumber { 
		get { 
			return 8;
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
		case "battle_start":       m_current = new TutorialRTS2_BattleStart (this);   break;

		default:    TutorialCommandWarning (param);   break;
		}
	}
	// 初期化(共通)
	public override void Begin (System.Action callbackDone)
	{
		// Quest 102 and the RTS2 JSON names must be set before base.Begin, which starts the battle
		// and relies on them for its scripted replies.
		m_quest_id		= 102;
		m_battle_start_json  = "RTS2_START";
		m_battle_end_json  = "RTS2_END";
		m_battle_result_json  = "RTS2_RESULT";

		base.Begin (callbackDone);
	}

	//---シークエンス内部コマンド定義---//
	#region シークエンス内部コマンド定義

	// バトル開始コマンド
	class TutorialRTS2_BattleStart : TutorialRTSCommandBase
	{
		/// <summary>
		/// The only command does nothing but wait. Once the battle reaches NEXT_SCENE it sets done
		/// and end, so the tutorial ends.
		/// </summary>
		public TutorialRTS2_BattleStart( TutorialRTS2 tutorial ) : base( tutorial )
		{
			m_proc.Func = WaitResultEnd;
		}
		// クリアを待つ
		void WaitResultEnd()
		{
			if( m_btl_main.m_mode == BATTLE_MODE.NEXT_SCENE )
			{
				m_proc.Func = null;
				m_done = true;
				m_end = true;
			}
		}
	}
	#endregion
}
