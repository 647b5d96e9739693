/*
 * Rank-point panel that shows my rank point for a win and for a loss from the battle start data,
 * with the arena rank icon in GA battles and the PvP one otherwise.
 */
using UnityEngine;

/// <summary>
/// 順位ポイント表示
/// </summary>
public class UIRankPointInfo : UIPvPPointInfo
{
	private const string SPRITE_NAME_PVP = "icon_rank";
	private const string SPRITE_NAME_GD = "icon_rank_arena";

	protected override string GetWinPoint()
	{
		// Missing start data or point data gives an empty label instead of a number.
		if (GameWork.s_btl_start_data != null && GameWork.s_btl_start_data.pvp_point_data != null)
			return GameWork.s_btl_start_data.pvp_point_data.win_my_rank_point.ToString();
		return string.Empty;
	}

	protected override string GetLosePoint()
	{
		if (GameWork.s_btl_start_data != null && GameWork.s_btl_start_data.pvp_point_data != null)
			return GameWork.s_btl_start_data.pvp_point_data.lose_my_rank_point.ToString();
		return string.Empty;
	}

	protected override string GetIconSpriteName()
	{
		return BtlMain.GetBtlMain().IsGABattle() ? SPRITE_NAME_GD : SPRITE_NAME_PVP;
	}
}
