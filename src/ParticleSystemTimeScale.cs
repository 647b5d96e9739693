/*
 * Advances a list of ParticleSystems by one battle frame each time Exec is called, but only while
 * SetFlag has set the flag to true. SetPlayParticle resumes any system in the list that is paused.
 */
using UnityEngine;
using System.Collections.Generic;

// バトル中にスローすると、パーティクルがおかしな事になるのを回避。
// 必要なところにAddComponentして下さい。
public class ParticleSystemTimeScale : MonoBehaviour
{
	public List<ParticleSystem> m_ps_list = null;	// パーティクル


	private bool m_flag = false;				// 処理許可フラグ。バトル中にしか処理させない。


	public void SetFlag( bool flag ) { m_flag = flag; }

	void Awake()
	{
	}

	void Start()
	{
		// Start replaces the list with a new empty one, so any entries present before Start are
		// dropped.
		m_ps_list = new List<ParticleSystem>();
	}

	public void Exec()
	{
		if( m_flag == false )
			return;

		foreach( ParticleSystem ps in m_ps_list )
		{
			if( ps == null )
				continue;

			// 停滞していた時間を再生。
			ps.Simulate( BtlFunc.GetFrameTimeConst(), true, false );
		}
	}


	public void SetPlayParticle()
	{
		foreach( ParticleSystem ps in m_ps_list )
		{
			if( ps == null )
				continue;

			if( ps.isPaused )
			{
				ps.Play();
			}
		}
	}
}
