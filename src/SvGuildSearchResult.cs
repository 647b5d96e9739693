using System;

// ギルド検索の結果
[Serializable]
public class SvGuildSearchResult
{
	// ギルドのID
    public int guild_id;
    // ギルドの情報およびステータスの情報
    public SvGuildHeader guild_header;
    // ギルドのプロフィール
    public SvGuildProfile guild_profile;
    // ギルドメンバー
    public SvGuildMember guild_member;
    // ギルドに何かが募集されているかどうか（0：無し　1：ギルド援/　2：仲間探し）
    public int guild_status;
}
