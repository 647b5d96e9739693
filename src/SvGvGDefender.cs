using System;

// GvG 防衛艦隊情報
[Serializable]
public class SvGvGDefender
{
	// ユーザーID
	public int user_id;

	// 占拠ギルドID
	public int guild_id;

	// 防衛艦隊のロケーションID
	public int location_id;

	// 防衛艦隊の並び順
	public int order;

	// 船のテクスチャ
	public string ship_tex;

	// 沈んだ船のテクスチャ
	public string sink_tex;
}
