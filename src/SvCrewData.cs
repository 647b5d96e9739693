/// <summary>
/// Crew stats run from 0 rarity at init to 6 rarity at max.
/// </summary>
public class SvCrewData
{
	public int id;						// キャラID
	public int crew_type_id;			// クルータイプ
	public int unit_type_id;			// 機兵タイプ (建造物タイプ)
	public int growth_type;				// 育成タイプ
	public int init_hp;					// HP 0レア初期値
	public int max_hp;					// HP 6レア値
	public int init_atk;				// ATK 0レア初期値
	public int max_atk;					// 合計ATK 6レア最大値
	public int serif_set_id;			// セリフセットID
	public int unique_flag;				// 個別能力の有無
	public string s_icon_prefab;        // 小SHIPアイコン プレハブファイル名
	public int enable_limitbreak;       // Crew LimitBreak
}
