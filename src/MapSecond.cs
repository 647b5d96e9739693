using UnityEngine;

public class MapSecond : MapNormal {
	/// <summary>
	/// Series 7 for normal maps and 8 for hard maps select this map set.
	/// </summary>
	override protected int	m_map_series {
		get { return	7; }
	}

	override protected int	m_hard_map_series {
		get	{ return	8; }
	}


	override public	void InitLoad() {
		base.InitLoad();
	}
	
	protected override void SetAreaData() {

		base.SetAreaData();
		
	}
}
