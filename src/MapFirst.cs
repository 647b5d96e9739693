using UnityEngine;

public class MapFirst : MapNormal
{
	protected override int m_map_series
	{
		get
		{
			// Normal series 1 is paired with hard series 6, the same pair the event window maps to
			// "map" and "hard_map".
			return 1;
		}
	}

	protected override int m_hard_map_series
	{
		get
		{
			return 6;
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
