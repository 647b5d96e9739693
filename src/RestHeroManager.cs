/*
 * Keeps the player's resting heroes, each with its crew, in static state shared by every caller.
 * LoadRestHero fetches the list from the server once, with the lounge request, and marks it
 * loaded. Every other member calls Confirmation_Loded first and throws InvalidOperationException
 * until that load has succeeded. Lookups are linear scans of the list, by user_hero_id or by
 * reference to the hero object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class RestHeroManager
{
	/// <summary>
	/// Set only after a successful response, and nothing here clears it, so the server is asked
	/// only until one load succeeds.
	/// </summary>
	public static bool is_loaded = false;
	
	private static ConnectBase m_Connector = new ConnectBase();

	public static List<SvSoldierTeamObj> m_solder_list = new List<SvSoldierTeamObj>();

	public static void LoadRestHero(System.Action act = null)
	{

		//データが存在しなけれラドビットしてくる
		if (!is_loaded)
		{
			// On failure is_loaded stays false and act is never called, so a later call sends the
			// request again.
			m_Connector.Request(GameGetHeroLoungeRequest.Create(),
							 (bool success, ServerWebResponse resp) =>
						   {
							   GameGetHeroLoungeResponse g = (GameGetHeroLoungeResponse)resp;
							   if (success)
							   {
								   is_loaded = true;
								   foreach (SvSoldierTeamObj hero in g.soldiers)
								   {
									   // Entries whose hero has user_hero_id 0 are dropped and
									   // never stored.
									   if (hero.hero.user_hero_id != 0)
									   {
										   m_solder_list.Add(hero);
									   }
								   }
								   if (act != null)
								   {
									   act();
								   }
							   }

						   }, false);
		}
		else
		{
			if (act != null)
			{
				act();
			}
		}

	}


	public static void Insert_solder(SvUserHeroData hero, SvUserCrewData[] crews)
	{
		Confirmation_Loded();
		// No duplicate check: adding a hero that is already stored makes a second entry, and
		// lookups by id return the first one.
		SvSoldierTeamObj data = new SvSoldierTeamObj();
		data.hero = hero;
		data.crew_list = crews;
		m_solder_list.Add(data);
	}


	public static void DeleteSolder(SvUserHeroData subject)
	{
		Confirmation_Loded();

		foreach (SvSoldierTeamObj obj in m_solder_list)
		{
			// Matches the hero object with ==, not by id. Returning right after Remove stops the
			// foreach before it moves on through the changed list.
			if (obj.hero == subject)
			{
				m_solder_list.Remove(obj);
				return;
			}
		}
		Debug.LogError("検索対象の海賊を発見できませんでした。");
	}

	public static void DeleteSolder(SvSoldierTeamObj subject)
	{
		Confirmation_Loded();
		// Removes the first equal entry; a subject that is not in the list is ignored without any
		// log.
		m_solder_list.Remove(subject);

	}

	public static bool ContainsKey(long user_hero_id)
	{
		Confirmation_Loded();
		foreach (SvSoldierTeamObj obj in m_solder_list)
		{
			if (obj.hero.user_hero_id == user_hero_id)
			{
				return true;
			}
		}
		return false;
	}

	public static void UpdateSolder(SvSoldierTeamObj obj)
	{
		Confirmation_Loded();
		for (int i = 0; i < m_solder_list.Count; i++)
		{
			// Replaces the first entry with the same user_hero_id; if none matches, obj is not
			// added and nothing is logged.
			if (m_solder_list[i].hero.user_hero_id == obj.hero.user_hero_id)
			{
				m_solder_list[i] = obj;
				return;
			}
		}
	}

	public static void Confirmation_Loded()
	{
		if (!is_loaded)
		{
			throw new InvalidOperationException("RestHeroManagerの関数はLoadRestHeroを呼んだ後に使ってください。");
		}
	}

	/// <summary>
	/// それぞれの海賊で持っている仲間を一括で取れる
	/// </summary>
	public static SvSoldierTeamObj[] Get_SoldierTeams()
	{
		Confirmation_Loded();
		// The array is new, but it holds the same team objects as the list, so changes to them
		// show in the cache.
		return m_solder_list.ToArray();
	}
	/// <summary>
	///user_hero_idで指定して海賊を取得
	/// </summary>
	public static SvSoldierTeamObj Get_SoldierTeam(long user_hero_id)
	{
		Confirmation_Loded();
		foreach (SvSoldierTeamObj obj in m_solder_list)
		{
			if (obj.hero.user_hero_id == user_hero_id)
			{
				return obj;
			}
		}
		Debug.LogError("検索対象の海賊を発見できませんでした。");
		// Not found gives null after an error log, so callers must check for null.
		return null;
	}

	/// <summary>
	/// 海賊だけ一括で取れる
	/// </summary>
	public static SvUserHeroData[] Get_UserHeroDatas()
	{
		Confirmation_Loded();
		List<SvUserHeroData> Heroes = new List<SvUserHeroData>();
		foreach (SvSoldierTeamObj obj in m_solder_list)
		{
			Heroes.Add(obj.hero);
		}
		return Heroes.ToArray();
	}

	public static SvUserHeroData Get_UserHeroData(long user_hero_id)
	{
		Confirmation_Loded();
		foreach (SvSoldierTeamObj obj in m_solder_list)
		{
			if (obj.hero.user_hero_id == user_hero_id)
			{
				return obj.hero;
			}
		}
		Debug.LogError("検索対象の海賊を発見できませんでした。");
		return null;
	}

	/// <summary>
	/// 引数に渡した海賊の仲間を返す
	/// </summary>
	public static SvUserCrewData[] Get_UserCrewData(SvUserHeroData subject)
	{
		Confirmation_Loded();
		List<SvUserHeroData> Crews = new List<SvUserHeroData>();
		foreach (SvSoldierTeamObj obj in m_solder_list)
		{
			if (obj.hero == subject)
			{
				return obj.crew_list;
			}
		}
		Debug.LogError("検索対象の海賊を発見できませんでした。");
		return null;
	}
}
