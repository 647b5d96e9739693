/*
 * Holds shared league definitions: the league types, fixed ids and background sprites, a one-shot
 * action to run when a scene starts, and rank comparisons for SvUserLeagueData.
 */
namespace League
{
    // リーグの種類 (Define.FIXED_BG_SPRITE と ClLeagueData.type の並び)
    public enum Type
    {
        PvP,
        GA,
        Conquest,
    }

    public static class Define
    {
        public const int NOT_ENTRY_LEAGUE_ID = 0;       // リーグ戦に未出場
        public const int TOP_LEAGUE_ID_PVP = 1001;      // PvPにてPlatinind制覇
        public const int TOP_LEAGUE_ID_GA = 6001;
        public const int TOP_LEAGUE_ID_CONQUEST = 1001; //征服用の最大ID

        /// <summary>
        /// Indexed by Type, so the entries must stay in the enum's order.
        /// </summary>
        public static readonly string[] FIXED_BG_SPRITE = new string[]
        {
            "league_ornament_02",
            "league_ornament_02_g",
            "league_ornament_02",
        };

    }

    public static class Event
    {
        public enum REPLAY_LOG
        {
            None = 0,
            PvP_Defence,                    // PvP防衛
            PvP_Attack,                     // PvP攻撃
            PvP_Top,                        // PvPトップ
            GA_Defence,                     // GA防衛
            GA_Attack,                      // GA攻撃
            GA_Top,                         // GAトップ
            Regulation_PvP_Defence,         // イベントレギュレーションPvP防衛
            Regulation_PvP_Attack,          // イベントレギュレーションPvP攻撃
            Regulation_PvP_Top,             // イベントレギュレーションPvPトップ
        };

        /// <summary>
        /// Read when a registered action runs, not when it is registered, so the value set last
        /// before the action runs is used.
        /// </summary>
        private static REPLAY_LOG m_replay_log = REPLAY_LOG.None;
        public static REPLAY_LOG ReplayLog
        {
            get { return m_replay_log; }
            set { m_replay_log = value; }
        }

        private static System.Action evnt = null;
        /// <summary>
        /// Reading this returns the pending action and clears it, so a second read gets null and
        /// the action runs at most once per registration.
        /// </summary>
        public static System.Action SceneStart
        {
            get
            {
                System.Action ret = evnt;
                Clear();
                return ret;
            }
        }

        public static void Clear() { evnt = null; }

        /// <summary>
        /// Each Regist_ method replaces any pending action, so only the last one registered is
        /// kept.
        /// </summary>
        public static void Regist_OpenPvPBtlSelectWindow()
        {
            evnt = () =>
            {
                PvPBattleSelectWindow.Open(null, m_replay_log);
            };
        }

        public static void Regist_OpenFriendWindow()
        {
            evnt = () =>
            {
                FriendWindow.CreateAndOpen();
            };
        }

        public static void Regist_OpenRegulationPvPWindow()
        {
            evnt = () =>
            {
                UIRegulationBattleWindow.Open(null, m_replay_log, false);
            };
        }
    }

    public static class ExtentionMethod
    {
        /// <summary>
        /// Ranks below 1 count as int.MaxValue, so two unranked entries in the same league are
        /// equal: ranks 0 and -1 both become int.MaxValue.
        /// </summary>
        public static bool EqualsRank(this SvUserLeagueData self, SvUserLeagueData other)
        {
            if (self.league_id != other.league_id) return false;

            int self_rank = (self.rank < 1) ? int.MaxValue : self.rank;
            int other_rank = (other.rank < 1) ? int.MaxValue : other.rank;
            return self_rank == other_rank;
        }
        /// <summary>
        /// Different leagues compare by LeagueUtil.GetLeagueOrder, with a smaller order ranking
        /// higher. Within one league a smaller rank wins and an unranked entry never beats a ranked
        /// one: rank 3 beats rank 0, and two unranked entries give false.
        /// </summary>
        public static bool HigherRankThan(this SvUserLeagueData self, SvUserLeagueData other)
        {
            // idが違う場合
            if (self.league_id != other.league_id)
            {
                if (LeagueUtil.GetLeagueOrder(self.league_id) < LeagueUtil.GetLeagueOrder(other.league_id))
                    return true;

                return false;
            }

            // idが同じでランクの値が違う
            int self_rank = (self.rank < 1) ? int.MaxValue : self.rank;
            int other_rank = (other.rank < 1) ? int.MaxValue : other.rank;

            return self_rank < other_rank;
        }
    }

}
