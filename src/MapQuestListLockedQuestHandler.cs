/*
 * Handles quests that are still locked. IsLocked reports a quest that is locked and not yet
 * playable, and OpenComfirmDialog shows the item cost and opening time. On Accept it sends an
 * unlock request through a ConnectBase that is created on first use. On success it stores the new
 * user data, raises eventOpenLockedQuestSuccessed with the returned quests, and then shows the
 * success dialog.
 */
using System;

public class MapQuestListLockedQuestHandler
{
	private ConnectBase m_Connector;

	/// <summary>
	/// Created on first use. Abort reads the field directly, so it never creates a connector.
	/// </summary>
	private ConnectBase Connector
	{
		get
		{
			if (m_Connector == null)
			{
				m_Connector = new ConnectBase();
			}
			return m_Connector;
		}
	}

	public event Action<SvQuestAllData[]> eventOpenLockedQuestSuccessed;

	public MapQuestListLockedQuestHandler()
	{
		
	}

	public void Abort()
	{
		if (m_Connector != null)
		{
			if (m_Connector.IsConnecting)
			{
				m_Connector.Abort();
			}
		}
	}

	public bool IsLocked(int quest_id)
	{
		return 
			(QuestUtil.IsLockedQuest(quest_id)
			&& !QuestUtil.CanPlayLockedQuest(quest_id)
		);
	}

	public void OpenComfirmDialog(int quest_id)
	{
		OpenUnlockComfirmDialog(quest_id);
	}

	private void OpenUnlockComfirmDialog(int quest_id)
	{
		SvQuestLockData data = BaseDataManager.GetSvQuestLockData(quest_id);
		string tag = IconTagDef.Get_24(data.item_category, data.item_id);
		string num = data.num.ToString();
		string time = TimeUtil.Time2String(data.open_time, TimeUtil.TIME_TYPE.DHHMMSS_JP);

		// The icon tag, item count and time string fill the dialog's format slots in that order.
		DialogBase.SetContextFormatStrings(new string[] { tag, num, time });
		SvItemData item = UserDataManager.GetItemData(data.item_category, data.item_id);
		DialogPossessResource.Open(
			DIALOG_KIND.LOCKED_QUEST_OPEN_COMFIRM,
			null,
			reply => 
			{
				if (reply == WindowResponse.Reply.Accept)
				{
					OpenLockQuest(quest_id);
				}
			},
			data.item_category, 
			data.item_id,
			item == null ? 0 : item.num
		);
	}

	private void OpenUnlockSuccesDialog(int quest_id)
	{
		SvQuestData quest_data = QuestUtil.GetBaseQuestByID(quest_id);
		DialogBase.SetContextFormatStrings(new string[] { quest_data.title_text });
		DialogMessage.Open(
			DIALOG_KIND.LOCKED_QUEST_OPEN_SUCCESS,
			null,
			null
		);
	}

	private void OpenLockQuest(int quest_id)
	{
		Connector.Request(
			GameOpenLockQuestRequest.Create(quest_id),
			(success, response)=>
			{
				// A failed request shows nothing and raises no event.
				if (success)
				{
					UserDataManager.SetUserData(response.user_data, false);
					if (eventOpenLockedQuestSuccessed != null)
					{
						eventOpenLockedQuestSuccessed(response.user_data.quests);
					}
					
					OpenUnlockSuccesDialog(quest_id);
				}
			}
		);
	}
}
