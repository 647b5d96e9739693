/*
 * Static helpers shared by the league screens. They cover lookups into league tables with
 * fallbacks for unknown IDs, checks on server state codes, builders for localized text, and
 * builders for hero and ship icons. League metadata comes from DataTableManager's ClLeagueData,
 * except the name, which comes from BaseDataManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeagueUtil
{
	/// <summary>
	/// An unknown league ID yields an empty name rather than null.
	/// </summary>
	public static string GetLeagueName(int league_id)
	{
		SvLeagueData leagueData = BaseDataManager.GetLeagueData(league_id);
		if (leagueData != null)
		{
			return leagueData.name;
		}
		return string.Empty;
	}

	/// <summary>
	/// Unknown IDs fall back to a fixed default sprite; GetLeagueBgSprite does the same for
	/// backgrounds.
	/// </summary>
	public static string GetLeagueIconSprite(int league_id)
	{
		ClLeagueData data = DataTableManager.GetData<ClLeagueData>(league_id);
		if (data != null)
		{
			return data.icon_name;
		}
		return "league_icon_01";
	}

	public static string GetLeagueBgSprite(int league_id)
	{
		ClLeagueData data = DataTableManager.GetData<ClLeagueData>(league_id);
		if (data != null)
		{
			return data.bg_name;
		}
		return "league_ornament_01";
	}

	public static string GetLeagueBgSpriteFixed(League.Type type)
	{
		// The array is indexed by the type's integer value, so it needs an entry for every type
		// passed in.
		return League.Define.FIXED_BG_SPRITE[(int)type];
	}

	/// <summary>
	/// Maps each league type to the code sent in requests; unlisted types get the PvP code.
	/// </summary>
	public static int GetRequestLeagueType(League.Type type)
	{
		switch (type)
		{
		case League.Type.PvP:
			return 1;
		case League.Type.GA:
			return 6;
		case League.Type.Conquest:
			return 8;
		default:
			return 1;
		}
	}

	/// <summary>
	/// Unknown leagues return int.MaxValue, so they come after every known league in an ascending
	/// sort.
	/// </summary>
	public static int GetLeagueOrder(int league_id)
	{
		ClLeagueData data = DataTableManager.GetData<ClLeagueData>(league_id);
		if (data != null)
		{
			return data.order;
		}
		return int.MaxValue;
	}

	public static bool IsNeedCheckRankingResult(int state)
	{
		return state == 1;
	}

	/// <summary>
	/// Any positive ID counts as entered; 0 or less means the player belongs to no league.
	/// </summary>
	public static bool IsEntry(int league_id)
	{
		return league_id > 0;
	}

	public static bool IsAggregating(SvUserLeagueData league_data)
	{
		// A null league record counts as not aggregating.
		if (league_data == null)
		{
			return false;
		}
		return IsAggregating(league_data.open_state);
	}

	public static bool IsAggregating(int open_state)
	{
		return open_state == 2;
	}

	public static bool IsAggregating(League.Type league_type)
	{
		// Reads the player's own league record for the type; a type not listed here counts as
		// aggregating.
		switch (league_type)
		{
		case League.Type.PvP:
			return IsAggregating(UserDataManager.LeaguePvP);
		case League.Type.GA:
			return IsAggregating(UserDataManager.LeagueGA);
		case League.Type.Conquest:
			return IsAggregating(UserDataManager.LeagueConquest);
		default:
			return true;
		}
	}

	public static bool IsValidLeagueID(int league_id)
	{
		ClLeagueData data = DataTableManager.GetData<ClLeagueData>(league_id);
		return data != null;
	}

	/// <summary>
	/// Only the first ID of each type's range counts as the top league; unlisted types use the PvP
	/// check.
	/// </summary>
	public static bool IsTopLeague(League.Type type, int league_id)
	{
		switch (type)
		{
		case League.Type.PvP:
			return league_id == 1001;
		case League.Type.GA:
			return league_id == 6001;
		case League.Type.Conquest:
			return league_id == 1001;
		default:
			return league_id == 1001;
		}
	}

	/// <summary>
	/// Walks consecutive IDs upward from the type's top league and stops at the first ID with no
	/// table entry. Example: if PvP entries exist for 1001 to 1005 but not 1006, the result is
	/// those five IDs; a missing first entry gives an empty array.
	/// </summary>
	public static int[] GetLeaguIds(League.Type type)
	{
		List<int> league_ids = new List<int>();
		int league_id = 0;
		switch (type)
		{
		case League.Type.PvP:
			league_id = 1001;
			break;
		case League.Type.GA:
			league_id = 6001;
			break;
		case League.Type.Conquest:
			league_id = 1001;
			break;
		default:
			league_id = 1001;
			break;
		}
		while (true)
		{
			ClLeagueData data = DataTableManager.GetData<ClLeagueData>(league_id);
			if (data == null)
			{
				break;
			}
			league_ids.Add(league_id);
			league_id++;
		}
		return league_ids.ToArray();
	}

	public static string GetLvText(int lv)
	{
		return string.Format(Localization.Get("COMMON_PLAYER_PARAM_LEVEL"), lv);
	}

	public static string GetRankText(int rank)
	{
		// Ranks of 0 or less show the rank-out text.
		if (rank > 0)
		{
			return string.Format(Localization.Get("LEAGUE_RANK"), rank);
		}
		return Localization.Get("LEAGUE_RANK_OUT");
	}

	public static string GetNotEntryText()
	{
		return Localization.Get("LEAGUE_NOT_BELONG");
	}

	public static string GetPointText(int point)
	{
		// Negative points are shown as 0, so -5 prints as 0.
		point = Mathf.Max(0, point);
		return string.Format(Localization.Get("LEAGUE_POINT"), point);
	}

	public static string GetBlockNameText(string block, bool wrap = false)
	{
		// A null or empty block name gives an empty string; wrap selects the alternate format key.
		if (string.IsNullOrEmpty(block))
		{
			return string.Empty;
		}
		string key = (wrap ? "LEAGUE_BLOCK_WRAP" : "LEAGUE_BLOCK");
		return string.Format(Localization.Get(key), block);
	}

	public static string GetPlayerDetailText()
	{
		return Localization.Get("LEAGUE_TOP_PLAYER_DETAIL");
	}

	public static string GetRankingStatusTitleText()
	{
		return Localization.Get("LEAGUE_TOP_RANKING_STATUS_TITLE");
	}

	public static string GetTimeText(long time)
	{
		// A time of 0 or less shows the no-time text.
		if (time > 0)
		{
			return string.Format(Localization.Get("LEAGUE_TIME_FORMAT"), TimeUtil.GetDateTime(time, true));
		}
		return Localization.Get("LEAGUE_NO_TIME");
	}

	public static string GetRankStatusText(int rank_status)
	{
		// 1 maps to up, 2 to down, and every other status to none.
		switch (rank_status)
		{
		default:
			return Localization.Get("LEAGUE_RANK_STATUS_NONE");
		case 1:
			return Localization.Get("LEAGUE_RANK_STATUS_UP");
		case 2:
			return Localization.Get("LEAGUE_RANK_STATUS_DOWN");
		}
	}

	/// <summary>
	/// Builds a hero icon under icon_root with an identity local transform and depth 5, turning the
	/// ranking entry's hero fields into user hero data. The awakening flag is computed once and
	/// used for both the data and the icon.
	/// </summary>
	public static HeroIcon CreateHeroIcon(Transform icon_root, SvLeagueRankingPlayer player)
	{
		HeroIcon hero_icon = HeroIcon.Create();
		hero_icon.SetDepth(5);
		Transform icon_transform = hero_icon.transform;
		icon_transform.parent = icon_root;
		icon_transform.localPosition = Vector3.zero;
		icon_transform.localRotation = Quaternion.identity;
		icon_transform.localScale = Vector3.one;
		int hero_id = player.hero_id;
		bool is_awoken = HeroUtil.IsAwoken((HeroAwakeningTypeDef)player.hero_awakening);
		SvUserHeroData user_hero_data = HeroUtil.Convert2UserData(hero_id, player.hero_level, player.hero_rarity, 0, 0, is_awoken, player.hero_job_level);
		hero_icon.SetHero(user_hero_data, is_awoken, HeroUtil.GetEventEffectValue_ItemDrop(hero_id, false), HeroUtil.GetEventEffectValue_Exp(hero_id, false), 0f, false);
		return hero_icon;
	}

	/// <summary>
	/// Adds one ship icon per party member under the grid, with collider and button disabled so the
	/// icons don't react to input. The grid is then asked to lay them out once on its next update.
	/// </summary>
	public static void CreateHeroDeckOne(SvShipAllData[] party, UIGrid ui_grid)
	{
		for (int i = 0; i < party.Length; i++)
		{
			SvShipAllData ship_data = party[i];
			ShipIcon ship_icon = ShipIcon.Create();
			ship_icon.SetShip(ship_data, false);
			ship_icon.SetHeroIcon();
			ship_icon.SetActiveCollider(false);
			ship_icon.gameObject.transform.parent = ui_grid.gameObject.transform;
			ship_icon.gameObject.transform.localScale = Vector3.one;
			ship_icon.gameObject.transform.localPosition = Vector3.zero;
			ship_icon.GetButton().enabled = false;
			ship_icon.SetDepth(5);
		}
		ui_grid.repositionNow = true;
	}
}
