/*
 * Holds battle data for conquest: a skill type paired with its value, set only through the
 * constructor, and a set of rate multipliers.
 */
using System;


/// <summary>
/// 征服用スキルデータ.
/// </summary>
[Serializable]
public class BtlConquestSkillData
{
    public CONQUEST_RAIDER_SKILL_TYPE skill_type { get; private set; }

    public float skill_value { get; private set; }

    public BtlConquestSkillData(CONQUEST_RAIDER_SKILL_TYPE _skill_type, float _skill_value)
    {
        this.skill_type = _skill_type;
        this.skill_value = _skill_value;
    }
}


[Serializable]
public class BtlConquestSkillCalcRate
{
    // 重複可能.
    public float atk_rate;
    public float hp_rate;
    public float cannon_atk_rate;       // 要塞はここまで

    // 重複不可.
    public float cannon_atk_speed_rate;
    public float ship_hp_rate;
    public float ship_atk_rate;       // 船はここまで

    /// <summary>
    /// Every rate starts at 1.0, so a rate that no skill has changed leaves its stat unchanged when
    /// multiplied in.
    /// </summary>
    public BtlConquestSkillCalcRate()
    {
        this.atk_rate = 1.0f;
        this.hp_rate = 1.0f;
        this.cannon_atk_rate = 1.0f;

        this.cannon_atk_speed_rate = 1.0f;
        this.ship_hp_rate = 1.0f;
        this.ship_atk_rate = 1.0f;
    }
}
