//------------------------------------------------------------
//第3マップにおける固有挙動を司るクラスですの

public class MapThird : MapNormal
{
	/// <summary>
	/// The third normal series holds the normal maps and the third hard series the hard maps.
	/// </summary>
	protected override int m_map_series		{ get { return GameDef.MAP_SERIES_NORMAL_3RD; } }
	protected override int m_hard_map_series	{ get { return GameDef.MAP_SERIES_HARD_3RD; } }

	public override void InitLoad()
	{
		base.InitLoad();
	}

    protected override void SetAreaData()
    {
        base.SetAreaData();
    }
}
