/// <summary>
/// Movement, search and attack ranges of one unit type.
/// </summary>
public class SvUnitTypeData
{
	public int id;						// 機兵ID
	public string name;					// 機兵の名前
	public string desc;					// 機兵の説明
	/// <summary>
	/// 0 holds still; 4 moves at ship speed.
	/// </summary>
	public int speed;					// 進行速度 0:静止 4:艦船速度
	public float mast_speed;             // 帆装スピード
	public float search_range;			// 索敵 250～400
	public float search_low;			// 索敵位置補正 対象の足元150%-対象の中心0-対象の物頭150%
	public float search_height;         // 索敵高さ 底地：0-対象の中心100%-対象の物頭100%
	public float attack_range;			// 攻撃範囲 100-300
	public float attack_low;			// 攻撃位置補正 対象の足元150%-対象の中心0-対象の物頭150%
	public float attack_height;         // 攻撃高補正 底地：0-対象の中心100%-対象の物頭100%
	public float attack_time;			// 攻撃速度
	public float def_range;				// 退散距離
	public float rand_tgt_range;		// 相手候補調査幅
	/// <summary>
	/// Names for job changes 1 to 3, 6 rarity only.
	/// </summary>
	public string[] job_change_names;	// 転職1-3の名前	[6レア]
	public string[] job_change_desc;	// 転職1-3の名前説明 [6レア]
}
