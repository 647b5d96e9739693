/*
 * Drives the pre-battle sortie selection. On Start it resets the shared battle-start data,
 * collects the player's usable ships into a pool and a preselected list, and opens the selection
 * window. When the window closes with Yes it runs the stored callback. Static helpers restore the
 * last saved lineup from PlayerPrefs, or build one automatically: heroes are filtered into color
 * buckets, and ships are split into one core ship plus a level-sorted list, then each ship is
 * paired with a hero. Ships and heroes are shared UserDataManager records, so every assignment
 * changes sortie_index and soldier slots in place. SetDelegate, SetMax and SetConquestFlg should
 * be called before Start, because OpenWindow reads m_max and m_is_conquest and OnClose invokes
 * m_delegate.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SortieSelect : MonoBehaviour {
	/// <summary>
	/// Caps each of the front and middle rows; AutoSelectNormal stops placing ships in a row once
	/// its counter reaches this value.
	/// </summary>
	public const int SORTIE_LINE_MAX = 6;
	/// <summary>
	/// Every ship with a nonzero level that is not a gold or food resource ship, filled by
	/// CreateSortieList and handed to the window.
	/// </summary>
	private List<SvShipAllData> m_ship_pool = new List<SvShipAllData>();
	/// <summary>
	/// The subset of the pool whose sortie_index is not -1, i.e. ships already placed by LoadShips
	/// or AutoSelect.
	/// </summary>
	private List<SvShipAllData> m_selected = new List<SvShipAllData>();
    private Action m_delegate;
	private int m_max;
	private bool m_is_conquest;

	/// <summary>
	/// Dictionary key for the extra bucket of event-effect heroes, kept alongside the color keys in
	/// hero_type.
	/// </summary>
	private const int EVENT_TYPE = 100;

	/// <summary>
	/// Static handle to the opened window; it is set in OpenWindow and cleared on a Yes close.
	/// </summary>
	public static SortieSelectWindow m_window;

	void Start() {
		// The battle-start data is created on demand and then re-initialised on every entry, so
		// filters in AutoSelect see fresh saved-HP and used-hero sets.
		if (GameWork.s_btl_start_data == null) {
			GameWork.s_btl_start_data = new BtlStartData();
		}
		GameWork.s_btl_start_data.Init();

		// Runs before the coroutine starts so the window receives filled pool and selection lists.
		CreateSortieList();
		StartCoroutine( OpenWindow() );
	}

	private IEnumerator OpenWindow() {
		// A window that is already open is closed first, and the coroutine waits one frame at a
		// time until its Instance clears, so two windows never coexist.
		if ( SortieSelectWindow.Instance ) {
			SortieSelectWindow.CloseWindow();
			while ( SortieSelectWindow.Instance != null ) {
				yield return null;
			}
		}

		bool is_guild_chain = false;
		// Guild-chain mode holds only outside PvP, when the last quest exists and its type is the
		// guild-chain quest type.
		if (GameWork.s_map_start_data != null && !GameWork.s_map_start_data.m_is_pvp_battle && QuestUtil.GetBaseQuestByID(QuestUtil.GetLastQuestId()) != null &&
			QuestUtil.GetBaseQuestByID(QuestUtil.GetLastQuestId()).type == GameDef.QUEST_GUILD_CHAIN)
		{
			is_guild_chain = true;
		}

		// The type stays LEGACY unless a regulation battle is active and the map data marks it as
		// PvP or GA.
		SortieSelectType.TYPE type = SortieSelectType.TYPE.LEGACY;
		if (GameWork.GetWork<StaticWorkRegulation>().IsRegulationBattle)
        {
			if(GameWork.s_map_start_data.m_is_pvp_battle)
            {
				type = SortieSelectType.TYPE.REGULATION_PVP_ATTACK;
			}
			else if (GameWork.s_map_start_data.m_is_ga_battle)
            {
				type = SortieSelectType.TYPE.REGULATION_GA_ATTACK;
			}
		}
		// The conquest flag from SetConquestFlg only switches which window entry point is used;
		// both receive the same arguments.
		if ( m_is_conquest ) {
			m_window = SortieSelectWindow.OpenForConquestAttack( m_ship_pool, m_selected, m_max, OnClose, false, false, 0, is_guild_chain, false, -1, -1, type);
		} else {
			m_window = SortieSelectWindow.Open( m_ship_pool, m_selected, m_max, OnClose, false, false, 0, is_guild_chain, false, -1, -1, type);
		}
	}

	// 前回出撃した艦、配置を読み取る。
	public static bool LoadShips() {
		// While the sortie tutorial is playing, nothing is restored and false is returned.
		if (TutorialManager.IsIngameTutorialPlaying(TutorialIngameDef.MAP_SortieSelect))
		{
			return false;
		}

		// The storage key is chosen in precedence order: PvP, then GvG chain, then expedition
		// quest type, else a key per quest id, e.g. quest 42 gives "SORTIE_QUEST_42".
		string key = string.Empty;
		if( GameWork.s_map_start_data.m_is_pvp_battle ) {
			key = "SORTIE_PVP";
		} else if( GameWork.s_map_start_data.m_is_gvg_chain_battle ) {
			key = "SORTIE_GVG";
		} else if( QuestUtil.GetBaseQuestByID( QuestUtil.GetLastQuestId() ).type == GameDef.QUEST_EXPEDITION ) {
			key = "SORTIE_EXPEDITION";
		} else {
			key = "SORTIE_QUEST_" + QuestUtil.GetLastQuestId();
		}

		string data = PlayerPrefs.GetString( key, string.Empty );
		// With no saved string the method returns before touching any ship, so existing sortie
		// indexes survive.
		if (string.IsNullOrEmpty(data)) {
			return false;
		}

		// wipe sortie_index
		foreach ( SvShipAllData ship in UserDataManager.Ships.Values ) {
			ship.sortie_index = -1;
		}

		// The saved string is a flat run of underscore-separated triples
		// shipKey_sortieIndex_heroKey; for example "501_300_77_" splits into four items, and the
		// trailing empty item stops the loop at i=3.
		string[] datum = data.Split( "_"[0] );
		for ( int i=0; i < datum.Length; i+=3 ) {
			if ( string.IsNullOrEmpty( datum[i] ) ) {
				break;
			}

			long shipKey = long.Parse( datum[i] );
			int sortie = int.Parse( datum[i+1] );
			long heroKey = long.Parse( datum[i+2] );
			// Unknown ship keys are skipped. A known ship first loses its current hero so the
			// saved hero can take the single slot.
			if ( UserDataManager.Ships.ContainsKey( shipKey ) ) {
				SvShipAllData ship = UserDataManager.Ships[shipKey];
				// remove
				if (ship.soldiers != null && ship.soldiers.Length > 0 && ship.soldiers[0].hero.user_hero_id != 0) {
					UserDataManager.RemoveHeroFromShip( shipKey, UserDataManager.Heroes[ship.soldiers[0].hero.user_hero_id] );
				}
				// If the saved hero no longer exists, the ship stays without a hero and keeps the
				// wiped index -1. Otherwise the hero is detached from any other ship first, so it
				// sits on one ship only.
				if ( UserDataManager.Heroes.ContainsKey( heroKey ) ) {
					SvUserHeroData hero = UserDataManager.Heroes[heroKey];
					if ( hero.user_ship_id != 0 ) {
						UserDataManager.RemoveHeroFromShip( hero.user_ship_id, hero );
					}
					UserDataManager.InsertHeroToShip( shipKey, hero, null );
					ship.sortie_index = sortie;
				}
			}
		}

		// True means saved data was found and processed, even if no ship or hero in it still
		// exists.
		return true;
	}

    /// <summary>
    /// Filters the player's heroes and ships by the battle mode's rules, then builds a deck through
    /// AutoSelectNormal. Returns null when no core ship survives the filters or no hero remains.
    /// Surviving non-core ships are reset to sortie_index -1 before placement.
    /// </summary>
    public static List<SvShipAllData> AutoSelect(
		int max,
		bool is_grandareana=false,
		int g_deck_type=0,
		int deckindex=0 ,
		bool is_guild_chain=false,
		bool event_special=false,	// イベントは緑艦のみ使用可能な限り使用
		bool is_gvg=false,
		int gvg_location=-1,
		int gvg_deck_index=-1,
		bool is_defense=false,
		bool is_conquest=false,
		SortieSelectType.TYPE sortie_select_type = 0	// レギュレーション戦の時の選出タイプ
	) {
		// Ends up as the core ship with the highest fighting power; it is the only ship holding
		// sortie_index 100.
		SvShipAllData mother_ship = null;
		// Maps hero color to eligible heroes. In event mode the EVENT_TYPE bucket also holds
		// event-effect heroes, so one hero can appear in two buckets.
		Dictionary<int, List<SvUserHeroData>> hero_type = new Dictionary<int, List<SvUserHeroData>>();
		List<SvShipAllData> ships = new List<SvShipAllData>();

		HashSet<long> deck_heroes = null;
		HashSet<long> deck_ships = null;
		// GvG exclusion sets come from a specific location and deck when both indexes are given,
		// otherwise from the general GvG deck lists.
		if( is_gvg ) {
			if( gvg_location != -1 && gvg_deck_index != -1 ) {
				deck_heroes = GvGUtil.OtherGvgDeckHeroIdList( gvg_location, gvg_deck_index );
				deck_ships = GvGUtil.OtherGvgDeckShipIdList( gvg_location, gvg_deck_index );
			} else {
				deck_heroes = GvGUtil.GvgDeckHeroIdList();
				deck_ships = GvGUtil.GvgDeckShipIdList();
			}
		}

		foreach (var hero in UserDataManager.Heroes.Values) {
			// Heroes saved from an earlier battle with 0 HP are left out.
			if (GameWork.s_btl_start_data != null && GameWork.s_btl_start_data.save_my_hero != null && GameWork.s_btl_start_data.save_my_hero.ContainsKey(hero.user_hero_id) && GameWork.s_btl_start_data.save_my_hero[hero.user_hero_id].hp == 0) {
				continue;
			}
			if ( is_grandareana && HeroUtil.IsSetAnotherDeck( g_deck_type , deckindex, hero.user_hero_id )) {
                continue;
            }
			if ( is_guild_chain && GameWork.s_btl_start_data.guild_chain_used_hero.Contains( hero.user_hero_id )) {
                continue;
            }

			// GvG defence excludes heroes set in the other decks, while GvG attack excludes heroes
			// already used this session.
			if ( is_gvg ) {
				if ( is_defense && deck_heroes != null && deck_heroes.Contains( hero.user_hero_id ) ) {
					continue;
				} else if ( !is_defense && GameWork.s_btl_start_data != null && GameWork.s_btl_start_data.gvg_used_hero != null && GameWork.s_btl_start_data.gvg_used_hero.Contains( hero.user_hero_id )) {
					continue;
				}
			}

			// 制覇戦か
			if( is_conquest ) {
				if( is_defense ) {
					// 防衛側の場合、防衛で使用している英雄は出さないようにする
					if( HeroUtil.IsSetDeckForConquest( hero.user_hero_id ) ) {
						continue;
					}
				} else {
					// 艦で英雄番号は共通なので、null判定
					if (GameWork.s_btl_start_data != null && GameWork.s_btl_start_data.conquest_used_hero_info != null && GameWork.s_btl_start_data.conquest_used_hero_info.ContainsKey( hero.hero_id ) ) {
						// 使われた回数とその上限チェック
						int remain_count = GameWork.s_btl_start_data.conquest_usable_hero_max_num - GameWork.s_btl_start_data.conquest_used_hero_info[ hero.hero_id ].used_num;
						// Usage is counted per master hero_id, shared across user copies. For
						// example, a limit of 3 with 3 uses leaves 0 and the hero is skipped; with
						// 2 uses, 1 remains and the hero is kept.
						if( remain_count <= 0 ) {
							continue;
						}
					}
				}
			}

			bool is_groly = QuestUtil.IsGrolyQuest(QuestUtil.GetLastQuestId());
			// Rental rules treat deck types 2 and 4 as defence; any non-empty reason from
			// GetUnableSelectRentalHeroReson excludes the hero.
			if (IsUnableSelectRentalHero(hero, g_deck_type == 2 || g_deck_type == 4, GameWork.s_map_start_data.m_is_pvp_battle, is_grandareana, is_gvg, is_groly)) {
				continue;
			}

			// ボス著と防衛以外は選出条件考慮する
			if (!GameWork.s_map_start_data.m_is_pvp_battle && is_defense == false && is_gvg == false && is_grandareana == false)
			{
				// Quest sortie conditions apply only outside PvP, defence, GvG and grand arena. A
				// missing quest record applies no filter.
				SvQuestData cur_data = QuestUtil.GetLastBaseQuest();
				if (cur_data != null && !BattleCondition.IsClearSortieConditionHero(cur_data.id, hero))
				{
					continue;
				}
			}

			// レギュレーション戦
			if (sortie_select_type == SortieSelectType.TYPE.REGULATION_PVP_ATTACK || sortie_select_type == SortieSelectType.TYPE.REGULATION_PVP_DEFENCE)
			{
				// Regulation filters use the PvP or GA regulation record that matches the select
				// type; a missing record applies no filter.
				SvRegulationBattle data = BaseDataManager.GetRegulationBattle((int)RegulationBattleTypeDef.PVP);
				if (data != null && !BattleCondition.IsClearSortieConditionHeroRegulationBattle(data.id, hero))
				{
					continue;
				}
			}
			else if (sortie_select_type == SortieSelectType.TYPE.REGULATION_GA_ATTACK || sortie_select_type == SortieSelectType.TYPE.REGULATION_GA_DEFENCE)
			{
				SvRegulationBattle data = BaseDataManager.GetRegulationBattle((int)RegulationBattleTypeDef.GA);
				if (data != null && !BattleCondition.IsClearSortieConditionHeroRegulationBattle(data.id, hero))
				{
					continue;
				}
			}

			// The bucket key is the hero's color from master data, which SelectHeroFromShip
			// matches against the ship's color.
			var type = BaseDataManager.GetBaseData().heroList[hero.hero_id].color;
			if (!hero_type.ContainsKey(type)) {
				hero_type[type] = new List<SvUserHeroData>();
			}
			hero_type[type].Add(hero);

			if (event_special) {
				// The event bucket is created even when it stays empty, because
				// SelectHeroFromShipEvent reads hero_type[EVENT_TYPE] without a key check.
				if (!hero_type.ContainsKey(EVENT_TYPE)) {
					hero_type[EVENT_TYPE] = new List<SvUserHeroData>();
				}
				if (HeroUtil.GetEventEffectValue_ItemDrop(hero.hero_id, true) > 0) {
					hero_type[EVENT_TYPE].Add(hero);
				}
			}
		}

		foreach (var ship in UserDataManager.Ships.Values) {
			ClShipData ship_data = DataTableManager.GetData<ClShipData>( ship.ship_id );
			// Same pool rule as CreateSortieList: level-0 ships and gold or food resource ships
			// never enter a deck.
			if (ship.level == 0) {
				continue;
			}
			if (ship_data.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD || ship_data.ship_type == BTL_SHIP_TYPE.RESOURCE_FOOD) {
				continue;
			}
			if (GameWork.s_btl_start_data != null && GameWork.s_btl_start_data.save_my_ship != null && GameWork.s_btl_start_data.save_my_ship.ContainsKey(ship.key)) {
				var v = GameWork.s_btl_start_data.save_my_ship[ship.key];
				// Ships whose saved battle state gives 0 HP are left out.
				var hp = ShipUtil.CalcHP(ship, v);
				if (hp == 0) {
					continue;
				}
			}
			if ( is_grandareana && ShipUtil.IsSetAnotherDeck( g_deck_type , deckindex, ship.key )) {
                continue;
            }
			
			if( is_gvg ) {
				if ( is_defense && deck_ships != null && deck_ships.Contains( ship.key ) ) {
					continue;
				} else if ( !is_defense && ship_data.ship_type != BTL_SHIP_TYPE.CORE && GameWork.s_btl_start_data != null && GameWork.s_btl_start_data.gvg_used_ship != null && GameWork.s_btl_start_data.gvg_used_ship.Contains( ship.key ) ) {
					continue;
				}
			}

			// ボス著と防衛以外は選出条件考慮する
			if (!GameWork.s_map_start_data.m_is_pvp_battle && is_defense == false && is_gvg == false && is_grandareana == false)
			{
				SvQuestData cur_data = QuestUtil.GetLastBaseQuest();
				if (cur_data != null && !BattleCondition.IsClearSortieConditionShip(cur_data.id, ship))
				{
					continue;
				}
			}

			// レギュレーション戦
			if (sortie_select_type == SortieSelectType.TYPE.REGULATION_PVP_ATTACK || sortie_select_type == SortieSelectType.TYPE.REGULATION_PVP_DEFENCE)
			{
				SvRegulationBattle data = BaseDataManager.GetRegulationBattle((int)RegulationBattleTypeDef.PVP);
				if (data != null && !BattleCondition.IsClearSortieConditionShipRegulationBattle(data.id, ship))
				{
					continue;
				}
			}
			else if (sortie_select_type == SortieSelectType.TYPE.REGULATION_GA_ATTACK || sortie_select_type == SortieSelectType.TYPE.REGULATION_GA_DEFENCE)
			{
				SvRegulationBattle data = BaseDataManager.GetRegulationBattle((int)RegulationBattleTypeDef.GA);
				if (data != null && !BattleCondition.IsClearSortieConditionShipRegulationBattle(data.id, ship))
				{
					continue;
				}
			}

			if ( ship_data.ship_type == BTL_SHIP_TYPE.CORE ) {
				ship.sortie_index = -1;
				// Only the strongest core ship keeps sortie_index 100. The core ship it replaces
				// is reset to -1 and the new one gets 100.
				if ( mother_ship == null ) {
					ship.sortie_index = 100;
					mother_ship = ship;
				} else if ( FightingPower.CalcFightingPowerShip( ship, true ) > FightingPower.CalcFightingPowerShip( mother_ship, true ) ) {
					mother_ship.sortie_index = -1;
					ship.sortie_index = 100;
					mother_ship = ship;
				}
			} else {
				// Every non-core candidate starts unplaced; only ships that AutoSelectNormal
				// places receive a 200- or 300-range index.
				ship.sortie_index = -1;
				ships.Add( ship );
			}
		}

		// A deck cannot be built without a core ship.
		if ( mother_ship == null ) {
			return null;
		}

		if ( event_special ) {
			// Event mode swaps both the per-ship hero picker and the hero ordering, so
			// event-effect heroes lead every bucket.
			return AutoSelectNormal( max, mother_ship, hero_type, ships, SelectHeroFromShipEvent, HeroSortEventFunc  , is_grandareana);
		} else {
			return AutoSelectNormal( max, mother_ship, hero_type, ships, SelectHeroFromShip, HeroSortFunc , is_grandareana);
		}
	}

	// 英雄選出で飛ばすロジック差し替え(イベント用)
	static private SvUserHeroData SelectHeroFromShipEvent( SvShipData sv_ship, Dictionary<int, List<SvUserHeroData>> hero_type ) {
		// If any event hero exists, the ship's own color is used only when its first hero has the
		// event effect; otherwise the first event hero of any color is taken. Without event heroes
		// the first hero of the ship's color is used, and null comes back when none is left.
		SvUserHeroData ret_hero = null;
		if (hero_type[EVENT_TYPE].Count > 0) {
			if (hero_type.ContainsKey(sv_ship.color) && hero_type[sv_ship.color].Count > 0 && HeroUtil.GetEventEffectValue_ItemDrop(hero_type[sv_ship.color][0].hero_id, true) > 0) {
				ret_hero = hero_type[sv_ship.color][0];
			} else {
				ret_hero = hero_type[EVENT_TYPE][0];
			}
		} else if (hero_type.ContainsKey(sv_ship.color) && hero_type[sv_ship.color].Count > 0) {
			ret_hero = hero_type[sv_ship.color][0];
		}
		return ret_hero;
	}

	// 英雄選出で飛ばすロジック差し替え
	static private SvUserHeroData SelectHeroFromShip( SvShipData sv_ship, Dictionary<int, List<SvUserHeroData>> hero_type ) {
		// Among heroes of the ship's color, the first one whose job-change skill is active for
		// this ship wins. Otherwise the list's first hero, the best by sort order, is taken.
		SvUserHeroData ret_hero = null;
		if (hero_type.ContainsKey(sv_ship.color) && hero_type[sv_ship.color].Count > 0) {
			bool flag = false;
			SvUserHeroData tmp = null;
			for (int i = 0; i < hero_type[sv_ship.color].Count; i++) {
				SvUserHeroData hero = hero_type[sv_ship.color][i];
				if (HeroUtil.IsActiveJobchangeSkill(sv_ship.id, hero)) {
					flag = true;
					tmp = hero;
					break;
				}
			}

			ret_hero = flag ? tmp : hero_type[sv_ship.color][0];
		}
		return ret_hero;
	}

	/// <summary>
	/// 期間限定かつ、戦力3の場合、レジェンド（限定を除く）の英雄を辞書から除外する
	/// 期間限定が含まれていても、戦力不足なら除外する必要はない
	/// </summary>
	private static void RemoveLegendHeroFromDictionary(ref Dictionary<int, List<SvUserHeroData>> hero_type, bool hasLimited, int numberOfHeroes)
	{
		// Legend heroes are pruned only when both conditions hold. The index steps back after each
		// removal so the item that shifted into the slot is still checked.
		if (hasLimited && 3 <= numberOfHeroes)
		{
			foreach (var list in hero_type.Values)
			{
				for (int i = 0; i < list.Count; ++i)
				{
					var hero = list[i];
					if (HeroUtil.IsLegend(HeroUtil.GetInitRarity(hero.hero_id)))
					{
						list.Remove(hero);
						--i;
					}
				}
			}
		}
	}

	/// <summary>
	/// Places side ships first, up to max-1, each with a hero of its color, then gives the core
	/// ship a hero, then fills remaining slots from colorless leftovers. Fronts get sortie_index
	/// 300+n and middles 200+n. The returned list ends with the core ship before any leftover
	/// fills.
	/// </summary>
	static private List<SvShipAllData> AutoSelectNormal(
		int max,
		SvShipAllData mother_ship,
		Dictionary<int, List<SvUserHeroData>> hero_type,
		List<SvShipAllData> ships,
		Func<SvShipData, Dictionary<int, List<SvUserHeroData>>, SvUserHeroData> select_hero_func,
		Comparison<SvUserHeroData> hero_sort_func,
		bool isGrandAreana
	) {
		int num = 0;
		foreach (var list in hero_type.Values) {
			// Each bucket is sorted in place so index 0 is always the preferred pick for the
			// selector functions.
			list.Sort( hero_sort_func );
			num += list.Count;
		}

		// With no eligible hero at all, null is returned and no ship is changed.
		if (num == 0) {
			return null;
		}

		List<SvShipAllData> deck = new List<SvShipAllData>();
		List<SvShipAllData> shipCountAdjustments = new List<SvShipAllData>();
		int frontCount = 0;
		int middleCount = 0;
		bool reset = false;
		// Grand arena counts as PvP here, and the flag is passed on as the limited-hero condition
		// for legend pruning.
		bool isPVP = GameWork.s_map_start_data.m_is_pvp_battle ||isGrandAreana;
		int numberOfHeroes = 0;
		// With max of 1 only the core ship is placed; otherwise max-1 side slots are filled in
		// level order.
		if (1 < max) {
			// Orders ships by level, highest first. On a tie the higher average object level goes
			// first, then the lower key. Any float gap, however small, still sorts. Casting the
			// key difference to int can overflow for keys that
			// are far apart.
			ships.Sort( (SvShipAllData a, SvShipAllData b) => {
				var la = a.level;
				var lb = b.level;
				if (la == lb) {
					var fa = CalcShipObjectLevelAverage(a.objdata);
					var fb = CalcShipObjectLevelAverage(b.objdata);
					if (fa == fb) {
						return (int)(a.key - b.key);
					}
					return fb > fa ? 1 : -1;
				} else {
					return lb - la;
				}
			});
			// The position table applies a further, max-dependent limit on how many ships each row
			// may take.
			var positionTable = new PositionShipTable(max);
			while (0 < ships.Count) {
				var ship = ships[0];

				ClShipData cl_ship = DataTableManager.GetData<ClShipData>( ship.ship_id );
				SvShipData sv_ship = BaseDataManager.GetBaseData().shipList[ ship.ship_id ];

				// The head ship is consumed whether or not it is placed. One that has a hero but
				// no free row falls to continue and is dropped, not retried later.
				ships.RemoveAt( 0 );

                RemoveLegendHeroFromDictionary(ref hero_type, isPVP, numberOfHeroes);
				var hero = select_hero_func.Invoke( sv_ship, hero_type );
				if (hero != null) {
					// put
					if (cl_ship.sortie_line_type == BTL_SORTIE_LINE_TYPE.FRONT && frontCount < SORTIE_LINE_MAX && positionTable.CanPutOnFront(frontCount)) {
						ship.sortie_index = 300 + frontCount;
						++frontCount;
					} else if (cl_ship.sortie_line_type == BTL_SORTIE_LINE_TYPE.MIDDLE && middleCount < SORTIE_LINE_MAX && positionTable.CanPutOnMiddle(middleCount)) {
						ship.sortie_index = 200 + middleCount;
						++middleCount;
					} else {
						continue;
					}

					ChangeShipHero( ship, hero.user_hero_id );
					// Removes every hero sharing the chosen hero's personal_id from all buckets,
					// so the same character cannot sit on two ships.
					DeleteSameHero( hero_type, hero.hero_id );

					deck.Add( ship );
					// Stops at max-1 side ships, which keeps one slot for the core ship.
					if (max - 1 <= deck.Count) {
						break;
					}
				} else {
					// Ships with no hero of their color are queued; the final fill gives them any
					// leftover hero.
					shipCountAdjustments.Add( ship );
				}
			}

			if (0 < ships.Count && deck.Count < max - 1) {
				List<SvShipAllData> frontShips = new List<SvShipAllData>();
				List<SvShipAllData> middleShips = new List<SvShipAllData>();
				foreach (var s in ships) {
					var s_cl = DataTableManager.GetData<ClShipData>( s.ship_id );
					if (s_cl.sortie_line_type == BTL_SORTIE_LINE_TYPE.FRONT) {
						frontShips.Add( s );
					} else if (s_cl.sortie_line_type == BTL_SORTIE_LINE_TYPE.MIDDLE) {
						middleShips.Add( s );
					}
				}

				if (frontCount > middleCount && 0 < middleShips.Count && middleCount < SORTIE_LINE_MAX) {
					foreach (var ship in middleShips) {
						var sv_ship = BaseDataManager.GetBaseData().shipList[ ship.ship_id ];
						var hero = select_hero_func.Invoke( sv_ship, hero_type );
						if (!reset && hero != null) {
							ship.sortie_index = 200 + middleCount;
							++middleCount;

							ChangeShipHero( ship, hero.user_hero_id );
							DeleteSameHero( hero_type, hero.hero_id );

							deck.Add( ship );
							reset = true;
						} else {
							shipCountAdjustments.Add( ship );
						}
					}
				}

				if (middleCount > frontCount || !reset) {
					if (0 < frontShips.Count && frontCount < SORTIE_LINE_MAX) {
						foreach (var ship in frontShips) {
							var sv_ship = BaseDataManager.GetBaseData().shipList[ ship.ship_id ];
							var hero = select_hero_func.Invoke( sv_ship, hero_type );
							if (!reset && hero != null) {
								ship.sortie_index = 300 + frontCount;
								++frontCount;

								ChangeShipHero( ship, hero.user_hero_id );
								DeleteSameHero( hero_type, hero.hero_id );

								deck.Add( ship );
								reset = true;
							} else {
								shipCountAdjustments.Add( ship );
							}
						}
					}
				}

				if (reset) {
					foreach (var ship in ships) {
						shipCountAdjustments.Add( ship );
					}
				}
			}
		}

		RemoveLegendHeroFromDictionary(ref hero_type, isPVP, numberOfHeroes);
		// Flattening the buckets can list a hero twice in event mode, but DeleteSameHero removes
		// both copies at once.
		List<SvUserHeroData> remained = new List<SvUserHeroData>();
		foreach (var list in hero_type.Values) {
			remained.AddRange( list );
		}
		if (remained.Count < 1) {
			// When every hero is already used, the last placed side ship gives up its hero so the
			// core ship is never left empty. For example, 2 heroes on 2 side ships: the second
			// ship is removed from the deck and its hero moves to the core.
			int ri = deck.Count - 1;
			if (reset) {
				--ri;
			}

			var ship = deck[ri];
			var hero = UserDataManager.Heroes[ship.soldiers[0].hero.user_hero_id];
			UserDataManager.RemoveHeroFromShip( ship.key, hero );
			deck.RemoveAt( ri );
			remained.Add( hero );
		}
		remained.Sort( hero_sort_func );

		bool isJobChange = false;
		SvUserHeroData jobChangeHero = null;
		// The core ship prefers a hero whose job-change skill is active for it; otherwise the
		// first leftover by sort order is taken.
		for (int i = 0; i < remained.Count; i++) {
			SvUserHeroData hero = remained[i];
			if (HeroUtil.IsActiveJobchangeSkill(mother_ship.ship_id, hero)) {
				isJobChange = true;
				jobChangeHero = hero;
				break;
			}
		}

		if (isJobChange) {
			ChangeShipHero( mother_ship, jobChangeHero.user_hero_id );
			DeleteSameHero( remained, jobChangeHero.hero_id );
		} else {
			ChangeShipHero( mother_ship, remained[0].user_hero_id );
			DeleteSameHero( remained, remained[0].hero_id );
		}

		deck.Add( mother_ship );

		// Leftover heroes go in sorted order to queued ships regardless of color, until heroes,
		// queued ships or deck room run out. The position table is not checked here, only the row
		// caps.
		while (0 < remained.Count && deck.Count < max && 0 < shipCountAdjustments.Count) {
			SvShipAllData ship = shipCountAdjustments[0];
			ClShipData cl_ship = DataTableManager.GetData<ClShipData>( ship.ship_id );

			shipCountAdjustments.RemoveAt( 0 );

			if (cl_ship.sortie_line_type == BTL_SORTIE_LINE_TYPE.FRONT && frontCount < SORTIE_LINE_MAX) {
				ship.sortie_index = 300 + frontCount;
				++frontCount;
			} else if (cl_ship.sortie_line_type == BTL_SORTIE_LINE_TYPE.MIDDLE && middleCount < SORTIE_LINE_MAX) {
				ship.sortie_index = 200 + middleCount;
				++middleCount;
			} else {
				continue;
			}

			ChangeShipHero( ship, remained[0].user_hero_id );
			DeleteSameHero( remained, remained[0].hero_id );

			deck.Add( ship );
		}

		return deck;
	}

	/// <summary>
	/// Applies the personal_id removal to every bucket.
	/// </summary>
	static private void DeleteSameHero( Dictionary<int, List<SvUserHeroData>> hero_type, int hero_id ) {
		foreach (var list in hero_type.Values) {
			DeleteSameHero( list, hero_id );
		}
	}

	static private void DeleteSameHero( List<SvUserHeroData> heroes, int hero_id ) {
		// Matches on personal_id, not hero_id, so different copies or variants of one character
		// are all removed. The index steps back after each RemoveAt.
		var personal_id = BaseDataManager.GetBaseData().heroList[hero_id].personal_id;
		for (int i = 0; i < heroes.Count; ++i) {
			if (BaseDataManager.GetBaseData().heroList[heroes[i].hero_id].personal_id == personal_id) {
				heroes.RemoveAt( i );
				--i;
			}
		}
	}

	static public bool IsHeroSet( SvShipAllData ship ) {
		// A ship counts as manned when its first soldier has a nonzero master hero_id; later
		// soldiers are ignored.
		if (ship.soldiers != null && 0 < ship.soldiers.Length && ship.soldiers[0].hero.hero_id != 0) {
			return true;
		}
		return false;
	}

	static public bool HasSameHero( List<SvShipAllData> ships, SvUserHeroData hero ) {
		// True when any manned ship's first hero shares the given hero's personal_id.
		var personal_id = BaseDataManager.GetBaseData().heroList[hero.hero_id].personal_id;
		foreach (var ship in ships) {
			if (IsHeroSet(ship) && BaseDataManager.GetBaseData().heroList[ship.soldiers[0].hero.hero_id].personal_id == personal_id) {
				return true;
			}
		}
		return false;
	}

	static public bool HasSameHeroAll( List<SvShipAllData> ships ) {
		// Compares every pair of manned ships and returns true at the first shared personal_id.
		for (int i = 0; i < ships.Count; ++i) {
			if (IsHeroSet(ships[i])) {
				var personal_id = BaseDataManager.GetBaseData().heroList[ships[i].soldiers[0].hero.hero_id].personal_id;
				for (int j = 0; j < ships.Count; ++j) {
					if (j != i && IsHeroSet(ships[j]) && BaseDataManager.GetBaseData().heroList[ships[j].soldiers[0].hero.hero_id].personal_id == personal_id) {
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Keeps only the first soldier on each ship. Later soldiers with a different hero are detached
	/// from the ship; the soldier array is then replaced with a single entry.
	/// </summary>
	static public void RestrictOneHero( List<SvShipAllData> ships ) {
		for (int i = 0; i < ships.Count; ++i) {
			var soldiers = ships[i].soldiers;
			if (soldiers != null && 1 < soldiers.Length) {
				var news = new SvSoldierTeamObj[1];
				news[0] = soldiers[0];
				for (int j = 1; j < soldiers.Length; ++j) {
					if (news[0].hero.user_hero_id != soldiers[j].hero.user_hero_id) {
						UserDataManager.RemoveHeroFromShip( ships[i].key, UserDataManager.Heroes[soldiers[j].hero.user_hero_id] );
					}
				}
				ships[i].soldiers = news;
			}
		}
	}

	static public void DropSameHero( List<SvShipAllData> ships, SvUserHeroData hero ) {
		var personal_id = BaseDataManager.GetBaseData().heroList[hero.hero_id].personal_id;
		foreach (var ship in ships) {
			// Detaches the first soldier's hero from every ship whose hero shares the given hero's
			// personal_id, including the given hero's own ship.
			if (ship.soldiers != null && 0 < ship.soldiers.Length && ship.soldiers[0].hero.hero_id != 0 && BaseDataManager.GetBaseData().heroList[ship.soldiers[0].hero.hero_id].personal_id == personal_id) {
				UserDataManager.RemoveHeroFromShip( ship.key, ship.soldiers[0].hero );
			}
		}
	}

	static private void ChangeShipHero( SvShipAllData ship, long user_hero_id ) {
		// Order matters: the ship is emptied first, then the hero leaves its previous ship, then
		// it is inserted, so each ship holds one hero and each hero sits on one ship. The id must
		// exist in UserDataManager.Heroes.
		if (ship.soldiers != null && 0 < ship.soldiers.Length && ship.soldiers[0].hero.user_hero_id != 0) {
			UserDataManager.RemoveHeroFromShip( ship.key, UserDataManager.Heroes[ship.soldiers[0].hero.user_hero_id] );
		}
		if (UserDataManager.Heroes[user_hero_id].user_ship_id != 0) {
			UserDataManager.RemoveHeroFromShip( UserDataManager.Heroes[user_hero_id].user_ship_id, UserDataManager.Heroes[user_hero_id] );
		}
		UserDataManager.InsertHeroToShip( ship.key, UserDataManager.Heroes[user_hero_id], null );
	}

	static private int HeroSortFunc( SvUserHeroData a, SvUserHeroData b ) {
		// Level descending, then rarity descending, then user hero id ascending; for example,
		// levels 50 and 40 give 40-50 = -10, so the level-50 hero sorts first.
		if (a.level == b.level) {
			if (a.rarity == b.rarity) {
				return (int)(a.user_hero_id - b.user_hero_id);
			}
			return b.rarity - a.rarity;
		} else {
			return b.level - a.level;
		}
	}
	static private int HeroSortEventFunc( SvUserHeroData a, SvUserHeroData b ) {
		bool eventA = HeroUtil.GetEventEffectValue_ItemDrop(a.hero_id, true) > 0;
		bool eventB = HeroUtil.GetEventEffectValue_ItemDrop(b.hero_id, true) > 0;

		// Heroes with a positive event item-drop effect sort ahead of all others; ties fall back
		// to the HeroSortFunc order.
		if (eventA != eventB) {
			return eventA ? -1 : 1;
		}
		
		if (a.level == b.level) {
			if (a.rarity == b.rarity) {
				return (int)(a.user_hero_id - b.user_hero_id);
			}
			return b.rarity - a.rarity;
		} else {
			return b.level - a.level;
		}
	}

	static private float CalcShipObjectLevelAverage( SvShipObjectOne[] objs ) {
		// Null or empty object arrays average to 0. For levels 3, 4 and 6 the result is 13/3,
		// about 4.33.
		if (objs == null || objs.Length == 0) {
			return 0;
		}
		var n = 0.0f;
		foreach (var obj in objs) {
			n += obj.level;
		}
		return n / objs.Length;
	}

	private void CreateSortieList() {
		foreach ( SvShipAllData ship in UserDataManager.Ships.Values ) {
			if ( ship.level == 0 ) {
				continue;
			}
			ClShipData shipF = DataTableManager.GetData<ClShipData>( ship.ship_id );
			if ( shipF.ship_type == BTL_SHIP_TYPE.RESOURCE_GOLD || shipF.ship_type == BTL_SHIP_TYPE.RESOURCE_FOOD ) {
				continue;
			}
			
			m_ship_pool.Add( ship );
			// Ships placed earlier by LoadShips or AutoSelect arrive preselected in the window.
			if ( ship.sortie_index != -1 ) {
				m_selected.Add( ship );
			}
		}
	}

	private void OnClose( WindowResponse.Reply rep ) {
		// The component's object is destroyed before either branch runs.
		Destroy( this.gameObject );

		// OK
		if ( rep == WindowResponse.Reply.Yes ) {
			// Yes runs the owner's callback; any other reply resets the map's battle type instead.
			m_delegate();
			m_window = null;
		// Cancel
		} else {
			if( GameWork.s_map_start_data != null ) {
				GameWork.s_map_start_data.ResetBattleType();
			}
		}
	}

	public void SetDelegate( Action d ) {
		m_delegate = d;
	}
	
	public void SetMax( int m ) {
		m_max = m;
	}

	public void SetConquestFlg( bool flg ) {
		m_is_conquest = flg;
	}

	/// <summary>
	/// True when any manned ship carries a rental hero whose end time is already past.
	/// </summary>
	public static bool HasExpireRenalHero( List<SvShipAllData> ships ) {
		for (int i = 0; i < ships.Count; i++) {
			if (IsHeroSet(ships[i])) {
				SvUserHeroData userHero = ships[i].soldiers[0].hero;
				if (HeroUtil.IsRental(userHero) && TimeUtil.GetDateTime(userHero.rental.end_time, true) < TimeUtil.Now) {
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// A rental hero is blocked whenever a reason string comes back; non-rental heroes always yield
	/// null.
	/// </summary>
	public static bool IsUnableSelectRentalHero(SvUserHeroData user_hero_data, bool is_defence, bool is_pvp, bool is_ga, bool is_gvg, bool is_groly) {
		return !string.IsNullOrEmpty(GetUnableSelectRentalHeroReson(user_hero_data, is_defence, is_pvp, is_ga, is_gvg, is_groly));
	}
	/// <summary>
	/// The first failing check wins, in order: defence, the current mode's rental permission flag
	/// (where 0 means not allowed), remaining use count, then expiry. GA outranks PvP, then GvG,
	/// then glory, then the quest-type flags.
	/// </summary>
	public static string GetUnableSelectRentalHeroReson(SvUserHeroData user_hero_data, bool is_defence, bool is_pvp, bool is_ga, bool is_gvg, bool is_groly) {
		if (HeroUtil.IsRental(user_hero_data)) {

			if (is_defence) {
				return Localization.Get("RENTAL_UNABLE_SELECT_REASON_DEFENCE");
			}
			
			if (is_ga) {
				if (user_hero_data.rental.ga_atk == 0) {
					return Localization.Get("RENTAL_UNABLE_SELECT_REASON_GA");
				}
			} else if (is_pvp) {
				if (user_hero_data.rental.pvp_atk == 0) {	//PVP
					return Localization.Get("RENTAL_UNABLE_SELECT_REASON_PVP");
				}
			} else if (is_gvg) {
				if (user_hero_data.rental.gvg_atk == 0) {	//GVG
					return Localization.Get("RENTAL_UNABLE_SELECT_REASON_GVG");
				}
			} else if (is_groly) {
				if (user_hero_data.rental.glory_atk == 0) {
					return Localization.Get("RENTAL_UNABLE_SELECT_REASON_GROLY");
				}
			} else {
				// The last quest's type picks the applicable flag; any type not listed falls back
				// to quest_atk.
				int type = QuestUtil.GetBaseQuestByID(QuestUtil.GetLastQuestId()).type;
				switch (type) {
					case 9:
						if (user_hero_data.rental.expedition_atk == 0) {
							return Localization.Get("RENTAL_UNABLE_SELECT_REASON_EXPEDITON");
						}
						break;
					case 12:
						if (user_hero_data.rental.guild_chain_atk == 0) {
							return Localization.Get("RENTAL_UNABLE_SELECT_REASON_GUILD_CHAIN");
						}
						break;
					default:
						if (user_hero_data.rental.quest_atk == 0) {
							return Localization.Get("RENTAL_UNABLE_SELECT_REASON_QUEST");
						}
						break;
				}
			}

			if (user_hero_data.rental.use_cnt == 0) {
				return Localization.Get("RENTAL_UNABLE_SELECT_REASON_CNT_OVER");
			}

			if (TimeUtil.GetDateTime(user_hero_data.rental.end_time, true) < TimeUtil.Now) {
				return Localization.Get("RENTAL_UNABLE_SELECT_REASON_TIME_OVER");
			}
		}
		return null;
	}
}

/// <summary>
/// The SortieSelect Add-On setting class.
/// </summary>
[System.Serializable]
public class SortieSelectAddOnSetting {
	/// <summary>
	/// The prefab to instantiate on the add-on
	/// </summary>
	public GameObject prefab;
	/// <summary>
	/// The button to open the add-on (optional)
	/// </summary>
	public UIEventListener triggerButton;
	/// <summary>
	/// The content root to instantiate the add-on under (optional)
	/// </summary>
	public Transform rootNode; // optional
	/// <summary>
	/// Whether or not to panel the Add-On as a Scroll View
	/// </summary>
	public bool addPanel;

	/// <summary>
	/// The openned Add-On object
	/// </summary>
	[HideInInspector]
	public SortieSelectAddOnBase instance;
}
