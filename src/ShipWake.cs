/*
 * Plays a ship's wake effect, choosing a moving or a stopped wake. Load takes the Ship component
 * and must run before Init, which stores the effect controller and the two effect ids from the
 * owner's level data. Each play starts its effect once and runs the two effect animations in
 * opposite directions. An id of 0 turns every call for it into a no-op. AddShipWakeComponent adds
 * the bubble variant instead when the current ocean calls for it.
 */
using UnityEngine;

/*
 * 船の引き波エフェクト.
 * MonoBehaviourで置いとかないといけない
 */
public class ShipWake : MonoBehaviour {

    //============================================================
    // メンバ変数.
    //============================================================
    protected Ship m_owner;						// オーナー

	protected EffectPlayController m_eff_play_controller;
	protected Transform m_eff_node;
	protected int m_eff_move_wake;
	protected int m_eff_stop_wake;

	//============================================================
	// パブリック.
	//============================================================
	/*
     * 初期化.
     */
	public virtual void Load()
    {
        m_owner = GetComponent<Ship>();
	}
	
	/*
     * 初期化.
     */
	public virtual void Init( EffectPlayController eff_play_controller )
    {
		m_eff_play_controller = eff_play_controller;
		m_eff_node = transform;
		m_eff_move_wake = m_owner.m_cl_level_data.eff_move_wake;
		m_eff_stop_wake = m_owner.m_cl_level_data.eff_stop_wake;
	}

	/*
	 * 動いている時とそうでない時で波エフェクトの切り替えを行う.
	 */
	public virtual void SwitchWake()
	{
		//生きてない時は動かさない
		if ( !m_owner.IsLive() ) { return; }

		//動いている
		if (m_owner.IsMove()) {
			PlayMoveWake();

		//動いていない
		} else {
			PlayStopWake();
		}
	}

	//動いている時の波再生	
	public virtual void PlayMoveWake()
	{
		PlayEffect( m_eff_move_wake, 0.0f, m_eff_node, 1.0f );
		// PlayStopWake passes the opposite flags, so the two animations always run in opposite
		// directions.
		PlayEffectAnimation( m_eff_move_wake, true );
		PlayEffectAnimation( m_eff_stop_wake, false );
	}

	//止まっている時の波再生	
	public virtual void PlayStopWake()
	{
		PlayEffect( m_eff_stop_wake, 0.0f, m_eff_node, 1.0f );
		PlayEffectAnimation( m_eff_move_wake, false );
		PlayEffectAnimation( m_eff_stop_wake, true );
	}

	//波再生停止	
	public virtual void StopWake()
	{
		StopEffect( m_eff_move_wake );
		StopEffect( m_eff_stop_wake );
	}

	/*
     * エフェクト再生
	 */
	protected void PlayEffect( int eff, float rot_y, Transform node_trans, float chara_scale )
    {
		if( eff==0 ){ return; }
		// An effect that is already playing is left running, so calling SwitchWake every frame
		// does not restart it.
		if( m_eff_play_controller.IsEffectPlay(eff) ){ return; }

		float add_time = 1.0f;
		m_eff_play_controller.SetEffectPlay( eff, rot_y, 0.0f, node_trans, 
											chara_scale, add_time, false, false );
	}

	/*
     * エフェクト停止
	 */
	protected void StopEffect( int eff )
    {
		if( eff==0 ){ return; }
		if( !m_eff_play_controller.IsEffectPlay(eff) ){ return; }

		m_eff_play_controller.EndEffectPlay( eff );
	}

	/*
     * エフェクトアニメーション再生
	 */
	protected void PlayEffectAnimation( int eff, bool is_reverse )
    {
		if( eff==0 ){ return; }
		m_eff_play_controller.PlayAnimation( eff, is_reverse );
	}


	//============================================================
	// スタティック.
	//============================================================
	/*
	 * マップに応じた航跡コンポーネントを追加.
	 */
	public static ShipWake AddShipWakeComponent( GameObject obj )
	{
		Ocean ocean = BtlMain.GetBtlMain().m_ocean;
		return( ( ShipWake_Bubble.UseBubble(ocean) )?
				(obj.AddComponent<ShipWake_Bubble>()):(obj.AddComponent<ShipWake>()) );
	}
}
