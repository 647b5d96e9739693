/*
 * Drives a tabbed ranking screen for player and guild rankings. It builds the list of rankings
 * open right now, fetches each ranking's data from the server once and caches it by ranking ID. It
 * then fills four tabs from that cache: the top list, the list around the user, reward info and
 * the previous period. Load must run first to wire the tab window, sort button and caches; Setup
 * then rebuilds the tabs once the selected ranking's data is cached, either from a request
 * callback or straight from OnRankingChange. Scrolling lists bind cells through in/out callbacks,
 * which for PvP point rankings also register the cells in a per-list stretch cache, while PvP
 * party data is fetched in blocks of user IDs and kept in PvPPartyCache for the cells to read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LinqWrapper;

/// <summary>
/// Lives on the same GameObject as RankingTabListWindow; the static Open methods fetch it with
/// GetComponent on the window's object, so the prefab must carry both components.
/// </summary>
public class RankingWindow : MonoBehaviour, IClosable
{
	/// <summary>
	/// Parent node for the pinned row that shows the user's own entry on the total ranking tab; the
	/// node below serves the previous-period tab the same way.
	/// </summary>
	[SerializeField]
	private Transform m_player_node_total_ranking;
	[SerializeField]
	private Transform m_player_node_prev_rankking;
	[SerializeField]
	private UIDynamicContent m_total_ranking_list;
	[SerializeField]
	private UIDynamicContent m_player_ranking_list;
	[SerializeField]
	private UIDynamicContent m_prev_ranking_list;
	[SerializeField]
	private RankingSortButton m_sort_button;
	/// <summary>
	/// Holds one instantiated reward cell per reward entry; Setup destroys its children before each
	/// rebuild.
	/// </summary>
	[SerializeField]
	private UITable m_reward_grid;
	[SerializeField]
	private GameObject m_reward_cell_prefab;

	private RankingTabListWindow m_window;
	private RankingRewardInfo m_reward_info;
	/// <summary>
	/// Pinned own-entry cells, created lazily by CreatePlayerCell and then reused when the ranking
	/// changes instead of being recreated.
	/// </summary>
	private RankingCell m_player_cell_total_ranking;
	private RankingCell m_player_cell_prev_ranking;
	/// <summary>
	/// One connector shared by every request; OnClose aborts whatever it is still sending.
	/// </summary>
	private ConnectBase m_Connector = new ConnectBase();
	/// <summary>
	/// Per-tab "already built" flags; Setup clears all of them and each Create*Cell sets its own,
	/// so switching tabs back and forth does not rebuild a list.
	/// </summary>
	private bool m_total_rank_initialized;
	private bool m_player_rank_initialized;
	private bool m_reward_initialized;
	private bool m_prev_rank_initialized;
	
	/// <summary>
	/// Rankings offered by the sort button, in the order GetSelectRankingList built them;
	/// m_select_ranking_index is a position in this list.
	/// </summary>
	private List<SelectRakingData> m_select_ranking_list;
	/// <summary>
	/// Responses cached by ranking ID, one dictionary for user rankings and one for guild rankings;
	/// an ID is present only after a successful request.
	/// </summary>
	private Dictionary<int, UserRankingCache> m_player_ranking_datas;
	private Dictionary<int, GameGetGuildRankingResponse> m_guild_ranking_datas;
	private int m_select_ranking_index;
	/// <summary>
	/// Tab requested by the caller of Load; the next Setup applies it and then sets it back to 0.
	/// </summary>
	private int m_selected_toggle_index;
	/// <summary>
	/// One stretch cache per tab, indexed with the window's SelectListIndex.
	/// </summary>
	private StrechCellCache[] m_strech_cell_caches;
	private PvPPartyCache m_pvp_party_cache;

	public System.Action eventClose;
	public System.Action eventVisitFriend;

	/// <summary>
	/// Tab indices shared by the toggles, m_root_list, the stretch caches and the PvP party blocks;
	/// Max is the count used to size those arrays.
	/// </summary>
	public class TabType
	{
		public const int TotalRanking	 = 0;
		public const int PlayerRanking   = 1;
		public const int Reward          = 2;
		public const int PrevRanking     = 3;
		public const int Max             = 4;
	}

	/// <summary>
	/// Caches PvP party data by user ID and splits each tab's player list into fixed-size blocks of
	/// user IDs, so the parties of a whole block can be requested in one call.
	/// </summary>
	public class PvPPartyCache
	{
		/// <summary>
		/// Splits one array of players into consecutive chunks of m_block_unit_max user IDs; only
		/// the last chunk may be shorter.
		/// </summary>
		private class Block
		{
			private class Unit
			{
				public Unit(int[] user_id){ UserID = user_id;}

				public int[] UserID { get; private set; }
			}

			private Unit[] m_units;
			private int    m_block_unit_max;
			private int    m_item_max;

			public Block(int block_unit_max)
			{
				m_block_unit_max = block_unit_max;
			}

			/// <summary>
			/// For example 25 players with a unit max of 10 give 3 units of sizes 10, 10 and 5:
			/// unit 2 starts at offset 20 and, being last, copies 25 - 20 = 5 IDs. A null array is
			/// treated as empty, which gives zero units.
			/// </summary>
			public void Create(SvRankingPlayer[] ranking_players)
			{
				if (ranking_players == null)
					ranking_players = new SvRankingPlayer[0];
				m_item_max = ranking_players.Length;
				m_units    = new Unit[CalcBlockArrayMax()];

				var user_ids = ranking_players.Select(player => player.user_id).ToArray();
				for (int block_item_index = 0; block_item_index < m_units.Length; block_item_index++)
				{
					int items_size = block_item_index * m_block_unit_max;
					int block_item_size = block_item_index == m_units.Length - 1 ? m_item_max - items_size : m_block_unit_max;

					var id_array = new int[block_item_size];
					Array.Copy(user_ids, items_size, id_array, 0, block_item_size);

					m_units[block_item_index] = new Unit(id_array);
				}
			}

			/// <summary>
			/// Returns the whole chunk that contains item_index, not only that item's ID; item 23
			/// with a unit max of 10 maps to chunk 23 / 10 = 2.
			/// </summary>
			public int[] GetUserID(int item_index)
			{
				return m_units[GetBlockIndex(item_index)].UserID;
			}

			private int GetBlockIndex(int item_index)
			{
				return item_index / m_block_unit_max;
			}

			/// <summary>
			/// Ceiling division of the item count by the unit size: 20 items at 10 per unit give 2,
			/// 21 items give 3.
			/// </summary>
			private int CalcBlockArrayMax()
			{
				int item = m_item_max / m_block_unit_max;
				int surplus = m_item_max % m_block_unit_max > 0 ? 1 : 0;
				return item + surplus;
			}
		}

		private Block[] m_blocks;
		private Dictionary<int, SvPvPParty> m_party_cache_dict;
		/// <summary>
		/// Read and set by Setup so the blocks are built only once; nothing in this class resets
		/// it.
		/// </summary>
		public bool m_initialized;


		/// <summary>
		/// block_max is the number of tabs (TabType.Max) and block_unit_max the number of user IDs
		/// per request chunk.
		/// </summary>
		public PvPPartyCache(int block_max, int block_unit_max)
		{
			m_blocks = new Block[block_max];
			for (int i = 0; i < block_max; i++)
			{
				m_blocks[i] = new Block(block_unit_max);
			}

			m_party_cache_dict = new Dictionary<int, SvPvPParty>();
			m_initialized      = false;
		}
		
		/// <summary>
		/// block_index is a TabType value; calling this again replaces the chunks built earlier for
		/// that tab.
		/// </summary>
		public void CreateBlock(int block_index, SvRankingPlayer[] ranking_players)
		{
			m_blocks[block_index].Create(ranking_players);
		}
		
		/// <summary>
		/// Gives the IDs in the chunk around item_index whose party is not cached yet, ready to
		/// pass to GetPvPPartyData; an empty array means the whole chunk is already cached.
		/// </summary>
		public int[] GetUserID(int block_index, int item_index)
		{
			var user_ids = m_blocks[block_index].GetUserID(item_index);

			return user_ids.Where(id => !IsAlreadyCache(id)).ToArray();
		}

		/// <summary>
		/// Skips IDs already present so an overlapping response does not hit Dictionary.Add's
		/// duplicate-key exception; the first party stored for a user is kept.
		/// </summary>
		public void AddCache(SvPvPParty[] party_datas)
		{
			foreach(var data in party_datas)
			{
				if(IsAlreadyCache(data.user_id))
					continue;
				
				m_party_cache_dict.Add(data.user_id, data);
			}
		}
		
		public bool IsAlreadyCache(int user_id)
		{
			return m_party_cache_dict.ContainsKey(user_id);
		}
		
		public void ClearCache()
		{
			m_party_cache_dict.Clear();
		}

		/// <summary>
		/// Indexes the dictionary directly, so an uncached user throws KeyNotFoundException; check
		/// IsAlreadyCache first.
		/// </summary>
		public SvPvPParty GetPvPParty(int user_id)
		{
			return m_party_cache_dict[user_id];
		}
	}

	/// <summary>
	/// Tracks the cells currently visible in one list, keyed by list index, and which of them is
	/// open, so stretching rows can be chained to each other.
	/// </summary>
	private class StrechCellCache
	{
		int m_open_cell_index;
		Dictionary<int, RankingCell> m_cache;

		public StrechCellCache()
		{
			// -1 means no cell is open; Clear returns to this state.
			m_open_cell_index = -1;
			m_cache = new Dictionary<int, RankingCell>();
		}

		public int OpenCellIndex 
		{
			get
			{
				return m_open_cell_index;
			}
			set
			{
				m_open_cell_index = value;
			}
		}

		/// <summary>
		/// Dictionary.Add throws if the index is already registered, so a cell must be removed on
		/// scroll-out before the same index scrolls back in.
		/// </summary>
		public void Add(int index, RankingCell cell)
		{
			m_cache.Add(index, cell);
			UpdateAnchor();
		}

		public void Remove(int index)
		{
			m_cache.Remove(index);
			UpdateAnchor();
		}

		public void Clear()
		{
			m_open_cell_index = -1;
			m_cache.Clear();
		}

		/// <summary>
		/// Closes every registered cell; OpenCellIndex is left unchanged.
		/// </summary>
		public void Close()
		{
			foreach (var cell in m_cache.Values)
			{
				cell.Close();
			}
		}

		/// <summary>
		/// Chains cells in ascending index order: the lowest gets a null anchor and each later one
		/// is anchored to the previous cell's m_next_anchor. With cells 3, 4 and 5 visible, 3 has
		/// no anchor, 4 follows 3 and 5 follows 4.
		/// </summary>
		void UpdateAnchor()
		{
			Transform anchor = null;
			foreach(var key in m_cache.OrderBy(cell => cell.Key))
			{
				key.Value.SetAnchor(anchor);
				anchor = key.Value.m_next_anchor;
			}
		}
	}

	/// <summary>
	/// Flattened description of one selectable ranking, player or guild, taken from the base data.
	/// </summary>
	private class SelectRakingData
	{
		/// <summary>
		/// Stretching cells are used only for player rankings whose count type is PVP_POINT; guild
		/// rankings never use them.
		/// </summary>
		public SelectRakingData(SvRankingData rank_data, bool is_guild) : this(rank_data.id, rank_data.name, rank_data.ct_type, rank_data.ct_id, rank_data.start, rank_data.end, is_guild, is_guild ? false : (rank_data.ct_type == (int)RankingCountTypeDef.PVP_POINT))
		{ }

		public SelectRakingData(int id, string name, int ct_type, int ct_id, long start, long end, bool is_guild, bool use_strech)
		{
			ID = id;
			Name = name;
			CtType = ct_type;
			CtID = ct_id;
			Start = start;
			End = end;
			IsGuild = is_guild;
			UseStrech = use_strech;
		}

		public int ID { get; private set; }
		public string Name { get; private set; }
		public int CtType { get; private set; }
		public int CtID { get; private set; }
		public long Start { get; private set; }
		public long End { get; private set; }
		public bool IsGuild { get; private set; }
		public bool UseStrech { get; private set; }
	}

	/// <summary>
	/// Wraps either a user ranking or a tower ranking response so callers read the same fields from
	/// both; any other response type yields null or 0.
	/// </summary>
	private class UserRankingCache
	{
		ServerWebResponse res;

		public UserRankingCache(ServerWebResponse response)
		{
			res = response;
		}

		public SvRankingPlayer[] TopPlayers
		{
			get
			{
				if (res is GameGetUserRankingResponse)
					return (res as GameGetUserRankingResponse).top_players;
				else if(res is GameGetUserTowerRankingResponse)
					return (res as GameGetUserTowerRankingResponse).top_players;
				else
					return null;
			}
		}

		public SvRankingPlayer[] NearPlayers
		{
			get
			{
				if (res is GameGetUserRankingResponse)
					return (res as GameGetUserRankingResponse).near_players;
				else if(res is GameGetUserTowerRankingResponse)
					return (res as GameGetUserTowerRankingResponse).near_players;
				else
					return null;
			}
		}

		public SvRankingPlayer[] PreTopPlayers
		{
			get
			{
				if (res is GameGetUserRankingResponse)
					return (res as GameGetUserRankingResponse).pre_top_players;
				else if(res is GameGetUserTowerRankingResponse)
					return (res as GameGetUserTowerRankingResponse).pre_top_players;
				else
					return null;
			}
		}

		public long EndTime()
		{
			if (res is GameGetUserRankingResponse)
				return (res as GameGetUserRankingResponse).end_time;
			else if(res is GameGetUserTowerRankingResponse)
				return (res as GameGetUserTowerRankingResponse).end_time;
			else
				return 0;
		}

		public long StartRewardTime()
		{
			if (res is GameGetUserRankingResponse)
				return (res as GameGetUserRankingResponse).start_reward_time;
			else if(res is GameGetUserTowerRankingResponse)
				return (res as GameGetUserTowerRankingResponse).start_reward_time;
			else
				return 0;
		}

		public long EndRewardTime()
		{
			if (res is GameGetUserRankingResponse)
				return (res as GameGetUserRankingResponse).end_reward_time;
			else if(res is GameGetUserTowerRankingResponse)
				return (res as GameGetUserTowerRankingResponse).end_reward_time;
			else
				return 0;
		}

		public SvRankingReward[] RewardList
		{
			get
			{
				if (res is GameGetUserRankingResponse)
					return (res as GameGetUserRankingResponse).reward_list;
				else if(res is GameGetUserTowerRankingResponse)
					return (res as GameGetUserTowerRankingResponse).reward_list;
				else
					return null;
			}
		}

		public SvRankingPlayer PreMyRank
		{
			get
			{
				if (res is GameGetUserRankingResponse)
					return (res as GameGetUserRankingResponse).pre_my_rank;
				else if(res is GameGetUserTowerRankingResponse)
					return (res as GameGetUserTowerRankingResponse).pre_my_rank;
				else
					return null;
			}
		}
	}

	/// <summary>
	/// These accessors index the cache with the selected ranking ID, so they throw until
	/// HasRankingData is true for it; player ones read m_player_ranking_datas and guild ones
	/// m_guild_ranking_datas.
	/// </summary>
	SvRankingPlayer[] TopPlayers
	{
		get
		{
			return m_player_ranking_datas [ SelectRankingID ].TopPlayers;
		}
	}

	SvRankingPlayer[] NearPlayers
	{
		get
		{
			return m_player_ranking_datas [ SelectRankingID ].NearPlayers;
		}
	}

	SvRankingPlayer[] PrevPayers
	{
		get
		{
			return m_player_ranking_datas [ SelectRankingID ].PreTopPlayers;
		}
	}

	SvRankingGuild[] TopGuilds
	{
		get
		{
			return m_guild_ranking_datas [ SelectRankingID ].top_guilds;
		}
	}

	SvRankingGuild[] NearGuilds
	{
		get
		{
			return m_guild_ranking_datas [ SelectRankingID ].near_guilds;
		}
	}

	SvRankingGuild[] PrevGuilds
	{
		get
		{
			return m_guild_ranking_datas [ SelectRankingID ].pre_top_guilds;
		}
	}

	/// <summary>
	/// Picks the guild or player cache by the selected ranking's IsGuild flag, as do the two
	/// properties that follow.
	/// </summary>
	long RankingEndTime
	{
		get
		{
			if (IsGuildRanking)
				return m_guild_ranking_datas[SelectRankingID].end_time;
			else
				return m_player_ranking_datas[SelectRankingID].EndTime();
		}
	}

	long StartRewardTime
	{
		get
		{
			if (IsGuildRanking)
				return m_guild_ranking_datas[SelectRankingID].start_reward_time;
			else
				return m_player_ranking_datas[SelectRankingID].StartRewardTime();
		}
	}

	long EndRewardTime
	{
		get
		{
			if (IsGuildRanking)
				return m_guild_ranking_datas[SelectRankingID].end_reward_time;
			else
				return m_player_ranking_datas[SelectRankingID].EndRewardTime();
		}
	}

	SvRankingReward[] Rewards
	{
		get
		{
			if (IsGuildRanking)
				return m_guild_ranking_datas[SelectRankingID].reward_guilds;
			else
				return m_player_ranking_datas[SelectRankingID].RewardList;
		}
	}

	/// <summary>
	/// Indexes m_select_ranking_list directly, so it throws while that list is empty.
	/// </summary>
	SelectRakingData SelectRankingData
	{
		get
		{
			return m_select_ranking_list[m_select_ranking_index];
		}
	}

	public int SelectRankingID
	{
		get
		{
			return SelectRankingData.ID;
		}
	}

	public int SelectRankingType
	{
		get
		{
			return SelectRankingData.CtType;
		}
	}

	public string SelectRankingName
	{
		get
		{
			return SelectRankingData.Name;
		}
	}

	public bool IsGuildRanking
	{
		get
		{
			return SelectRankingData.IsGuild;
		}
	}

	public bool UseStrechCell
	{
		get
		{
			return SelectRankingData.UseStrech;
		}
	}

	public int SelectTabIndex
	{
		get
		{
			return m_window.GetSelectedToggleIndex();
		}
	}

	/// <summary>
	/// True when the user's ID, or the guild ID for guild rankings, appears in the near list; a
	/// null near list counts as not entered.
	/// </summary>
	public bool IsEntryRanking
	{
		get
		{
			int entry_index = -1;
			if (IsGuildRanking)
			{
				if ( NearGuilds != null )
					entry_index = Array.FindIndex(NearGuilds, a => a.guild_id == UserDataManager.GuildID);
			}
			else
			{
				if ( NearPlayers != null )
					entry_index = Array.FindIndex(NearPlayers, a => a.user_id == UserDataManager.UserID);
			}

			return entry_index >= 0;
		}
	}

	/// <summary>
	/// Exposed for the cells, which read cached parties and ask for the missing IDs.
	/// </summary>
	public PvPPartyCache PartyCache
	{
		get
		{
			return m_pvp_party_cache;
		}
	}

	/// <summary>
	/// Reads and writes the open index of the stretch cache for the list the window currently
	/// shows.
	/// </summary>
	public int OpenStrechCellIndex
	{
		get
		{
			return m_strech_cell_caches[m_window.SelectListIndex].OpenCellIndex;
		}

		set
		{
			m_strech_cell_caches[m_window.SelectListIndex].OpenCellIndex = value;
		}
	}

	/// <summary>
	/// The user's own row: the matching near-list entry when the user is entered, otherwise a
	/// placeholder built from local user data with rank -1.
	/// </summary>
	SvRankingPlayer CurrentMyRankData
	{
		get
		{
			if (IsEntryRanking)
			{
				int entry_index = Array.FindIndex(NearPlayers, a => a.user_id == UserDataManager.UserID);
				return NearPlayers[entry_index];
			}
			else
			{
				return GetNotEntryPlayerData();
			}
		}
	}

	SvRankingGuild CurrentMyGuildRankData
	{
		get
		{
			if (IsEntryRanking)
			{
				int entry_index = Array.FindIndex(NearGuilds, a => a.guild_id == UserDataManager.GuildID);
				return NearGuilds[entry_index];
			}
			else
			{
				return GetNotEntryGuildData();
			}
		}
	}

	/// <summary>
	/// Uses the server's previous-period entry only if it belongs to this user; otherwise the same
	/// placeholder as for a ranking the user is not in.
	/// </summary>
	SvRankingPlayer PreMyRankData
	{
		get
		{
			var ranking_entry = m_player_ranking_datas[SelectRankingID].PreMyRank;

			if(ranking_entry == null || ranking_entry.user_id != UserDataManager.UserID)
				ranking_entry = GetNotEntryPlayerData();

			return ranking_entry;
		}
	}

	/// <summary>
	/// Same rule for guilds: falls back to GetNotEntryGuildData when the entry is missing or
	/// belongs to another guild.
	/// </summary>
	SvRankingGuild PreMyGuildRankData
	{
		get
		{
			var ranking_entry = m_guild_ranking_datas[SelectRankingID].pre_my_rank;

			if(ranking_entry == null || ranking_entry.guild_id != UserDataManager.GuildID)
				ranking_entry = GetNotEntryGuildData();

			return ranking_entry;
		}
	}

	/// <summary>
	/// This and ExistPrevRankingData decide whether the Reward and PrevRanking toggles are enabled
	/// in Setup.
	/// </summary>
	bool ExistRewardRanking
	{
		get
		{
			return Rewards != null && Rewards.Length > 0;
		}
	}

	bool ExistPrevRankingData
	{
		get
		{
			if (IsGuildRanking)
				return PrevGuilds != null && PrevGuilds.Length > 0;
			else
				return PrevPayers != null && PrevPayers.Length > 0;
		}
	}

	/// <summary>
	/// Creates the tab window from the prefab, loads it with a player ranking type to preselect,
	/// shows and opens it. Load falls back to the first ranking in the list when the type is not
	/// found.
	/// </summary>
	public static RankingWindow OpenPlayerRanking(RankingCountTypeDef start_ranking_type = RankingCountTypeDef.NONE, 
	                                              int start_toggle_index = 0)
	{
		RankingTabListWindow window = (RankingTabListWindow)FullWindowBase.CreateContentAndFullWindow
			("Assets/Resources/Prefabs/Interfaces/Sim/ranking_tab_list.prefab", PANEL_TYPE.UI_DIALOG);
		window.SetDelegate();        

		RankingWindow ranking = window.gameObject.GetComponent<RankingWindow>();

		ranking.Load(start_ranking_type, GuildRankingCountTypeDef.NONE, start_toggle_index);
		ranking.SetActive(true);
		ranking.Open();

		return ranking;
	}

	/// <summary>
	/// Same flow as OpenPlayerRanking, passing the guild type and NONE for the player type.
	/// </summary>
	public static RankingWindow OpenGuildRanking(GuildRankingCountTypeDef start_ranking_type = GuildRankingCountTypeDef.NONE, 
	                                             int start_toggle_index = 0)
	{
		RankingTabListWindow window = (RankingTabListWindow)FullWindowBase.CreateContentAndFullWindow
			("Assets/Resources/Prefabs/Interfaces/Sim/ranking_tab_list.prefab", PANEL_TYPE.UI_DIALOG);
		window.SetDelegate();        
		
		RankingWindow ranking = window.gameObject.GetComponent<RankingWindow>();

		ranking.Load(RankingCountTypeDef.NONE, start_ranking_type, start_toggle_index);
		ranking.SetActive(true);
		ranking.Open();

		return ranking;
	}

	/// <summary>
	/// Must run before Setup or any tab callback: it builds the ranking list, picks the start
	/// ranking and tab, wires the window and sort button, and creates the caches. It requests no
	/// ranking data itself; Setup runs only once data for the selected ranking is cached.
	/// </summary>
	public void Load(RankingCountTypeDef start_player_ct_type, GuildRankingCountTypeDef start_guild_ct_type, int start_toggle_index)
	{
		m_select_ranking_list = GetSelectRankingList(BaseDataManager.GetBaseData().rankingList, BaseDataManager.GetBaseData().guildRankingList);

		// A player type is checked before a guild type; FindIndex returns -1 when the type is not
		// among the open rankings, which the check below turns into 0.
		if ((int)start_player_ct_type > -1)
		{
			m_select_ranking_index = m_select_ranking_list.FindIndex( data => 
                (data.IsGuild == false && data.CtType == (int)start_player_ct_type));
		}
		else if ((int)start_guild_ct_type > -1)
		{
			m_select_ranking_index = m_select_ranking_list.FindIndex( data => 
                (data.IsGuild == true && data.CtType == (int)start_guild_ct_type));
		}
		
		if (m_select_ranking_index < 0)
		{
			m_select_ranking_index = 0;
		}

		// An out-of-range tab is not stored, so m_selected_toggle_index keeps its previous value,
		// 0 on a fresh component.
		if (start_toggle_index < TabType.Max)
		{
			m_selected_toggle_index = start_toggle_index;
		}
		
		m_window = GetComponent<RankingTabListWindow>();
		// Closing the window routes through OnClose, which aborts requests and destroys the full
		// window.
		m_window.OpenedDelegate += OnOpen;
		m_window.ClosedDelegate += OnClose;
		m_window.SelectToggle(start_toggle_index);
		m_window.SetToggleText(TabType.TotalRanking, Localization.Get("RANKING_TAB_TOTAL_RANKING"));
		m_window.SetToggleText(TabType.PlayerRanking, Localization.Get("RANKING_TAB_PLAYER_RANKING"));
		m_window.SetToggleText(TabType.Reward, Localization.Get("RANKING_TAB_RANKING_REWARD"));
		m_window.SetToggleText(TabType.PrevRanking, Localization.Get("RANKING_TAB_RANKING_PREV"));
		m_window.SetToggleChangeEvent(TabType.TotalRanking, OnClickTotalRanking);
		m_window.SetToggleChangeEvent(TabType.PlayerRanking, OnClickNearPlayerRanking);
		m_window.SetToggleChangeEvent(TabType.Reward, OnClickReward);
		m_window.SetToggleChangeEvent(TabType.PrevRanking, OnClickPrevRanking);
		m_window.HideCenterLabel();

		// The reward info widgets live under the Reward tab's root.
		m_reward_info = m_window.m_root_list[TabType.Reward].GetComponent<RankingRewardInfo>();
		m_guild_ranking_datas = new Dictionary<int, GameGetGuildRankingResponse>();		
		m_player_ranking_datas = new Dictionary<int, UserRankingCache>();
		m_strech_cell_caches = new StrechCellCache[TabType.Max];
		for (int i = 0; i < TabType.Max; ++i)
		{
			m_strech_cell_caches[i] = new StrechCellCache();
		}

		// Users per PvP party request, from define data floored to an int; a value below 1 falls
		// back to 10.
		int use_max = Mathf.FloorToInt(BaseDataManager.GetDefineData(DefineDataType.PVP_PARTY_GET_NUM));
		use_max = use_max < 1 ? 10 : use_max;
		m_pvp_party_cache = new PvPPartyCache( TabType.Max, use_max);

		// CanRankingChange decides whether a ranking may be selected and OpenEndRankingDialog is
		// the error handler; selections reach OnRankingChange with their position in the list.
		m_sort_button.CanSortChange = CanRankingChange;
		m_sort_button.SortChangeError = OpenEndRankingDialog;
		var list_name = m_select_ranking_list.Select(data => data.Name).ToArray();
		m_sort_button.CreateSortList(OnRankingChange, list_name, m_select_ranking_index);
	}
	
	public void SetActive(bool is_active)
	{
		m_window.m_full_window.gameObject.SetActive(is_active);
	}

	public void Open()
	{
		SetActive(true);
		m_window.Open();
	}
	
	/// <summary>
	/// Places the panel add_depth above the current scroll view's panel; objects without a UIPanel
	/// are left alone.
	/// </summary>
	public void SetDepth(GameObject go, int add_depth)
	{
		UIPanel panel = go.GetComponent<UIPanel>();

		if (panel)
		{
			panel.depth = m_window.CurrentScrollView.panel.depth + add_depth;
		}
	}
	
	private void OnOpen()
	{
	}
	
	/// <summary>
	/// Handler for the window's ClosedDelegate: aborts any pending request first, then closes the
	/// sort button, destroys the full window and fires eventClose.
	/// </summary>
	private void OnClose()
	{
		if(m_Connector.IsConnecting)
			m_Connector.Abort();

		m_sort_button.Close();
		UIManager.DestroyUIObject(m_window.m_full_window.gameObject);
		
		if (eventClose != null)
		{
			eventClose();
		}
	}

	/// <summary>
	/// Only asks the window to close; teardown happens in OnClose once the window reports it
	/// closed.
	/// </summary>
	public void Close()
	{
		m_window.Close();
	}

	/// <summary>
	/// Each toggle handler acts only on selection; its Create*Cell call does nothing while the
	/// selected ranking has no cached data, and builds its list at most once per Setup.
	/// </summary>
	void OnClickTotalRanking(bool is_selected)
	{
		if (is_selected)
		{
			m_window.HideCenterLabel();
			m_window.ChangeScrollList(TabType.TotalRanking);
			CreateTotalRankingCell();
		}
	}

	void OnClickNearPlayerRanking(bool is_selected)
	{
		if (is_selected)
		{
			m_window.HideCenterLabel();
			m_window.ChangeScrollList(TabType.PlayerRanking);
			CreatePlayerRankingCell();
		}
	}

	void OnClickReward(bool is_selected)
	{
		if (is_selected)
		{
			m_window.HideCenterLabel();
			m_window.ChangeScrollList(TabType.Reward);
			CreateRewardInfoCell();
		}
	}

	void OnClickPrevRanking(bool is_selected)
	{
		if (is_selected)
		{
			m_window.HideCenterLabel();
			m_window.ChangeScrollList(TabType.PrevRanking);
			CreatePrevRankingCell();
		}
	}

	/// <summary>
	/// Player rankings come first, then guild rankings, and only those open right now are kept. PvP
	/// point and grand arena rankings are dropped while their league feature is enabled, and
	/// regulation PvP rankings are always dropped.
	/// </summary>
	List<SelectRakingData> GetSelectRankingList(SvRankingData[] rank_datas, SvRankingData[] guild_rank_datas)
	{
		var list = new List<SelectRakingData>();

		foreach (var r in rank_datas)
		{
			if (r.ct_type == (int)RankingCountTypeDef.PVP_POINT && GameFunction.IsEnabled(GameFunction.EnableType.LEAGUE_PVP))
				continue;

			if (r.ct_type == (int)RankingCountTypeDef.GRAND_ARENA && GameFunction.IsEnabled(GameFunction.EnableType.LEAGUE_GA))
				continue;

			if (r.ct_type == (int)RankingCountTypeDef.REGULATION_PVP)
				continue;

			if (IsOpenedRanking(r.start, r.end))
			{
				list.Add(new SelectRakingData(r, false));
			}
		}

		foreach (var g in guild_rank_datas)
		{
			if (IsOpenedRanking(g.start, g.end))
			{
				list.Add(new SelectRakingData(g, true));
			}
		}

		return list;
	}

	/// <summary>
	/// Half-open window: a ranking is open from start inclusive until end exclusive, compared with
	/// TimeUtil.Now.
	/// </summary>
	bool IsOpenedRanking(long start, long end)
	{
		var start_time = TimeUtil.GetDateTime(start, true);
		var end_time = TimeUtil.GetDateTime(end, true);
		
		return start_time <= TimeUtil.Now && TimeUtil.Now < end_time;
	}

	/// <summary>
	/// Rebuilds the screen for the selected ranking; that ranking's data must already be cached,
	/// because the top, near and previous lists are read directly.
	/// </summary>
	void Setup()
	{
		// Clearing the flags and emptying the lists lets each Create*Cell rebuild for the newly
		// selected ranking.
		m_player_rank_initialized = false;
		m_total_rank_initialized = false;
		m_reward_initialized = false;
		m_prev_rank_initialized = false;
		m_total_ranking_list.Initialize(0, null, null);
		m_player_ranking_list.Initialize(0, null, null);
		m_prev_ranking_list.Initialize(0, null, null);

		m_window.RemoveChildAll();

		foreach (Transform child in m_reward_grid.children)
		{
			if (child)
			{
				Destroy(child.gameObject);
			}
		}

		// Drops cell registrations left over from the previous ranking.
		for(int i = 0;i < TabType.Max;++i)
		{
			m_strech_cell_caches[i].Clear();
		}

		// The party blocks are built the first time a stretch-cell ranking is set up, from its
		// top, near and previous lists; the total ranking list's open index is then set to its
		// first row.
		if(UseStrechCell && !m_pvp_party_cache.m_initialized)
		{
			m_pvp_party_cache.CreateBlock(TabType.TotalRanking, TopPlayers);
			m_pvp_party_cache.CreateBlock(TabType.PlayerRanking, NearPlayers);
			m_pvp_party_cache.CreateBlock(TabType.PrevRanking, PrevPayers);
			m_pvp_party_cache.m_initialized = true;

			m_strech_cell_caches[TabType.TotalRanking].OpenCellIndex = 0;
		}

		m_window.HideCenterLabel();
		m_window.SelectToggle(m_selected_toggle_index);
		// Tabs without content are disabled: the near list only when the user is in it, rewards
		// only when they exist, previous only when previous data exists.
		m_window.SetToggleEnable(TabType.PlayerRanking, IsEntryRanking);
		m_window.SetToggleEnable(TabType.Reward, ExistRewardRanking);
		m_window.SetToggleEnable(TabType.PrevRanking, ExistPrevRankingData);
		m_window.ChangeScrollList(m_selected_toggle_index);

		// Unknown tab indices fall through to the total ranking.
		switch (m_selected_toggle_index)
		{
		default:
		case TabType.TotalRanking:
			CreateTotalRankingCell();
			break;
		case TabType.PlayerRanking:
			CreatePlayerRankingCell();
			break;
		case TabType.Reward:
			CreateRewardInfoCell();
			break;
		case TabType.PrevRanking:
			CreatePrevRankingCell();
			break;
		}

		// The requested start tab applies only to the first Setup; later ranking changes open on
		// the total ranking tab.
		m_selected_toggle_index = 0;

		// Copies the user's current standing into the shared record for this count type: tower
		// event rankings store two point values, other player types store rank and point.
		if (!IsGuildRanking)
		{
			var ranking_data = UserDataManager.CurrentRanking[ (RankingCountTypeDef)SelectRankingData.CtType ];

			if (ranking_data != null)
			{
				if(SelectRankingType == (int)RankingCountTypeDef.TOWER_EVNET_POINT)
				{
					ranking_data.points[ 0 ] = CurrentMyRankData.points [ 0 ];
					ranking_data.points[ 1 ] = CurrentMyRankData.points [ 1 ];
				}
				else
				{
					ranking_data.rank = CurrentMyRankData.rank;
					ranking_data.point = CurrentMyRankData.point;
				}
			}
		}
	}
	
	/// <summary>
	/// Builds the top list once per Setup and pins the user's own row; with no entries it hides the
	/// pinned row and shows the type-specific message.
	/// </summary>
	void CreateTotalRankingCell()
	{
		if (HasRankingData(SelectRankingData))
		{
			bool exist_ranking_data = false;
			if (IsGuildRanking)
			{
				exist_ranking_data = TopGuilds.Length > 0;
				if (exist_ranking_data && !m_total_rank_initialized)
				{
					m_window.ResetPostion();
					m_total_ranking_list.Initialize(TopGuilds.Length, Guild_TotalRankingScrollInEvent, Guild_TotalRankingScrollOutEvent);
					CreatePlayerCell(ref m_player_cell_total_ranking, CurrentMyGuildRankData, m_player_node_total_ranking);
					m_total_rank_initialized = true;
				}
			}
			else
			{
				exist_ranking_data = TopPlayers.Length > 0;
				if (exist_ranking_data && !m_total_rank_initialized)
				{
					m_window.ResetPostion();
					m_total_ranking_list.Initialize(TopPlayers.Length, Player_TotalRankingScrollInEvent, Player_TotalRankingScrollOutEvent);
					CreatePlayerCell(ref m_player_cell_total_ranking, CurrentMyRankData, m_player_node_total_ranking);
					m_total_rank_initialized = true;
				}
			}

			if (!exist_ranking_data)
			{
				if (m_player_cell_total_ranking != null)
					m_player_cell_total_ranking.gameObject.SetActive(false);
				
				m_window.SetCenterLabelText(GetNotEntryRankingText());
			}
		}
	}

	/// <summary>
	/// The pinned row reuses the total list's cell prefab on both tabs, is set up with index -1
	/// instead of a list position, and is drawn one depth above the window background.
	/// </summary>
	void CreatePlayerCell(ref RankingCell player_cell, SvRankingPlayer my_player, Transform parent_node)
	{
		// 自分の情報がまだ生成されていないときは新規に生成する。
		if (player_cell == null)
		{
			GameObject go = (GameObject)SceneManager.Instantiate(m_total_ranking_list.prefab);
			player_cell = go.GetComponent<RankingCell>();

			Transform trans = go.transform;
			trans.parent = parent_node;
			trans.localPosition = Vector3.zero;
			trans.localRotation = Quaternion.identity;
			trans.localScale = Vector3.one;
		}

		player_cell.SetupForPlayer(this, -1, my_player);
		player_cell.SetDepth(m_window.m_full_window.m_bg.depth + 1);
		player_cell.gameObject.SetActive(true);
	}

	/// <summary>
	/// Guild version of the pinned row, showing the user's guild entry.
	/// </summary>
	void CreatePlayerCell(ref RankingCell player_cell, SvRankingGuild my_guild, Transform parent_node)
	{
		// 自分の情報がまだ生成されていないときは新規に生成する。
		if (player_cell == null)
		{
			GameObject go = (GameObject)SceneManager.Instantiate(m_total_ranking_list.prefab);
			player_cell = go.GetComponent<RankingCell>();
			
			Transform trans = go.transform;
			trans.parent = parent_node;
			trans.localPosition = Vector3.zero;
			trans.localRotation = Quaternion.identity;
			trans.localScale = Vector3.one;
		}
		
		player_cell.SetupForPlayer(this, -1, my_guild);
		player_cell.SetDepth(m_window.m_full_window.m_bg.depth + 1);
		player_cell.gameObject.SetActive(true);
	}

	/// <summary>
	/// Scroll callbacks from UIDynamicContent: scrolling in binds the cell to the array entry at
	/// index and registers it for stretching; scrolling out disposes it and unregisters it.
	/// </summary>
	void Guild_TotalRankingScrollInEvent(int index, Transform go)
	{
		var cell = go.GetComponent<RankingCell>();
		cell.Setup(this, index, TopGuilds[index], UseStrechCell);
		AddStrechCell(index, cell);
	}

	void Guild_TotalRankingScrollOutEvent(int index, Transform go)
	{
		var cell = go.GetComponent<RankingCell>();
		cell.Dispose();
		RemoveStrechCell(index);
	}

	void Player_TotalRankingScrollInEvent(int index, Transform go)
	{
		var cell = go.GetComponent<RankingCell>();
		cell.Setup(this, index, TopPlayers[index], UseStrechCell);
		AddStrechCell(index, cell);
	}

	void Player_TotalRankingScrollOutEvent(int index, Transform go)
	{
		var cell = go.GetComponent<RankingCell>();
		cell.Dispose();
		RemoveStrechCell(index);
	}

	/// <summary>
	/// Builds the near list once per Setup, passing the user's or guild's position in it as the
	/// extra Initialize argument.
	/// </summary>
	void CreatePlayerRankingCell()
	{
		if (HasRankingData(SelectRankingData))
		{
			bool exist_ranking_data = false;
			if (IsGuildRanking)
			{
				exist_ranking_data = NearGuilds.Length > 0;
				if (exist_ranking_data && !m_player_rank_initialized)
				{
					m_window.ResetPostion();					
					int my_index = Array.FindIndex(NearGuilds, a => a.guild_id == UserDataManager.GuildID);
					m_player_ranking_list.Initialize(NearGuilds.Length, Guild_NearRankingScrollInEvent, Guild_NearRankingScrollOutEvent, my_index);
					m_player_rank_initialized = true;
				}
			}
			else
			{
				exist_ranking_data = NearPlayers.Length > 0;
				if (exist_ranking_data && !m_player_rank_initialized)
				{
					m_window.ResetPostion();					
					int my_index = Array.FindIndex(NearPlayers, a => a.user_id == UserDataManager.UserID);
					m_player_ranking_list.Initialize(NearPlayers.Length, Player_NearRankingScrollInEvent, Player_NearRankingScrollOutEvent, my_index);
					m_player_rank_initialized = true;
				}
			}
			
			if (!exist_ranking_data)
			{
				m_window.SetCenterLabelText(GetNotEntryRankingText());
			}
		}
	}

	void Guild_NearRankingScrollInEvent(int index, Transform go)
	{
		var cell = go.GetComponent<RankingCell>();
		cell.Setup(this, index, NearGuilds[index], UseStrechCell);
		AddStrechCell(index, cell);
	}

	void Guild_NearRankingScrollOutEvent(int index, Transform go)
	{
		var cell = go.GetComponent<RankingCell>();
		cell.Dispose();
		RemoveStrechCell(index);
	}

	void Player_NearRankingScrollInEvent(int index, Transform go)
	{
		var cell = go.GetComponent<RankingCell>();
		cell.Setup(this, index, NearPlayers[index], UseStrechCell);
		AddStrechCell(index, cell);
	}

	void Player_NearRankingScrollOutEvent(int index, Transform go)
	{
		var cell = go.GetComponent<RankingCell>();
		cell.Dispose();
		RemoveStrechCell(index);
	}

	/// <summary>
	/// Filled once per Setup: end time, the user's rank or a not-submitted text when the rank is 0
	/// or below (as in the -1 placeholders), the reward period start, and one reward cell per
	/// entry.
	/// </summary>
	void CreateRewardInfoCell()
	{
		if (HasRankingData(SelectRankingData))
		{
			if (!m_reward_initialized)
			{
				m_reward_info.m_end_time.text = TimeUtil.GetDateTime(RankingEndTime, true).ToString("yyyy/M/d H:mm") + Localization.Get("RANKING_INFO_END_TIME");
				int rank = IsGuildRanking ? CurrentMyGuildRankData.rank : CurrentMyRankData.rank;
				if (rank > 0)
				{
					m_reward_info.m_rank.text = string.Format(Localization.Get("RANKING_INFO_RANK"), rank);
				}
				else
				{
					m_reward_info.m_rank.text = Localization.Get("RANKING_INFO_RANK_NO_SUBMIT");
				}

				m_reward_info.m_reward_duraration.text = TimeUtil.GetDateTime(StartRewardTime, true).ToString("yyyy/M/d H:mm") + "～";

				// The scroll reset and grid reposition run only when cells were added.
				if(Rewards.Length > 0)
				{
					foreach (var reward in Rewards)
					{
						GameObject reward_cell_obj = SceneManager.Instantiate(m_reward_cell_prefab) as GameObject;
						reward_cell_obj.transform.parent = m_reward_grid.transform;
						reward_cell_obj.transform.localPosition = Vector3.zero;
						reward_cell_obj.transform.localScale = Vector3.one;
						reward_cell_obj.transform.localRotation = Quaternion.identity;
						RankingRewardCell reward_cell = reward_cell_obj.GetComponent<RankingRewardCell>();
						reward_cell.SetupCell( reward.start_rank, reward.end_rank, reward.items, -1, -1 );
					}
					m_window.ResetPostion();
					m_reward_grid.repositionNow = true;
				}

				m_reward_initialized = true;
			}
		}
	}

	/// <summary>
	/// Unlike the other lists, an empty previous list shows no center message; only the pinned row
	/// is hidden.
	/// </summary>
	void CreatePrevRankingCell()
	{
		if (HasRankingData(SelectRankingData))
		{
			bool exist_ranking_data = false;
			if (IsGuildRanking)
			{
				exist_ranking_data = PrevGuilds.Length > 0;
				if (exist_ranking_data && !m_prev_rank_initialized)
				{
					m_window.ResetPostion();
					m_prev_ranking_list.Initialize(PrevGuilds.Length, Guild_PrevRankingScrollInEvent, Guild_PrevRankingScrollOutEvent);
					CreatePlayerCell(ref m_player_cell_prev_ranking, PreMyGuildRankData, m_player_node_prev_rankking);
					m_prev_rank_initialized = true;
				}
			}
			else
			{
				exist_ranking_data = PrevPayers.Length > 0;
				if (exist_ranking_data && !m_prev_rank_initialized)
				{
					m_window.ResetPostion();
					m_prev_ranking_list.Initialize(PrevPayers.Length, Player_PrevRankingScrollInEvent, Player_PrevRankingScrollOutEvent);
					CreatePlayerCell(ref m_player_cell_prev_ranking, PreMyRankData, m_player_node_prev_rankking);
					m_prev_rank_initialized = true;
				}
			}
			
			if (!exist_ranking_data && m_player_cell_prev_ranking != null)
			{
				m_player_cell_prev_ranking.gameObject.SetActive(false);
			}
		}
	}

	void Guild_PrevRankingScrollInEvent(int index, Transform go)
	{
		var cell = go.GetComponent<RankingCell>();
		cell.Setup(this, index, PrevGuilds[index], UseStrechCell);
		AddStrechCell(index, cell);
	}

	void Guild_PrevRankingScrollOutEvent(int index, Transform go)
	{
		var cell = go.GetComponent<RankingCell>();
		cell.Dispose();
		RemoveStrechCell(index);
	}

	void Player_PrevRankingScrollInEvent(int index, Transform go)
	{
		var cell = go.GetComponent<RankingCell>();
		cell.Setup(this, index, PrevPayers[index], UseStrechCell);
		AddStrechCell(index, cell);
	}

	void Player_PrevRankingScrollOutEvent(int index, Transform go)
	{
		var cell = go.GetComponent<RankingCell>();
		cell.Dispose();
		RemoveStrechCell(index);
	}

	/// <summary>
	/// Tower event rankings use their own request because their response has a different type;
	/// UserRankingCache reads both.
	/// </summary>
	void GetRankingData(SelectRakingData select_ranking_data)
	{		
		if (select_ranking_data.IsGuild)
		{
			GetGuildRankingData(select_ranking_data.ID);
		}
		else if (select_ranking_data.CtType == (int)RankingCountTypeDef.TOWER_EVNET_POINT)
		{
			GetUserTowerRankingData(select_ranking_data.ID);
		}
		else
		{
			GetUserRankingData( select_ranking_data.ID );
		}
	}

	/// <summary>
	/// The three fetches share a pattern: return if the component was destroyed (Unity's overloaded
	/// null check), sort the previous-period list by rank, cache the response by ID and run Setup.
	/// A failed request caches nothing and leaves the screen as it was.
	/// </summary>
	void GetGuildRankingData(int ranking_id)
	{
		m_Connector.Request(GameGetGuildRankingRequest.Create(0, ranking_id),(success, response) => 
		{
			if(this == null)
				return;

			if (success)
			{
				var res = response as GameGetGuildRankingResponse;

				if(res.pre_top_guilds != null)
					res.pre_top_guilds = res.pre_top_guilds.OrderBy(guild => guild.rank).ToArray();

				// Dictionary.Add throws on a duplicate ID; OnRankingChange requests only IDs that
				// are not cached.
				m_guild_ranking_datas.Add (ranking_id, res);
				Setup ();
			}
		});
	}

	void GetUserRankingData(int ranking_id)
	{
		m_Connector.Request(GameGetUserRankingRequest.Create(0, ranking_id),(success, response) => 
		{
			if(this == null)
				return;

			if (success)
			{
				var res = response as GameGetUserRankingResponse;

				// Sorting by rank puts the previous-period list in display order, since its cells
				// read the array by index.
				if(res.pre_top_players != null)
					res.pre_top_players = res.pre_top_players.OrderBy(player => player.rank).ToArray();

				m_player_ranking_datas.Add( ranking_id, new UserRankingCache(res) );
				Setup ();
			}
		});
	}

	void GetUserTowerRankingData(int ranking_id)
	{
		m_Connector.Request(GameGetUserTowerRankingRequest.Create(0, ranking_id),(success, response) => 
		{
			if(this == null)
				return;

			if (success)
			{
				var res = response as GameGetUserTowerRankingResponse;

				if(res.pre_top_players != null)
					res.pre_top_players = res.pre_top_players.OrderBy(player => player.rank).ToArray();
					
				m_player_ranking_datas.Add( ranking_id, new UserRankingCache(res) );
				Setup ();
			}
		});
	}

	/// <summary>
	/// Requests parties for the given user IDs in one call; results are cached and call_back
	/// invoked only on success, so a failure never calls back.
	/// </summary>
	public void GetPvPPartyData(int[] user_ids, System.Action call_back = null)
	{
		m_Connector.Request(GameGetPvPPartyRequest.Create( m_Connector.GetUnderScoreString(user_ids) ), (success, response) => 
		{
			if(this == null)
				return;

			if (success)
			{
				var res = response as GameGetPvPPartyResponse;

				if(res.party_list != null)
				{
					m_pvp_party_cache.AddCache(res.party_list);
				}

				if(call_back != null)
				{
					call_back();
				}
			}
		});
	}

	bool HasRankingData(SelectRakingData ranking_data)
	{
		if (ranking_data.IsGuild)
			return m_guild_ranking_datas.ContainsKey(ranking_data.ID);
		else
			return m_player_ranking_datas.ContainsKey( ranking_data.ID );
	}

	/// <summary>
	/// A cached ranking can always be selected; one without data only while it is still open.
	/// </summary>
	bool CanRankingChange(int select_ranking_index)
	{
		var data = m_select_ranking_list[select_ranking_index];

		if (HasRankingData(data))
		    return true;

		return IsOpenedRanking(data.Start, data.End);
	}

	/// <summary>
	/// Cached data is shown at once; otherwise it is requested and Setup runs from the response
	/// callback.
	/// </summary>
	void OnRankingChange(int select_ranking_index)
	{
		m_select_ranking_index = select_ranking_index;
		if (HasRankingData(SelectRankingData))
		{
			Setup();
		}
		else
		{
			GetRankingData(SelectRankingData);
		}
	}

	/// <summary>
	/// The selected type is cast to the guild or user enum depending on the ranking kind; types
	/// without a message give an empty string.
	/// </summary>
	string GetNotEntryRankingText()
	{
		return IsGuildRanking ? GetNotEntryRankingText_GuildRanking((GuildRankingCountTypeDef)SelectRankingType) : GetNotEntryRankingText_UserRanking((RankingCountTypeDef)SelectRankingType);
	}

	string GetNotEntryRankingText_GuildRanking(GuildRankingCountTypeDef select_ranking_type)
	{
		switch (select_ranking_type)
		{
		case GuildRankingCountTypeDef.GUILD_POINT:
			return Localization.Get("RANKING_NO_RANK_MSG_GUILD");
		case GuildRankingCountTypeDef.GUILD_CHAIN_POINT:
			return Localization.Get("RANKING_NO_RANK_MSG_GUILD_CHAIN");
		case GuildRankingCountTypeDef.GUILD_GVG_POINT:
			return Localization.Get("RANKING_NO_RANK_MSG_GVG");
		default:
			return string.Empty;
		}
	}

	string GetNotEntryRankingText_UserRanking(RankingCountTypeDef select_ranking_type)
	{
		switch (select_ranking_type)
		{
		case RankingCountTypeDef.PVP_POINT:
			return Localization.Get("RANKING_NO_RANK_MSG_PVP");
		case RankingCountTypeDef.GOLD:
			return Localization.Get("RANKING_NO_RANK_MSG_GOLD");
		case RankingCountTypeDef.FOOD:
			return Localization.Get("RANKING_NO_RANK_MSG_FOOD");
		case RankingCountTypeDef.EXP:
			return Localization.Get("RANKING_NO_RANK_MSG_EXP");
		case RankingCountTypeDef.WANTED_POSTER:
			return Localization.Get("RANKING_NO_RANK_MSG_WANTED_POSTER");
		case RankingCountTypeDef.GRAND_ARENA:
			return Localization.Get("RANKING_NO_RANK_MSG_GRAND_ARENA");
		case RankingCountTypeDef.TRAVEL_POINT:
			return Localization.Get("RANKING_NO_RANK_MSG_TRAVEL");
		case RankingCountTypeDef.REGULATION_PVP:
		case RankingCountTypeDef.REGULATION_GA:
			return Localization.Get("RANKING_NO_RANK_MSG_REGULATION_BATTLE");
		case RankingCountTypeDef.TOWER_EVNET_POINT:
			return Localization.Get("RANKING_NO_RANK_MSG_TOWER");
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Placeholder row for a user not in the ranking: local name and level, zero points, rank and
	/// times -1, and hero fields from the first hero flagged as leader.
	/// </summary>
	SvRankingPlayer GetNotEntryPlayerData()
	{
		SvUserHeroData leader_hero_data = null;
		foreach( SvUserHeroData hero_data in UserDataManager.Heroes.Values)
		{
			if(hero_data.is_leader == 1)
			{
				leader_hero_data = hero_data;
				break;
			}
		}
		var data = new SvRankingPlayer();
		data.user_id = UserDataManager.UserID;
		data.name = UserDataManager.Param.name;
		data.level = UserDataManager.Param.level;
		data.point = 0;
		data.points = new int[2];
		data.last_attack_time = -1;
		data.time = -1;
		data.rank = -1;
		data.hero_id = leader_hero_data.hero_id;
		data.hero_level = leader_hero_data.level;
		data.hero_rarity = leader_hero_data.rarity;
		data.hero_awakening = leader_hero_data.awakening_type;
		data.hero_job_level = leader_hero_data.job_level;
		return data;
	}

	/// <summary>
	/// Uses the server's my_rank for the guild when present with a nonzero guild ID; otherwise a
	/// placeholder with guild ID 0, a not-in-a-guild name and -1 for rank and hero fields.
	/// </summary>
	SvRankingGuild GetNotEntryGuildData()
	{
		var ranking_entry = m_guild_ranking_datas[SelectRankingID].my_rank;
		if (ranking_entry == null || ranking_entry.guild_id == 0)
		{
			ranking_entry = new SvRankingGuild();
			ranking_entry.guild_id = 0;
			ranking_entry.name = Localization.Get("RANKING_NOT_JOIN_GUILD_MSG");
			ranking_entry.level = 0;
			ranking_entry.point = 0;
			ranking_entry.time = -1;
			ranking_entry.rank = -1;
			ranking_entry.hero_id = -1;
			ranking_entry.hero_level = -1;
			ranking_entry.hero_rarity = -1;
			ranking_entry.hero_awakening = -1;
		}
		return ranking_entry;
	}

	/// <summary>
	/// Confirm dialog with an OK button, set as the sort button's error handler in Load.
	/// </summary>
	void OpenEndRankingDialog()
	{
		var dialogData = new UIDialogData(Localization.Get("RANKING_DISP_END_DIALOG_TITLE"),
                                          Localization.Get("RANKING_DISP_END_DIALOG_CONTEXT"),
                                          DialogBase.Type.Confirm,
                                          Localization.Get("DIALOG_BUTTON_OK"));

		DialogMessage.Open(dialogData);
	}

	/// <summary>
	/// Stretch registration applies only to rankings flagged UseStrech and goes to the cache of the
	/// list currently shown.
	/// </summary>
	void AddStrechCell(int index, RankingCell cell)
	{
		if(UseStrechCell)
		{
			m_strech_cell_caches[m_window.SelectListIndex].Add(index, cell);
		}
	}

	void RemoveStrechCell(int index)
	{
		if(UseStrechCell)
		{
			m_strech_cell_caches[m_window.SelectListIndex].Remove(index);
		}
	}

	/// <summary>
	/// Closes the cells of the current list when one is marked open; OpenCellIndex itself is not
	/// reset here.
	/// </summary>
	public void CloseStrechCell()
	{
		if(UseStrechCell && OpenStrechCellIndex >= 0)
		{
			m_strech_cell_caches[m_window.SelectListIndex].Close();
		}
	}
}
