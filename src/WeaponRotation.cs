using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 回転攻撃クラス
/// </summary>
public class WeaponRotation
{
	/// <summary>
	/// 最大攻撃数
	/// </summary>
	private const int MAX_ATTACK = 3;

	/// <summary>
	/// 回転を適用するメソッド
	/// </summary>
	private System.Action<float> m_Rotate;
	/// <summary>
	/// 回転時間
	/// </summary>
	private float m_rot_time_base;

	/// <summary>
	/// 攻撃を行うメソッド
	/// </summary>
	private List<System.Action> m_Attacks;

	/// <summary>
	/// 残り回転時間
	/// </summary>
	private float m_rot_timer;
	/// <summary>
	/// 回転開始位置
	/// </summary>
	private float m_start_rot_y;
	/// <summary>
	/// 回転終了位置
	/// </summary>
	private float m_end_rot_y;
	/// <summary>
	/// 滑らかに回転させるかどうか
	/// </summary>
	private bool m_smoothly;

	bool m_exec_on;


	/// <summary>
	/// コンストラクター
	/// </summary>
	/// <param name="Rotate">回転を適用するメソッド</param>
	/// <param name="interval_frame">回転をスムーズにするかどうかと回転時間フレーム</param>
	public WeaponRotation( System.Action<float> Rotate , int interval_frame )
	{
		// 回転にかける時間計算
		m_Rotate        = Rotate;
		m_rot_time_base = BtlFunc.ChangeFrame2Sec(interval_frame, BtlDef.EXCEL_FRAME_RATE);
		// A positive frame count means a timed rotation; zero or less rotates and attacks on the
		// first Exec.
		m_smoothly      = (0 < interval_frame) ? true : false;

		// ArrayだとMAX3に固定されるので，可変サイズに変更
		m_Attacks       = new List<System.Action>(MAX_ATTACK);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		m_Attacks.Clear();
		m_start_rot_y = 0.0f;
		m_end_rot_y   = 0.0f;
		m_rot_timer   = 0.0f;
		m_exec_on = false;
	}

	/// <summary>
	/// 実行毎に呼ぶ
	/// </summary>
	public void Exec()
	{
		if ( m_exec_on == false )
		{
			return;
		}
		if ( m_smoothly )
		{
			Exec_Smoothly();
		}
		else
		{
			Exec_Immediate();
		}
	}

	/// <summary>
	/// 攻撃準備
	/// </summary>
	/// <param name="Attack">攻撃を行うメソッド</param>
	/// <param name="start_rot_y">回転開始角度</param>
	/// <param name="end_rot_y">回転終了角度</param>
	public void Ready( System.Action Attack, float start_rot_y, float end_rot_y )
	{
		// Init clears any earlier attacks, so Ready discards a pending attack before adding the
		// new one.
		Init();
		//回転するときの角度を-180～180で表すように修正
		if( start_rot_y > 180.0f )
		{
			// Only one wrap is applied, so the angle must be within -540 to 540 to land in -180 to
			// 180.
			start_rot_y -= 360.0f;
		}
		else if( start_rot_y < -180.0f )
		{
			start_rot_y += 360.0f;
		}

		// A null attack leaves the helper idle and the start angle is not stored.
		if ( Attack == null )
		{
			return;
		}

		AddAttack( Attack );

		m_start_rot_y = start_rot_y;
		m_end_rot_y = CalcEndRotY( start_rot_y, end_rot_y );
		m_rot_timer = m_rot_time_base;
		m_exec_on   = true;
	}

	public bool IsUsing()
	{
		return m_exec_on;
	}

	/// <summary>
	/// 追加攻撃設定
	/// </summary>
	/// <param name="Attack">追加攻撃</param>
	public void AddAttack(System.Action Attack)
	{
		if(Attack == null)
			return;
		m_Attacks.Add(Attack);
	}
	
	/// <summary>
	/// 滑らかに回転を適用する場合
	/// </summary>
	private void Exec_Smoothly()
	{
		// スキル発動中は止まっていていい.
		if (BtlMain.GetBtlMain().m_skill_manager.IsSkillStopMode())
		{
			return;
		}

		// スキル発動中は止まっていていい.
		if (BtlMain.GetBtlMain().m_skill_manager.IsSkillPlaying())
		{
			return;
		}

		//回転処理
		if( m_rot_timer <= 0 )
		{   // 指定時間分回転したら回転を止めて攻撃
			// All queued attacks fire together once rotation time runs out, then the helper goes
			// idle.
			foreach(System.Action Attack in m_Attacks)
			{
				Attack();
			}
			m_exec_on = false;
		}
		else
		{
			// 開始位置と終了位置（回転角度）を線形補完
			float rate = CalcLerpRate();
			// The rate runs from 0 towards 1 and is never exactly 1 while rotating; the final
			// angle is reached only on the frame the timer is still positive.
			float new_rot_y = Mathf.Lerp( m_start_rot_y, m_end_rot_y, rate );
			m_Rotate( new_rot_y );

			// 残り回転時間
			m_rot_timer -= BtlFunc.GetFrameTime(false);
		}
	}

	/// <summary>
	/// 即回転を適用する場合
	/// </summary>
	private void Exec_Immediate()
	{
		m_Rotate(m_end_rot_y);

		foreach(System.Action Attack in m_Attacks)
		{
			Attack();
		}
		m_exec_on = false;
	}

	/// <summary>
	/// 滑らかに回転する時の終了位置を計算
	/// </summary>
	/// <param name="start_rot_y"></param>
	/// <param name="end_rot_y"></param>
	/// <returns></returns>
	private float CalcEndRotY(float start_rot_y, float end_rot_y)
	{
		if( ! m_smoothly ) return end_rot_y;

		float normal_dir     = Mathf.Abs(end_rot_y - start_rot_y);
		// The wrap-around distance passes through plus or minus 180; for start 170 and end -170 it
		// is 20 against a direct 340.
		float abnormal_dir = (180.0f - Mathf.Abs(start_rot_y)) + (180.0f - Mathf.Abs(end_rot_y));
		//角度感に180°以上回転するようだったら逆向きに回転するように補正する
		if(abnormal_dir < normal_dir)
		{
			// From a negative start the turn goes further negative, otherwise positive, so 170 to
			// -170 becomes an end of 190.
			if(Mathf.Sign(start_rot_y) < 0.0f)
				abnormal_dir = -abnormal_dir;

			end_rot_y = start_rot_y + abnormal_dir;
		}
		return end_rot_y;
	}

	/// <summary>
	/// 線形播完率を計算
	/// </summary>
	/// <returns></returns>
	private float CalcLerpRate()
	{
		// With a base of 0.5 seconds and 0.2 left, the rate is 0.6.
		return 1.0f - (m_rot_timer / m_rot_time_base);
	}
}
