/// <summary>
/// NONE is -1, so CHARA_SKILL through JOB_SKILL_CANNONEER run from 0 to 2.
/// </summary>
public enum WEAPON_CONDITION_TYPE
{
	NONE = -1,
	CHARA_SKILL,
	JOB_SKILL_SUPPORT,
	JOB_SKILL_CANNONEER
}
