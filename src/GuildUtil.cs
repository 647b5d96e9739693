/*
 * Static helpers for guild data: they sum member power, find the leader, filter members by role,
 * read the guild creation level and gold cost from define data, and map roles to labels and
 * permissions. A member's power is hero_power plus ship_power, and guild power adds that up over
 * the array.
 */
using UnityEngine;
using LinqWrapper;

public class GuildUtil
{
    // guild_status of a searched guild (GameDef.GUILD_STATUS_*)
    public static class AccessStatus
    {
        public const int NORMAL = GameDef.GUILD_STATUS_OTHER;
        public const int APPROVAL = GameDef.GUILD_STATUS_MY_GUILD;
        public const int REQUESTED = GameDef.GUILD_STATUS_REQUEST;
    }

    public static int GetGuildPower(SvGuildMember[] members)
    {
        int guild_power = 0;
        // An empty array gives 0.
        foreach (SvGuildMember member in members)
        {
            guild_power += GetMemberPower(member);
        }
        return guild_power;
    }

    /// <summary>
    /// Returns the power of the first member with the leader role, or 0 if there is none; e.g. a
    /// leader with 500 hero and 300 ship power gives 800.
    /// </summary>
    public static int GetGuildLeaderPower(SvGuildMember[] members)
    {
        foreach (SvGuildMember member in members)
        {
            if (member.roll_status == GameDef.GUILD_MEMBER_STATUS_LEADER)
            {
                return GetMemberPower(member);
            }
        }
        return 0;
    }

    public static int GetMemberPower(SvGuildMember member)
    {
        return member.hero_power + member.ship_power;
    }

    public static bool CanGuildCreateLevel()
    {
        return UserDataManager.Param.level >= GetGuildCreateLevelCondition();
    }

    public static int GetGuildCreateLevelCondition()
    {
        // The define value is floored, so a value of 10.9 would require level 10.
        return Mathf.FloorToInt(BaseDataManager.GetDefineData(DefineDataType.GUILD_CREATE_LEVEL_CONDITION));
    }

    public static int GetGuildCreateGoldCost()
    {
        return Mathf.FloorToInt(BaseDataManager.GetDefineData(DefineDataType.GUILD_CREATE_GOLD_COST));
    }

    /// <summary>
    /// Returns the first leader, or null if no member has that role, while GetGuildLeaderPower
    /// returns 0 in the same case.
    /// </summary>
    public static SvGuildMember GetLeader(SvGuildMember[] members)
    {
        SvGuildMember[] ary = GetMemberByRollStatus(members, GameDef.GUILD_MEMBER_STATUS_LEADER);
        if (ary != null && ary.Length > 0)
        {
            return ary.First();
        }
        return null;
    }

    public static SvGuildMember[] GetMemberByRollStatus(SvGuildMember[] members, int roll_status)
    {
        return members.Where(member => member.roll_status == roll_status).ToArray<SvGuildMember>();
    }

    /// <summary>
    /// Every role except NORMAL may accept join requests, including values not in the enum.
    /// </summary>
    public static bool CanAcceptJoinRequest(int roll_status)
    {
        bool can_select = true;

        if( roll_status == GameDef.GUILD_MEMBER_STATUS_NORMAL )
        {
            can_select = false;
        }

        return can_select;
    }

    /// <summary>
    /// Returns the localized label for leader, sub-leader or normal; any other role gives an empty
    /// string.
    /// </summary>
    public static string GetRollStatusName(int roll_status)
    {
        string roll_text = string.Empty;
        switch (roll_status){
        case GameDef.GUILD_MEMBER_STATUS_LEADER:
            roll_text = Localization.Get("GUILD_WINDOW_TOP_OFFICER_EDIT_LEADER");
            break;

        case GameDef.GUILD_MEMBER_STATUS_SUB_LEADER:
            roll_text =  Localization.Get("GUILD_WINDOW_TOP_OFFICER_EDIT_SUB_LEADER");
            break;

        case GameDef.GUILD_MEMBER_STATUS_NORMAL:
            roll_text = Localization.Get("GUILD_WINDOW_TOP_OFFICER_EDIT_NORMAL");
            break;
        }
        return roll_text;
    }

}
