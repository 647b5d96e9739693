/*
 * Debug switches and dummy data for the raid. Static Flag-based toggles cycle NONE, ON, OFF and
 * back to NONE, and BossIcon cycles NONE through SEVEN. Generator builds fake parties, quests,
 * legend-crew rewards and bosses from current user data. RaidDummyConnect answers raid-map and
 * raid-quest requests with these generated responses after a short delay and hands every other
 * request to the base connection.
 */
using LinqWrapper;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RaidDebug
{
    public static bool USE_DUMMY_COMM = false;
    public static RaidPeriod RAID_PERIOD = new RaidPeriod(Flag.State.NONE);
    public static BossDiscovered BOSS_DISCOVERED = new BossDiscovered(Flag.State.NONE);
    public static BossIcon BOSS_ICON = new BossIcon(BossIcon.State.NONE);

    public class Flag
    {
        public enum State
        {
            NONE = 0,
            ON,
            OFF,
        }

        protected State curren_state;

        public Flag(State start_state)
        {
            curren_state = start_state;
        }

        public virtual bool EnableDebug
        {
            get
            {
                // NONE is 0, so any state other than NONE (ON or OFF) counts as debug-enabled.
                return (curren_state > State.NONE);
            }
        }

        public virtual bool FlagValue
        {
            get
            {
                // A debug flag reads true only in ON; OFF means it is enabled but false.
                return (curren_state == State.ON);
            }
        }
        public virtual string CurrentStateName
        {
            get
            {
                return curren_state.ToString();
            }
        }
        public virtual void NextState()
        {
            // OFF is the last value, so the cycle wraps back to NONE.
            if(curren_state == State.OFF)
            {
                curren_state = State.NONE;
            }
            else
            {
                curren_state = curren_state + 1;
            }
        }
    }

    public class BossIcon
    {
        public enum State
        {
            NONE,
            ONE,
            TWO,
            THREE,
            FOUR,
            FIVE,
            SIX,
            SEVEN,
        }

        protected State curren_state;

        public BossIcon(State start_state)
        {
            curren_state = start_state;
        }

        public virtual bool EnableDebug
        {
            get
            {
                // Any count from ONE to SEVEN enables the boss-icon debug.
                return (curren_state > State.NONE);
            }
        }

        public virtual State CurrentState
        {
            get
            {
                return curren_state;
            }
        }
        public virtual string CurrentStateName
        {
            get
            {
                return curren_state.ToString();
            }
        }
        public virtual void NextState()
        {
            // SEVEN wraps back to NONE; otherwise the state steps to the next count.
            if(curren_state == State.SEVEN)
            {
                curren_state = State.NONE;
            }
            else
            {
                curren_state = curren_state + 1;
            }
        }
    }


    public class RaidPeriod : Flag
    {
        public RaidPeriod(State start_state)
            : base(start_state) { }
    }
    public class BossDiscovered : Flag
    {
        public BossDiscovered(State start_state)
            : base(start_state) { }
    }

    public class Generator
    {
        /// <summary>
        /// [レイドマップ]情報に含める必要のあるデッキ編成（自船）を返す
        /// </summary>
        public static SvShipAllData[] GetParty()
        {
            // Keeps ships whose soldier array is non-empty and whose first soldier has a hero id
            // greater than 0.
            List<SvShipAllData> ships = UserDataManager.Ships.Values
                                            .Where((SvShipAllData s) =>
                                                   { return (s.soldiers != null && s.soldiers.Length > 0 && s.soldiers[0].hero.hero_id > 0); })
                                            .ToList()
            ;

            if(ships != null && ships.Any())
            {
                int count = 0;
                List<SvShipAllData> party = new List<SvShipAllData>();
                foreach(var ship in ships)
                {
                    // The check runs before each add, so at most seven ships are taken: the break
                    // happens when count reaches 7.
                    if(count > 6) break;

                    party.Add(ship);
                    ++count;
                }

                return party.ToArray();
            }

            // When no ship qualifies, null is returned instead of an empty array.
            return null;
        }

        /// <summary>
        /// [レイドマップ]情報に含める必要のあるクエストを返す
        /// </summary>
        public static SvQuestAllData[] GetQuests()
        {
            // The same quest id is used as select_qid in GetRaidMap.
            const int SELECTED = 150110;
            List<int> quest_ids = new List<int>() { 150010, 150011, 150012, 150013, 150014, 150015, 150016, 150093, SELECTED };

            return UserDataManager.Quests.Values
                .Where((SvQuestAllData q) =>
                {
                    return quest_ids.Contains(q.quest_id);
                })
                .ToArray()
            ;
        }

        /// <summary>
        /// クエストにひもづいているレジェンド武将の一覧を返す
        /// </summary>
        /// <param name="quests"></param>
        /// <returns></returns>
        public static SvRaidItemCrew[] GetItemCrews(params SvQuestAllData[] quests)
        {
            List<SvRaidItemCrew> ret = new List<SvRaidItemCrew>(quests.Length);
            foreach(var quest in quests)
            {
                SvRaidItemCrew ic = new SvRaidItemCrew();
                ic.quest_id = quest.quest_id;
                // Every generated entry gets the rarities 5 and 6, whatever the quest.
                ic.rarity = new int[] { 5, 6 };
                ret.Add(ic);
            }

            return ret.ToArray();
        }

        /// <summary>
        /// ボスを返す
        /// </summary>
        public static SvRaidBoss GetBoss(int min = 30)
        {
            // close_tm is min minutes after ServerTime in milliseconds; with the default of 30
            // that is 30 × 60000 = 1,800,000 ms later.
            return new SvRaidBoss()
            {
                id = 1,
                eid = 600001,
                close_tm = TimeManager.ServerTime + (60000 * min),
                friend_id = 1,
                friend_nm = "ともだち",
            };
        }

        public static SvRaidArea GetRaidArea(int _eid, int _area_id)
        {
            return new SvRaidArea { eid = _eid, area_id = _area_id };
        }
    }

    public class RaidDummyConnect : ConnectBase
    {
        public bool IsConnecting { get { return false; } }

        /// <summary>
        /// Returns true at once for intercepted requests; the response arrives later through dlgt.
        /// </summary>
        public bool Request(ServerWebRequestFunctions req, System.Action<bool, ServerWebResponse> dlgt, bool userdata_pool = false, bool indicator = true, ServerWebAccessManager.ErrorMessageHandler errmsgHandler = null, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal = null)
        {
            ServerWebResponse ret = GetDummyResponse(req);
            if(ret != null)
            {
                // The delayed callback runs on the StaticManager singleton, since this connect
                // object has no coroutine runner of its own.
                SingletonBase<StaticManager>.Instance.StartCoroutine(_Connect(dlgt, ret));
                return true;
            }
            return base.Request(req, dlgt, userdata_pool, indicator, errmsgHandler, errmsgHandlerFatal);
        }

        private IEnumerator _Connect(System.Action<bool, ServerWebResponse> dlgt, ServerWebResponse resp)
        {
            // Waits 0.25 seconds, then reports success with the prepared response.
            yield return new WaitForSeconds(0.25f);
            dlgt(true, resp);
        }

        private ServerWebResponse GetDummyResponse(ServerWebRequestFunctions req)
        {
            if(req is GameGetRaidMapRequest)
            {
                return GetRaidMap((GameGetRaidMapRequest)req);
            }
            if(req is GameGetRaidQuestRequest)
            {
                return GetRaidQuest((GameGetRaidQuestRequest)req);
            }
            return null;
        }

        private ServerWebResponse GetRaidMap(GameGetRaidMapRequest req)
        {
            GameGetRaidMapResponse resp = new GameGetRaidMapResponse();
            // Three identical bosses, each closing 30 minutes from now.
            resp.enemies = new SvRaidBoss[] { Generator.GetBoss(), Generator.GetBoss(), Generator.GetBoss() };

            var party = Generator.GetParty();
            resp.enemy_ships = party;

            // One sortie entry for each party ship, using the hero of its first soldier.
            SvSortieShipData[] sortie_decks = new SvSortieShipData[party.Length];
            for(int i = 0; i < party.Length; i++)
            {
                SvShipAllData ship_data = party[i];
                sortie_decks[i] = new SvSortieShipData()
                {
                    ship_id = ship_data.key,
                    sortie_index = ship_data.sortie_index,
                    hero_id = ship_data.soldiers[0].hero.user_hero_id,
                };
            }
            resp.decks = new SvDeckData[]
            {
                new SvDeckData() { type = GameDef.DECK_TYPE_RAID, index = 1, deck = sortie_decks },
            };

            // Matches SELECTED in GetQuests, and resp.quest below takes the same id.
            resp.select_qid = 150110;

            resp.select_enemy = Generator.GetBoss();

            resp.is_event = 1;
            resp.is_info_enable = 1;
            resp.my_point = 1000;
            resp.my_rank = 1;
            resp.next_reward = new SvTravelPointNextReward()
            {
                item_category = 1000,
                item_id = 300,
                item_num = 10,
                remain_point = 500,
            };

            resp.quest = new SvQuestAllData();
            resp.quest.is_cleared = 0;
            resp.quest.quest_id = resp.select_qid;

            // The legend-crew rewards cover only the selected quest.
            resp.legend_crew_reward_list = Generator.GetItemCrews(new SvQuestAllData[] { resp.quest });

            return resp;
        }

        private ServerWebResponse GetRaidQuest(GameGetRaidQuestRequest req)
        {
            GameGetRaidQuestResponse resp = new GameGetRaidQuestResponse();
            resp.area_id = 100;
            resp.hub_id = 1;
            resp.quests = Generator.GetQuests();
            // The rewards are built from the same quest set returned above.
            resp.legend_crew_reward_list = Generator.GetItemCrews(resp.quests);
            return resp;
        }
    }
}
