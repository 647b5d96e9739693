/*
 * Drives a dragon's animations from its owner's movement events: starting to move plays walk,
 * stopping plays idle, and it starts in idle. The static table gives the base controller each
 * motion's settings: attack returns to idle when it ends, and death plays once without looping.
 */
using UnityEngine;

/// <summary>
/// ドラゴン用モーションコントローラー
/// </summary>
public class DragonShipMotion : ShipMotionController
{
	public const string IDLE = "idle";
	public const string WALK = "walk";
	public const string ATTACK = "attack1";  //"attack2" は小ダメ、"attack3" は１回 
	public const string DEATH = "death";

	/// <summary>モーションを処理するためのリスト</summary>
	private static readonly MotionControllData[] s_motion_ctrl_datas = new MotionControllData[]
	{
		new MotionControllData(IDLE)							//--> IDLE 状態で再生する
		,new MotionControllData(WALK)							//--> WALK状態で再生する
		,new MotionControllData(ATTACK, end_ret_idle: true	//-->アタック時
			, ret_animation_key: IDLE, replanish_ret_animation: true)
		,new MotionControllData(DEATH, animation_loop: false)	//--> 死ぬ
	};

	//===============================================
	//===============================================
	public override void Init()
	{
		base.Init();

		m_owner.eventMoveStart += (pos) =>
		{
			this.PlayMotion(WALK);
		};
		m_owner.eventStoped += () =>
		{
			PlayMotion(IDLE);
		};

		//最初はIDLE
		this.PlayMotion(IDLE);
	}
	//===============================================
	//===============================================
	protected override MotionControllData[] GetMotionHandleData()
	{
		// Returns the shared static table, so every dragon instance uses the same motion settings.
		return s_motion_ctrl_datas;
	}


}
