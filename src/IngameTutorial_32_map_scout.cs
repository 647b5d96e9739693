/*
 * Starts quest 103 once with m_quest_skip flipped, then restores the flag. It then jumps to quest
 * 104, plays it to the battle result, and steps through the result screens, friend prompt, clear
 * effect skip and clear direction tap. The first quest is only started through its start button,
 * while the second runs through ExecRtsFromStart_ToRtsResult.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// マップ偵察
/// </summary>
public class IngameTutorial_32_map_scout : IngameTutorialTestBase
{
	private const int QUEST_ID = 104;

	protected override IEnumerator Prepare_FromAgitoToIngameTutorial()
	{
		yield return StartCoroutine( CloseLoginBouns() );

		QuestUtil.JumpQuestMap(103, false);
		yield return new WaitForSeconds(2.0f);

		//スキップさせない
		MapMain.Instance.m_quest_skip = !MapMain.Instance.m_quest_skip;

		//クエストをスキップ
		{
			SvQuestAllData[] skip_quests = (SvQuestAllData[])TestUtil.GetValue<MapQuestList>(MapMain.Instance.m_map_quest_list, "m_quest_list");

			for (int index = 0; index < skip_quests.Length; index++)
			{
				if (skip_quests[index].quest_id == 103)
				{
					//プレイ（スタート1回目）ボタンタップ
					ButtonClickUtil.OnClickQuestDetailStart(index);
					yield return new WaitForSeconds(1.0f);
					break;
				}
			}
		}

		//戻す
		MapMain.Instance.m_quest_skip = !MapMain.Instance.m_quest_skip;

		// By now m_quest_skip has been inverted twice, so it holds its original value again, for
		// example false, then true, then false.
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

		// One extra Next press happens only when BtlMain's m_ui_result is still non-null a second
		// after the first press.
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
		yield return new WaitForSeconds(5.0f);

		//解放方向指示
		ButtonClickUtil.OnTapClearDirection();
		yield return new WaitForSeconds(1.0f);

	}
}
