/// <summary>
/// Quest kinds of the base data that GameDef's QUEST_* list does not hold. This version's list has
/// no invasion quest, so INVASION takes the first number after the list: no quest here has it.
/// </summary>
public static class SbQuestType
{
	public const int INVASION = GameDef.QUEST_TOWER + 1;
}
