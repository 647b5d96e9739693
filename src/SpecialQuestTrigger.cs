/*
 * Holds a special quest record whose drama is loaded as soon as it is constructed, and finds
 * special quests that are ready to start. Both static finders scan the base data list in order and
 * return the first entry that IsReadyToPlay accepts. The guide finder also requires the entry's
 * first quest id to be an event quest.
 */
using UnityEngine;

/// <summary>
/// 特殊ミッション発動用
/// </summary>
public class SpecialQuestTrigger
{
	SvQuestSpecial dat;

	public SpecialQuestTrigger(SvQuestSpecial dat)
	{
		this.dat = dat;
		// ドラマのロードは事前に済ませておく
		DramaDataManager.Instance.Load(dat.drama_name, true);
	}

	public SvQuestSpecial QuestData
	{
		get{return dat;}
	}

	/// <summary>
	/// 演出の終了チェック
	/// </summary>
	public bool IsDone()
	{
		if(!DramaDataManager.IsFinished)
			return false;	// まだ演出中
		return true;	// 演出の終了通知
	}
	
	/// <summary>
	///トリガーとなるメインクエストをクリアしていて、
	///まだ発動してないスペシャルクエストの存在チェックを行う
	/// </summary>
	public static SvQuestSpecial GetValidQuestData()
	{
		SvQuestSpecial[] key_quest = BaseDataManager.GetBaseData().questSpecialList;
		if(key_quest == null)
			return null;
		foreach(SvQuestSpecial spqs in key_quest)
		{
			if(IsReadyToPlay(spqs))
				return spqs;
		}
		return null;
	}

	/// <summary>
	/// ガイド用の特殊ストーリー
	/// </summary>
	public static SvQuestSpecial GetGuideQuestData()
	{
		SvQuestSpecial[] key_quest = BaseDataManager.GetBaseData().questSpecialList;
		if(key_quest == null)
			return null;

		foreach(SvQuestSpecial spqs in key_quest)
		{
			if(spqs.quest_ids != null && spqs.quest_ids.Length > 0   &&   QuestUtil.IsEventQuest(spqs.quest_ids[0])   &&   IsReadyToPlay(spqs))
				return spqs;
		}
		
		return null;
	}
	
	//----------------------------------------------------
	private static bool IsReadyToPlay(SvQuestSpecial special_quest)
	{
		// The first quest id is the special quest itself, so entries without one never qualify.
		if(special_quest.quest_ids == null || special_quest.quest_ids.Length == 0)
			return false;

		int ev_quest_id = special_quest.trigger_quest_id;
		int sp_quest_id = special_quest.quest_ids[0];

		System.DateTime now = TimeUtil.Now;
		System.DateTime start = TimeUtil.GetDateTime(special_quest.start, true);
		System.DateTime end = TimeUtil.GetDateTime(special_quest.end, true);

		// Both bounds are inclusive: a now equal to start or end still passes.
		if(now < start || now > end)
			return false;
		
		// イベントミッションか？
		if(QuestUtil.IsEventQuest(sp_quest_id))
		{
			// 開いたqid[]データ側にIDが登録されているので、既にあったら終了している
			if(UserDataManager.Quests.ContainsKey(sp_quest_id))	// ミッション完了したら、kvdataは残らない
				return false;
		}
		else
		{
			//ミッション全滅か？
			if(!UserDataManager.Quests.ContainsKey(ev_quest_id))	// まずはチェック。notifyが溜まった速攻に続くとnullアクセスエラー
				return false;	// これはミッション未出現
			SvQuestAllData ave = UserDataManager.Quests[ev_quest_id];
			if(ave.is_cleared != 1)	// 殲滅チェック
				return false;
			
			//特殊Eが開放されている		   ストアクリアした時や振り返りモード時では先に始まってるから。
			if(!QuestUtil.IsHubOpened(sp_quest_id)	)
				return false;
			
			
			//--------------------------- ストーリ分岐として、特殊E部分のginにより、ルートの始点が複数出せる
			
			// 自分がもう始まってたら必要ない
			if(UserDataManager.Quests.ContainsKey(sp_quest_id))	// ミッション完了したら、kvdataは残らない
				return false;
		}
		return true;
	}
}
