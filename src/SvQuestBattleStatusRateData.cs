using LitJson;
using UnityEngine;

/// <summary>
/// Battle status multipliers referenced by an id. Unlike its neighbours this class has no
/// [Serializable] attribute, so Unity's own serializer skips it.
/// </summary>
public class SvQuestBattleStatusRateData
{
	/// <summary>
	/// ID
	/// </summary>
	public int id;

	/// <summary>
	/// 攻撃力係数
	/// </summary>
	public float atk_rate;

	/// <summary>
	/// HP係数
	/// </summary>
	public float hp_rate;

	/// <summary>
	/// 大砲係数
	/// </summary>
	public float cannon_atk_rate;

	/// <summary>
	/// 大砲ス速度係数
	/// </summary>
	public float cannon_atk_speed_rate;

	/// <summary>
	/// 船HP係数
	/// </summary>
	public float ship_hp_rate;

	/// <summary>
	/// 船攻撃係数
	/// </summary>
	public float ship_atk_rate;
}
