/// <summary>
/// One crew skill: effect and text ids, a float effect parameter, fighting coefficient and legend
/// parameter.
/// </summary>
[System.Serializable]
public class SvCrewSkillData
{
    public int skill;
    public float effect_param;
    public int explain_text_id;
    public int skill_text_id;
    public int effect_id;
    public float fighting_coefficient;
    public int legend_param;
}
