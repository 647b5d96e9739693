/// <summary>
/// クエスト種別の定数（SvQuestData.is_rare の値）
/// </summary>
public class CommonQuestType
{
	public static class SPECIAL_QUEST_TYPE
	{
		public const int RARE = 1;
	}
}
