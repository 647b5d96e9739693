/*
 * Decides which campaigns in UserDataManager.Campaign apply to a request. Entries are matched by
 * type and by optional area, quest-type and quest-id filters held in param3, param4 and param5,
 * and IsCampaignValid then checks each entry's start/end window. HasCampaign matches without
 * looking at time, so GetCampaignID and GetCost pair it with IsCampaignValid. GetCost applies a
 * matched campaign's param1 percentage to a value. StartBattle caches the campaigns valid for the
 * last base quest in a static list that IsBattleCampaign reads, so StartBattle must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// キャンペーン用ユーティリティ
/// </summary>
public class CampaignUtil
{
	/// <summary>
	/// キャンペーン対象かどうか
	/// </summary>
	/// <param name="out_sv_campaign_data"></param>
	/// <param name="campaign_type"></param>
	/// <param name="area"></param>
	/// <returns></returns>
	public static bool HasCampaign(out SvCampaignData out_sv_campaign_data,
		CampaignTypeDef campaign_type, int area_id = 0, int quest_type = 0, int quest_id = 0)
	{
		// The out value is null on every false return, so callers can test either the result or
		// the out value.
		out_sv_campaign_data = null;

		if (TestDefine.TEST_MODE)
		{
			return false;
		}

		// Each filter is skipped when the campaign holds 0 or -1 or the argument is 0. For
		// example, param3=5 passes with area_id 0 or 5 and fails with 3. Only the first match is
		// returned, even if a later entry is the one inside its time window.
		out_sv_campaign_data = UserDataManager.Campaign.Find(
			 (a) =>
			 {
				 if (a.type == (int)campaign_type)
				 {
					 if (a.param3 == 0 ||	//絞り込み無し
	a.param3 == -1 ||//絞り込み無し。『いずれかのエリア』
	 area_id == 0 ||//エリアが指定されていない場合は無視
	a.param3 == area_id)						//エリアで絞り込み
					 {
						 if (a.param4 == 0 || //絞り込み無し
						 a.param4 == -1 ||//絞り込み無し。『すべてのクエスト』
						 quest_type == 0 ||//クエスト種別が指定されていない場合は無視
						a.param4 == quest_type)//クエスト種別で絞り込み
						 {
							 if (a.param5 == 0 || //絞り込み無し
							 a.param5 == -1 ||//絞り込み無し。『すべてのクエスト』は無い。
							 quest_id == 0 ||//クエストIDが指定されていない場合は無視
							 a.param5 == quest_id)//クエストIDで絞り込み
							 {
								 return true;
							 }
						 }
					 }
				 }
				 return false;
			 }
		);
		if (out_sv_campaign_data == null)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// キャンペーンのタイプが有効かどうか
	/// エリア判定なし
	/// </summary>
	/// <param name="campaign"></param>
	/// <returns></returns>
	public static bool IsCampaignValid(CampaignTypeDef campaign)
	{
		// This takes the first entry of the type and ignores all filters. The overload below runs
		// with area 0, so only the time window decides the result.
		var camp_data = UserDataManager.Campaign.Find((a) => { return (a.type == (int)campaign); });

		if (camp_data == null)
		{
			return false;
		}

		return IsCampaignValid(camp_data);
	}
	/// <summary>
	/// キャンペーンが有効かどうか
	/// </summary>
	/// <param name="campaign_data"></param>
	/// <param name="area_id"></param>
	/// <returns></returns>
	public static bool IsCampaignValid(SvCampaignData campaign_data, int area_id = 0, int quest_type = 0, int quest_id = 0)
	{
		//エリア決められているキャンペーンかを確認
		bool is_area = IsCampaignAreaValid(campaign_data, area_id, quest_type, quest_id);
		if (!is_area)
		{
			return false;
		}
		// The window is start inclusive and end exclusive, so the campaign is valid for start <=
		// now < end.
		System.DateTime start_time = TimeUtil.GetDateTime(campaign_data.start, true);
		System.DateTime end_time = TimeUtil.GetDateTime(campaign_data.end, true);

		if ((start_time <= TimeUtil.Now) && (TimeUtil.Now < end_time))
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// エリア決められているキャンペーンかを確認
	/// </summary>
	/// <param name="campaign_data"></param>
	/// <param name="area_id"></param>
	/// <param name="quest_type"></param>
	/// <param name="quest_id"></param>
	/// <returns></returns>
	public static bool IsCampaignAreaValid(SvCampaignData campaign_data, int area_id, int quest_type = 0, int quest_id = 0)
	{
		bool is_valid = false;

		// An area of 0 skips the area check entirely, so every type counts as valid here.
		if (area_id != 0)
		{
			switch ((CampaignTypeDef)campaign_data.type)
			{
				case CampaignTypeDef.QUEST_REQ_STAMINA_RATE:
				case CampaignTypeDef.QUEST_RESOURCE_REWARD_RATE:
				case CampaignTypeDef.QUEST_ITEM_DROP_RATE:
				case CampaignTypeDef.QUEST_CREW_DROP_RATE:
				case CampaignTypeDef.QUEST_SP_SHIP_APPEAR_RATE:
				case CampaignTypeDef.QUEST_HIGH_RARITY_CREW_DROP_RATE:
                case CampaignTypeDef.QUEST_SHIP_DRAWING_DROP_RATE:
                case CampaignTypeDef.QUEST_HERO_WANTED_POSTER_DROP_RATE:
                case CampaignTypeDef.QUEST_EXP_RATE:
                case CampaignTypeDef.CHEST_EVENT_FEVER:
                case CampaignTypeDef.CHEST_EVENT_RUSH:
					// The area must be one of the ids from the campaign's map series. If no id
					// matches, the loop ends and is_valid stays false.
					int[] valid_area_id = GetValidAreaIds(campaign_data);
					foreach (int valid_id in valid_area_id)
					{
						if (area_id == valid_id)
						{
							// valid_id equals area_id here, so this is the same area filter
							// HasCampaign applies.
							if (campaign_data.param3 == 0 ||	//絞り込み無し
								campaign_data.param3 == -1 ||//絞り込み無し。『いずれかのエリア』
								campaign_data.param3 == valid_id)						//エリアで絞り込み
							{
								if (campaign_data.param4 == 0 || //絞り込み無し
								 campaign_data.param4 == -1 ||//絞り込み無し。『すべてのクエスト』
								 quest_type == 0 ||//クエスト種別が指定されていない場合は無視
								campaign_data.param4 == quest_type)//クエスト種別で絞り込み
								{
									if (campaign_data.param5 == 0 || //絞り込み無し
									 campaign_data.param5 == -1 ||//絞り込み無し。『すべてのクエスト』
									 quest_id == 0 ||//クエストIDが指定されていない場合は無視
									 campaign_data.param5 == quest_id)//クエストIDで絞り込み
									{
										is_valid = true;
									}
								}
							}
							break;
						}
					}

					break;
				default:
					// Types not listed above have no area restriction.
					is_valid = true;
					break;
			}

		}
		else
		{
			is_valid = true;
		}
		return is_valid;

	}
	/// <summary>
	/// 適用されているキャンペーンIDを返す
	/// </summary>
	/// <param name="campaign_def"></param>
	/// <returns>返り値が0以下の場合は、キャンペーン無し</returns>
	public static int GetCampaignID(CampaignTypeDef campaign_def)
	{
		int campaign_id = 0;
		SvCampaignData camp_data;
		// This returns 0 when no entry of the type exists or the first one is outside its time
		// window.
		if (CampaignUtil.HasCampaign(out camp_data, campaign_def) && IsCampaignValid(camp_data))
		{
			campaign_id = camp_data.campaign_id;
		}
		return campaign_id;
	}
	/// <summary>
	/// 現在有効なのキャンペーンリストを返す
	/// </summary>
	/// <param name="area_id">指定するとそのエリアのキャンペーンを表示する、0の場合はエリアを考慮しない</param>
	/// <returns></returns>
	public static List<SvCampaignData> GetCurrentCampaigns(int area_id = 0)
	{
		List<SvCampaignData> campaigns = new List<SvCampaignData>();

		// With the default area of 0, only the time window filters the list.
		foreach (SvCampaignData campaign_data in UserDataManager.Campaign)
		{
			if (IsCampaignValid(campaign_data, area_id, 0, 0))
			{
				campaigns.Add(campaign_data);
			}
		}

		return campaigns;
	}

	/// <summary>
	/// キャンペーンによる発生値(消費or獲得)の補正
	/// ・発生値が正の場合は消費、負の場合は獲得として扱います。
	/// </summary>
	/// <param name="cost"></param>
	/// <param name="type"></param>
	/// <returns></returns>
	public static int GetCost(int cost, CampaignTypeDef type, int area_id = 0, int quest_type = 0, int quest_id = 0)
	{
		// Types not listed here return the cost unchanged.
		switch (type)
		{
			//消費コストの割引
			case CampaignTypeDef.SCOUT_RESET_DISCOUNT_RATE:
			case CampaignTypeDef.STAMINA_DISCOUNT_RATE:
			case CampaignTypeDef.PVPCOST_DISCOUNT_RATE:
			case CampaignTypeDef.QUEST_REQ_STAMINA_RATE:
			case CampaignTypeDef.SCOUT_RATE:
			case CampaignTypeDef.CREW_LEVELUP_DISCOUNT_RATE:
			case CampaignTypeDef.DOCKYARD_PURCHASE_RATE:
			case CampaignTypeDef.DOCKYARD_RESET_RATE:
			case CampaignTypeDef.GACOST_DISCOUNT_RATE:
				SvCampaignData camp_data;
				if (HasCampaign(out camp_data, type, area_id, quest_type, quest_id) && IsCampaignValid(camp_data, area_id, quest_type, quest_id))
				{
					// This subtracts a percentage using integer math, which truncates. For
					// example, cost 30 with param1 50 gives 15, and cost 7 with param1 50 gives 7
					// - 3 = 4.
					cost -= cost * camp_data.param1 / 100;
				}
				break;
			case CampaignTypeDef.DAILY_MISSION_REWARD_RATE:
				if (HasCampaign(out camp_data, type, area_id, quest_type, quest_id) && IsCampaignValid(camp_data, area_id, quest_type, quest_id))
				{
					// This replaces the value with param1 percent of itself. For example, 10 with
					// param1 200 gives 20.
					cost = cost * camp_data.param1 / 100;
				}
				break;
		}
		return cost;
	}

	//クエストの開始処理で使う
	#region CampaignUtil.StartBattle
	/// <summary>
	/// クエスト開始の処理用
	/// このキャンペーンに該当する物だけが加算される
	/// フィルター=戦闘開始から終了の間で発生するキャンペーン
	/// Local.Get( "QUEST_BATTLE_SPEED_UP" ); 速度上昇
	/// Local.Get( "QUEST_REQ_STAMINA_REDUCE" ); たんれん誠意さ
	/// Local.Get( "QUEST_ITEM_DROP_RATE_UP" ); ドロップ率UP
	/// Local.Get( "QUEST_RC_DROP_RATE_UP" ); リソース大盤振る舞い
	/// Local.Get( "QUEST_CREW_DROP_RATE_UP" ); 乗組員大盤振る舞い
	/// </summary>
	/// <param name="filter"></param>
	/// <returns></returns>
	public static List<SvCampaignData> StartBattle(CampaignTypeDef[] filter, bool is_pvp)
	{
		// Each call replaces the cache that IsBattleCampaign reads.
		m_battle_start_campaign = new List<SvCampaignData>();

		foreach (CampaignTypeDef campaign in filter)
		{
			SvQuestData quest_base = QuestUtil.GetLastBaseQuest();

			SvCampaignData camp_data = UserDataManager.Campaign.Find(
					 (a) =>
					 {
						 return (
							 a.type == (int)campaign &&
							 IsCampaignValid(
								 a,
								 is_pvp ? 0 : quest_base.area_id,
								 is_pvp ? 0 : quest_base.type,
								 is_pvp ? 0 : quest_base.id));
					 }
				);

			if (camp_data != null)
			{
				m_battle_start_campaign.Add(camp_data);
			}
		}

		return m_battle_start_campaign;
	}

	private static List<SvCampaignData> m_battle_start_campaign;
	public static bool IsBattleCampaign(out SvCampaignData out_sv_campaign_data, CampaignTypeDef campaign_type)
	{
		out_sv_campaign_data = null;
		// This returns false until StartBattle has run, while the intro tutorial is unfinished, or
		// in test mode.
		if (m_battle_start_campaign == null)
		{
			return false;
		}

		if (!TutorialManager.IsIntroDone)
		{
			return false;
		}
		if (TestDefine.TEST_MODE)
		{
			return false;
		}

		foreach (SvCampaignData campaign in m_battle_start_campaign)
		{
			if (campaign.type == (int)campaign_type)
			{
				out_sv_campaign_data = campaign;
				return true;
			}
		}
		return false;
	}
	#endregion

	/// <summary>
	/// Takes the area ids of the map series whose id is param2. For guild-command campaigns with
	/// param2 1 or 6, it adds the ids of a second series. Union drops ids present in both.
	/// </summary>
	private static int[] GetValidAreaIds(SvCampaignData campaign_data)
	{
		// 対象エリアID
		var target_area_id = DataTableManager.GetData<MapSeries>(campaign_data.param2).GetIds();

		// ギルドコマンド祭りキャンペーン用のエリア指定
		if (campaign_data.is_guild_cmd == 1)
		{
			switch (campaign_data.param2)
			{
				// 東リオレウス操船記
				case 1:
					var add_area_id = DataTableManager.GetData<MapSeries>(GameDef.MAP_SERIES_NORMAL_2ND).GetIds();
					target_area_id = target_area_id.Union(add_area_id).ToArray();
					break;
				// 神秘へのいざない
				case 6:
					var add2_area_id = DataTableManager.GetData<MapSeries>(GameDef.MAP_SERIES_HARD_2ND).GetIds();
					target_area_id = target_area_id.Union(add2_area_id).ToArray();
					break;
			}
		}
		return target_area_id;
	}
}

// SvCampaignData.is_guild_cmd
public static class IS_GUILD_CMD_CAMPAIGN
{
	/// <summary>
	/// GetValidAreaIds compares is_guild_cmd with the literal 1, which is the same value as this
	/// constant.
	/// </summary>
	public const int ON = 1;
}
