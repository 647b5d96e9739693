/*
 * Resets quest 108 to uncleared after CrearAllQuest, jumps to its map, plays its battle to the
 * result screen and presses past the reward screen, with each step waiting for the one before.
 */
using System.Collections;
using UnityEngine;

//RTSクリア: クルー輸送
public class IngameTutorial_02_rts_crewdrop: IngameTutorialTestBase
{
	protected override IEnumerator CreateUserData_IngameTutorialState(TutorialIngameDef at)
	{
		var util = gameObject.AddComponent<TestQuestDataChangeUtil>();
		util.CrearAllQuest();

		while (!util.isDone)
		{
			yield return null;
		}

		//参謀本部以降を未クリアの状態にする
		UserDataManager.Quests[108].is_cleared = 0;
		UserDataManager.Quests[108].best_point = 0;
	}

    protected override IEnumerator Prepare_FromAgitoToIngameTutorial()
    {
		yield return StartCoroutine( CloseLoginBouns() );
		yield return StartCoroutine (CreateUserData_IngameTutorialState(TutorialIngameDef.RTS_CrewDrop));
        GameFunction.SetFunctionEnable(GameFunction.Type.SKIP, false);

		QuestUtil.JumpQuestMap(108, false);
		yield return new WaitForSeconds(2.0f);

        //クエストをスキップ
        {
            // m_quest_list is read by field name through TestUtil.GetValue, and the loop passes on
            // the quest's position in that list rather than the id 108. For example, if 108 is the
            // fourth entry, index 3 is passed.
            SvQuestAllData[] quests = (SvQuestAllData[])TestUtil.GetValue<MapQuestList>(MapMain.Instance.m_map_quest_list, "m_quest_list");

            for (int index = 0; index < quests.Length; index++)
            {
                if (quests[index].quest_id == 108)
                {
                    yield return StartCoroutine(ExecRtsFromStart_ToRtsResult(index, true));
                    break;
                }
            }
        }

		//リワード画面でOK
		ButtonClickUtil.OnClickBattleResultNext();
    }
}
