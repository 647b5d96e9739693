using System;

// GvGロケーション情報
[Serializable]
public class SvGvGLocation
{
	// 占拠ギルドID
	public int guild_id;

	// ロケーションID
	public int location_id;

	// ポイント最大値
	public int point_max;

	// 本日奪ったポイント
	public int point_robbed;

	// 残りラウンド数
	public int clear_round;

	// 読み込み後より各マスの表示に関与する船の最大数
	public int ship_max;

	// ボーナス色
	public int bonus_color;

	// 地図テクスチャ
	public string texture;

	// 場所名
	public string name;

	// ポイント非表示フラグ
	public int hide_point;

	// 壊滅フラグ
	public int is_crush;
}
