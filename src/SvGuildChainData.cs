/// <summary>
/// Links a guild chain entry id to a quest id.
/// </summary>
[System.Serializable]
public class SvGuildChainData
{
    // ID
    public int id;
    // クエストID
    public int quest_id;
}
