/*
 * Orders guild members by one criterion chosen through Sort, which casts an int to the enum, and
 * then CompareFunc, which a sort routine calls. Each criterion puts the higher value or higher
 * league rank first. Ties, and numbers outside the enum, fall back to ascending user_id. Both
 * methods are virtual so derived sorters can replace either step.
 */
using League;

public class SortListGuildMember {
	public enum GuildMemberSortCondition {
		GUILD_MEMBER_SORT_CONTRIBUTION = 0,       // 貢献度順
		GUILD_MEMBER_SORT_POWER,                  // 戦力順
		GUILD_MEMBER_SORT_LEVEL,                  // レベル順
		GUILD_MEMBER_SORT_CHAIN,                  // 連鎖順
		GUILD_MEMBER_SORT_LEAGUE_RANK_PVP,				//リーグランク順
		GUILD_MEMBER_SORT_LEAGUE_RANK_GA,				//リーグランク順
	};

	public GuildMemberSortCondition m_guild_member_sort_condition;

    public SortListGuildMember() {
	}

    //ソートの条件設定
	public virtual void Sort(int condition) {
		m_guild_member_sort_condition = (GuildMemberSortCondition)condition;
	}

    //ソート関数  
	public virtual int CompareFunc(SvGuildMember a, SvGuildMember b) {
		switch(m_guild_member_sort_condition) {
		case GuildMemberSortCondition.GUILD_MEMBER_SORT_CONTRIBUTION:
			// Tested with a comparison instead of subtraction, so only -1 or +1 comes back when
			// the points differ.
			if (a.term_guild_point != b.term_guild_point) {
				// 貢献度が異なる場合は、貢献度の降順で比較する
				return (b.term_guild_point > a.term_guild_point) ? +1 : -1;
			}
			break;

		case GuildMemberSortCondition.GUILD_MEMBER_SORT_POWER:
			int aPower = GetPower(a);
			int bPower = GetPower(b);
			if (aPower != bPower) {
				// 戦力が異なる場合は、戦力の降順で比較する
				return bPower - aPower;
			}
			break;

		case GuildMemberSortCondition.GUILD_MEMBER_SORT_LEVEL:
			if (a.user_level != b.user_level) {
				// レベルが異なる場合は、レベルの降順で比較する
				return (b.user_level - a.user_level);
			}
			break;

		case GuildMemberSortCondition.GUILD_MEMBER_SORT_CHAIN:
			if (a.guild_chain_point != b.guild_chain_point) {
				// 連鎖が異なる場合は、連鎖の降順で比較する
				return (b.guild_chain_point - a.guild_chain_point);
			}
			break;

		case GuildMemberSortCondition.GUILD_MEMBER_SORT_LEAGUE_RANK_PVP:
			// EqualsRank decides the tie; otherwise the member whose pvp rank HigherRankThan
			// reports as higher goes first. The GA case below does the same with the ga record.
			if( ! a.pvp.EqualsRank(b.pvp) ) {
				return a.pvp.HigherRankThan(b.pvp) ? -1 : 1;
			}
			break;

		case GuildMemberSortCondition.GUILD_MEMBER_SORT_LEAGUE_RANK_GA:
			if( ! a.ga.EqualsRank(b.ga) ) {
				return a.ga.HigherRankThan(b.ga) ? -1 : 1;
			}
			break;
		}

		
		// user_id 順をデフォルトソートしておく
		return (a.user_id - b.user_id);
	}

	int GetPower(SvGuildMember member) {
		return GuildUtil.GetMemberPower(member);
	}

	int CompareLeague(SvUserLeagueData a, SvUserLeagueData b) {
		// リーグが異なる場合はリーグのオーダーで比較する
		if (a.league_id == b.league_id) {
			return a.rank > b.rank ? +1 : -1;
		} else {
			return LeagueUtil.GetLeagueOrder(a.league_id) - LeagueUtil.GetLeagueOrder(b.league_id);
		}
	}
}
