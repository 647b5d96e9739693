/// <summary>
/// Required exp value for each hero level_id.
/// </summary>
[System.Serializable]
public class SvHeroLevelData
{
	public int level_id;
	public int req_exp;
}
