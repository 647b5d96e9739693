/*
 * Static entry points for raid mode. Scene and quest requests go through one shared connector, and
 * both requests pass RaidErrorHandler as their two error handlers. Other helpers look up the
 * user's raid areas and bosses, check event periods, build label text and sort items. The area
 * lookups feed the icon and name helpers that RaidBossAreaInfo uses. Boss discovery combines the
 * user's own bosses with friend-share data.
 */
using LinqWrapper;

/// <summary>
/// レイドクラス
/// </summary>
public class Raid {
	/// <summary>
	/// Shared by every request in this class, so Abort stops whichever one is running.
	/// </summary>
	static private ConnectBase s_Connector = new ConnectBase();

	/// <summary>
	/// レイドシーンへの変更をリクエストする.
	/// </summary>
	public static void ChangeSceneRaidMap(long id = 0, int qid = 0, int eid = 0) {
		// The boss selection window is requested only when both id and qid are 0; eid does not
		// affect it.
		bool open_select_boss_window = id == 0 && qid == 0;
		s_Connector.Request(
			GameGetRaidMapRequest.Create(id, qid, eid),
			(bool success, ServerWebResponse response) => {
			if (success) {
				GameGetRaidMapResponse res = response as GameGetRaidMapResponse;
				// Work data is created before the scene change, and nothing happens on failure.
				RaidWork.Create(res, open_select_boss_window);
				SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam( Scene.raid ) );
			}
			},
			false,
			true,
			RaidErrorHandler,
			RaidErrorHandler
			);
	}

	/// <summary>
	/// レイドクエスト開始リクエストを送信
	/// </summary>
	public static void GetRaidQuest(long id, int eid, System.Action<bool, ServerWebResponse> call_back)
	{
		// Unlike ChangeSceneRaidMap, the caller's callback gets the raw success flag and response.
		s_Connector.Request(
			GameGetRaidQuestRequest.Create(id,eid),
			call_back,
			false,
			true,
			RaidErrorHandler,
			RaidErrorHandler
			);
	}

	/// <summary>
	/// 強制的に読み込みを停止する
	/// </summary>
	public static void Abort() {
		// Does nothing when no request is active.
		if (s_Connector.IsConnecting) {
			s_Connector.Abort();
		}
		return;
	}
	/// <summary>
	/// 返却されたエラーコードのメソッド
	/// </summary>
	public static bool RaidErrorHandler(ServerWebResponse response){
		int res_code=response.res_code;
		// Returns false for every response.
		return false;
	}

	/// <summary>
	/// 定数アクセス
	/// </summary>
	public class Const {}

	public class Util {

        public static string GetBossTexturePath(int eid)
        {
            // The path embeds eid, e.g. eid 12 gives raid_boss_tex_12.png.
            return string.Format("Assets/Download/Textures/RaidBoss/raid_boss_tex_{0}.png", eid);
        }

		public static string GetBossName(int eid)
		{
            // Returns an empty string when base data has no enemy for eid.
            SvRaidEnemyData enemy_data = BaseDataManager.GetSvRaidEnemy(eid);
            if (enemy_data != null)
            {
                return enemy_data.name;
            }
			return string.Empty;
		}

		public static string GetBossNameByAreaID(int area_id) {
  			// Area ids below 100 or above 1000 also include area-0 entries in list order, so the
  			// first element may be an area-0 boss.
  			var areas = GetRaidArea(area_id);
			if (areas == null || !areas.Any()) { return string.Empty; }
			return GetBossName(areas[0].eid);
		}

		public static string[] GetBossIconNamesByAreaID(int area_id, int size = 24) {
  			var areas = GetRaidArea(area_id);
			if (areas == null || !areas.Any()) { return null; }
			// One icon per area entry, so a boss listed twice appears twice; null when there are
			// no entries.
			return areas.Select(a=> GetBossIconName(a.eid,size)).ToArray();
		}

        public static string GetBossIconName(int eid, int size=24)
        {
            SvRaidEnemyData enemy_data = BaseDataManager.GetSvRaidEnemy(eid);
            if (enemy_data != null)
            {
                var forMat = Localization.Get("RAID_BOSS_ICON_FORAMT");
                // The localized format receives eid as {0} and size as {1}.
                return string.Format(forMat, eid, size);
            }
            return string.Empty;
        }

        public static bool IsRaidPeriod()
        {
			SvUserRaid svUserRaid = UserDataManager.Raid;
			if (svUserRaid == null) { return false; }
			System.DateTime open_tm = TimeUtil.ServerTime2DateTime(svUserRaid.open_tm);
			System.DateTime close_tm = TimeUtil.ServerTime2DateTime(svUserRaid.close_tm);
			System.DateTime now = TimeUtil.Now;
			// Half-open interval: the raid is open at open_tm and already closed at exactly
			// close_tm.
			return (open_tm <= now) && (now < close_tm);
        }

		/// <summary>
		/// レイドボスのターゲット表示情報からコラボイベント期間か判断.
		/// コラボイベント用エリアIDは、コラボイベントビルボードレイドをデータベースから取得します。
		/// </summary>
        public static bool IsRaidCollaboEventPeriod()
        {
			var raid_enemies = BaseDataManager.GetBaseData().raidEnemyList;
			for (var i = 0; i < raid_enemies.Length; i++)
			{
				var enemy_data = raid_enemies[i];

				// Only enemies in the area GameDef.RAID_AREA_700_OUT_MAP count, and any one of
				// them whose raid_id matches an event currently inside its start_tm to end_tm
				// window makes this true.
				if (enemy_data.area_id == GameDef.RAID_AREA_700_OUT_MAP)
				{
					var event_list = BaseDataManager.GetBaseData().raidEventList;
					for (var j = 0; j < event_list.Length; j++)
					{
						var event_data = event_list[j];

						// 開催中のコラボイベントかチェック.
						if (enemy_data.raid_id == event_data.id)
						{
							if (TimeUtil.IsBetweenNow(event_data.start_tm, event_data.end_tm))
							{
								// 開催中のイベントが見つかった。
								return true;
							}
						}
					}
				}
			}
			return false;
        }

		/// <summary>
		/// 有効なAreaIDか。
		/// </summary>
		/// <param name="area_id">エリアID</param>
		/// <returns>AreaIDが有効: true AreaIDが不正: false</returns>
		public static bool IsRaidArea(int area_id)
		{
			// Negative ids are rejected here as in GetRaidArea; true means at least one entry,
			// which may be an area-0 entry for ids below 100 or above 1000.
			if (area_id < 0) { return false; }
			SvRaidArea[] svAreas = Raid.Util.GetRaidArea(area_id);
			if (svAreas == null || !svAreas.Any()) { return false; }
			return true;
		}

		/// <summary>
		/// 指定したエリアIDが表示されるボス情報を返却
		/// 100～1000は、エリア0も返却される
		/// </summary>
		/// <param name="area_id">エリアID</param>
		/// <returns>エリアIDが有効な場合はボス要素を返却。 無効な場合はnull</returns>
		public static SvRaidArea[] GetRaidArea(int area_id)
		{
			// Returns null for negative ids or missing raid data, and an empty array when no entry
			// matches.
			if (area_id < 0) { return null; }

			SvUserRaid raid = UserDataManager.Raid;
			if (raid == null || raid.area == null){ return null; }

			if (IsIncludeAreaZero(area_id)) {
				return raid.area.Where(a => a.area_id == 0 || a.area_id == area_id).ToArray();
			}
			return raid.area.Where(a => a.area_id == area_id).ToArray();
		}

		/// <summary>
		/// このエリアIDはAreaID(0)を含むか。
		/// </summary>
		/// <param name="area_id">エリアID</param>
		private static bool IsIncludeAreaZero(int area_id) {
			// Examples: 50 and 1001 include area 0, while 100, 500 and 1000 do not.
			return (area_id < 100 || 1000 < area_id);
		}

		/// <summary>
		/// ボスが発見済みか。（バックアップデータには範囲指定ブロードキャスト(フレンドシェア)はから取得する）
		/// </summary>
		/// <returns>ボスが1件でも自分以外見つかっていたら true</returns>
		public static bool IsBossDiscovered()
		{
			SvUserRaid raid = UserDataManager.Raid;
			if (raid == null) { return false; }

			// Own bosses are checked first; the friend-share check runs only when none of them is
			// still open.
			if (IsBossDiscovered(raid.enemies)) {
				return true;
			}else if (IsBossDiscovered_FriendShare()) {
				return true;
			}else {
				return false;
			}
		}

		/// <summary>
		///　ボスが発見済みか
		/// </summary>
		/// <returns>ボスが1件でも見つかっていたら true</returns>
		public static bool IsBossDiscovered(params SvRaidBoss[] boss)
		{
			// Calling it with no arguments gives an empty array and false.
			if(boss == null) { return false; }
			for(int i=0; i < boss.Length; i++)
			{
				// A boss counts as found while the current time is before its close_tm; bosses
				// already closed are ignored.
				if (TimeUtil.Now < TimeUtil.ServerTime2DateTime(boss[i].close_tm)) { return true; }
			}
			return false;
		}

		/// <summary>
		///　ボスが発見済みか
		/// </summary>
		/// <returns>ボスが1件でも見つかっていたら true</returns>
		public static bool IsBossDiscovered_FriendShare()
		{
			// Every call refreshes the friend-share data, so IsBossDiscovered and
			// GetDiscoveredBoss refresh it as a side effect.
			RaidBossFriendShareData.Reflesh();
			return RaidBossFriendShareData.Exist();
		}

		/// <summary>
		/// 発見済みボス取得
		/// </summary>
		/// <returns>自分の場合は１件</returns>
		public static SvRaidBoss[] GetDiscoveredBoss() {
			// Without raid data this returns null, even if friend-share data exists.
			if (UserDataManager.Raid == null) { return null;}
			if (IsBossDiscovered_FriendShare()) {
				SvRaidBoss[] frands = RaidBossFriendShareData.Enemies.ToArray();
				// Friend-share bosses come first, followed by the user's own.
				return LinqWrapper.Linq.Concat(frands, UserDataManager.Raid.enemies).ToArray();
			}

			return UserDataManager.Raid.enemies;
		}

		/// <summary>
		/// レイドボスをタップ可能か。
		/// </summary>
		/// <param name="boss">データ</param>
		/// <returns>可能な場合はtrue</returns>
		public static bool IsValidRaidBoss(SvRaidBoss boss) {
			if (boss == null) { return false; }
			if (boss.id == 0) { return false; }
			if (boss.eid == 0) { return false; }
			// At exactly close_tm the boss is no longer tappable, matching IsBossDiscovered.
			if (TimeUtil.Now >= TimeUtil.ServerTime2DateTime(boss.close_tm)) { return false; }
			return true;
        }

		/// <summary>
		/// ステージ効果データ取得
		/// </summary>
		/// <param name="quest_id">クエストID</param>
		/// <returns>effect_type==0 の場合はnull。</returns>
		public static StageEffectData GetStageEffectData(int quest_id) {
			var quest = QuestUtil.GetBaseQuestByID(quest_id);
			if (quest != null && quest.effect_type != 0) {
				return DataTableManager.GetData<StageEffectData>(quest.effect_type);
			}
			return null;
        }

		/// <summary>
		/// ステージの効果のスプライト取得
		/// </summary>
		/// <param name="quest_id">クエストID</param>
		/// <returns>ステージの効果のスプライト名</returns>
		public static string GetStageEffectSprite(int quest_id)
        {
			StageEffectData data = GetStageEffectData(quest_id);
			// Missing quests and effect_type 0 both end here as an empty string.
			if (data == null) { return string.Empty; }
			return data.icon;
        }

		/// <summary>
		/// レイド攻略適正キャラクターの情報取得
		/// </summary>
		public static System.Collections.Generic.List<SvItemData> GetRaidEffectItemData()
        {
                // Always returns null.
                return null;
        }

		/// <summary>
		/// 発見可能なレイドボスの数をカウントする
		/// </summary>
		public static int GetDiscoverableRaidBossCount()
		{
			if (UserDataManager.Raid == null) { return 0; }
			if (UserDataManager.Raid.area == null) { return 0; }
			// Counts distinct nonzero eids; e.g. area eids 3, 3, 0, 5 give 2.
			System.Collections.Generic.HashSet<int> bossCountMap = new System.Collections.Generic.HashSet<int>();
			SvRaidArea[] areas = UserDataManager.Raid.area;
			for (int i = 0; i < areas.Length; i++)
			{
				int eid = areas[i].eid;
				if (eid == 0) { continue; }
				bossCountMap.Add(eid);
			}
			return bossCountMap.Count;
		}

		/// <summary>
		///  RaidApi.SvRaidItemCrewをSvItemDataに変換
		/// </summary>
		public static System.Collections.Generic.Dictionary<int, SvItemData[]> ConvertRaidCrewToItem(SvRaidItemCrew[] item_crews)
        {
			var effect_pages = new System.Collections.Generic.Dictionary<int, SvItemData[]>();
			// Null or empty input returns an empty dictionary, never null.
			if (item_crews != null && item_crews.Any())
            {
				for (int i = 0; i < item_crews.Length; i++)
                {
					var effects = item_crews[i];
					if (effects == null) { continue; }

					if (effects.rarity == null) { continue; }

					int quest_id = effects.quest_id;
					// The first entry for each quest_id wins; later entries with the same id are
					// skipped.
					if (effect_pages.ContainsKey(quest_id)) { continue; }

					var item = new System.Collections.Generic.List<SvItemData>();
					for (int j = 0; j < effects.rarity.Length; j++)
					{
						var svItemData = new SvItemData();

						// Each rarity value becomes an item of category 48 with count 1, and the
						// page is stored sorted by id from highest to lowest; a quest with an
						// empty rarity array gets no page.
						svItemData.category = 48;
						svItemData.id = effects.rarity[j];
						svItemData.num = 1;

						item.Add(svItemData);
					}

					if (item.Count > 0)
					{
						effect_pages.Add(quest_id, item.OrderByDescending(item_ => item_.id).ToArray());
					}
				}
			}
			return effect_pages;
		}

		/// <summary>
		///  レイドヒーローのイベント開催中かどうか
		/// </summary>
		public static bool IsRaidHeroPeriod()
		{
			foreach (var data in BaseDataManager.GetSvRaidHeroList().Values)
			{
				// Scans hero events from GetSvRaidHeroList and stops at the first running one.
				if (Raid.Util.IsEventPeriod(data))
				{
					return true;
				}
			}

			return false;
		}
		/// <summary>
		/// データのイベント開催中かどうか
		/// </summary>
		public static bool IsEventPeriod(SvRaidEventData data)
		{
			// とりあえず、有る特定の期間だけ期間中と略す（ログインイベントへの配慮）。
			if (TimeUtil.IsBetweenNow(data.start_tm, data.end_tm))
			{
				// ログインボーナス以外は曜日指定が優先される想定.
				var svT = TimeUtil.ServerTime2DateTime(TimeManager.CurrentTime);

				// DayOfWeek runs from Sunday = 0, so bit n marks that weekday; e.g. on Wednesday
				// (3) the mask must contain 8. The day comes from TimeManager.CurrentTime, while
				// the date window is checked through TimeUtil.
				return ( ( data.day_of_week & ( 1 << (int)svT.DayOfWeek)) != 0);
			}

			return false;
		}

		/// <summary>
		///  開催中のレイドヒーローの解放に必要な最小レベル
		/// </summary>
		public static int GetRaidHeroRequireLevel()
		{
			// Stays 9999 when no running hero event has a level release condition.
			var min_value = 9999;
			foreach (var data in BaseDataManager.GetSvRaidHeroList().Values)
			{
				// 開催中か判定
				if (Raid.Util.IsEventPeriod(data))
				{
					// 解放条件がレベルか判定
					if ((RaidHeroReleaseType)data.release_type == RaidHeroReleaseType.LEVEL)
                    {
						min_value = data.release_value < min_value ? data.release_value : min_value;
                    }
				}
			}
			
			return min_value;
		}

		/// <summary>
		///  開催中のレイドヒーローのボスアイコン名を取得
		/// </summary>
		public static string[] GetRaidHeroBossIconNames(int size = 24)
		{
			var icon_names = new System.Collections.Generic.List<string>();
			foreach (var data in BaseDataManager.GetSvRaidHeroList().Values)
			{
				if (!Raid.Util.IsEventPeriod(data)) { continue; }

				// Only running hero events add icons, one per enemy from
				// GetRaidHeroEnemyListByRaidId, formatted like GetBossIconName.
				var enemies = BaseDataManager.GetRaidHeroEnemyListByRaidId(data.id);
				if (enemies == null) { continue; }

				foreach (var enemy in enemies)
				{
					var forMat = Localization.Get("RAID_BOSS_ICON_FORAMT");
					icon_names.Add(string.Format(forMat, enemy.enemy_id, size));
				}
			}

			return icon_names.ToArray();
		}

	}

	public class Text {
		/// <summary>
		/// 残り時間テキスト。
		/// </summary>
		/// <param name="time">残り時間</param>
		/// <returns>残り時間テキスト</returns>
		public static string RemainTime(long time) {
			string strRemainTime = TimeUtil.Time2String(time, TimeUtil.TIME_TYPE.DHHMMSS_JP);
			// An empty formatted time yields an empty string instead of a remaining-time label
			// with a blank value.
			if (string.IsNullOrEmpty(strRemainTime)) { return string.Empty; }
			return string.Format(Localization.Get("RAID_TIME_REMAIN"), strRemainTime);
		}
		/// <summary>
		/// 撃破時間切れテキスト。
		/// </summary>
		/// <returns>撃破時間切れテキスト</returns>
		public static string TimeUp() {
			return Localization.Get("RAID_TIME_UP");
		}

		public static string Power(int power) {
			return string.Format(Localization.Get("RAID_POWER"), power);
		}

		public static string Cost(int cost, bool is_campaign=false) {
			if (is_campaign) {
				// Campaign costs wrap only the number in the campaign color code; the stamina icon
				// tag stays uncolored.
				string cost_color_code = ColorCode.GetTextColorCode(cost.ToString(), ColorType.CampaignNo);
				return string.Format("{0}:{1}", "<icon=font_stamina_icon_24>", cost_color_code);
			}
			return string.Format("{0}:{1}", "<icon=font_stamina_icon_24>", cost);
		}

		public static string ShipNum(int ship_num) {
			// Same icon:value layout as Cost, with the ship icon tag.
			return string.Format("{0}:{1}", "<icon=font_ship_icon_24>", ship_num);
		}
	}

	/// <summary>
	/// ソート関連
	/// </summary>
	public class Sort {
		/// <summary>
		/// One fixed exclusion of category 48 with id 0. CreateExcludeItems appends it after the
		/// caller's items, and IsExcludeCrewItem matches on category and id, not num.
		/// </summary>
		private static readonly System.Collections.Generic.List<SvItemData> ExcludeItem_Crews
			= new System.Collections.Generic.List<SvItemData>()
			{
				new SvItemData(){ category = 48, id = 0, num = 0}
			};

		public static System.Collections.Generic.List<SvItemData> CreateExcludeItems(params SvItemData[] items) {
			var exItems = new System.Collections.Generic.List<SvItemData>();
			if (items != null) { exItems.AddRange(items); }
			exItems.AddRange(ExcludeItem_Crews);
			return exItems;
		}

		/// <summary>
		/// SvItemDataの比較。
		/// </summary>
		/// <param name="left">左オペランド</param>
		/// <param name="right">右オペランド</param>
		/// <returns>右 > 左 の場合、1</returns>
		public static int CompareItemCategory(SvItemData left, SvItemData right) {
			int lw = GetWeight_ItemCategory(left.category);
			int rw = GetWeight_ItemCategory(right.category);
			// Different categories are ordered by weight, higher first in an ascending sort, since
			// rw - lw is negative when left weighs more. Two categories missing from the table
			// both weigh 1 and compare as 0 without looking at id. Within the same category,
			// higher id comes first, then higher num.
			if (left.category != right.category) { return rw - lw; }
			if (left.id != right.id) { return left.id < right.id ? 5 : -5; }
			if (left.num != right.num) { return left.num < right.num ? 1 : -1; }
			return 0;
		}

		/// <summary>
		/// QuestItemListCellの比較。
		/// </summary>
		/// <param name="left">左オペランド</param>
		/// <param name="right">右オペランド</param>
		/// <returns>右 > 左 の場合、1</returns>
		public static int CompareQuestItemListCell(UnityEngine.Transform left, UnityEngine.Transform right) {
			var lcomp = left.GetComponent<QuestItemListCell>();
			var rcomp = right.GetComponent<QuestItemListCell>();
			// Both transforms must carry a QuestItemListCell.
			return CompareItemCategory(lcomp.Item, rcomp.Item);
		}

		/// <summary>
		/// レイド攻略適正キャラ非表示リストか
		/// </summary>
		/// <param name="item">アイテム</param>
		/// <returns>非表示リストの場合はtrue</returns>
		public static bool IsExcludeCrewItem(SvItemData item) {
			if (item == null) { return true; }
			return ExcludeItem_Crews.Any(ex_item => ex_item.category == item.category && ex_item.id == item.id);
		}

		/// <summary>
		/// カテゴリによる重み
		/// </summary>
		/// <param name="category">カテゴリ</param>
		/// <returns>重み</returns>
		private static int GetWeight_ItemCategory(int category) {
			switch (category) {
				case 47: return 100000;
				case 18: return 90000;
				case 48: return 80000;
				case 37: return 70000;
				case 7: return 60000;
				case 3: return 50000;
				case 10: return 40000;
				case 35: return 30000;
				case 200: return 20000;
				case 100: return 10000;
				case 300: return 9000;
				case 1000: return 8000;
				case 2000: return 7000;
			}
			// Any category not listed weighs 1, below every listed one.
			return 1;
		}
	}
}
