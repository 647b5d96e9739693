/// <summary>
/// Static hero definition; stats grow from the init_ values to the max_ values.
/// </summary>
public class SvHeroData
{
	public int id;						// クルーID
	public int personal_id;				// 個体識別ID
	public int unit_type;				// 機兵タイプ
	public int growth_type;				// 育成タイプ
	public int max_hp;					// 最大HP
	public int init_hp;					// 初期HP
	public int init_atk;				// 初期ATK
	public int max_atk;					// 最大ATK
	public int init_rarity;				// レアリティ初期値
	public int init_cannon_skill;		// 艦砲SKILL初期値
	public int max_cannon_skill;		// 艦砲SKILL最大値
	public int init_cannon_interval;	// 艦砲INTERVAL初期値
	public int max_cannon_interval;		// 艦砲INTERVAL最大値
	public int wanted_poster;			// WANTEDポスター画像ID
	/// <summary>
	/// Both -1 and 0 mean no color.
	/// </summary>
	public int color;					// 原色		(詳細) 色無し:-1 or 0 白:1 緑:2 青:3 赤:4 橙:5 紫:6 銀:7 黒:8
	/// <summary>
	/// Three entries, in the order the comment gives.
	/// </summary>
	public SkillOneData[] skill_data;		// スキル [幼少期, 鎮守府, 深海棲艦]
	public SkillOneData tokusei_data;		// 艦隊特性
	public int[] job_change_skills;		// [転職1段階, 転職2段階, 転職3段階, 転職4段階]
	/// <summary>
	/// The four coefficient arrays are indexed by the same four level-cap stages.
	/// </summary>
	public float[] job_change_hp_coef;	// HP 補正係数 [Lvcap50段階, Lvcap60段階, Lvcap70段階, Lv80段階]
	public float[] job_change_atk_coef; // ATK 補正係数 [Lvcap50段階, Lvcap60段階, Lvcap70段階, Lv80段階]
	public float[] job_change_c_skill_coef; // CannonSkill 補正係数 [Lvcap50段階, Lvcap60段階, Lvcap70段階, Lv80段階]
	public float[] job_change_c_interval_coef; // CannonInterval 補正係数 [Lvcap50段階, Lvcap60段階, Lvcap70段階, Lv80段階]
	public int is_mob;					// ● MOBかどうか
	public int is_public;				// ● 公開データか
	public float ga_hp_rate;			// ● 大和ボーナス
	public float ga_atk_rate;			// ● 大和ボーナス
	public float ga_cannon_skill_rate;		// ● 大和ボーナス
	public float ga_cannon_interval_rate;	// ● 大和ボーナス
	public float fighting;					// ● 戦闘力
	public string model_name;				// ● モデルファイル名
	public float scale;						// ●  スケール
	public int aw_model_flag;				// 転生したときキャラのモデル切り替えフラグ
	/// <summary>
	/// May be empty when there is no weapon model.
	/// </summary>
	public string right_weapon;				// 右手武器モデル (空の時あり)
	public string left_weapon;				// 左手武器モデル (空の時あり)
	public int result_serif_id;				// リザルトセリフID
	public int chara_id;					// キャラクター参照 (CharacterListの実体ID)
	/// <summary>
	/// Method 2 covers gaps in method 1; which one applies switches at the change time below.
	/// </summary>
	public int poster_get_method1;			// HERO図鑑ポスター入手方法 入手不可:0 サーバ跨ぎイベントでイイネ！:1 フレンドとしてイイネ！:2 date
	public int poster_get_method2;			// HERO図鑑ポスター入手方法 入手不可:0 その他について改修中での入手不可:1
	public long poster_get_method_change_time;	// HERO図鑑ポスター入手方法切り替え時間
	public int visual_id;                   // ビジュアルID
}

/// <summary>
/// One skill slot entry.
/// </summary>
public class SkillOneData
{
	public int skill_id;
	public int awaken;
	public int level;
	public int crew;
}
