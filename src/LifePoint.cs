
// HP の値 (現在値と最大値)
public class LifePoint
{
	public int m_hp;
	public int m_max_hp;

	// 最大値に対する割合(最大値が0なら0)
	public float GetRatio()
	{
		if( m_max_hp <= 0 ) { return 0.0f; }
		return (float)m_hp / (float)m_max_hp;
	}
}
