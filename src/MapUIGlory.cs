/*
 * Drives the glory-map reward button: it shows a sealed or countdown state, asks for confirmation,
 * warns when crew rewards may exceed the crew cap, requests the reward from the server and then
 * plays area effects. Control runs from the button click through up to two dialogs into a server
 * request, whose success handler starts the ExcuteDirction coroutine and resets the countdown from
 * the response. The coroutine locks touch and fades out the components in fader, which Start
 * fills, so Start has to have run first. After the effects it fades back in, unlocks touch and
 * opens the reward list, whose close callback switches the affected hubs to their explored look.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LinqWrapper;

public class MapUIGlory : MapUI
{
	[SerializeField] public UILabel	recast_left_time;
	[SerializeField] public UIEventListener	reward_btn;

	/// <summary>
	/// Faders dimmed during the reward effects: the one added to this object in Start and the one
	/// on the UIPlayerParameter singleton. Empty until Start runs.
	/// </summary>
	private List<UIComponentFader>	fader = new List<UIComponentFader>();

	protected override void Start()
	{
		base.Start();

		reward_btn.onClick = OnClick_RewardBtn;

		/** UI Fade Command */
		fader.Add(gameObject.AddComponent<UIComponentFader>());
		fader.Add(SingletonBase<UIPlayerParameter>.Instance.GetComponent<UIComponentFader>());
	}

	protected override void OnClickQuestButton()
	{
		base.OnClickQuestButton();
	}

	/// <summary>
	/// The sealed state differs from a countdown only in the label text; clicks come back only
	/// through SetLeftRecastTime with a value of zero or less.
	/// </summary>
	public	void	SetRewardButtonVisible(int visible)
	{
		recast_left_time.text = Localization.Get("GLORY_REWARD_BUTTON_SEALED");
		recast_left_time.gameObject.SetActive(true);
		reward_btn.gameObject.SetActive(true);		// always active , because sealed recast-time

		reward_btn.GetComponent<BoxCollider>().enabled = false;	// inactive CLICK event
	}

	public	void	SetLeftRecastTime(long millsec)
	{
		// Zero or negative means the recast time has passed, so the label hides and clicks are
		// enabled; otherwise clicks stay off and the label shows the time left.
		if (millsec <= 0)
		{	// safety process
			recast_left_time.gameObject.SetActive(false);
			reward_btn.GetComponent<BoxCollider>().enabled = true;
		}
		else
		{	// just caution
			reward_btn.GetComponent<BoxCollider>().enabled = false;

			recast_left_time.gameObject.SetActive(true);

			string time_left;
			// Adds the milliseconds to DateTime's default value (midnight on the first day of year
			// 1) and prints it with the localized format, so that format decides which parts
			// appear; e.g. 90000 ms becomes 00:01:30 on the first day.
			time_left = new DateTime().AddMilliseconds(millsec).ToString(Localization.Get("GLORY_TIME_LEFT"));
			recast_left_time.text = time_left;
		}
	}

	private	void	OnClick_RewardBtn(GameObject go)
	{
		// Only Accept goes on to the overflow check; any other reply ends the flow and nothing is
		// sent.
		Action<WindowResponse.Reply>	onResponded = (rep) =>
			{
				if (rep == WindowResponse.Reply.Accept)
				{
					ConfirmOverflow();
				}
			};

		UIDialogData dialogData = new UIDialogData(	Localization.Get("GLORY_REWARD_CONFIRM_DIALOG_TITLE"),
													Localization.Get("GLORY_REWARD_CONFIRM_DIALOG_TEXT"),
													DialogBase.Type.YesNo,
													Localization.Get("DIALOG_BUTTON_YES"),
													Localization.Get("DIALOG_BUTTON_NO"));
		DialogMessage.Open(dialogData, null, onResponded, false, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG);
	}

	/** confirm whether overflow-item exists or not */
	private	void	ConfirmOverflow()
	{
		// Sends the reward request; on success it starts the effects and resets the countdown from
		// response.recast_time_left, while a failed request leaves the UI as it was.
		Action<WindowResponse.Reply>	callback = (rep) =>
			{
				if (rep == WindowResponse.Reply.Accept)
				{
					ConnectBase	connect = new ConnectBase();

					connect.Request(
						GameGloryMapRewardRequest.Create(),
						(success, resp) =>
						{
							if (success)
							{
								GameGloryMapRewardResponse	response = (GameGloryMapRewardResponse)resp;

								StartCoroutine(ExcuteDirction(response));

								SetLeftRecastTime(response.recast_time_left);
							}
						});
				}
			};

		List<SvQuestRewardClearBonus>	stockItems = GetStockItems();
		// The warning dialog opens only when the crew cap would be exceeded; otherwise the
		// callback runs at once as if the player had accepted, so the request goes out without a
		// second dialog.
		if (CheckCrewOverflow(stockItems))
		{
			UIDialogData dialogData = new UIDialogData(	Localization.Get("GLORY_REWARD_OVERFLOW_CONFIRM_DIALOG_TITLE"),
														Localization.Get("GLORY_REWARD_OVERFLOW_CONFIRM_DIALOG_TEXT"),
														DialogBase.Type.NoYes,
														Localization.Get("GLORY_REWARD_OVERFLOW_CONFIRM_DIALOG_YES"),
														Localization.Get("GLORY_REWARD_OVERFLOW_CONFIRM_DIALOG_NO"));
			DialogMessage.Open(dialogData, null, callback, false, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG);
		}
		else
		{
			callback(WindowResponse.Reply.Accept);
		}
	}

	/// <summary>
	/// Collects the clear-bonus entries of each base quest in the normal map series whose boss
	/// quest the player has cleared; CheckCrewOverflow counts the crew among them.
	/// </summary>
	private	List<SvQuestRewardClearBonus>	GetStockItems()
	{
		List<SvQuestRewardClearBonus>	item_list = new List<SvQuestRewardClearBonus>();

		List<SvQuestData>	base_quests = QuestUtil.GetBaseQuestBySeries(DataTableManager.GetData<MapSeries>(GameDef.MAP_SERIES_NORMAL).GetIds());
		foreach (var quest in base_quests)
		{
			if (IsClearedQuest(quest.boss_quest_id) == true)
			{
				SvQuestRewardClearBonus[]	bonus_list = BaseDataManager.GetQuestClearBonus(quest.id);
				item_list.AddRange(bonus_list);
			}
		}
		return	item_list;
	}

	private	bool	IsClearedQuest(int quets_id)
	{
		// A quest with no user record counts as not cleared; only is_cleared == 1 counts as
		// cleared.
		SvQuestAllData	questData = QuestUtil.GetUserQuestByID(quets_id);
		if (questData != null)
			return ( questData.is_cleared == 1 );
		return false;
	}

	private	bool	CheckCrewOverflow(List<SvQuestRewardClearBonus> item_list)
	{
		// True when unset crew plus the ItemDef.CREW entries in item_list exceed crew_max.
		// Example: 48 unset, 3 crew entries and crew_max 50 give 51 > 50, so true; a total of
		// exactly 50 gives false.
		int	reword_crew_count = 0;

		foreach (var item in item_list)
		{
			if (item.item.category == ItemDef.CREW)
			{
				++reword_crew_count;
			}
		}

		int	unsetCrewCount = CrewUtil.GetUnsetCrewCount();
		if (unsetCrewCount + reword_crew_count > UserDataManager.Param.crew_max)
		{
			return true;
		}
		return false;
	}

	/** play HUB direction effect */
	private	IEnumerator	ExcuteDirction(GameGloryMapRewardResponse response)
	{
		SvGloryUserQuest[]	user_quests = response.glory_quests;

		// An empty quest list ends the coroutine before touch is locked or anything fades, so no
		// unlock is needed.
		if (user_quests.Length <= 0)
			yield break;

		UIManager.LockTouch();
		foreach (var item in fader)
		{
			item.StartFade(UIComponentFader.DIRECTION.OUT);
		}

		/** key : area/boss/quest */
		Dictionary<int, Dictionary<int, List<SvGloryUserQuest>>>	per_area = new Dictionary<int, Dictionary<int, List<SvGloryUserQuest>>>();	
		// Groups the returned quests by area and then by boss quest, creating each inner
		// dictionary and list the first time its key appears.
		foreach (var item in user_quests)
		{
			Dictionary<int, List<SvGloryUserQuest>>	dict = null;
			if (per_area.ContainsKey(item.area_id) == false)
			{
				dict = new Dictionary<int, List<SvGloryUserQuest>>();
				per_area.Add(item.area_id, dict);
			}
			else
			{
				dict = per_area[item.area_id];
			}

			if (dict.ContainsKey(item.boss_quest_id) == false)
			{
				dict.Add(item.boss_quest_id, new List<SvGloryUserQuest>());
			}
			dict[item.boss_quest_id].Add(item);
		}

		/** only clear */
		Dictionary<int, Dictionary<int, List<int>>>	direction_taget = new Dictionary<int, Dictionary<int, List<int>>>();

		/** play direction-effect for each area */
		foreach (var area in per_area)
		{
			/** arrange for each boss */
			foreach (var item in area.Value)
			{
				List<int>	hub_ids = new List<int>();

				// A boss group qualifies only when every quest in it has is_clear != 0; the loop
				// stops at the first uncleared one and the group is skipped. Example: area 1 with
				// boss 10 (hubs 3 and 4, both clear) and boss 11 (hub 5, not clear) plays one
				// effect for hubs 3 and 4 and records direction_taget[1][10] = [3, 4].
				bool	is_all_cleared = true;
				foreach (var quest in item.Value)
				{
					hub_ids.Add( quest.hub_id );
					if (quest.is_clear == 0)
					{
						is_all_cleared = false;
						break;
					}
				}

				if ( is_all_cleared == false )
					continue;

				if (direction_taget.ContainsKey(area.Key) == false)
				{
					direction_taget.Add(area.Key, new Dictionary<int, List<int>>());
				}
				// Each boss key occurs once per area in per_area, so this Add never meets a key
				// that is already there.
				direction_taget[area.Key].Add(item.Value[0].boss_quest_id, hub_ids);

				MapArea	area_data = DataTableManager.GetData<MapArea>(area.Key);
				// Effects run one after another, with each boss group waiting for the previous
				// effect to finish.
				yield return StartCoroutine(MapRefillDirection.Instance.StartDirection(area_data, hub_ids.ToArray()));
			}
		}

		MapRefillDirection.Instance.FoldSkipFlag();
		yield return new WaitForSeconds(0.3f);
		// Fades back in after a short pause; a fader that is still fading gets one extra frame
		// before its fade-in starts.
		foreach (var item in fader)
		{
			if (item.IsFading)
				yield return null;
			item.StartFade(UIComponentFader.DIRECTION.IN);
		}
		UIManager.UnlockTouch();

		// Hubs recorded in direction_taget switch to their explored look only when the reward list
		// window closes.
		QuestItemListWindow.OpenGloryRewardList(response.rewards, delegate() {
			foreach (var area in per_area)
			{
				if (direction_taget.ContainsKey(area.Key))
				{
					Dictionary<int, List<int>>	bosses = direction_taget[area.Key];
					foreach (var boss in bosses)
					{
						MapArea	area_data = DataTableManager.GetData<MapArea>(area.Key);
						foreach (var hub_id in boss.Value)
						{
							MapHub	hub = area_data.GetHubFromID(hub_id);
							hub.m_gameobject_2d.GetComponent<MapHubGlory>().ApplyRewardExplore();
						}
					}
				}
			}
		});
	}
};
