/*
 * A friend's profile: user level and name, leader hero stats, last play time, status and new
 * flags, shared quest position, area and limit time, league data for two modes and honor info.
 */
using System;

[Serializable]
public class SvFriendProfileData
{
	public int user_id;
	public int level;
	public string name;
	public int hero_id;
	public int hero_rarity;
	public int hero_level;
	public int hero_awakening;
	public int hero_hp;
	public int hero_atk;
	public int hero_cannon_skill;
	public int hero_cannon_interval;
	public int hero_job_level;
	public int hero_event_effect;
	public long last_play_time;
	public int status;
	public int is_new;
	public int simu_bttl_flg;
	public int rank;
	public int share_quest_position_id;
	public long share_quest_limit_time;
	public int share_quest_area_id;
	/// <summary>
	/// pvp and ga share the SvUserLeagueData type, one instance per mode.
	/// </summary>
	public SvUserLeagueData pvp;
	public SvUserLeagueData ga;
	public SvHonorInfo honorObjs;
}
