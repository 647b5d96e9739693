using System;

// 道場のメンバーひとり分
[Serializable]
public class SvDojoMember
{
	// 道場ID
    public int dojo_id;
    // 一部機能で使用しているもの
    public int user_id;
    // 一部機能で使用しているもの
    public string user_name;
    // 一部機能で使用しているもの
    public int user_level;
    // 一部機能で使用しているもの
    public int hero_id;
    // 一部機能で使用しているもの
    public int hero_level;
    // 一部機能で使用しているもの
    public int hero_rarity;
    // 一部機能で使用しているもの
    public int hero_awakening_type;
    // 一部機能で使用しているもの
    public int hero_job_level;
    // プレゼント受給状況
    public int present_status;
    // 報酬受給状況
    public int roll_status;
    // 最終ログイン時間
    public long last_access_time;
}
