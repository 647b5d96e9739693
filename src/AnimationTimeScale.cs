/*
 * Advances the playing states of cached child Animations by hand, using a fixed frame time scaled
 * by game speed, while m_flag is on. Something else must call Exec each frame. CalcAnimationList
 * must run after Awake to fill the cache. Flag changes from SetFlag wait for the next Exec.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationTimeScale : MonoBehaviour {
	public List<Animation>    m_anim_list ;    //アニメーションオブジェクト情報のキャッシュリスト
	public bool         m_flag = false ;

	bool m_no_state_speed;

	bool m_flag_req;
	int m_flag_req_wait;

	/// <summary>
	/// The new value reaches m_flag in the next Exec, where the one-step wait counts down to zero.
	/// </summary>
	public void SetFlag( bool flag )
	{
		m_flag_req = flag;
		m_flag_req_wait = 1;
	}

	public void SetNoStateSpeed( bool flag ) { m_no_state_speed = flag; }

	public void CalcAnimationList()
	{
		m_anim_list.Clear();
		// Passing true includes inactive children.
		m_anim_list.AddRange( gameObject.GetComponentsInChildren<Animation>( true ) );

	}

	void Awake ()
	{
		m_anim_list = new List<Animation>() ;
	}

	void ExecFlagReq()
	{
		if( 0 < m_flag_req_wait )
		{
			--m_flag_req_wait;
			if( m_flag_req_wait <= 0 )
			{
				m_flag = m_flag_req;
			}
		}
	}

	public void Exec()
	{
		ExecFlagReq();

		if( !m_flag ) return;

		foreach( Animation anim in m_anim_list )
		{
			if( anim==null ) {
				continue;
			}
			
			foreach( AnimationState state in anim )
			{
				if ( anim.IsPlaying(state.name) )
				{
					// The scale never drops below 1, so a GAME_SPEED of 2 advances two frames'
					// worth while 0.5 still advances one.
					float time_scale = BtlFunc.Maxf( BtlDef.GAME_SPEED , 1.0f );
					if (m_no_state_speed)
					{
						// Ignoring state.speed moves even reversed states forward in time.
						state.time += BtlFunc.GetFrameTimeConst() * time_scale;
					}
					else
					{
						state.time += BtlFunc.GetFrameTimeConst() * state.speed * time_scale;
					}
					
					bool is_stop = false;
					
					if ( 0.0f<state.speed )
					{//正方向に再生
						if( state.time>state.length)
						{
							//再生飛んでると長さ越えてしまう
							is_stop = true;
						}
					}
					else
					{//逆方向に再生
						if( state.time<=0.0f )
						{
							//再生飛んでると0以下になってしまう
							is_stop = true;
						}
					}
					
					// Out-of-range non-looping states are stopped and reset to 0; looping states
					// are left past the bound.
					if ( is_stop && state.wrapMode != WrapMode.Loop)
					{//停止させるフラグが立っていてループ再生ではない場合
						anim.Stop( state.name ) ;
						state.time = 0.0f;
					}

				}
			}
		}
	}
}
