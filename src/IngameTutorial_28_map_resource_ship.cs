/*
 * Prepares MAP_EarnResource user data with skip disabled, opens the map, then waits two seconds.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 資源船奪還クエスト
/// </summary>
public class IngameTutorial_28_map_resource_ship : IngameTutorialTestBase
{
	private const int QUEST_ID = 205;

	/// <summary>
	/// Waits three seconds, then yields each frame with no time limit until
	/// QuestUtil.GetLastQuestId returns 204.
	/// </summary>
	protected IEnumerator skip_hub()
	{
		yield return new WaitForSeconds(3.0f);

		while (true)
		{
			if (QuestUtil.GetLastQuestId() == 204)
			{
				break;
			}

			yield return null;
		}
	}

	protected override IEnumerator Prepare_FromAgitoToIngameTutorial()
	{
		yield return StartCoroutine( CloseLoginBouns() );

		GameFunction.SetFunctionEnable(GameFunction.Type.SKIP, false);
		yield return StartCoroutine(CreateUserData_IngameTutorialState(TutorialIngameDef.MAP_EarnResource));

		ButtonClickUtil.OnClickSim2Map();
		yield return new WaitForSeconds(2.0f); //活動報告を消す时间/短いと邪魔になる
	}
}
