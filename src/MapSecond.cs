using UnityEngine;

public class MapSecond : MapNormal {
	/// <summary>
	/// The second normal and hard series select this map set.
	/// </summary>
	override protected int	m_map_series {
		get { return	GameDef.MAP_SERIES_NORMAL_2ND; }
	}

	override protected int	m_hard_map_series {
		get	{ return	GameDef.MAP_SERIES_HARD_2ND; }
	}


	override public	void InitLoad() {
		base.InitLoad();
	}
	
	protected override void SetAreaData() {

		base.SetAreaData();
		
	}
}
