using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// オプション画面02
/// </summary>
/// <remarks>
/// 追加修正
/// </remarks>
public class OptionContents02 : MonoBehaviour
{
	[SerializeField]
	private UIButton[] m_buttons;	// 各設定ボタン
	[SerializeField]
	private UIButton[] m_simulation_battle_buttons;	// シミュレーションバトルボタン

	private ConnectBase m_connector = new ConnectBase();
	/// <summary>
	/// デフォルトOFFグループ
	/// </summary>
	List<GameFunction.Type> DefaultOffGroup = new List<GameFunction.Type>();

	/// <summary>
	/// Awake this instance.
	/// </summary>
	public void Awake()
	{
		// 何をセッティングするか示すパネル描画
		SetToggle() ;	// 各設定ボタン部分
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	public void OnDestroy()
	{
	}

	/// <summary>
	/// 各設定ボタン部分
	/// </summary>
	private void SetToggle()
	{
		// The toggle pair is set from the server-stored flag, not from GameFunction; only the
		// value 1 counts as ON, so any other value shows the OFF button.
		var simulation_battle = UserDataManager.SimuBttlFlg == 1;
		m_simulation_battle_buttons[0].GetComponent<UIToggle>().value = simulation_battle;
		m_simulation_battle_buttons[1].GetComponent<UIToggle>().value = !simulation_battle;

		// Loops over GameFunction.Type values 0 to 7, so the enum order must match the button
		// pairs in m_buttons, which needs at least 16 entries.
		for( int i = 0; i < 8; i++ )
		{
			// DefaultOffGroup is never filled here, so every function currently defaults to ON
			// when it has no stored value.
			GameFunction.Value def_type 
				= DefaultOffGroup.Contains( (GameFunction.Type)i ) ? GameFunction.Value.OFF : GameFunction.Value.ON;
			bool set = GameFunction.IsEnabledFunction( (GameFunction.Type)i,  def_type );

			// Each function owns two buttons: index 2*i is ON and 2*i+1 is OFF, e.g. type 3 uses
			// buttons 6 and 7.
			int j = i * 2;
			m_buttons[j + 0].GetComponent<UIToggle>().value = set;
			m_buttons[j + 1].GetComponent<UIToggle>().value = !set;
		}
	}

	#region サウンド設定
	/// <summary>
	/// BGM：ONボタン
	/// </summary>
	public void OnClickBgmOn()
	{
		GameFunction.SetFunctionEnable( GameFunction.Type.BGM, true );
		BgmManager.SetEnable(true);
		// 設定音再生
		SeManager.PlaySelect();
	}
	/// <summary>
	/// BGM：OFFボタン
	/// </summary>
	public void OnClickBgmOff()
	{
		GameFunction.SetFunctionEnable( GameFunction.Type.BGM, false );
		BgmManager.SetEnable(false);
		// 設定音再生
		SeManager.PlaySelect();
	}
	/// <summary>
	/// SE：ONボタン
	/// </summary>
	public void OnClickSeOn()
	{
		GameFunction.SetFunctionEnable( GameFunction.Type.SE, true );
		SeManager.SetEnable(true);
		// 設定音再生
		SeManager.PlaySelect();
	}
	/// <summary>
	/// SE：OFFボタン
	/// </summary>
	public void OnClickSeOff()
	{
		// The stop comes first so SE already playing is cut off. Then the select sound plays while
		// SE is still enabled, and only after that is SE disabled.
		GameFunction.SetFunctionEnable( GameFunction.Type.SE, false );
		SeManager.StopSE();
		// 設定音再生
		SeManager.PlaySelect();
		SeManager.SetEnable(false);
	}
	#endregion
	#region プッシュ設定

	/// <summary>
	/// push：ONボタン
	/// </summary>
	public void OnClickPushOn()
	{
		GameFunction.SetFunctionEnable( GameFunction.Type.PUSH, true );
		// 設定音再生
		SeManager.PlaySelect();
	}
	/// <summary>
	/// push：OFFボタン
	/// </summary>
	public void OnClickPushOff()
	{
		GameFunction.SetFunctionEnable( GameFunction.Type.PUSH, false );
		// 設定音再生
		SeManager.PlaySelect();
	}

	#endregion
	#region スキップ

	/// <summary>
	/// Skip：ONボタン
	/// </summary>
	public void OnClickSkipOn()
	{
		GameFunction.SetFunctionEnable( GameFunction.Type.SKIP, true );
		// 設定音再生
		SeManager.PlaySelect();
	}
	/// <summary>
	/// Skip：OFFボタン
	/// </summary>
	public void OnClickSkipOff()
	{
		GameFunction.SetFunctionEnable( GameFunction.Type.SKIP, false );
		// 設定音再生
		SeManager.PlaySelect();
	}

	#endregion
	#region 言語

	/// <summary>
	/// lang_jp：ONボタン
	/// </summary>
	public void OnClickLangJp()
	{

		// LANG is stored as a boolean: true means Japanese and false means English.
		GameFunction.SetFunctionEnable( GameFunction.Type.LANG, true );
		// 設定音再生
		SeManager.PlaySelect();
	}
	/// <summary>
	/// lang_en：ONボタン
	/// </summary>
	public void OnClickLangEn()
	{
		GameFunction.SetFunctionEnable( GameFunction.Type.LANG, false );
		// 設定音再生
		SeManager.PlaySelect();
	}

	#endregion
	#region RTSモード

	/// <summary>
	/// モード：ONボタン
	/// </summary>
	public void OnClickRtsCameraON()
	{
		GameFunction.SetFunctionEnable( GameFunction.Type.RTS_CAMERA, true );
		// 設定音再生
		SeManager.PlaySelect();
	}
	/// <summary>
	/// モード：OFFボタン
	/// </summary>
	public void OnClickRtsCameraOFF()
	{
		GameFunction.SetFunctionEnable( GameFunction.Type.RTS_CAMERA, false );
		// 設定音再生
		SeManager.PlaySelect();
	}

	#endregion
	#region オートスキル

	/// <summary>
	/// オートスキル：ONボタン
	/// </summary>
	public void OnClickAutoSkillOn()
	{
		GameFunction.SetFunctionEnable( GameFunction.Type.AUTO_SKILL, true );
		// 設定音再生
		SeManager.PlaySelect();
	}
	/// <summary>
	/// オートスキル：OFFボタン
	/// </summary>
	public void OnClickAutoSkillOff()
	{
		GameFunction.SetFunctionEnable( GameFunction.Type.AUTO_SKILL, false );
		// 設定音再生
		SeManager.PlaySelect();
	}

	#endregion
	#region エフェクト

	/// <summary>
	/// effect on.
	/// </summary>
	public void OnClickEffectOn()
	{
		GameFunction.SetFunctionEnable( GameFunction.Type.EFFECT, true );
		SeManager.PlaySelect();
	}
	
	/// <summary>
	/// effect off.
	/// </summary>
	public void OnClickEffectOff()
	{
		GameFunction.SetFunctionEnable( GameFunction.Type.EFFECT, false );
		SeManager.PlaySelect();
	}

	#endregion
	#region シミュレーションバトル

	/// <summary>
	/// シミュレーションバトル：ONボタン
	/// </summary>
	public void OnClickSimulationOn()
	{
		// 設定音再生
		SeManager.PlaySelect();
		// 現状と設定が同じなら早期リターン
		if (UserDataManager.SimuBttlFlg == 1)
		{
			// Returning early avoids sending a server request when nothing would change.
			return;
		}
		// The first argument 1 is the config type sent to the server, and the second is the new
		// value.
		SendRequest(1, 1,
		            (bool success, ServerWebResponse response) =>
		            {
			// The local flag changes only after the server confirms it. On failure the toggle
			// keeps whatever the user picked, but the stored flag does not change.
			if (success)
			{
				// サーバリクエスト成功時にUserDataに設定
				UserDataManager.SimuBttlFlg = 1;
			}
		});
	}
	/// <summary>
	/// シミュレーションバトル：OFFボタン
	/// </summary>
	public void OnClickSimulationOff()
	{
		// 設定音再生
		SeManager.PlaySelect();
		// 現状と設定が同じなら早期リターン
		if (UserDataManager.SimuBttlFlg == 0)
		{
			return;
		}
		// Same request as the ON button, with value 0.
		SendRequest(1, 0,
		            (bool success, ServerWebResponse response) =>
		            {
			if (success)
			{
				// サーバリクエスト成功時にUserDataに設定
				UserDataManager.SimuBttlFlg = 0;
			}
		});
	}

	#endregion

	/// <summary>
	/// 送信
	/// </summary>
	private void SendRequest(int type, int val, System.Action<bool, ServerWebResponse> callback)
	{
		// Requests go through one shared connector for this panel, so a second tap can overlap a
		// pending request.
		m_connector.Request(
			GameSetConfigRequest.Create(type, val),
			callback
		);
	}
}
