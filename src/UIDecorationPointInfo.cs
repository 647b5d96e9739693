/*
 * Supplies decoration points to the inherited point display. Win and lose texts come from the
 * battle start data and become empty strings when that data or its point data is null. The icon
 * sprite switches when BtlMain reports IsGABattle.
 */
using UnityEngine;

public class UIDecorationPointInfo : UIPvPPointInfo
{
	//	装飾ポイントアイコンのスプライト名
	private const string SPRITE_NAME_PVP = "icon_decoration_point";
	private const string SPRITE_NAME_GD	 = "icon_decoration_point_arena";

	protected override string GetWinPoint()
	{
		return (GameWork.s_btl_start_data != null && GameWork.s_btl_start_data.pvp_point_data != null) ? GameWork.s_btl_start_data.pvp_point_data.win_my_deco_point.ToString() : string.Empty;
	}

	protected override string GetLosePoint()
	{
		return (GameWork.s_btl_start_data != null && GameWork.s_btl_start_data.pvp_point_data != null) ? GameWork.s_btl_start_data.pvp_point_data.lose_my_deco_point.ToString() : string.Empty;
	}

	protected override string GetIconSpriteName()
	{
		//	ギルドダンジョンならスプライト名を分ける
		return (BtlMain.GetBtlMain().IsGABattle()) ? SPRITE_NAME_GD : SPRITE_NAME_PVP;
	}
}
