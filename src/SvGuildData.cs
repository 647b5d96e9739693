using System;

/// <summary>
/// Full guild data. guild_member holds an array here, but a single member in search results.
/// </summary>
[Serializable]
public class SvGuildData
{
    // ギルドのID
    public int guild_id;
    // ギルドの情報およびステータスの情報
    public SvGuildHeader guild_header;
    // ギルドのプロフィール
    public SvGuildProfile guild_profile;
    // ギルドメンバー
    public SvGuildMember[] guild_member;
    // ギルドに何かが募集されているかどうか（0：無し　1：ギルド援/　2：仲間探し）
    public int guild_status;
    // クリアしているイベントの案一
    public int[] event_list;
    // 誘ったユーザーのリスト
    public int[] sent_user_ids;
    // ユニークのヒーローID
    public long uniq_hero_id;
    // ユニークの船ID
    public long uniq_ship_id;
}
