
// プレイヤー一人分の船団の総HP (GameParam.m_ship_hps)
// 船(船オブジェクトの合計)と兵士のHPを合わせて持ち、ダメージや回復は Add で反映する
public class ShipLifePoint : LifePoint
{
	public void Initialize( BtlPlayer player )
	{
		// Both totals are reset so that calling Initialize again does not add onto the old sum.
		m_hp = 0;
		m_max_hp = 0;

		foreach( Ship ship in player.m_ship )
		{
			// Empty ship or soldier slots are skipped.
			if( ship == null ) { continue; }
			m_max_hp += ship.CalcMaxHP();
			m_hp += ship.CalcHP();
		}

		foreach( CharaBase chara in player.m_soldier )
		{
			if( chara == null ) { continue; }
			m_max_hp += chara.m_param.max_hp;
			m_hp += chara.m_param.hp;
		}
	}

	// 増減(0～最大値に収める)
	public void Add( int add )
	{
		m_hp += add;
		// Clamps to the range 0 to max: with max 500 and hp 480, adding 50 gives 500; with hp 20,
		// adding -50 gives 0.
		if( m_hp > m_max_hp )	{ m_hp = m_max_hp; }
		if( m_hp < 0 )			{ m_hp = 0; }
	}
}
