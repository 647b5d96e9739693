/*
 * One GA battle: opponent params, per-round data, points and leader.
 */
using System;

[Serializable]
public class SvGABattleData
{
	public SvOpponentParam param;
	public SvGARoundData[] round_data;
	public SvPvPPointData points;
	public SvPvPLeaderData leader;
}
