/*
 * Prepares MAP_EarnResource user data with skip turned off and opens the map, then waits until the
 * last quest id reads 201. It jumps to quest 202 and plays it to the result screen. After that it
 * steps through the result, friend prompt, clear effect, direction tap and notice dialog. Every
 * step relies on a fixed wait for the screen to be ready.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// イベントエリアでの第1戦目が終了した時点から開始
/// ブリーフィング画面・チュートリアル報酬
/// </summary>
public class IngameTutorial_17_map_earn_resource : IngameTutorialTestBase
{
	private const int QUEST_ID = 202;

	/// <summary>
	/// Waits three seconds, then yields each frame with no time limit until
	/// QuestUtil.GetLastQuestId returns 201.
	/// </summary>
	protected IEnumerator skip_hub()
	{
		yield return new WaitForSeconds(3.0f);

		while (true)
		{
			if (QuestUtil.GetLastQuestId() == 201)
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
		yield return new WaitForSeconds(2.0f);	//活動報告を消す時間/短いと邪魔になる

		yield return StartCoroutine(skip_hub());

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

		// If BtlMain still holds a non-null m_ui_result after the first Next press, Next is
		// pressed once more before the friend prompt.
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
		yield return new WaitForSeconds(3);

		//解放方向指示
		ButtonClickUtil.OnTapClearDirection();

		yield return new WaitForSeconds(5.0f);

		//お知らせウインドウを消す
		ButtonClickUtil.OnClickSystemDialogOK();
	}
}
