using System;

// ギルドの情報およびステータスの情報
[Serializable]
public class SvGuildHeader
{
	// 結成日
	public long create_time;
	// 累計ギルドポイント
	public long total_guild_point;
	// 今期累計ギルドポイント ※ 表示上 7 桁まで表示に変更
	public long term_guild_point;
	// 今ギルドポイント ※ 表示上 7 桁まで表示に変更
	public long guild_point;
	// ギルドメンバー人数
	public int member_num;
	// ギルドメンバー最大人数
	public int max_member_num;
	// ギルドレベル
	public int guild_level;
	// 最後の利用日時
	public long last_access_time;
	// ギルドチェーンポイント
	public int guild_chain_point;
	// 最後のギルド招待日時
	public long last_guild_invite_time;
}
