/*
 * Holds the signed-in player's state as process-wide static data and keeps it in step with server
 * responses. Responses are queued by SetUserDataPool. SetUserData then drains the pool, passing
 * each response's parts to per-kind setters that replace or merge entries in the shared
 * UserDataDictionary and in the separate hero and crew indexes, and finally empties the pool. Most
 * getters and setters read s_userdata without a check, so SetUserData must run (IsReady true)
 * before they are used, and again after Clear. The Insert, Update and Delete methods keep three
 * linked views consistent: teams in Soldiers, each ship's soldiers and objdata arrays, and the
 * hero, crew and ship object dictionaries. The private linking helpers at the end move an entry
 * from its previous owner to its new one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LinqWrapper;

/// <summary>
/// Every field and member is static, so all callers share one copy of the player data whatever
/// singleton instance exists.
/// </summary>
public class UserDataManager : SingletonBase<UserDataManager>
{
	#region フィールド.
	/// <summary>
	/// Bitmask of badges to show. Each pooled response ORs its bits in, and InvalidateBadge clears
	/// them bit by bit, so a badge stays lit until the client turns it off.
	/// </summary>
	private static int s_new_badge_flags = 0;	// 各種バッジ表示フラグ.
	private static int s_user_id = 0;			// ユーザーID.
	private static int s_friend_code = 0;		// フレンドコード.
	/// <summary>
	/// The login bonus, special login bonus and notice flags are ORed in from each response and go
	/// back to zero only through the SetDown methods; once nonzero, a later zero from the server
	/// does not clear them.
	/// </summary>
	private static int s_login_bonus = 0;		// ログインボーナスフラグ.
	private static int s_today_info = 0;		// お知らせボタンフラグ.
	private static int s_special_login_bonus = 0; // スペシャルログインボーナスフラグ.
	/// <summary>
	/// Unlike the other flags, login drama and the mock battle flag also have public setters,
	/// besides being ORed in from responses.
	/// </summary>
	private static int s_login_drama = 0;		// ログインドラマ表示フラグ.
	private static int s_simu_bttl_flg = 0;		// 模擬戦・任務解禁フラグ.

	// 上質なデータ.
	private static SvQuestAllData[] s_new_quests = null;										// 今回の戦闘で増えたクエスト.
	/// <summary>
	/// Index of every hero by user_hero_id, kept outside s_userdata and filled from teams; Clear
	/// empties it at the same time s_userdata is dropped.
	/// </summary>
	private static Dictionary<long,SvUserHeroData> s_heroes = new Dictionary<long,SvUserHeroData>();	// ユーザーの英雄リスト.
	/// <summary>
	/// Index of every crew by user_crew_id, filled from each team's crew_list, including the crews
	/// of the hero-less team stored under key 0.
	/// </summary>
	private static Dictionary<long,SvUserCrewData> s_crews = new Dictionary<long,SvUserCrewData>();		// ユーザーの部隊リスト.

	private static SvGuildMember s_user_guild_data = null;
	private static SvFriendSummaryData s_friend_summary_data = null;

	/// <summary>
	/// The main store: null until the first SetUserData call creates it, and reset to null by
	/// Clear. The property getters below dereference it without a check.
	/// </summary>
	private static UserDataDictionary s_userdata = null;

	// サーバー通信時の一時保存用(processStorySクラスとの依存関係でマネージャーの親クラスに直接データを持っていない.・・・

	// ユーザーデータの一時保管場(キーワード：Pool)
	// SetUserData()によって親クラス(マネージャーのほうにデータセットできてしまうタイミングがゲーム中ランダムに発生してしまうので一時保管用のデータ置き場を用意
	// 触れる場面はなるべく最小限にしたい。
	// SetUserData()が引数1つの場合はこのプールに一時格納したデータをマージするだけでマネージャーのほうにはセットしない
	// SetUserData()の直後にApplyUserDataPool()を呼んでやることでマネージャー側にデータを反映する
	// ルール
	// 1. 今までSetUserData()を使って直接データをセットしていた箇所は下記の形式に矯正.
	// SetUserDataPool (引数1つのSetUserData());
	// ApplyUserDataPool();
	// 今まで SetUserData (UserData userdata, bool refresh = false);
	// この2点セットでSetUserDataPool(data, refresh)を内部で処理するように矯正したのでrefreshの引数はコメントアウトしておきます
	// SetUserDataPool (userdata);
	// ApplyUserDataPool();
	private static List<UserData> m_userdata_pool = new List<UserData>();
	#endregion

	#region プロパティ.
	/// <summary>
	/// プレイヤーデータが渡されてきたか？.
	/// </summary>
	public static bool IsReady { get { return s_userdata != null; } }
	/// <summary>
	/// プレイヤー固有ID.
	/// </summary>
	public static int UserID { get { return s_user_id; } }
	/// <summary>
	/// フレンドコード.
	/// </summary>
	public static int FriendCode { get { return s_friend_code; } }
	/// <summary>世界ID</summary>
	public static int GuildID
	{
		// Zero stands for no guild, both before any guild member data is set and after
		// SetUserGuildData is given null.
		get { return UserGuildData != null ? UserGuildData.guild_id : 0; }
	}
	/// <summary>ギルド組合員情報</summary>
	public static SvGuildMember UserGuildData { get { return s_user_guild_data; } }
	/// <summary>世界名</summary>
	public static string GuildName { get; private set; }
	/// <summary>最後に世界メンバー勧誘がされた時間</summary>
	public static long LastGuildInviteTime { get; private set; }
	/// <summary>ログインボーナスのフラグ.</summary>
	public static int LoginBonus { get { return s_login_bonus; } }
	/// <summary>スペシャルログインボーナスのフラグ.</summary>
	public static int SpecialLoginBonus { get { return s_special_login_bonus; } }
	/// <summary>お知らせ情報のフラグ.</summary>
	public static int TodayInfo { get { return s_today_info; } }
	/// <summary>ログインドラマのフラグ.</summary>
	public static int LoginDrama { get { return s_login_drama; } set { s_login_drama = value; } }
	/// <summary>模擬戦・任務の解禁フラグ.</summary>
	public static int SimuBttlFlg { get { return s_simu_bttl_flg; } set { s_simu_bttl_flg = value; } }
	/// <summary>部隊情報.</summary>
	public static Dictionary<long,SvSoldierTeamObj> Soldiers { get { return s_userdata.soldiers; } }
	/// <summary>船.</summary>
	public static Dictionary<long,SvShipAllData> Ships { get { return s_userdata.ships; } }
	/// <summary>クエスト.</summary>
	public static Dictionary<int,SvQuestAllData> Quests { get { return s_userdata.quests; } }
	/// <summary>艦装備の所持数 (装備ID -> 所持数).</summary>
	public static Dictionary<int,SvShipEquipNumData> ShipEquipNums { get { return s_userdata.ship_equip_nums; } }
	/// <summary>船オブジェクト.</summary>
	public static Dictionary<long,SvShipObjectOne> ShipObjs { get { return s_userdata.shipObjs; } }
	/// <summary>デッキリスト.</summary>
	public static Dictionary<int,List<SvDeckData>> DeckList { get { return s_userdata.decks; } }
	/// <summary>お知らせリスト情報.</summary>
	public static Dictionary<int,List<SvUserInfo>> infoList { get { return s_userdata.info; } }
	/// <summary>商品.</summary>
	public static Dictionary<int,SvProductAllData> Products { get { return s_userdata.products; } }
	/// <summary>拠点.</summary>
	public static Dictionary<long,SvLandmarkAllData> Landmarks { get { return s_userdata.landmarks; } }
	/// <summary>フレンド.</summary>
	public static Dictionary<int,SvFriendProfileData> Friends { get { return s_userdata.friends; } }
	/// <summary>ユーザーパラメータ.</summary>
	public static SvUserParam Param { get { return s_userdata.param; } }
	/// <summary>クレジット.</summary>
	public static SvUserCP Cp { get { return s_userdata.cp; } }
	/// <summary>遠征データ.</summary>
	public static SvExpedition Expedition { get { return s_userdata.expedition; } }
	/// <summary>解放済みの拠点ID(テーブルに存在しないものは含まない).</summary>
	public static Dictionary<int,bool> Areas { get { return s_userdata.areas; } }
	/// <summary>英雄リスト(id=remotable_id).</summary>
	public static ReadonlyDictionary<SvUserHeroData> Heroes { get { return ReadonlyDictionary<SvUserHeroData>.Data(s_heroes); } }
	/// <summary>部隊リスト(id=remotable_id).</summary>
	public static ReadonlyDictionary<SvUserCrewData> Crews { get { return ReadonlyDictionary<SvUserCrewData>.Data(s_crews); } }
	/// <summary>戦艦食材・装飾品.</summary>
	public static Dictionary<int,Dictionary<int,SvItemData>> Items { get { return s_userdata.items; } }
	/// <summary>フレンドリスト用の情報.</summary>
	public static SvFriendSummaryData FriendSummary { get { return s_friend_summary_data; } }
	/// <summary>キャンペーン情報.</summary>
	public static List<SvCampaignData> Campaign { get { return s_userdata.campaign; } }

	/// <summary>
	/// Keyed by the count type found in the base ranking table for each ranking id; see
	/// SetUserCurrentRanking.
	/// </summary>
	public static Dictionary<RankingCountTypeDef, SvUserCurrentRanking> CurrentRanking { get { return s_userdata.ranking; } }
	/// <summary>
	/// Offers keyed by uniq_id; GetOffer filters these by placement, and RemoveCpShopOfferData
	/// drops one.
	/// </summary>
	public static Dictionary<long, SvUserCpShopOfferItem> CpShopOffer { get { return s_userdata.offers; } }
	/// <summary>新着バッジ表示フラグ</summary>
	public static int NewBadgeFlags { get { return s_new_badge_flags; } }
	/// <summary>GvGデッキリスト..</summary>
	public static Dictionary<int,Dictionary<int,SvGvGDefenseDeckData>> GvGDeckList { get { return s_userdata.gvg_decks; } }
	/// <summary>占領戦デッキリスト</summary>
	public static List<long> ConquestDefenseDeckList
	{
		// Hero ids appended by SetUserConquestDefenseDeck; without refresh, each response adds to
		// the list.
		get { return s_userdata.conquest_defense_deck_ids; }
	}
	/// <summary>占領戦防衛艦隊リスト</summary>
	public static Dictionary<int,List<SvSortieShipData>> ConquestDeckList
	{
		// One list per base number, created empty by InitializeConquestDeckByDeckType and filled
		// by SetConquestDeckData.
		get { return s_userdata.conquest_decks; }
	}
	/// <summary>リーグPVP.</summary>
	public static SvUserLeagueData LeaguePvP { get { return s_userdata.league_pvp; } }
	/// <summary>リーグ海賊船</summary>
	public static SvUserLeagueData LeagueGA { get { return s_userdata.league_ga; } }
	/// <summary>リーグデータ.</summary>
	public static SvUserLeagueData LeagueConquest { get { return s_userdata.league_conquest; } }

	/// <summary>GVG公示データ.</summary>
	public static SvGvGPublicityData GvGPublicityData { get { return s_userdata.gvg_publicity_data; } }
	/// <summary>新着クエスト.</summary>
	public static SvQuestAllData[] NewQuests { get { return s_new_quests; } }
	/// <summary>レイドデータ.</summary>
	public static SvUserRaid Raid { get; private set; }

	/// <summary>栄誉データ.</summary>
	public static SvHonorInfo Honor { get { return s_userdata.honor_info; } }

	/// <summary>占領戦データ</summary>
	public static SvUserConquest Conquest { get { return s_userdata.conquest_info; } }
	#endregion

	#region ユーザーデータ.
	#region Clear
	/// <summary>
	/// Drops the main store and empties the hero and crew indexes. The flags, user id, friend code,
	/// guild data, raid data, friend summary, new quests and the pool keep their values, and
	/// IsReady is false until SetUserData runs again.
	/// </summary>
	public static void Clear()
	{
		s_userdata = null;
		s_heroes.Clear();
		s_crews.Clear();
	}
	#endregion // Clear

	#region ユーザーアンロック情報の取得.
	/// <summary>
	/// ユーザーのアンロック情報の取得.
	/// </summary>
	public static Dictionary<int,SvUnlockData> GetUnlockDatas( int item_kind )
	{
		// Null stands for both a missing unlock table and an unknown kind, so callers cannot tell
		// the two apart.
		if( s_userdata.unlocks == null )	return null;
		if( s_userdata.unlocks.ContainsKey( item_kind ) )	return s_userdata.unlocks[item_kind];

		return null;
	}
	public static SvUnlockData GetUnlockData( int item_kind, int item_id )
	{
		// Both levels are checked before indexing, so an unknown kind or item id gives null rather
		// than an exception.
		if( s_userdata.unlocks == null )	return null;
		if( s_userdata.unlocks.ContainsKey( item_kind ) &&
			s_userdata.unlocks[item_kind].ContainsKey( item_id ) )
		{
			return s_userdata.unlocks[item_kind][item_id];
		}
		return null;
	}
	#endregion

	#region ユーザーの保有アイテム情報の取得.
	/// <summary>
	/// ユーザーの保有アイテム情報の取得.
	/// </summary>
	public static Dictionary<int,SvItemData> GetItemDatas( int item_kind )
	{
		// Same lookup shape as GetUnlockDatas: a missing table or unknown category gives null.
		if( s_userdata.items == null )	return null;
		if( s_userdata.items.ContainsKey( item_kind ) )	return s_userdata.items[item_kind];
		return null;
	}
	public static SvItemData GetItemData( int item_kind, int item_id )
	{
		// Category and id are both checked before indexing, so an unknown pair gives null.
		if( s_userdata.items == null )	return null;
		if( s_userdata.items.ContainsKey( item_kind ) &&
			s_userdata.items[item_kind].ContainsKey( item_id ) )
		{
			return s_userdata.items[item_kind][item_id];
		}

		return null;
	}
	#endregion // ユーザーの保有アイテム情報の取得.

	#region CPShop
	/// <summary>
	/// 指定の場所のオファー商品を取得.
	/// </summary>
	public static SvUserCpShopOfferItem[] GetOffer(InsertionPlaceDef place)
	{
		// Offers are matched on place_id against the enum's integer value and returned in the
		// dictionary's enumeration order; no match gives an empty array.
		int place_id = (int)place;
		return Linq.ToArray(Linq.Select(Linq.Where(s_userdata.offers, i => i.Value.place_id == place_id), i => i.Value));
	}
	#endregion // CPShop

	#region クリアボーナスの状態取得.
	/// <summary>
	/// クリアボーナスの状態取得
	/// </summary>
	public static Dictionary<int,SvUserQuestClearBonus> GetQuestClearBonus( int quest_id )
	{
		// Expects clear_bonus to exist; an unknown quest id gives null.
		if( ! s_userdata.clear_bonus.ContainsKey( quest_id ) )	return null;
		return s_userdata.clear_bonus[quest_id];
	}
	#endregion

	#region バッジフラグ.
	/// <summary>
	/// バッジフラグ(1：マイルーム)が立っているかどうか.
	/// </summary>
	/// <param name="gm_def_badge">バッジを表示するための値(GameD.Mypage)</param>
	/// <returns>true:表示 false:非表示</returns>
	public static bool IsBadgeValid(int gm_def_badge)
	{
		// Example: flags 0b0110 and badge 0b0100 give 0b0100, so the result is true. Any shared
		// bit counts, so a mask of several bits is true if one of them is set.
		return (s_new_badge_flags & gm_def_badge) != 0;
	}
	/// <summary>
	/// バッジメッセージを表示しないようにする.
	/// </summary>
	/// <param name="gm_def_badge">バッジを表示するための値(GameD.Mypage)</param>
	public static void InvalidateBadge(int gm_def_badge)
	{
		// Clears only the bits of the given mask: flags 0b0110 with badge 0b0100 become 0b0010,
		// and the other badges stay lit until their own call.
		s_new_badge_flags &= ~gm_def_badge;
	}
	#endregion

	#region サーバーメッセージ
	/// <summary>
	/// Shows a server-sent message. An is_dialog of 1 opens a confirm dialog with a single OK
	/// button; any other value queues a coloured instant message built from the r, g and b fields.
	/// A null message is ignored.
	/// </summary>
	private static void	EvalMsg( SvRespMsg msg )
	{
		if( msg == null )	return;

		if( msg.is_dialog == 1 ) {
			DialogMessage.Open(DialogBase.Type.Confirm,
							   msg.str, string.Empty, "OK",
							   string.Empty, null, null );
		} else {
			SingletonBase<UIInstantMessage>.Instance.Add( msg.str, msg.r, msg.g, msg.b );
		}
	}
	#endregion // サーバーメッセージ

	#region リーダー
	public static long LeaderUserHeroID
	{
		get {
			// Scans heroes in dictionary order and returns the first with is_leader 1, so if
			// several are flagged the winner depends on that order; -1 means none is flagged.
			foreach( var hero_data in Heroes.Values )
			{
				if( hero_data.is_leader == 1 )	return hero_data.user_hero_id;
			}
			return -1;
		}
	}

	public static SvUserHeroData	LeaderUserHeroData
	{
		get {
			long hero_id = LeaderUserHeroID;
			// When LeaderUserHeroID gives -1 and no hero has that id, the lookup misses and the
			// result is null.
			return Heroes.ContainsKey( hero_id )
					? Heroes[hero_id]
					: null;
		}
	}
	#endregion	// リーダー

	#region 艦装備.
	/// <summary>
	/// Stores ships by key. With refresh, the dictionary is emptied first, so ships absent from the
	/// response disappear; otherwise entries merge, and a later duplicate of a key overwrites an
	/// earlier one. Most setters below follow this same refresh pattern.
	/// </summary>
	public static void SetUserShips(SvShipAllData[] ships, bool refresh = false)
	{
		if(ships == null)	return;

		if(refresh)	s_userdata.ships.Clear();	// キーが同じ場合があるので事前に削除.
		foreach(var s in ships)
		{
			s_userdata.ships[s.key] = s;
		}
	}

	public static void SetUserShipEquipNum(SvShipEquipNumData[] equip_nums)
	{
		if(equip_nums == null)	return;

		foreach(var e in equip_nums)
		{
			// Keyed by equipment id, with no refresh option, so entries missing from a response
			// are never removed here.
			s_userdata.ship_equip_nums[e.id] = e;
		}
	}
	#endregion // 艦装備.

	#region クエスト.
	public static void SetUserQuests(SvQuestAllData[] quests, bool refresh = false)
	{
		if(quests == null)	return;

		// A refresh load is treated as a full reload and leaves s_new_quests as it was; a
		// non-refresh batch replaces s_new_quests wholesale with just this batch.
		if(refresh)	s_userdata.quests.Clear();
		else s_new_quests = quests;

		foreach(var q in quests)
		{
			s_userdata.quests[q.quest_id] = q;
		}
	}
	public static void ClearNewQuestWork()
	{
		// Callers reset the new-quest list once they have used it; a later non-refresh
		// SetUserQuests overwrites it anyway.
		s_new_quests = null;
	}
	#endregion // クエスト.

	#region 部隊.
	public static void SetUserSoldiers(SvSoldierTeamObj[] soldiers, bool refresh = false)
	{
		if(soldiers == null)	return;

		if(refresh)
		{
			// Refresh also empties the hero and crew indexes, because they are rebuilt from the
			// teams below.
			s_userdata.soldiers.Clear();
			s_heroes.Clear();
			s_crews.Clear();
		}

		foreach(var sol in soldiers)
		{
			SetUserSoldiers_Team( sol );
		}
	}

	public static void SetUserSoldiers_Team( SvSoldierTeamObj team )
	{
		// A team with no hero, a hero_id of 0 or a user_hero_id of 0 is stored under key 0, and
		// its hero is not indexed; several such teams overwrite one another there.
		if(team.hero == null || team.hero.hero_id == 0 || team.hero.user_hero_id == 0 )
		{
			// heroの入ってないID0のキーが(ゲストを救済したいところだけど)
			s_userdata.soldiers[0] = team;
		}
		else
		{
			s_userdata.soldiers[team.hero.user_hero_id] = team;
			s_heroes[team.hero.user_hero_id] = team.hero;
		}
		if(team.crew_list == null)
		{
			// A null crew list is swapped for an empty array, so later code can read Length and
			// loop without null checks.
			team.crew_list = new SvUserCrewData[]{};
		}
		else
		{
			foreach(var crw in team.crew_list)
			{
				// Crews are indexed whatever key the team went under, including key 0.
				s_crews[crw.user_crew_id] = crw;
			}
		}
	}
	#endregion // 部隊.

	#region 船と装備の紐つけ情報.
	public static void SetUserShipObject(SvShipObjectOne[] ship_objs, bool refresh = false)
	{
		if(ship_objs == null) return;

		// Same refresh and overwrite pattern as SetUserShips, keyed by user_ship_obj_id.
		if(refresh)	s_userdata.shipObjs.Clear();
		foreach(var shipobj in ship_objs)
		{
			s_userdata.shipObjs[shipobj.user_ship_obj_id] = shipobj;
		}
	}
	#endregion // 船と装備の紐つけ情報.

	#region 個人情報.
	public static void SetUserParam(SvUserParam param)
	{
		// A null value leaves the current parameters in place, so a partial response that omits
		// them does not wipe them; SetUserCp and the other single-object setters work the same
		// way.
		if(param == null)	return;
		s_userdata.param = param;
	}
	#endregion // 個人情報.

	#region CP情報.
	public static void SetUserCp(SvUserCP cp)
	{
		if(cp == null)	return;
		s_userdata.cp = cp;
	}
	#endregion // CP情報.

	#region 解放地域情報.
	public static void SetUserArea(int[] areas, bool refresh = false)
	{
		if(areas == null)	return;

		if(refresh)	s_userdata.areas.Clear();
		foreach(var key in areas)
		{
			// The dictionary serves as a set of unlocked area ids: the value is always true, and
			// repeated ids are harmless.
			s_userdata.areas[key] = true;
		}
	}
	#endregion // 解放地域情報.

	#region ユーザーのアイテム解放状態のログ.
	public static void SetUserUnlocks(SvUnlockData[] datas, bool refresh = false)
	{
		if(datas == null)	return;

		if(refresh)	s_userdata.unlocks.Clear();
		foreach(var it in datas)
		{
			// 中身が存在しなかったら作る.
			if(! s_userdata.unlocks.ContainsKey(it.item_category))	s_userdata.unlocks[it.item_category] = new Dictionary<int, SvUnlockData>();

			// Two-level store, item_category then item_id, matching the lookups in GetUnlockData.
			s_userdata.unlocks[it.item_category][it.item_id] = it;
		}
	}
	#endregion // ユーザーのアイテム解放状態のログ.

	#region ユーザーの保有アイテム情報.
	public static void SetUserItems(SvItemData[] datas, bool refresh = false)
	{
		if(datas == null)	return;

		if(refresh)	s_userdata.items.Clear();
		foreach(var item in datas)
		{
			// Items are grouped by category, then by id, and a category's dictionary is made on
			// first use.
			if(! s_userdata.items.ContainsKey(item.category))
				s_userdata.items[item.category] = new Dictionary<int, SvItemData>();
			s_userdata.items[item.category][item.id] = item;
		}
	}
	#endregion // ユーザーの保有アイテム情報.

	#region 拠点情報.
	public static void SetUserLandmark(SvLandmarkAllData[] landmarks, bool refresh = false)
	{
		if(landmarks == null)	return;
		if(refresh)	s_userdata.landmarks.Clear();
		foreach(var key in landmarks)
		{
			s_userdata.landmarks[key.user_landmark_id] = key;
		}
	}
	#endregion // 拠点情報.

	#region 商材.
	public static void SetUserProducts(SvProductAllData[] products, bool refresh = false)
	{
		if(products == null)	return;

		if(refresh)	s_userdata.products.Clear();
		foreach(var it in products)
		{
			// Products are keyed by type, so a later product of the same type replaces an earlier
			// one.
			s_userdata.products[it.type] = it;
		}
	}
	#endregion // 商材.

	#region フレンドデータ.
	public static void SetUserFriends(SvFriendProfileData[] friends, bool refresh = false)
	{
		if(friends == null)	return;

		if(refresh)	s_userdata.friends.Clear();
		foreach(var friend in friends)
		{
			s_userdata.friends[friend.user_id] = friend;
		}
	}
	#endregion // フレンドデータ

	#region 占拠戦防衛艦隊リストの初期化.
	/// <summary>
	/// 占拠戦防衛艦隊リストの初期化.
	/// </summary>
	public static void InitializeConquestDeckByDeckType(int base_no)
	{
		// Ensures an empty list exists for base_no, keeping the same list object when one already
		// exists. SetConquestDeckData indexes the dictionary directly, so this must run first for
		// each base.
		if (! s_userdata.conquest_decks.ContainsKey(base_no))	s_userdata.conquest_decks[base_no] = new List<SvSortieShipData>();
		else s_userdata.conquest_decks[base_no].Clear();
	}
	/// <summary>
	/// 占拠戦防衛艦隊リスト
	/// </summary>
	public static void SetConquestDeckData(int base_no, SvSortieShipData deckData)
	{
		s_userdata.conquest_decks[base_no].Add(deckData);
	}
	#endregion

	#region デッキ情報.
	public static Dictionary<int,List<SvDeckData>> GetUserDeck()
	{
		return s_userdata.decks;
	}

	public static void SetUserDeck(SvDeckData[] decks, bool refresh = false)
	{
		if(decks == null)	return;

		// Without refresh, decks are appended to their type's list, so sending the same deck twice
		// leaves two entries.
		if(refresh)	s_userdata.decks.Clear();
		foreach(var deck in decks)
		{
			if (! s_userdata.decks.ContainsKey(deck.type))
			{
				s_userdata.decks[deck.type] = new List<SvDeckData>();
			}
			// Sorts each deck's ships in place, ascending by sortie_index: indices 2, 0, 1 become
			// 0, 1, 2.
			Array.Sort(deck.deck, delegate(SvSortieShipData a, SvSortieShipData b) {
				return a.sortie_index - b.sortie_index;
			});
			s_userdata.decks[deck.type].Add(deck);
		}
	}
	#endregion // デッキ情報.

	#region フレンドリストに必要な情報のセット.
	public static void SetUserFriendSummary(SvFriendSummaryData friend_summary)
	{
		if(friend_summary == null)	return;
		s_friend_summary_data = friend_summary;
	}
	#endregion

	#region 遠征情報.
	public static void SetUserExpedition(SvExpedition expedition)
	{
		if(expedition == null)	return;
		s_userdata.expedition = expedition;
	}
	#endregion

	#region キャンペーン情報.
	public static void SetUserCampaign(SvCampaignData[] campaign, bool refresh = false)
	{
		if(campaign == null) return;

		if(refresh)	s_userdata.campaign.Clear();

		for(int i=0; i<campaign.Length; i++)
		{
			// Upsert by campaign_id: an existing campaign is replaced at its position, and a new
			// one is appended. Each lookup scans the whole list, so the cost grows with both
			// sizes.
			int search = s_userdata.campaign.FindIndex(delegate(SvCampaignData a){ return a.campaign_id == campaign[i].campaign_id; });
			if(search < 0)
			{
				s_userdata.campaign.Add(campaign[i]);
			}
			else
			{
				s_userdata.campaign[search] = campaign[i];
			}
		}
	}
	#endregion // キャンペーン情報.

	#region CPショップオファー情報.
	public static void SetUserCpShopOfferData(SvUserCpShopOfferItem[] offer, bool refresh = false)
	{
		if(offer == null) return;

		if(refresh)	s_userdata.offers.Clear();
		foreach(SvUserCpShopOfferItem offer_item in offer)
		{
			s_userdata.offers[offer_item.uniq_id] = offer_item;
		}
	}
	#endregion

	#region ランキングデータ.
	public static void SetUserCurrentRanking(SvUserCurrentRanking[] ranking, bool refresh = false)
	{
		if(ranking == null)	return;

		if(refresh)	s_userdata.ranking.Clear();
		for (int i = 0; i < ranking.Length; ++i)
		{
			int count_type = 0;
			// Finds the count type by scanning the whole base ranking table for a matching id. The
			// last match wins, and an id that is absent leaves count type 0.
			foreach (SvRankingData rank_data in BaseDataManager.GetBaseData().rankingList)
			{
				if (rank_data.id == ranking[i].id)	{	count_type = rank_data.ct_type;	}
			}
			// Rankings that share a count type overwrite each other, so the stored one is the last
			// in the array.
			s_userdata.ranking[(RankingCountTypeDef)(count_type)] = ranking[i];
		}
	}
	#endregion

	#region 傭兵の貸し出し情報セット
	public static void SetRentalInfo(SvUserRentalInfo[] rental_info)
	{
		if (rental_info == null)	return;
		// Rental info is not kept here; it goes straight to RentalInfo.Stack.
		RentalInfo.Stack(rental_info);
	}
	#endregion

	#region リーグ情報.
	public static void SetUserLeagueData(SvUserLeagueData pvp, SvUserLeagueData ga, SvUserLeagueData conquest = null)
	{
		// Each league kind is replaced only when given, so null keeps the current value;
		// SetUserData passes a null conquest when the response has none.
		if(pvp != null)
		{
			s_userdata.league_pvp = pvp;
		}
		if(ga != null)
		{
			s_userdata.league_ga = ga;
		}
		if(conquest != null)
		{
			s_userdata.league_conquest = conquest;
		}
	}

	#endregion
	
	#region GVG公示情報
	public static void SetGvGPublicityData(SvGvGPublicityData gvg)
	{
		if(gvg == null)	return;
		s_userdata.gvg_publicity_data = gvg;
	}
	#endregion

	#region ギルド情報
	public static void SetUserGuildData(SvGuildMember user_guild_data, string guild_name, long last_guild_invite_time)
	{
		// There are no null checks here: null guild data makes GuildID 0, and that 0 is what the
		// chat manager receives.
		s_user_guild_data = user_guild_data;
		GuildName = guild_name;
		LastGuildInviteTime = last_guild_invite_time;
		// Chat learns the new guild id only when the ChatManager singleton instance tests true at
		// this point.
		if (SingletonBase<ChatManager>.Instance)	{	SingletonBase<ChatManager>.Instance.SetGuildID(GuildID);	}
	}
	#endregion

	#region お知らせ情報.
	public static void SetUserInfoData(SvUserInfo[] infos, bool refresh = false)
	{
		if(infos == null)	return;

		if(refresh)	s_userdata.info.Clear();
		foreach(var info in infos)
		{
			if(! s_userdata.info.ContainsKey(info.place_id))
			{
				s_userdata.info[info.place_id] = new List<SvUserInfo>();
			}

			// New notices are appended to their place's list, so without refresh, repeated notices
			// accumulate.
			s_userdata.info[info.place_id].Add(info);
		}

		// info.priority表示優先度になってるが画面上はソート順優先度とは逆なので
		// 事前に画面表示用に降順しとく
		foreach(var info in s_userdata.info.Values)
		{
			// Subtracting a from b sorts descending, so priorities 1, 5, 3 become 5, 3, 1. Every
			// list is re-sorted, including lists this call did not touch.
			info.Sort( delegate( SvUserInfo a, SvUserInfo b ) { return b.priority - a.priority; } );
		}
	}
	#endregion	// お知らせ情報.

	#region ミッションクリアボーナスの状態.
	public static void SetQuestClearBonus( SvUserQuestClearBonus[] clear_bonus, bool refresh = false)
	{
		if(clear_bonus == null)	return;

		if(refresh)	s_userdata.clear_bonus.Clear();
		foreach(SvUserQuestClearBonus cb in clear_bonus)
		{
			// 同クエストのものがなければリストを作る.
			if(! s_userdata.clear_bonus.ContainsKey(cb.quest_id))
			{
				s_userdata.clear_bonus.Add( cb.quest_id, new Dictionary<int, SvUserQuestClearBonus>() );
			}

			// Grouped by quest id and then bonus id; GetQuestClearBonus returns one quest's group.
			s_userdata.clear_bonus[cb.quest_id][cb.bonus_id] = cb;
		}
	}
	#endregion // ミッションクリアボーナスの状態.

	#region レイドボス情報.
	public static void SetUserRaidData( SvUserRaid raid )
	{
		if( raid == null )	return;

		// Raid is kept in its own property outside s_userdata, and its share data is added to
		// RaidBossFriendShareData on each call.
		Raid = raid;
		RaidBossFriendShareData.Add( raid.share );
	}
	#endregion // レイドボス情報.

	#region 栄誉情報.
	public static void SetHonorInfo( SvHonorInfo honor )
	{
		if( honor == null )	return;

		s_userdata.honor_info = honor;
	}
	#endregion // 栄誉情報.

	#region 占領戦
	/// <summary>
	/// ユーザーの占領戦情報をセットします
	/// </summary>
	public static void SetConquestInfo(SvUserConquest conquest)
	{
		if (conquest == null)	return;
		s_userdata.conquest_info = conquest;
	}
	#endregion

	public static void RemoveCpShopOfferData(long uniq_id)
	{
		// Removing an unknown uniq_id changes nothing.
		s_userdata.offers.Remove(uniq_id);
	}

	// ユーザーログインボーナスフラグ解除.
	public static void SetDownUserLoginBonusFlag()
	{
		s_login_bonus = 0;
	}

	// ユーザースペシャルログインボーナスフラグ解除.
	public static void SetDownUserSpecialLoginBonusFlag()
	{
		s_special_login_bonus = 0;
	}

	// ユーザーお知らせフラグ解除.
	public static void SetDownUserTodayInfoFlag()
	{
		s_today_info = 0;
	}

	// キャンペーン情報更新.
	public static void RefreshCampaign()
	{
		if( 0 < Campaign.Count )
		{
			// Walks backwards so that RemoveAt does not shift the entries still to be checked;
			// removing index 3 of 5, for example, leaves indices 0 to 2 where they were.
			for( int i = Campaign.Count - 1; i >= 0; i-- )
			{
				if( !CampaignUtil.IsCampaignValid( (CampaignTypeDef)Campaign[i].type ) )
				{
					Campaign.RemoveAt( i );
				}
			}
		}
	}

	public static void SetUserData(int user_id, int friend_code, UserData userdata = null, bool refresh = false)
	{
		// The user id and friend code are recorded before the pooled merge; a null userdata just
		// drains whatever is already in the pool.
		s_user_id = user_id;
		s_friend_code = friend_code;
		SetUserData ( userdata, refresh );
	}

	/// <summary>
	/// プールにきた分全部適応する
	/// 使う機会あるかな。。。
	/// </summary>
	public static void ApplyUserDataPool()
	{
		// Passes a fresh UserData, which is appended to the pool and merged after the queued ones,
		// so this drains the pool with refresh off.
		SetUserData(new UserData());
	}

	/// <summary>
	/// プールにきた分全部適応して実体へ反映させるSetter。プール漬けでいいやって所はログイン系くらいでいい
	/// </summary>
	/// <param name="userdata">Userdata.</param>
	/// <param name="refresh">If set to <c>true</c> refresh.</param>
	public static void SetUserData( UserData userdata = null, bool refresh = false )
	{
		if( s_userdata == null )
		{
			// Creating the store here is what makes IsReady true, so the first call must come
			// before any getter that reads s_userdata.
			s_userdata = new UserDataDictionary();
		}

		if (userdata != null)
			SetUserDataPool(userdata);

		// Responses are merged in arrival order with the same refresh flag. With refresh on, each
		// setter whose array is present clears its collection first, so for that kind only the
		// last response carrying it survives.
		foreach( var data in m_userdata_pool )
		{
			// ここから4つをそれぞれブレイクダウンする
			// マージからのプール行
			// プールから実体のセットへ
			EvalMsg( data.msg );
			SetUserShips( data.ships, refresh );
			SetUserQuests( data.quests, refresh );
			SetUserSoldiers( data.soldiers, refresh );
			SetUserShipObject( data.shipObjs, refresh );
			SetUserParam( data.param );
			SetUserCp( data.cp );
			SetUserArea( data.areas, refresh );
			SetUserUnlocks( data.unlocks, refresh );
			SetUserItems( data.items, refresh );
			SetUserProducts( data.products, refresh );
			SetUserLandmark( data.landmarks, refresh );
			SetUserFriends( data.friends, refresh );
			SetUserFriendSummary( data.friend );
			SetUserExpedition( data.expedition );
			SetUserCampaign( data.campaign, refresh );
			SetUserDeck( data.decks, refresh );
			SetUserCpShopOfferData( data.offers, refresh );
			SetUserCurrentRanking( data.ranking, refresh );
			SetRentalInfo( data.rentalInfo );
			SetUserConquestDefenseDeck(data.conquest_deck_heroes, refresh);
			SetUserGvGDeck( data.gvg_decks, refresh );

			SvUserLeagueData	pvp			= data.pvp;
			SvUserLeagueData	ga			= data.ga;
			SvUserLeagueData	conquest	= null;

			// The conquest league entry is built by copying fields from the conquest info, with
			// capacity fixed at 0; the same data.conquest object is then stored whole by
			// SetConquestInfo below.
			if(data.conquest != null)
			{
				var c = data.conquest;

				conquest = new SvUserLeagueData();
				conquest.term_id		= c.term_id;
				conquest.league_id		= c.league_id;
				conquest.block_name		= c.block_name;
				conquest.rank			= c.rank;
				conquest.point			= c.point;
				conquest.rankup_point	= c.rankup_point;
				conquest.check_result	= c.check_result;
				conquest.open_state		= c.open_state;
				conquest.capacity		= 0;
				conquest.rank_status	= c.rank_status;
			}

			SetUserLeagueData( pvp, ga, conquest );

			SetUserInfoData( data.info, refresh );
			SetQuestClearBonus( data.clear_bonus, refresh );
			SetUserRaidData( data.raid );					// バッジセットより上で。
			// Flags are ORed in, so a bit set by any pooled response survives and is never cleared
			// by server data.
			s_new_badge_flags 		|= data.new_badge_flags;
			s_login_bonus 			|= data.login_bonus;
			s_today_info 			|= data.login_bonus;
			s_special_login_bonus	|= data.special_login_bonus;
			s_login_drama			|= data.login_drama;
			s_simu_bttl_flg			|= data.simu_bttl_flg;

			SetGvGPublicityData( data.gvg_pub );	// バッジセットより下で.
			SetHonorInfo( data.honorObjs );
			SetConquestInfo(data.conquest);
		}

		// Emptying the pool afterwards keeps a response from being merged again on the next call.
		m_userdata_pool.Clear();
	}

	/// <summary>
	/// Appends hero ids. Refresh empties the list first; otherwise ids pile up across responses,
	/// repeats included.
	/// </summary>
	private static void SetUserConquestDefenseDeck(long[] heroIds, bool refresh = false)
	{
		if (heroIds == null)	return;
		if (refresh)	s_userdata.conquest_defense_deck_ids.Clear();
		for (int i = 0; i < heroIds.Length; ++i)
		{
			s_userdata.conquest_defense_deck_ids.Add(heroIds[i]);
		}
	}

	public static void SetUserDataPool(UserData userdata)
	{
		// Only queues the response; nothing reaches the store until SetUserData or
		// ApplyUserDataPool runs.
		m_userdata_pool.Add(userdata);
	}

	public static List<UserData> GetUserDataPool()
	{
		// Returns the live list, so changes the caller makes affect what the next merge applies.
		return m_userdata_pool;
	}

	#region GVGユーザーデッキ
	public static void SetUserGvGDeck(SvGvGDefenseDeckListData[] defense_list, bool refresh = false)
	{
		if( defense_list == null ) return;

		if( refresh ) s_userdata.gvg_decks.Clear();

		foreach( var deck in defense_list )
		{
			if( ! s_userdata.gvg_decks.ContainsKey( deck.location_id ) )
			{
				s_userdata.gvg_decks[ deck.location_id ] = new Dictionary<int, SvGvGDefenseDeckData>();
			}

			// Each entry is copied into a new SvGvGDefenseDeckData holding just index and deck,
			// then stored by location and index; a repeated index replaces the earlier entry.
			SvGvGDefenseDeckData gvg_deck = new SvGvGDefenseDeckData();
			gvg_deck.index	= deck.index;
			gvg_deck.deck	= deck.deck;

			s_userdata.gvg_decks[ deck.location_id ][ gvg_deck.index ] = gvg_deck;
		}
	}

	public static void UpdateUserGvgDeck(int location, SvGvGDefenseDeckData deck )
	{
		if(deck == null)	return;
		// idを認識出来ないデータは入っていてはいけないので入れない
		// ロケーションごとのに初デッキを追加なので普通はありえない
		if( ! s_userdata.gvg_decks.ContainsKey( location ) )
		{
			// A location without a dictionary gets a new one holding just this deck.
			s_userdata.gvg_decks[location] = new Dictionary<int, SvGvGDefenseDeckData>();
			s_userdata.gvg_decks[location].Add( deck.index, deck );
			return;
		}

		// 書き換え
		if( s_userdata.gvg_decks[location].ContainsKey( deck.index ))
		{
			// Both branches end with the deck stored under its index, replacing any deck already
			// there.
			s_userdata.gvg_decks[location][deck.index] = deck;
		}
		else
		{// なかったら追加
			s_userdata.gvg_decks[location].Add( deck.index, deck );
		}
	}

	/// <summary>
	/// ユーザーギルド拠点の防衛艦隊リストを初期化して戦場に依存せず使用できるようにします.
	/// </summary>
	public static void ClearUserGvgDeck(int location)
	{
		// Either branch leaves an empty dictionary for the location, so later lookups by location
		// find it.
		if( ! s_userdata.gvg_decks.ContainsKey( location ) )
		{
			s_userdata.gvg_decks[location] = new Dictionary<int, SvGvGDefenseDeckData>();
		}
		else
		{
			s_userdata.gvg_decks[location].Clear();
		}
	}

	/// <summary>
	/// ユーザーGvG防衛艦隊リストを初期化する
	/// </summary>
	public static void RefreshUserGvgDeck()
	{
		// Drops every location, whereas ClearUserGvgDeck keeps an empty one.
		s_userdata.gvg_decks.Clear();
	}
	#endregion
	#endregion // ユーザーデータ.

	#region	ユーザー内容検索
	#endregion	// ユーザー内容検索

	#region ユーザー内容更新.
	/// <summary>
	/// 部隊の追加
	/// </summary>
	/// <param name="unit">部隊データ</param>
	public static void InsertCrew( SvUserCrewData unit )
	{
		// Links the crew before indexing it. With a previous hero id of 0, SetCrewToTeam takes the
		// crew out of the key-0 team if it is listed there and appends it to the team of
		// unit.user_hero_id. A crew whose nonzero hero has no team is still indexed but linked
		// nowhere.
		if( unit == null || unit.user_crew_id == 0 )	return;

		// いきなり紐付けは出来ない(仕方ないので事前に紐付け.
		SetCrewToTeam( unit, 0 );
		
		s_crews[unit.user_crew_id] = unit;

	}

	/// <summary>
	/// 英雄の追加
	/// </summary>
	/// <param name="unit">英雄データ</param>
	public static void InsertHero( SvUserHeroData unit, SvUserCrewData[] crews = null )
	{
		// SetHeroToTeam creates the hero's team when it is missing (with an empty crew list) or
		// swaps in the new hero object, then places the team on the hero's ship. Crews are
		// inserted after the hero so that each finds that team.
		if( unit == null || unit.user_hero_id == 0 )	return;

		// いきなり紐付けは出来ない(仕方ないので事前に紐付け.
		SetHeroToTeam( unit, 0 );

		s_heroes[unit.user_hero_id] = unit;

		if(crews != null)
		{
			foreach(var crw in crews)
			{
				InsertCrew( crw );
			}
		}
	}

	/// <summary>
	/// チームの追加
	/// </summary>
	/// <param name="unit">チーム(あとでInsertHeroのみの引数で使用可能になる想定）</param>
	[Obsolete( "チームは直接設定せずに英雄を追加するときに自動で追加するのでInsertHeroの使用を推奨" )]
	public static void InsertTeam( SvSoldierTeamObj team )
	{
		if( team == null || team.hero.user_hero_id == 0 )	return;

		// Stores the team as a load would, then places it on its hero's ship with no previous ship
		// to leave.
		SetUserSoldiers_Team( team );
		SetTeamToShip( team, 0 );
	}

	/// <summary>
	/// 艦船の追加
	/// </summary>
	/// <param name="unit">艦船データ</param>
	public static void InsertShip( SvShipAllData ship )
	{
		if( ship == null || ship.key == 0 )	return;
		
		s_userdata.ships[ship.key] = ship;


		// Each object is registered and linked to the ship named by its own user_ship_id, which
		// replaces or adds it in that ship's objdata.
		foreach(var obu in ship.objdata)
		{
			InsertShipobj( obu );
		}
	}

	/// <summary>
	/// 所持アイテムの追加
	/// </summary>
	/// <param name="unit">アイテムデータ</param>
	public static void InsertShipobj( SvShipObjectOne shipobj )
	{
		if( shipobj == null || shipobj.user_ship_obj_id == 0 )	return;

		s_userdata.shipObjs[shipobj.user_ship_obj_id] = shipobj;
		
		// With 0 as the previous ship, the object is only placed on its own ship and removed from
		// no other.
		SetShipObjToShip( shipobj, 0 );
		
	}

	/// <summary>
	/// 指定の英雄を再設定
	/// </summary>
	/// <param name="hero">対象英雄</param>
	public static void UpdateHero(SvUserHeroData hero, long before_user_ship_id)
	{
		// A hero with no team is ignored. Otherwise the team takes the new hero object and is
		// moved from before_user_ship_id (0 for none) to the hero's current user_ship_id before
		// the index entry is replaced.
		if(hero == null || hero.user_hero_id == 0 )
		{
			return;
		}

		long user_hero_id = hero.user_hero_id;

		if(! Soldiers.ContainsKey(hero.user_hero_id) )
		{
			return;
		}

		SetHeroToTeam( hero, before_user_ship_id );

		// The team is already updated at this point, so a hero missing from s_heroes leaves the
		// team changed but the index untouched.
		if(s_heroes.ContainsKey(user_hero_id))
		{
			s_heroes[user_hero_id] = hero;
		}
		else
		{
			// 存在しないので終了.
			return;
		}
	}

	/// <summary>
	/// 指定の部隊を再設定
	/// </summary>
	/// <param name="crew">対象部隊</param>
	public static void UpdateCrew(SvUserCrewData crew, long before_user_hero_id)
	{
		if(crew == null || crew.user_crew_id == 0 )
		{
			return;
		}

		// Only known crews are updated; the team link then moves the crew from
		// before_user_hero_id's team to the team of crew.user_hero_id.
		if(s_crews.ContainsKey(crew.user_crew_id))
		{
			s_crews[crew.user_crew_id] = crew;
		}
		else
		{
			// 存在しないので終了.
			return;
		}
		SetCrewToTeam(crew, before_user_hero_id);	// チームデータの書き換え
	}

	/// <summary>
	/// 指定の艦船を再設定
	/// </summary>
	/// <param name="ship">対象艦船</param>
	public static void UpdateShip(SvShipAllData ship)
	{
		if(ship == null || ship.key == 0 )
		{
			return;
		}


		// 所有艦船がみつからなかったら終了.
		if(! Ships.ContainsKey(ship.key))
		{
			return;
		}
		SvShipAllData user_ship = Ships[ship.key];

		// オブジェクトの数が違うなら一旦削除する.
		bool isNotSame = (user_ship.objdata.Length != ship.objdata.Length);
		if( isNotSame )
		{
			foreach(var obj in user_ship.objdata)
			{
				bool isFoundObj = false;
				// 消えたオブジェクトを探す
				foreach(var add_obj in ship.objdata )
				{
					if( obj.user_ship_obj_id == add_obj.user_ship_obj_id )
					{
						isFoundObj = true;
						break;
					}
				}
				// 消えてたら消す。
				if( !isFoundObj )
				{
					ShipObjs[obj.user_ship_obj_id] = obj;
				}
			}
		}

		// 上書き
		Ships[ship.key] = ship;
		
	}

	/// <summary>
	/// 指定の艦船をにセットされている所持アイテムを再設定
	/// </summary>
	/// <param name="shipobj">対象アイテム</param>
	public static void UpdateShipobj(SvShipObjectOne shipobj, long before_user_ship_id)
	{
		if(shipobj == null || shipobj.user_ship_obj_id == 0 )
		{
			return;
		}

		// 登録していなければ終了.
		if(! ShipObjs.ContainsKey(shipobj.user_ship_obj_id))
		{
			return;
		}

		// 実際には現在の装備情報から抜くことになるためその情報と差し替える.
		before_user_ship_id = ShipObjs[shipobj.user_ship_obj_id].user_ship_id;

		ShipObjs[shipobj.user_ship_obj_id] = shipobj;
		SetShipObjToShip(shipobj, before_user_ship_id);
	}

	/// <summary>
	/// 英雄の削除
	/// </summary>
	/// <param name="user_hero_id">英雄データ</param>
	public static void DeleteHero(long user_hero_id)
	{
		// 英雄がない場合は終了.
		if(! s_heroes.Remove(user_hero_id))	return;

		// Runs only when the hero was indexed. The team removal then drops the hero's crews from
		// the crew index, and the team from Soldiers and from its ship.
		DeleteTeam(user_hero_id);

	}

	/// <summary>
	/// チームの削除
	/// </summary>
	/// <param name="user_hero_id">英雄ID</param>
	private static void DeleteTeam( long user_hero_id )
	{
		// チームが無いなら抜ける

		if( s_userdata.soldiers.ContainsKey( user_hero_id ) )	DeleteTeam( s_userdata.soldiers[ user_hero_id ] );
	}

	/// <summary>
	/// チームの削除
	/// </summary>
	/// <param name="team">チームデータ</param>
	public static void DeleteTeam( SvSoldierTeamObj team )
	{
		// 船から"チーム"を削除.
		if( team.hero.user_ship_id != 0 )
		{
			// _InspactSolTeampから移動したのでここでもヒモ付け解除しときたい場面など
			_RemoveTeamFromShip( team.hero.user_ship_id, team.hero.user_hero_id );
		}

		// ハッシュ削除.
		if( ! s_userdata.soldiers.ContainsKey( team.hero.user_hero_id ) )	return;
		// The stored team, not the one passed in, supplies the crew list, so crews are removed as
		// they are currently linked.
		var hsol = s_userdata.soldiers[team.hero.user_hero_id];
		
		// 部隊の削除.
		if( 0 < hsol.crew_list.Length )
		{
			foreach(var crew in hsol.crew_list)
			{
				s_crews.Remove( crew.user_crew_id );
			}
		}

		// 英雄の削除.
		s_heroes.Remove(team.hero.user_hero_id);
		s_userdata.soldiers.Remove(team.hero.user_hero_id);
	}

	/// <summary>
	/// 部隊の削除
	/// </summary>
	/// <param name="crew">部隊データ</param>
	public static void DeleteCrew( SvUserCrewData crew )
	{
		if( crew == null || crew.user_crew_id == 0 )	return;

		// 事前に紐付け解除.
		DeleteCrewToTeam( crew );

		// 追加されていなかったら終了.
		if(! s_crews.Remove(crew.user_crew_id))	return;
	}

	/// <summary>
	/// 部隊からクルーの削除
	/// </summary>
	/// <param name="crew">部隊データ</param>
	private static void DeleteCrewToTeam(SvUserCrewData crew)
	{
		// チームの無い部隊は存在しない。
		if( ! s_userdata.soldiers.ContainsKey( crew.user_hero_id ) )	return;

		// チームから削除.
		var team = s_userdata.soldiers[crew.user_hero_id];

		// 部隊が船に載っているなら・・・?
		if( team.hero.user_ship_id != 0 )
		{
			// Re-placing the team on its own ship takes it out of that ship's soldiers and appends
			// it again, so it ends up last there; the crew list change below is made on the team
			// object itself.
			SetTeamToShip(team, team.hero.user_ship_id );
		}

		// Heroのデータを探す
		for(int i=0; i<team.crew_list.Length; i++)
		{
			if(crew.user_crew_id == team.crew_list[i].user_crew_id)
			{
				//見つけた物を書き換えるのはエラー原因になりかねなくて怖い・・・
				var ary = new List<SvUserCrewData>(team.crew_list);
				ary.RemoveAt( i );
				team.crew_list = ary.ToArray();
				break;
			}
		}
	}

	/// <summary>
	/// 所持アイテムの削除
	/// </summary>
	/// <param name="shipobj">アイテムデータ</param>
	public static void DeleteShipobj( SvShipObjectOne shipobj )
	{
		if( shipobj == null || shipobj.user_ship_obj_id == 0 )	return;

		// 紐ついているものを外す.
		if( shipobj.user_ship_id != 0 )
		{
			// Only an object attached to a ship is first taken out of that ship's objdata; it is
			// then dropped from ShipObjs, and an unknown id changes nothing further.
			DeleteShipobjToShip( shipobj );
		}
		
		if(! ShipObjs.Remove( shipobj.user_ship_obj_id ) )	return;
		
	}

	/// <summary>
	/// 艦船から所持アイテムの削除する
	/// </summary>
	/// <param name="shipobj">アイテムデータ</param>
	private static void DeleteShipobjToShip(SvShipObjectOne shipobj)
	{
		if( ! s_userdata.ships.ContainsKey(shipobj.user_ship_id) )	return;	// 紐付いている艦船がないなら無視
		var ship = s_userdata.ships[shipobj.user_ship_id];

		for(int i=0; i<ship.objdata.Length; i++)
		{
			// 艦船から削除
			if(shipobj.user_ship_obj_id == ship.objdata[i].user_ship_obj_id)
			{
				// Same copy-and-assign removal as for crews, so the old objdata array is left as
				// it was.
				var ary = new List<SvShipObjectOne>(ship.objdata);
				ary.RemoveAt( i );
				ship.objdata = ary.ToArray();
				break;
			}
		}
	}

	public static void InsertHeroToShip ( long user_ship_id, SvUserHeroData hero, SvUserCrewData[] crews = null  )
	{
		// The ship must already be stored and its soldiers array must be set, since both are read
		// without checks.
		SvShipAllData ship = s_userdata.ships [user_ship_id];
		SvSoldierTeamObj team = new SvSoldierTeamObj ();
		team.hero = hero;
		team.crew_list = crews;
		var ary = new List<SvSoldierTeamObj>( ship.soldiers );
		ary.Add( team );
		ship.soldiers = ary.ToArray ();
		hero.user_ship_id = user_ship_id;
		// A temporary team was appended to the ship. UpdateHero finds that entry by hero id and
		// replaces it with the hero's stored team, so the ship holds the same object as Soldiers;
		// if the hero has no stored team, UpdateHero returns and the temporary team stays.
		UpdateHero (hero, 0);
	}

	public static void RemoveHeroFromShip ( long user_ship_id, SvUserHeroData hero )
	{
		// Clearing user_ship_id before passing the old ship makes the team link take the team off
		// that ship without placing it on another.
		hero.user_ship_id = 0;
		UpdateHero ( hero, user_ship_id );
	}

	#region 出撃艦編成
	/// <summary>
	/// ユーザーの船データを出陣データから逆算して配列にして差し出す
	/// キーは船ID
	/// 配列数は全部の船
	/// </summary>
	/// <returns>The user ship.</returns>
	public static List<SvSortieShipData> BackupUserShip()
	{
		// Builds one entry per stored ship, in dictionary order, holding its key, its sortie_index
		// and the first team's hero id, or 0 when that slot has no real hero; CreateSortieShip
		// uses -1 for the same case.
		List<SvSortieShipData> sorties = new List<SvSortieShipData>();

		foreach (var ship in s_userdata.ships.Values)
		{
			var entry = new SvSortieShipData
			{
				ship_id = ship.key,
				sortie_index = ship.sortie_index,
			};

			if (ship.soldiers != null
				&& ship.soldiers.Length > 0
				&& ship.soldiers[0].hero != null
				&& ship.soldiers[0].hero.user_hero_id != 0)
			{
				entry.hero_id = ship.soldiers[0].hero.user_hero_id;
			}
			else
			{
				entry.hero_id = 0;
			}
				
			sorties.Add (entry);
		}

		return sorties;
	}

	/// <summary>
	/// 所持船クリア
	/// </summary>
	public static void ClearUserShip()
	{
		// Every ship is reset to -1, which CreateSortieShip reads as not sorting, and the hero in
		// soldiers[0] is taken off; only that first slot is removed. RemoveHeroFromShip assigns
		// new soldiers arrays without changing the dictionary, so enumerating Values is
		// unaffected.
		foreach (var ship in s_userdata.ships.Values)
		{
			ship.sortie_index = -1;
			if (ship.soldiers != null 
				&& ship.soldiers.Length > 0
				&& ship.soldiers[0].hero != null
				&& ship.soldiers[0].hero.user_hero_id != 0) {
				RemoveHeroFromShip (ship.key, ship.soldiers[0].hero );
			}
		}
	}

	/// <summary>
	/// ゲーム内所持船にサーバー出陣データを流し込む
	/// </summary>
	///	<param name="sort_ships">出陣船情報</param>
	public static void SetUserShipFromSortieShipData( SvSortieShipData[] sortie_ships )
	{
		// 全部初期化
		ClearUserShip();

		// The clear runs before the null check, so even null input leaves every ship unsorted and
		// with no hero in its first slot.
		if( sortie_ships == null ) {	return;	}

		// サーバー情報をぶち込む
		foreach (var sship in sortie_ships)
		{
			// Indexes ships directly, so each ship_id must belong to a stored ship.
			s_userdata.ships[sship.ship_id].sortie_index = sship.sortie_index;

			// A hero id not in Heroes leaves the ship with its sortie index but no hero.
			if(Heroes.ContainsKey( sship.hero_id ))
			{
				InsertHeroToShip(sship.ship_id, Heroes[sship.hero_id] );
			}
		}
	}
	#endregion // 出陣艦編成

	#region 待機英雄編成
	public static void InsertHeroToRest( SvUserHeroData hero )
	{
		// Both rest methods only re-sync the hero's team with its current user_ship_id and pass no
		// previous ship, so neither takes the team off a ship by itself.
		UpdateHero ( hero, 0 );
	}

	public static void RemoveHeroToRest( SvUserHeroData hero )
	{
		UpdateHero ( hero, 0 );
	}
	#endregion // 待機英雄編成

	#region 部隊に係ってないもの.
	/// <summary>
	/// バトルで戦う艦船一覧を取得.
	/// </summary>
	/// <returns>The sortie ship data.</returns>
	public static List<SvSortieShipData> CreateSortieShip()
	{
		List<SvSortieShipData> res = new List<SvSortieShipData>();

		foreach(var ship in Ships.Values)
		{
			// -1 marks a ship that is not sorting, as set by ClearUserShip.
			if(ship.sortie_index != -1)
			{
				var sortie_ship = new SvSortieShipData();
				sortie_ship.ship_id = ship.key;
				if( SortieSelect.IsHeroSet( ship ) ) {
					sortie_ship.hero_id = ship.soldiers[0].hero.user_hero_id;
				}
				else {
					// -1 marks a sortie ship without a hero, unlike the 0 that BackupUserShip
					// writes.
					sortie_ship.hero_id = -1;
				}
				sortie_ship.sortie_index = ship.sortie_index;

				res.Add(sortie_ship);
			}
		}
		// Ascending by sortie_index: ships with 2, 0, 1 come out as 0, 1, 2.
		res.Sort( delegate(SvSortieShipData a, SvSortieShipData b) {
			return a.sortie_index - b.sortie_index;
		} );
		return res;
	}
	#endregion // 部隊に係ってないもの.
	#endregion // ユーザー内容更新.

	#region 船、チーム等の紐付け.
	/// <summary>
	/// 指定チームを船にセット.
	/// </summary>
	/// <param name="team">チーム</param>
	/// <param name="user_ship_id">設定先の船ID</param>
	private static void SetHeroToTeam( SvUserHeroData hero, long before_user_ship_id)
	{
		if(hero == null || hero.user_hero_id == 0 )	return;
		long user_hero_id = hero.user_hero_id;
		SvSoldierTeamObj team;
		// An existing team keeps its crews and only swaps the hero object. A new team starts with
		// an empty crew list and is registered in Soldiers before SetTeamToShip, which looks it up
		// there.
		if(s_userdata.soldiers.ContainsKey(user_hero_id) ) {
			s_userdata.soldiers[user_hero_id].hero = hero;
			team = s_userdata.soldiers[user_hero_id];
		}
		else {
			team = new SvSoldierTeamObj();
			team.hero = hero;
			team.crew_list = new SvUserCrewData[]{};
			s_userdata.soldiers[user_hero_id] = team;
		}

		// チーム情報
		SetTeamToShip( team, before_user_ship_id );
	}

	private static void SetCrewToTeam(SvUserCrewData unit, long before_user_hero_id)
	{
		if(unit == null || unit.user_crew_id == 0 )	return;

		// When the crew's hero has no team, a crew with a nonzero hero id is dropped here, and one
		// with hero id 0 gets a placeholder team with a blank hero under key 0.
		if( ! s_userdata.soldiers.ContainsKey( unit.user_hero_id ) )
		{
			if(unit.user_hero_id != 0)	return;
			SvSoldierTeamObj team = new SvSoldierTeamObj();
			team.hero = new SvUserHeroData();
			team.crew_list = new SvUserCrewData[]{};
			s_userdata.soldiers[unit.user_hero_id] = team;
		}
		// もともといたチームから脱退.
		long user_ship_id = 0;
		// Removes the crew from before_user_hero_id's team and takes that hero's ship as the ship
		// to detach from; when the previous id is 0, the new team's hero's ship is used instead.
		// With no previous team, the ship id stays 0.
		if(s_userdata.soldiers.ContainsKey(before_user_hero_id))
		{
			var team = s_userdata.soldiers[before_user_hero_id];

			// 部隊
			for(int i=0; i<team.crew_list.Length; i++)
			{
				if( team.crew_list[i].user_crew_id == unit.user_crew_id )
				{
					var crew_list = new List<SvUserCrewData>(team.crew_list);
					crew_list.RemoveAt(i);
					s_userdata.soldiers[before_user_hero_id].crew_list = crew_list.ToArray();
					break;
				}
			}

			if(before_user_hero_id != 0)
			{
				user_ship_id = s_userdata.soldiers[before_user_hero_id].hero.user_ship_id;
			}
			else
			{
				user_ship_id = s_userdata.soldiers[unit.user_hero_id].hero.user_ship_id;
			}
		}

		var solchg = s_userdata.soldiers[unit.user_hero_id];
		List<SvUserCrewData> us;
		if( solchg.crew_list != null && solchg.crew_list.Length > 0 )
		{
			us = new List<SvUserCrewData> (solchg.crew_list);
		}else{
			us = new List<SvUserCrewData> ();
		}
		us.Add (unit);
		// The new team's list is rebuilt with the crew at the end and assigned as a new array, and
		// the team is then re-placed using the ship found above as the one to leave.
		s_userdata.soldiers[unit.user_hero_id].crew_list	= us.ToArray ();

		// 新しいチームから参加.
		SetTeamToShip( s_userdata.soldiers[unit.user_hero_id], user_ship_id );
	}

	/// <summary>
	/// 指定チームを船にセット.
	/// </summary>
	/// <param name="team">チーム</param>
	/// <param name="user_ship_id">設定先の船ID</param>
	private static void SetTeamToShip( SvSoldierTeamObj team, long before_user_ship_id)
	{
		if( team == null )	return;
		// The target ship comes from the team's hero; 0 means the team belongs to no ship.
		long user_ship_id = team.hero.user_ship_id;

		// 設定先の艦船が存在しなかったら終了.
		if( user_ship_id != 0 && !s_userdata.ships.ContainsKey(user_ship_id) ) {
			// An unknown target ship or previous ship stops everything, so the team is neither
			// removed nor placed.
			return;
		}

		// 元の艦船から離れる場合も艦船から除く.
		if( before_user_ship_id != 0 && !s_userdata.ships.ContainsKey(before_user_ship_id)) {	return;	}

		// 元の艦船から離れる場合は離す.
		if(before_user_ship_id != 0)
		{
			// Example: a hero moved from ship 10 to ship 20 is removed from ship 10's soldiers
			// here and appended to ship 20's below; when both ids are 20, it is removed and
			// appended back at the end.
			_RemoveTeamFromShip(before_user_ship_id, team.hero.user_hero_id);
		}

		// 所属艦船がないなら終了.
		if( user_ship_id == 0 )	return;

		var ship = s_userdata.ships[user_ship_id];

		// 配列から探す.
		for(int i=0; i<ship.soldiers.Length; i++)
		{
			if(ship.soldiers[i].hero.user_hero_id == team.hero.user_hero_id )
			{
				// A team already on the ship is replaced in place, keeping its slot.
				ship.soldiers[i] = team;
				return;
			}
		}
		var list = new List<SvSoldierTeamObj>( s_userdata.ships[user_ship_id].soldiers );
		// Appends the instance stored in Soldiers, so the team must already be registered there.
		list.Add( Soldiers[team.hero.user_hero_id] );
		s_userdata.ships[user_ship_id].soldiers = list.ToArray();
	}

	/// <summary>
	/// 指定アイテムを船にセット.
	/// </summary>
	/// <param name="shipobj">アイテム</param>
	private static void SetShipObjToShip(SvShipObjectOne shipobj, long before_user_ship_id)
	{
		if(shipobj == null || shipobj.user_ship_id == 0 || shipobj.user_ship_obj_id == 0 )
		{
			// Only an object attached to a ship (nonzero user_ship_id) is linked; detaching alone
			// is done by DeleteShipobjToShip.
			return;
		}

		long user_ship_id = shipobj.user_ship_id;

		// 設定先の艦船が存在しなかったら終了.
		if(! s_userdata.ships.ContainsKey(user_ship_id) )
		{
			return;
		}

		// 元の艦船から離れる場合も艦船から除く.
		if(before_user_ship_id != 0 && !s_userdata.ships.ContainsKey(before_user_ship_id) )
		{
			return;
		}

		// 元の艦船から離れる場合は離す.
		if(before_user_ship_id != 0)
		{
			// リストで判別させる
			SvShipObjectOne[] objlist = Ships[before_user_ship_id].objdata;

			for(int i=0; i<objlist.Length; i++)
			{
				if(objlist[i].user_ship_obj_id == shipobj.user_ship_obj_id )
				{
					var list = new List<SvShipObjectOne>(objlist);
					list.RemoveAt(i);
					// The previous ship gets a new objdata array without the object, leaving the
					// old array untouched.
					Ships[before_user_ship_id].objdata = list.ToArray();
					break;
				}
			}
		}

		SvShipAllData ship = s_userdata.ships[user_ship_id];

		for(int i=0; i<ship.objdata.Length; i++)
		{
			if(ship.objdata[i].user_ship_obj_id == shipobj.user_ship_obj_id )
			{
				// Replacing in place keeps the object's position in objdata.
				s_userdata.ships[user_ship_id].objdata[i] = shipobj;
				return;
			}
		}
		// 配列拡張して足す.
		var objdata_list = new List<SvShipObjectOne>( ship.objdata );
		// Appends the instance from shipObjs, so the object must be registered there first, as
		// InsertShipobj and UpdateShipobj do.
		objdata_list.Add( s_userdata.shipObjs[shipobj.user_ship_obj_id] );
		s_userdata.ships[user_ship_id].objdata = objdata_list.ToArray();
	}

	/// <summary>
	/// 艦船からチームを抜く
	/// </summary>
	/// <param name="user_ship_id">外す艦船ID</param>
	/// <param name="user_hero_id">外すチームID</param>
	private static void _RemoveTeamFromShip(long user_ship_id, long user_hero_id)
	{
		// The ship must be stored. Only the first team whose hero matches is removed, and no match
		// changes nothing.
		var ship = s_userdata.ships[user_ship_id];
		var csoltms = ship.soldiers;

		// コレクションの所持艦船除去.
		for(int i=0; i<csoltms.Length; i++)
		{
			if( csoltms[i].hero.user_hero_id == user_hero_id )
			{
				var list = new List<SvSoldierTeamObj>(ship.soldiers);
				list.RemoveAt(i);
				ship.soldiers = list.ToArray();
				break;
			}
		}
	}
	#endregion // 船、チーム等の紐付け.
}
