/*
 * Static chat helpers. The SubmitTimeLine methods turn hero and quest events into tagged messages.
 * Each qualifying item is added to the timeline of the selected channel and, when the user is in a
 * guild, to the alliance timeline too; then the chat manager is asked to check its timeline data.
 * Friend share quests opened by other users are instead injected as client-side chat messages,
 * announced again only when the quest's expiration time changes. The remaining helpers build
 * client messages, user name markup and channel titles.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using SPECIAL_QUEST_TYPE = CommonQuestType.SPECIAL_QUEST_TYPE;

/// <summary>
/// 便利メソッド
/// </summary>
public class ChatUtil
{
	public static bool s_auto_chat = false;

	//--------------------------------------------------------------------------
	//	TimeLine
	//--------------------------------------------------------------------------
	public static void SubmitTimeLine_HeroRare(params SvUserHeroData[] heroes)
	{
		// Nothing is submitted before the intro tutorial is done, and null heroes in the array are
		// skipped.
		if (heroes == null) {
			return;
		}

		if (!TutorialManager.IsIntroDone) {
			return;
		}

		foreach (SvUserHeroData hero in heroes)
		{
			if (hero == null) {
				continue;
			}

			// Only heroes whose rarity is at least the chat threshold are announced.
			if (ChatDef.TIMELINE_COND_HERO_RARITY <= hero.rarity) {
				string msg = CreateTimeLineMsg_HeroRare(hero);
				SingletonBase<ChatManager>.Instance.AddTimeLineData(CreateTimeLineData(ChatCategoryName.CHANNEL,
				                                                                       ChatViewController.SelectChannel,
				                                                                       msg));
				// A GuildID above zero means the user is in a guild, so the same message is also
				// posted to the alliance timeline on channel 0.
				if (0 < UserDataManager.GuildID) {
					SingletonBase<ChatManager>.Instance.AddTimeLineData(CreateTimeLineData(ChatCategoryName.ALLIANCE, 0, msg));
				}
			}
		}
		SingletonBase<ChatManager>.Instance.CheckTimeLineData();
	}

	public static void SubmitTimeLine_JobChange(params SvUserHeroData[] heroes)
	{
		if (heroes == null) {
			return;
		}
		
		if (!TutorialManager.IsIntroDone) {
			return;
		}
		
		foreach (SvUserHeroData hero in heroes)
		{
			if (hero == null) {
				continue;
			}
			
			if (HeroUtil.IsJobChanged(hero.job_level)) {
				string msg = CreateTimeLineMsg_JobChange(hero);
				SingletonBase<ChatManager>.Instance.AddTimeLineData(CreateTimeLineData(ChatCategoryName.CHANNEL,
				                                                                       ChatViewController.SelectChannel,
				                                                                       msg));
				if (0 < UserDataManager.GuildID) {
					SingletonBase<ChatManager>.Instance.AddTimeLineData(CreateTimeLineData(ChatCategoryName.ALLIANCE, 0, msg));
				}
			}
		}
		SingletonBase<ChatManager>.Instance.CheckTimeLineData();
	}
	
	/// <summary>
	/// This static map persists across calls. It maps "questId_userId" to the last expiration time
	/// seen, so each friend quest is announced once per expiration time.
	/// </summary>
	static Dictionary<string, long> CheckedFriendShareQuest = new Dictionary<string, long>();
	public static void SubmitTimeLine_FriendShareQuest(params SvQuestAllData[] quests)
	{
		// 結果送信したフレンド貢献クエストを通知
		if (quests == null) {
			return;
		}

		if (!TutorialManager.IsIntroDone) {
			return;
		}
		
		foreach (SvQuestAllData q in quests)
		{
			int user_id = q.open_user_id;
			// The user's own quests go to the timelines instead of being injected as chat
			// messages.
			if (user_id == UserDataManager.UserID) {
				// 自分のフレンドクエストは自分のロビーの会話に表示
				string user_name = UserDataManager.Param.name;
				string msg = CreateTimeLineMsg_FriendShare(q);
				SingletonBase<ChatManager>.Instance.AddTimeLineData(CreateTimeLineData(ChatCategoryName.CHANNEL,
				                                                                       ChatViewController.SelectChannel,
				                                                                       msg));
				if (0 < UserDataManager.GuildID) {
					SingletonBase<ChatManager>.Instance.AddTimeLineData(CreateTimeLineData(ChatCategoryName.ALLIANCE, 0, msg));
				}
			} else {
				// For example, quest 12 opened by user 345 gives the key "12_345". A later call
				// with the same expiration time is skipped, while a new expiration time updates
				// the entry and announces the quest again.
				string key = string.Format("{0}_{1}", q.quest_id, user_id);
				if (CheckedFriendShareQuest.ContainsKey(key)) {
					long expiration_time = CheckedFriendShareQuest[key];
					if (expiration_time == q.expiration_time) {
						continue;
					} else {
						CheckedFriendShareQuest[key] = q.expiration_time;
					}
				} else {
					CheckedFriendShareQuest.Add(key, q.expiration_time);
				}
				
				// The uid comes from the last channel message. It is the same uid after a server
				// message, one higher after a client message, and 0 when there is no previous
				// message.
				long uid = 0;
				var prev_msg = ChatManager.USE_CHAT_MSG_LIST ?
					SingletonBase<ChatManager>.Instance.GetPrevMessage(ChatCategoryName.CHANNEL) :
					SingletonBase<ChatManager>.Instance.PrevMessage;
				
				if (prev_msg != null) {
					uid = prev_msg.uid;
					if (prev_msg is ClChatMessage) {
						uid += 1;
					}
				}
				// The friend's display name is taken from the first general_text entry.
				string user_name = q.general_text[0];
				ClChatMessage cl_msg = CreateClChatMessage(uid,
				                                           ChatCategoryName.CHANNEL,
				                                           user_id,
				                                           user_name,
				                                           CreateTimeLineMsg_FriendShare(q));
				SingletonBase<ChatManager>.Instance.AddClChatMessage(cl_msg);
			}
		}
		SingletonBase<ChatManager>.Instance.CheckTimeLineData();
		
		// The whole map is dropped once it holds more than 100 keys, so quests announced earlier
		// may be announced again.
		if (100 < CheckedFriendShareQuest.Count) {
			CheckedFriendShareQuest.Clear();
		}
	}
	
	//--------------------------------------------------------------------------
	//	Create
	//--------------------------------------------------------------------------
	public static ClChatMessage CreateClChatMessage(long arg_uid,
	                                                string arg_cat,
	                                                int arg_user_id,
	                                                string arg_user,
	                                                string arg_msg,
	                                                int arg_world_id = -1)
	{
		// world_id is -1 unless the caller passes one.
		var result = new ClChatMessage();
		result.uid = arg_uid;
		result.cat = arg_cat;
		result.user_id = arg_user_id;
		result.user = arg_user;
		result.msg = arg_msg;
		result.world_id = arg_world_id;
		return result;
	}

	static ChatTimeLineData CreateTimeLineData(string category, int channel, string message)
	{
		return new ChatTimeLineData(category, channel, message);
	}

	static string CreateTimeLineMsg_HeroRare(SvUserHeroData hero)
	{
		// The hero tag carries level, evolve count, rarity, awakening type and job level in that
		// order. The job change tag below gets the same list.
		return ChatMessageProcessor.CreateHeroTag(hero.hero_id,
		                                          new object[] {
			hero.level,
			hero.evolve_count,
			hero.rarity,
			hero.awakening_type,
			hero.job_level,
		});
	}

	static string CreateTimeLineMsg_JobChange(SvUserHeroData hero)
	{
		return ChatMessageProcessor.CreateJobTag(hero.hero_id, new object[] {
			hero.level,
			hero.evolve_count,
			hero.rarity,
			hero.awakening_type,
			hero.job_level,
		});
	}

	static string CreateTimeLineMsg_FriendShare(SvQuestAllData quest)
	{
		return ChatMessageProcessor.CreateQuestTag(quest.quest_id, new object[] { quest.expiration_time });
	}

	public static string GetUserNameText(string user_name, ChatColor.Type color_type)
	{
		user_name = ChatColor.GetTextColorCode(user_name, color_type);
		// The coloured name is wrapped in [u][ ... ][/u] markup.
		return string.Format("[u][{0}][/u]", user_name);
	}
	
	public static string GetChannelText(int ch)
	{
		// A group room with a non-empty title supplies the channel name. Otherwise the localized
		// channel tab format is filled with the channel number.
		SSvChatGroupRoom group = SingletonBase<ChatManager>.Instance.GetGroupRoom(ch);
		if(group != null && !string.IsNullOrEmpty(group.title)){
			return group.title;
		}
		return string.Format(Localization.Get("CHAT_CHANNEL_TAB"), ch);
	}
	
	//--------------------------------------------------------------------------
	//	ChatUtilのメソッドをオブジェクトにアタッチして使うメソッド
	//--------------------------------------------------------------------------
	public static IEnumerator SubmitRandomMessage(float interval = 2.5f)
	{
		yield break;
	}
}
