/*
 * A GvG guild with its locations, defenders, members, a point ratio and a repeat count.
 */
using System;

// GvGギルド情報（SvGvGLocation内の情報も含まれます）
[Serializable]
public class SvGvGGuild
{
	// ギルドID
	public int guild_id;
	// 占拠ギルド名
	public string guild_name;

	// ロケーションリスト
	public SvGvGLocation[] locations;

	// 防衛艦隊リスト
	public SvGvGDefender[] defenders;
	// デフェンスメンバー

	public SvGvgMember[] members;

	/// <summary>
	/// Paired with point_numerator as two ints; dividing them as ints truncates, so 1 and 3 give 0.
	/// </summary>
	public int point_denominator;

	public int point_numerator;

	//ギルド戦所有回数
	public int repeat_count;
}
