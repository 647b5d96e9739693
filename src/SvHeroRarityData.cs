/// <summary>
/// Per-rarity cap, awaken cost and slot limits.
/// </summary>
public class SvHeroRarityData
{
	public int id;							// レアリティ
	public int levelcap;					// LevelCap
	public float material_coefficient;		// 素材効果
	public int evolve_req_resource;			// 転生に必要な資金の種類
	/// <summary>
	/// Paid in the resource named by evolve_req_resource.
	/// </summary>
	public int evolve_req_num;				// 転生に必要なコスト数
	public float atk_coefficient;			// ATK超過係数
	public float hp_coefficient;			// HitPoint超過係数
	public float cannon_skill_coefficient;		// 艦砲スキル超過係数
	public float cannon_interval_coefficient;	// 艦砲リロード超過係数
	public int init_slot_num;				// 初期スロット数
	public int max_slot_num;				// 最大スロット数
}
