/*
 * A wake variant for oceans whose object name contains a fixed marker. It initializes only when
 * IsShip is true, attaches the effect to the first hero node or its own transform, and uses one
 * effect id for both states. Otherwise the ids stay 0, so later play and stop calls return early.
 */
using UnityEngine;

/*
 * 検証世界航跡.
 */
public class ShipWake_Bubble : ShipWake {

	/*
	 * Bubble航跡.
	 */
	const int EFF_BUBBLE = 577;

    //============================================================
    // 初期化
    //============================================================
	/*
     * 初期化.
     */
	public override void Init( EffectPlayController eff_play_controller )
    {
		if( !m_owner.IsShip() ){ return; }

		base.Init(eff_play_controller);

		//専用設定
		m_eff_node = GetEffNode();
		m_eff_move_wake = EFF_BUBBLE;
		m_eff_stop_wake = EFF_BUBBLE;
	}
	
	/*
	 * エフェクトノード.
	 */
	private Transform GetEffNode()
	{
		Transform[] trans = m_owner.HeroNodeTrans;
		if( trans==null || trans.Length<1 ){ return (transform); }

		return (trans[0]);
	}

	//============================================================
	//ポストエフェクトをオーシャンから検出して判断
	//============================================================
	/*
	 * 該当マップでは泡航跡を使えるかどうか.
	 */
	public static bool UseBubble(Ocean ocean)
	{
		if (ocean==null) { return(false); }

		return (ocean.name.Contains("_ocean_14_01_"));
	}
}
