/*
 * Prepares MAP_EarnResource data with skip off, opens the map, jumps to quest 103 and plays it to
 * the battle result. It then presses through the result screens and friend prompt and skips the
 * clear effect. The phase test waits five seconds before closing the explanation. The order
 * matches the earn resource test, but this one does not wait on the last quest id or tap the clear
 * direction.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// マップにて資源工業地帯へ行ったところからチュートリアルを開始
/// イベントエリアでの第1戦目が終了した時点から開始
/// ブリーフィング画面・チュートリアル報酬
/// </summary>
public class IngameTutorial_25_map_resource : IngameTutorialTestBase
{
	private const int QUEST_ID = 103;

	protected override IEnumerator Prepare_FromAgitoToIngameTutorial()
	{
		yield return StartCoroutine( CloseLoginBouns() );

		GameFunction.SetFunctionEnable(GameFunction.Type.SKIP, false);
		yield return StartCoroutine(CreateUserData_IngameTutorialState(TutorialIngameDef.MAP_EarnResource));

		ButtonClickUtil.OnClickSim2Map();
		yield return new WaitForSeconds(2.0f);	//活動報告を消す时间/短いと邪魔になる

		//もっかい待つ
		yield return new WaitForSeconds(2.0f);

		QuestUtil.JumpQuestMap(QUEST_ID, false);
		yield return new WaitForSeconds(2.0f);

		//クエストをスキップ
		{
			SvQuestAllData[] quests = (SvQuestAllData[])TestUtil.GetValue<MapQuestList>(MapMain.Instance.m_map_quest_list, "m_quest_list");

			for (int index = 0; index < quests.Length; index++)
			{
				if (quests[index].quest_id == QUEST_ID)
				{
					yield return StartCoroutine(ExecRtsFromStart_ToRtsResult(index, true));
					break;
				}
			}
		}

		//戻るボタン
		ButtonClickUtil.OnClickBattleResultNext();
		yield return new WaitForSeconds(1.0f);

		// A non-null m_ui_result read from BtlMain after the first Next press leads to one more
		// Next press and a one-second wait.
		var ui_result = (UIResult)TestUtil.GetValue<BtlMain>(BtlMain.GetBtlMain(), "m_ui_result");
		if (ui_result != null)
		{
			ButtonClickUtil.OnClickBattleResultNext();
			yield return new WaitForSeconds(1.0f);
		}

		ButtonClickUtil.OnClickBattleResultFriendNo();
		//クリア演出
		yield return new WaitForSeconds(3);
		//クリア演出をスキップ
		ButtonClickUtil.OnClickDramaSkip();
	}

	protected override IEnumerator PhaseTest()
	{
		yield return new WaitForSeconds(5.0f);

		yield return StartCoroutine( CloseTutorialExplanation() );
	}
}
