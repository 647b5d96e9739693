/*
 * Each test fills the inherited base and user data, calls Apply to hand them to the managers, then
 * asks the game's guild helpers and list components for their answers. The constructor adds the
 * founding conditions to the base data before any test runs, and Dispose clears the guild the
 * member-list test plants before the engine is reset.
 */
using UnityEngine;
using Xunit;

// The guild's rules: who may found a guild and what it costs (GuildUtil, ResourceConsumeManager),
// a guild's power and leader, and a member's rank on the member list (GuildTopMemberList). Each
// test builds its own base data, user data and guild.
[Collection("Engine")]
public class GuildTests : GameDataTest
{
	public GuildTests()
	{
		// These define rows reach the game only when a test calls Apply. Every test that reads the
		// founding level or gold cost depends on them.
		m_base.defineList = new SvDefine[] {
			new SvDefine { key = DefineDataType.GUILD_CREATE_LEVEL_CONDITION.ToString(), value = 20 },
			new SvDefine { key = DefineDataType.GUILD_CREATE_GOLD_COST.ToString(), value = 5000 },
		};
	}

	public override void Dispose()
	{
		// The member-list test sets this static through reflection. Clearing it here stops that
		// guild from reaching later tests in the same collection.
		SetStatic(typeof(Guild), "s_guild_data", null);
		base.Dispose();
	}

	/// <summary>
	/// The league id is the same for every member. A league_rank of 0 stands for an unranked
	/// member.
	/// </summary>
	static SvGuildMember Member(int user_id, int roll_status, int hero_power, int ship_power, int league_rank)
	{
		return new SvGuildMember {
			user_id = user_id, roll_status = roll_status, hero_power = hero_power, ship_power = ship_power,
			pvp = new SvUserLeagueData { league_id = 1001, rank = league_rank },
		};
	}

	[Fact]
	public void FoundingAGuildTakesTheDefinedLevelAndGold()
	{
		// Level and gold are each one short of the defined 20 and 5000, so both checks fail. At
		// exactly 20 and 5000 they pass, which shows both limits are inclusive.
		m_user.param.level = 19;
		m_user.param.gold = 4999;
		Apply();

		Assert.Equal(20, GuildUtil.GetGuildCreateLevelCondition());
		Assert.False(GuildUtil.CanGuildCreateLevel());
		Assert.False(ResourceConsumeManager.HasEnough(ConsumeType.Gold, GuildUtil.GetGuildCreateGoldCost()));

		m_user.param.level = 20;
		m_user.param.gold = 5000;
		// Apply is called again so the managers receive the changed level and gold before the
		// checks.
		Apply();
		Assert.True(GuildUtil.CanGuildCreateLevel());
		Assert.True(ResourceConsumeManager.HasEnough(ConsumeType.Gold, GuildUtil.GetGuildCreateGoldCost()));
	}

	[Fact]
	public void AGuildsPowerIsItsMembersHeroAndShipPowerAndItsLeaderIsFoundByRole()
	{
		SvGuildMember[] members = {
			Member(1, GameDef.GUILD_MEMBER_STATUS_NORMAL, 800, 200, 0),
			Member(2, GameDef.GUILD_MEMBER_STATUS_LEADER, 1200, 300, 0),
			Member(3, GameDef.GUILD_MEMBER_STATUS_SUB_LEADER, 500, 0, 0),
		};

		// Guild power is (800+200)+(1200+300)+(500+0)=3000. The leader is member 2, whose power is
		// 1200+300=1500.
		Assert.Equal(3000, GuildUtil.GetGuildPower(members));
		Assert.Equal(1500, GuildUtil.GetGuildLeaderPower(members));
		Assert.Equal(2, GuildUtil.GetLeader(members).user_id);
		// With no member in the leader role, GetLeader gives null and the leader's power counts as
		// 0.
		Assert.Null(GuildUtil.GetLeader(new[] { members[0] }));
		Assert.Equal(0, GuildUtil.GetGuildLeaderPower(new[] { members[0] }));

		// Everyone but a plain member may accept join requests.
		Assert.False(GuildUtil.CanAcceptJoinRequest(GameDef.GUILD_MEMBER_STATUS_NORMAL));
		Assert.True(GuildUtil.CanAcceptJoinRequest(GameDef.GUILD_MEMBER_STATUS_SUB_LEADER));
	}

	[Fact]
	public void AMembersRankCountsTheMembersAheadWithTiesSharingARank()
	{
		SvGuildData guild = new SvGuildData {
			guild_member = new[] {
				Member(1, GameDef.GUILD_MEMBER_STATUS_LEADER, 900, 100, 3),
				Member(2, GameDef.GUILD_MEMBER_STATUS_NORMAL, 700, 300, 0),
				Member(3, GameDef.GUILD_MEMBER_STATUS_NORMAL, 400, 100, 1),
			},
		};
		SetStatic(typeof(Guild), "s_guild_data", guild);
		GuildTopMemberList list = new GameObject("members").AddComponent<GuildTopMemberList>();

		int power = (int)SortListGuildMember.GuildMemberSortCondition.GUILD_MEMBER_SORT_POWER;
		// Members 1 and 2 both total 1000, so they share rank 1. Member 3 totals 500 and has two
		// members ahead, so it is rank 3.
		Assert.Equal(1, list.GetRanking(power, guild.guild_member[0]));
		Assert.Equal(1, list.GetRanking(power, guild.guild_member[1]));
		Assert.Equal(3, list.GetRanking(power, guild.guild_member[2]));

		// In the PvP league the lower rank leads and an unranked member comes last.
		int pvp = (int)SortListGuildMember.GuildMemberSortCondition.GUILD_MEMBER_SORT_LEAGUE_RANK_PVP;
		Assert.Equal(1, list.GetRanking(pvp, guild.guild_member[2]));
		Assert.Equal(2, list.GetRanking(pvp, guild.guild_member[0]));
		Assert.Equal(3, list.GetRanking(pvp, guild.guild_member[1]));
	}

	[Fact]
	public void ASearchResultWithoutALeaderEntryStillFillsThePanel()
	{
		GuildProfileBase profile = new GameObject("profile").AddComponent<GuildProfileBase>();
		profile.SetGuildSearchResult(new SvGuildSearchResult {
			guild_id = 7,
			guild_header = new SvGuildHeader { member_num = 3, max_member_num = 20 },
			guild_profile = new SvGuildProfile { guild_name = "Gulls" },
		});

		// The search result has no leader entry, so the leader name is empty and the power is 0.
		// The member count is still read from the header.
		Assert.Equal(string.Empty, profile.LeaderName);
		Assert.Equal(0, profile.Power);
		Assert.Equal(3, profile.MemberNum);
	}
}
