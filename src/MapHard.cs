/*
 * Hard series maps. MapHard forces hard mode and adds hard-map dialog insertions outside the
 * tutorial. Before loading, it moves any hard-mode achievement from the last battle result into
 * the map start data and requests the achievement through map communication. MapHardFirst and
 * MapHardSecond only choose the series; their own overrides add no behavior.
 */
using UnityEngine;

/// <summary>
/// 究極のシリーズマップ
/// </summary>
public class MapHard : MapNormal {

	protected override int m_map_series {get{return GameDef.MAP_SERIES_HARD;}}

	public override void InsertDialog_ExceptBackFromRTS() {
		base.InsertDialog_ExceptBackFromRTS();
		// ハード専用DIだけどチュートでオリキャラ乗るし、致し方なし
		if (!TutorialManager.IsTutorial) {
			// Runs after the base insertions and evaluates both dialog types for the MAP_HARD
			// place.
			DialogInsertionManager.Instance.EvalInsertion(InsertionPlaceDef.MAP_HARD, InsertionDialogType.CpShopOffer, InsertionDialogType.TodaysNews);
		}
	}

	public override bool m_is_hard_mode {get{return true;}}

	public override void InitLoad () {
		// 究極のシリーズマップ記録用データの取得
		if (GameWork.s_btl_result_data.result_data != null && GameWork.s_btl_result_data.result_data.hardModeAchv != null) {
			GameWork.s_map_start_data.m_hard_achievement = GameWork.s_btl_result_data.result_data.hardModeAchv;
			// Cleared after copying, so a later map load with the same result data does not copy
			// it again.
			GameWork.s_btl_result_data.result_data.hardModeAchv = null;
		}
		m_map_main.m_map_communication.GetHardModeAchievement();
		base.InitLoad();
	}
}

public class MapHardFirst : MapHard
{
	protected override int m_map_series { get { return GameDef.MAP_SERIES_HARD; } }
	protected override int m_hard_map_series { get { return GameDef.MAP_SERIES_HARD; } }
	public override void InitLoad()
	{
		base.InitLoad();
	}
	protected override void SetAreaData()
	{
		base.SetAreaData();
	}
}

/// <summary>
/// Uses MAP_SERIES_HARD_2ND for both the map series and the hard map series.
/// </summary>
public class MapHardSecond : MapHard
{
	protected override int m_map_series { get { return GameDef.MAP_SERIES_HARD_2ND; } }
	protected override int m_hard_map_series { get { return GameDef.MAP_SERIES_HARD_2ND; } }
	public override void InitLoad()
	{
		base.InitLoad();
	}
	protected override void SetAreaData()
	{
		base.SetAreaData();
	}
}
