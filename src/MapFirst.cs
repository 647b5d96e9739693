using UnityEngine;

public class MapFirst : MapNormal
{
	protected override int m_map_series
	{
		get
		{
			// The normal series is paired with the hard series, the same pair the event window maps
			// to "map" and "hard_map".
			return GameDef.MAP_SERIES_NORMAL;
		}
	}

	protected override int m_hard_map_series
	{
		get
		{
			return GameDef.MAP_SERIES_HARD;
		}
	}

	public override void InitLoad()
	{
		base.InitLoad();
	}

	protected override void SetAreaData()
	{
		base.SetAreaData();
	}
}
