/*
 * Runs the Sim 1 intro tutorial. Touch is locked when it begins, and each drama command puts one
 * TutorialSimBase step into m_current. Update drives that step and IsTutorialCommandDone polls it,
 * clearing it once it reports done. The s0_unlock_touch command releases the touch lock.
 */
using System;
using UnityEngine;

/// <summary>
/// チュートリアル Sim 1 の基底クラス
/// </summary>
public class TutorialSim1 : TutorialPhaseSequenceBase
{
	// 各フェイズ
	TutorialSimBase m_current = null;    // 現在実行中チュートリアルフェイズ

	//---コントローラ基本付帯抽象クラス定義---//
	// 定数定義&変数定義
	protected override string DramaFilePath { 
		get { 
			return "Tutorial/intro/sim_01"; 
		} 
	}
	public override TutorialType TutorialType { 
		get { 
			return TutorialType.Intro;
		} 
	}
	public override int PhaseNumber { 
		get { 
			return 11;
		} 
	}
	// 演出シーケンスをロードし終わったときに呼ばれる処理
	protected override void OnDramaLoadDone() {

		base.OnDramaLoadDone ();
	}
	public override void Begin( System.Action callbackDone )
	{
		UIManager.LockTouch();
		base.Begin (callbackDone);
	}
	protected override void OnTutorialCommand (string param)
	{
		switch (param) {
		case "s0_unlock_touch":   UIManager.UnlockTouch();  m_current = new TutorialSim1_Null (); break;
		case "s1":   m_current = new TutorialSim1_BuildShip_1 (); break;
		case "s2":   m_current = new TutorialSim1_BuildShip_2 (); break;
		case "s3":   m_current = new TutorialSim1_BuildShip_3 (); break;
		case "s4":   m_current = new TutorialSim1_Pub_1 (); break;
		case "s5":   m_current = new TutorialSim1_Gacha_1 (); break;
		case "s5_wait_direction":   m_current = new TutorialSim1_Gacha_WaitDirection (); break;
		case "s6_kill_touch":   m_current = new TutorialSim1_KillTouch (); break;
		case "s11":  m_current = new TutorialSim1_UpgradeShip_1 (); break;
		case "s12":  m_current = new TutorialSim1_UpgradeShip_2 (); break;
		case "s16":   m_current = new TutorialSim1_MapButton_1 (); break;
		// An unknown name still gets a TutorialSim1_Null step besides the warning, so every
		// command leaves a step in m_current.
		default:    m_current = new TutorialSim1_Null (); TutorialCommandWarning (param); break;
		}
	}
	protected override bool IsTutorialCommandDone ()
	{
		if( m_current == null )
		{
			// With no step yet, the sequence does not advance.
			return false;
		}
		// シークエンス終了
		bool result = m_current.IsTutorialCommandDone();
		// 終わったらコマンドを閉じる
		if( result )
		{
			m_current = null;
		}
		
		return result;
	}
	
	//--- シークエンス制御 ---//

	// 制御処理
	public override void Update() {
		if( m_current != null )
		{
			m_current.Update();
		}
		base.Update ();
	}

}
