/*
 * Wraps a GvG map response into views for the battle screens: one GvGGuildDataWork per side, an
 * optional array of GvgAttackLogWork entries built from the map logs, and the phase, term, season
 * and timing values copied from the response. The constructor does all the copying in one pass.
 * GvGGuildDataWork keeps its own defender list so that a single location can be replaced later,
 * and it looks up user names in its member array. The other GvG views in this document read this
 * data through the static GvGMain.GvgData.
 */
using System.Collections.Generic;

/// <summary>
/// GvGで使用するデータ管理クラス.
/// </summary>
public class GvGDataWork
{
    // phase_id
    public const int PREPARE = 0;
    public const int PROVISION = GameDef.GVG_PHASE_PROVISION;
    public const int BATTLE = GameDef.GVG_PHASE_BATTLE;
    public const int RESULT = GameDef.GVG_PHASE_RESULT;

    /// <summary>
    /// Builds every field from one response. The player's guild gets the defence map texture and
    /// the enemy gets the attack map texture, and the is_players_guild flag marks which side is
    /// which.
    /// </summary>
    public GvGDataWork(GameGvgMapResponse resp)
    {
        my_guild = new GvGGuildDataWork(resp.my_guild, resp.map_data.defence_map_tex, true);
        enemy_guild = new GvGGuildDataWork(resp.enmy_guild, resp.map_data.attack_map_tex, false);

        // Without map logs the array stays null, so MapUpdateWorks returns null and
        // IsUpdateReqiered is false.
        if (resp.map_logs != null)
        {
            gvg_map_update_works = new GvgAttackLogWork[resp.map_logs.Length];
            for (int i = 0; i < gvg_map_update_works.Length; ++i)
                gvg_map_update_works[i] = new GvgAttackLogWork(resp.map_logs[i]);
        }
        map_data = resp.map_data;
        phase_id = resp.phase_id;
        term_id = resp.term_id;
        season_id = resp.season_id;
        start_time = resp.start_time;
        end_time = resp.end_time;
        last_access = resp.last_gvg_access;

        RecoverTime = resp.recover_time;
        // The server sends the last-term flag as an int, and only exactly 1 counts as true.
        IsLastTerm = resp.is_last_term == 1;
		
        // Stamina comes from the member whose user_id matches the logged-in user. If no member
        // matches, both values stay 0.
        if (resp.my_guild.members != null)
        {
            foreach (var i in resp.my_guild.members)
            {
                if (UserDataManager.UserID == i.user_id)
                {
                    GvgStaminaMax = i.stamina_max;
                    GvgStaminaCrnt = i.stamina_crnt;
                }
            }
        }
    }
    private SvGvGMap map_data;
    private GvGGuildDataWork my_guild;
    private GvGGuildDataWork enemy_guild;
    private GvgAttackLogWork[] gvg_map_update_works;

    private int season_id;
    private int term_id;
    private int phase_id;
    private long start_time;
    private long end_time;
    private long last_access;
    private string defence_map_name;
    private string attack_map_name;

    public GvGGuildDataWork MySide { get { return my_guild; } }
    public GvGGuildDataWork EnemySide { get { return enemy_guild; } }
    public GvgAttackLogWork[] MapUpdateWorks { get { return gvg_map_update_works; } }
    public int PhaseId { get { return phase_id; } }

    public int SeasonId { get { return season_id; } }
    public int TermId { get { return term_id; } }

    /// <summary>
    /// True only in phase 2 with at least one map log. For example, three logs in phase 1 still
    /// give false.
    /// </summary>
    public bool IsUpdateReqiered { get { return MapUpdateWorks != null && MapUpdateWorks.Length > 0 && PhaseId == 2; } }
    public long PhaseStartTime { get { return start_time; } }
    public long PhaseEndTime { get { return end_time; } }
    public long LastAccessTime { get { return last_access; } }

    public string RecoverTime { get; private set; }
    public bool IsLastTerm { get; private set; }

