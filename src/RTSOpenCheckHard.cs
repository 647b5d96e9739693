/*
 * Narrows RTSOpenCheck's quest range to entries whose type is 1 and whose activate_condition is
 * not 99, then runs the same checks on them.
 */
using System.Collections.Generic;
using UnityEngine;

//クエストのドロップが発生するか、経験値が発生するかを確認する
public class RTSOpenCheckHard : RTSOpenCheck
{
    //テストしたい戦闘IDのみテスト
    protected override List<SvQuestData> SelectCheckQuest()
    {
        var quest_list = base.SelectCheckQuest();

        var hard_quest_list = new List<SvQuestData>();
        int invalid_id = 99;
        foreach(var quest in quest_list)
        {
            //非常事態クエストかつ無効化されていない
            if(quest.type == 1 
                && quest.activate_condition != invalid_id)
            {
                hard_quest_list.Add(quest);
            }
        }
        return hard_quest_list;

    }
}
