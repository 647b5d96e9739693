/// <summary>
/// Per-character text and awaken data, referenced by personal_id.
/// </summary>
public class SvHeroPersonalData
{
	public int id;								// パーソナルID
	public string encount_drama;				// 出会ったときの心情
	public int awaken_level;					// 転生レベル
	public string awaken_drama;					// 転生したときの心情
	public int awaken_start_quest_id;			// 転生後はじめてのクエストID
	public int name_text_id;					// 名前Textid
	public string nickname;						// ニックネーム
	public string nickname_awakening;			// 転生時のニックネーム
	public string description;					// 個人毎説明
	public int is_story_chara;					// ストーリーに登場するキャラかどうか
}

// is_story_chara
public enum IS_STORY_CHARA
{
	YES = 1,
}
