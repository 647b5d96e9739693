using System;

// ギルドのプロフィール
[Serializable]
public class SvGuildProfile
{
	// ギルド名
	public string guild_name;
	// ギルドマスターのユーザーID
	public int leader_user_id;
	// ギルドの属性
	public int attribute;
	// ギルド作成条件の酒場レベル
	public int level_condition;
	// 新人ギルド条件
	public int rookie_condition;
	// ギルドの承認状態
	public int approve_status;
	// ギルドメンバーへの伝言（コメント）
	public string comment;
	// ギルドメンバーへの伝言（コメント）
	public string dictate_comment;
}