    /// <summary>
    /// Picks the map's track for phases 1 to 3. Any other phase, including PREPARE (0), gives an
    /// empty string.
    /// </summary>
    public string Bgm
    {
        get
        {
            if (phase_id == 1)
                return map_data.provision_bgm;
            else if (phase_id == 2)
                return map_data.battle_bgm;
            else if (phase_id == 3)
                return map_data.result_bgm;
            else
                return string.Empty;
        }
    }

    /// <summary>
    /// The public setters let callers change stamina after construction; the constructor only seeds
    /// the values from the member list.
    /// </summary>
    public int GvgStaminaCrnt { get; set; }
    public int GvgStaminaMax { get; set; }
}

/// <summary>
/// Data for set gvg data  by each guild.
/// </summary>
public class GvGGuildDataWork
{
    /// <summary>
    /// Copies the guild's server data. Defenders go into a new list, which is empty if the server
    /// sent none, so UpdateDefenders can edit it without touching the response array.
    /// </summary>
    public GvGGuildDataWork(SvGvGGuild guild_data, string map_name, bool is_players_guild)
    {
        this.IsPlayersGuild = is_players_guild;

        guild_name = guild_data.guild_name;
        locations = guild_data.locations;
        defenders = new List<SvGvGDefender>();
        if (guild_data.defenders != null) defenders.AddRange(guild_data.defenders);
        members = guild_data.members;
        this.map_name = map_name;

        point_denominator = guild_data.point_denominator;
        point_numerator = guild_data.point_numerator;
        repeat_count = guild_data.repeat_count;
        guild_id = guild_data.guild_id;
    }

    private int guild_id;
    private string guild_name;
    public SvGvGLocation[] locations;
    public List<SvGvGDefender> defenders;
    public SvGvgMember[] members;
    public string map_name;

    int point_denominator;
    int point_numerator;
    int repeat_count;

    public bool IsPlayersGuild { get; private set; }
    public string GuildName { get { return guild_name; } }
    public int PointDenominator { get { return point_denominator; } }
    public int PointNumerator { get { return point_numerator; } }
    public int RepeatCount { get { return repeat_count; } }
    public int GuildID { get { return guild_id; } }

    /// <summary>
    /// Replaces every defender at one location by removing all entries with that location_id and
    /// then appending the given array as it is. For example, entries at locations 3, 3 and 5
    /// updated with (3, [x]) leave the one at 5 followed by x. The appended entries are not checked
    /// against location_id.
    /// </summary>
    public void UpdateDefenders(int location_id, SvGvGDefender[] defenders)
    {
        this.defenders.RemoveAll(i => i.location_id == location_id);
        this.defenders.AddRange(defenders);
    }

    /// <summary>
    /// Searches members in order by user_id and returns the first match's name, or an empty string
    /// when no member has that id.
    /// </summary>
    public string GetUserName(int user_id)
    {
        foreach (SvGvgMember d in this.members)
        {
            if (d.user_id == user_id) return d.name;
        }
        return string.Empty;
    }
}

/// <summary>
/// The update data of map.
/// </summary>
public class GvgAttackLogWork
{
    /// <summary>
    /// Copies one map update entry field by field; the server field defense_guild goes into
    /// defense_guild_id.
    /// </summary>
    public GvgAttackLogWork(SvGvgMapUpdate log)
    {
        attack_id = log.attack_id;
        defender_name = log.defender_name;
        defense_location_id = log.defense_location_id;
        defense_guild_id = log.defense_guild;
        defense_user_id = log.defense_user_id;
        get_point = log.get_point;
        is_succeeded = log.is_succeeded;
        round_id = log.round_id;
        attacker_name = log.attacker_name;
        attacker_hero_aw = log.attacker_hero_aw;
        attacker_hero_id = log.attacker_hero_id;
        attacker_user_id = log.attacker_user_id;
        attacker_roll = log.attacker_roll;
    }

    public int attack_id;
    public int defense_location_id;
    public int defense_guild_id;
    public int defense_user_id;
    public string attacker_name;
    public int attacker_user_id;
    public int attacker_hero_id;
    public int attacker_hero_aw;
    public int attacker_roll;
    public string defender_name;
    public int round_id;
    public int get_point;
    public int is_succeeded;
}
