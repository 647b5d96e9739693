using LitJson;
using UnityEngine;
using System;

/// <summary>
/// Conquest skill master row. The four effects use matching id and num suffixes 1 to 4.
/// </summary>
[Serializable]
public class SvConquestUserSkillInfo
{
	/// <summary>
	/// スキルID
	/// </summary>
	public int skill_id;

	/// <summary>
	/// スキル言語テーブルID
	/// </summary>
	public string skill_name_id;

	/// <summary>
	/// スキル説明言語テーブルID
	/// </summary>
	public string skill_description_id;
	
    /// <summary>
	/// 使用可能拠点レベル
	/// </summary>
	public int require_base_level;

	/// <summary>
	/// 使用条件ランク
	/// </summary>
	public string require_league_ids;

	/// <summary>
	/// 使用回数
	/// </summary>
	public int use_count;

	/// <summary>
	/// スキルTier
	/// </summary>
	public int sort_num;

	/// <summary>
	/// 開始時の占拠条件ID
	/// </summary>
	public int require_condition_id;

	/// <summary>
	/// 開始時の占拠条件倍率
	/// </summary>
	public int require_condition_num;

	/// <summary>
	/// スキル効果1効果ID
	/// </summary>
	public int skill_effect_id1;

	/// <summary>
	/// スキル効果1倍率
	/// </summary>
	public float skill_effect_num1;

	/// <summary>
	/// スキル効果2効果ID
	/// </summary>
	public int skill_effect_id2;

	/// <summary>
	/// スキル効果2倍率
	/// </summary>
	public float skill_effect_num2;

	/// <summary>
	/// スキル効果3効果ID
	/// </summary>
	public int skill_effect_id3;

	/// <summary>
	/// スキル効果3倍率
	/// </summary>
	public float skill_effect_num3;

	/// <summary>
	/// スキル効果4効果ID
	/// </summary>
	public int skill_effect_id4;

	/// <summary>
	/// スキル効果4倍率
	/// </summary>
	public float skill_effect_num4;
}
