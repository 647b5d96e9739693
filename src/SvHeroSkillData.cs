/// <summary>
/// Timings used to fire a hero skill.
/// </summary>
public class SvHeroSkillData
{
	public int id;						// ヒーロスキルID
	public int first_wait_time;			// 初回発動待ち時間
	public int interval;				// インターバル
	public string name;					// スキル名
	public string explanation;			// 効果
}
