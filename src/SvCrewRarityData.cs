/// <summary>
/// Per crew rarity, level-up and fire coefficients plus limit-break flag and cost.
/// </summary>
[System.Serializable]
public class SvCrewRarityData
{
	public int rarity_id;
	public float level_up_coefficient;
	public float fire_coefficient;
	public int enable_limitbreak;
	public int limitbreak_cost;
}
