//------------------------------------------------------------
//第3マップにおける固有挙動を司るクラスですの

public class MapThird : MapNormal
{
	/// <summary>
	/// Series 12 holds the normal maps and 13 the hard maps for this map.
	/// </summary>
	protected override int m_map_series		{ get { return 12; } }
	protected override int m_hard_map_series	{ get { return 13; } }

	public override void InitLoad()
	{
		base.InitLoad();
	}

    protected override void SetAreaData()
    {
        base.SetAreaData();
    }
}
