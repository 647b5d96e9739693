/*
 * Plays a group of ParticleSystems together. Enabling the component clears and stops all of them.
 * StartWithDuraration restarts them, and Update accumulates frame time until it passes the
 * duration, then turns emission off and calls the finish callback. Particles already emitted live
 * out their lifetimes afterwards, and IsPlaying reports that.
 */
using UnityEngine;

//----------------------------------------------------
// ParticleSystemをまとめて管理したい時に使います。
//----------------------------------------------------
public class ParticleManager : MonoBehaviour
{
    public ParticleSystem[] m_particles = null;



    private System.Action m_finish_delegate = null;

    private float m_duraration = 0;      // 再生持続時間
    private float m_timer = 0;



    //----------------------------------------------------
	// duraration 秒間パーティクルを出します。
    // duraration == 0 の場合、自力でパーティクルを止めて下さい。
	//----------------------------------------------------
	public void StartWithDuraration( float duraration, System.Action finish = null )
	{
        // With a duration of 2, emission stops on the first frame where the accumulated deltaTime
        // exceeds 2 seconds. A duration of 0 leaves the timer idle in Update.
        m_duraration = duraration;
        m_timer = 0;
        m_finish_delegate = finish;

        foreach( var p in m_particles )
		{
            p.Clear();
            p.Play();
            p.enableEmission = true;
        }
    }



    void Start()
    {
        foreach( var p in m_particles )
        {
            p.Clear();
            p.Stop();
        }
    }



    void OnEnable()
    {
        // Re-enabling runs Start's reset, so any running effect is cleared and stopped. On first
        // activation Unity calls OnEnable before Start, so the reset runs twice.
        this.Start();
    }



    void Update()
    {
        if( m_duraration != 0 )
        {
            m_timer += Time.deltaTime;
            if( m_timer > m_duraration )
            {
                foreach( var p in m_particles )
                {
                    p.enableEmission = false;
                }

                // The duration is cleared before the callback so the callback fires once. A
                // callback that calls StartWithDuraration again keeps its new duration and timer.
                m_duraration = 0;

                if( m_finish_delegate != null )
                {
                    m_finish_delegate();
                }
            }
        }
    }



    public bool IsPlaying()
    {
        foreach( var p in m_particles )
        {
            // Live particles are counted rather than emission state, so this stays true after
            // emission stops until the last particle dies.
            if( p.particleCount != 0 )
                return true;
        }

        return false;
    }
}
