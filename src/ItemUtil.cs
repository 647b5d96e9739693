/*
 * Turns item records (category, id, count) into display names, captions, short icon text, button
 * labels, rarity, required counts and usability checks. Static tables come from DataTableManager
 * and BaseDataManager, and the player's holdings come from UserDataManager. GetItemName resolves
 * names by the category's name type, and the short-text and dialog builders call it for categories
 * without a fixed icon-and-count form. The poster and drawing checks compare owned counts against
 * hero or ship level requirements. GetMethodString searches quest series in a fixed order to say
 * where an item can be obtained. The only shared state is a static counting delegate with no
 * storage.
 */
using System;
using System.Collections.Generic;

public class ItemUtil{
	/// <summary>
	/// Looks up the category row and picks a name source from its name_type. Each branch that can
	/// fail to find its data leaves the generic fallback name in place, so the caller always gets a
	/// string. A missing category row or an unknown name type also logs a debug warning and breaks
	/// before returning.
	/// </summary>
	public static string GetItemName(int item_kind, int item_id){
		// Fallback result, returned unchanged whenever a lookup yields nothing.
		string ret = "アイテム";

		ClItemData param = DataTableManager.GetData<ClItemData>(item_kind);
		if(param == null){
			BtlFunc.DEBUG_WARNING("アイテムデータが見つかりません : "+item_kind);
			BtlFunc.DEBUG_BREAK();

			return ret;
		}

		if(param.name_type == ITEM_NAME_TYPE.NAME){
			ret = Localization.Get(param.name_id);
		}
		else if(param.name_type == ITEM_NAME_TYPE.SHIP){
			SvShipData sv = BaseDataManager.GetSvShipData(item_id);
			if(sv != null){
				ret = sv.ship_name;
			}
		}
		else if(param.name_type == ITEM_NAME_TYPE.SHIP_OBJECT){
			SvShipObjectData sv = BaseDataManager.GetSvShipObjectData(item_id);
			if(sv != null){
				ret = sv.obj_name;
			}
		}
		else if(param.name_type == ITEM_NAME_TYPE.HERO){
			SvHeroData sv = CharaHero.GetSvHeroData(item_id);
			if(sv != null){
				ret = HeroUtil.GetName(sv.id);
			}
		}
		else if(param.name_type == ITEM_NAME_TYPE.CREW){
			// Crew items have no per-id name; only the legend crew category gets its own label.
			if (item_kind == ItemDef.CREW_LEGEND) {
				ret = Localization.Get("ITEM_CREW_LEGEND");
			}
			else {
				ret = Localization.Get("ITEM_CREW");
			}
		}
		else if(param.name_type == ITEM_NAME_TYPE.LANDMARK){
			ClLandmarkData table_data = DataTableManager.GetData<ClLandmarkData>(item_id);
			ret = DataTableManager.GetText(table_data.name);
		}
		else if(param.name_type == ITEM_NAME_TYPE.STAMINA){
			// item_id 0 selects the full-stamina label, and any other id selects the ordinary
			// stamina label.
			if (item_id == 0) {
				ret = Localization.Get ("ITEM_STAMINA_FULL");
			} else {
				ret = Localization.Get ("ITEM_STAMINA");
			}
		}
		else if(param.name_type == ITEM_NAME_TYPE.PVP){
			ret = Localization.Get ("ITEM_PVP");
		}
		else if(param.name_type == ITEM_NAME_TYPE.HERO_WANTED_POSTER){
			SvHeroData sv = CharaHero.GetSvHeroData(item_id);
			if(sv != null){
				SvUnitTypeData unit_type = BaseDataManager.GetBaseData().unitTypeList[sv.unit_type];
				string type_name = HeroUtil.GetUnitTypeName(item_id);
				// The localized pattern receives one argument, the hero name followed by its unit
				// type name in parentheses.
				ret = String.Format(Localization.Get(param.name_id),HeroUtil.GetName(sv.id)+"("+type_name+")");
			}
		}
		else if(param.name_type == ITEM_NAME_TYPE.SHIP_DRAWING) {
			SvShipData ship = BaseDataManager.GetSvShipData(item_id);
			if(ship != null) {
				ret = String.Format(Localization.Get(param.name_id), ship.ship_name);
			}
		}
		else if(param.name_type == ITEM_NAME_TYPE.TRAINING_ITEM) {
			// Training, resource and gacha tickets are keyed by both category and id, while
			// job-change, quest-unlock and exchange-point items use the id alone.
			SvItemTrainingData item = BaseDataManager.GetItemTraningData(item_kind, item_id);
			if(item != null) {
				ret = item.name;
			}
		}
		else if(param.name_type == ITEM_NAME_TYPE.RESOURCE_TICKET) {
			SvItemResourceTicketData item = BaseDataManager.GetItemResourceTicketData(item_kind, item_id);
			if(item != null) {
				ret = item.name;
			}
		}
		else if(param.name_type == ITEM_NAME_TYPE.GACHA_TICKET) {
			SvItemGachaTicketData item = BaseDataManager.GetGachaTicketData(item_kind, item_id);
			if(item != null) {
				ret = item.name;
			}
		}
		else if(param.name_type == ITEM_NAME_TYPE.JOB_CHANGE) {
			SvItemJobChangeData item = BaseDataManager.GetItemJobChangeData(item_id);
			if(item != null) {
				ret = item.name;
			}
		}
		else if(param.name_type == ITEM_NAME_TYPE.UNIQUE_CREW) {
			SvCrewUniqueData item = BaseDataManager.GetBaseData().crewUniqueList[item_id];
			ret = item.name;
		}
		else if(param.name_type == ITEM_NAME_TYPE.KEY) {
			SvItemKeyData item = BaseDataManager.GetItemKeyData(item_id);
			ret = item.name;
		}
		else if(param.name_type == ITEM_NAME_TYPE.QUEST_UNLOCK) {
			SvItemQuestUnlockData item = BaseDataManager.GetItemQuestUnlockData(item_id);
			if(item != null) {
				ret = item.name;
			}
		}
		else if(param.name_type == ITEM_NAME_TYPE.EXCHANGE_POINT) {
			SvItemExchangePointData item = BaseDataManager.GetItemExchangePointData(item_id);
			if(item != null) {
				ret = item.name;
			}
		}
		else{
			BtlFunc.DEBUG_WARNING("アイテム名前タイプが見つかりません : "+item_kind);
			BtlFunc.DEBUG_BREAK();
		}

		return ret;
	}

	public static string GetSimpleItemText(SvItemData item, int icon_size) {
		return GetSimpleItemText(item.category, item.id, item.num, icon_size);
	}

	/// <summary>
	/// Builds a short inline label in one of five shapes, chosen by the category: icon plus count,
	/// name only, icon plus "×" and count, icon plus name plus "×" and count, or name plus "×" and
	/// count. For example, category 8 with three items gives the 24px icon tag followed by "×3". A
	/// category in none of the cases returns an empty string.
	/// </summary>
	public static string GetSimpleItemText(int item_category, int item_id, int item_num, int icon_size) {
		Func<int, int, string> iconTagDef;

		// The default label shares case 24, so any size other than 20 or 32 uses the 24px icon
		// tags.
		switch (icon_size) {
		case 20 : iconTagDef = IconTagDef.Get_20; break;
		default:
		case 24 : iconTagDef = IconTagDef.Get_24; break; 
		case 32 : iconTagDef = IconTagDef.Get_32; break; 
		}

		var itemText = string.Empty;
		switch (item_category) {
		case 1 : //zeni
		case 2 : //船
		case 3 : //設計図
		case 26 : //遠征チケット
		case 27 : //遠征チケットG
		case 28 : //遠征チケットP
		case 29 : //海賊商会の紹介状
		case 32 : //大輸送依頼書 
		case 33 : //超大輸送依頼書 
		case 34 : //特務報酬コイン
			itemText = iconTagDef(item_category, item_id) + item_num;
			break;
		case 4 : //敵
		case 6 : //海賊団員
		case 20: //海賊船
		case 39: //海賊帽
			itemText = GetItemName(item_category, item_id);
			break;
		case 8 : //わんわんタンク
		case 9 : //やっかい号
		case 19 : //ケーキ
		case 25 : //スカウト報酬孤児アイテム
		case 30 : //傷薬草
		case 31 : //旅人王者ポイント
		case 42 : //称号
			itemText = iconTagDef(item_category, item_id) + "×" + item_num;
			break;
		case 10 : //素材
		case 17 : //国家試験の成績書
		case 18 : //指名手配
		case 40 : //緊急クエスト孤児アイテム
		case 44 : //太陽ハンマー
		case 45 : //クエスト解放アイテム
		case 46 : //国家試験の成績書G
		case 47 : //指名手配G
		case 54 : //国家試験の成績書P
		case 1000 : //通常ガチャチケット
		case 2000 : //子きりんガチャチケット
			itemText = iconTagDef(item_category, item_id) + GetItemName(item_category, item_id) + "×" + item_num;
			break;
		case 35: //海賊船転職用アイテム
		case 100 : //ミニ育成素材
		case 200 : //Jr育成素材
		case 300 : //育成素材
			itemText = GetItemName(item_category, item_id) + "×" + item_num;
			break;
		}

		return itemText;
	}

	/// <summary>
	/// Wanted posters are usable once their count reaches the hero's wanted_poster threshold.
	/// Drawings are usable when at least one owned ship's next level asks for this exact category
	/// and id in no greater number than held. Any other category is usable when its table row has a
	/// nonzero item_def_id.
	/// </summary>
	public static bool CanUse(SvItemData item) {
		var itemParam = DataTableManager.GetData<ClItemData>(item.category);
		switch (item.category) {
		case ItemDef.HERO_WANTED_POSTER: //指名手配
		case ItemDef.HERO_WANTED_POSTER_LEGEND: //有名海賊船団の指名手配 
			var heroData = BaseDataManager.GetBaseData().heroList[item.id];
			if (item.num >= heroData.wanted_poster) {
				return true;
			}
			return false;
		case ItemDef.SHIP_DESIGN_DRAWING: //船の設計図
		case ItemDef.SHIP_ADVANCED_DESIGN_DRAWING: //超級国家試験の成績書 
		case ItemDef.SHIP_SUPER_DESIGN_DRAWING: //国家試験の成績書P
			foreach (var ship in UserDataManager.Ships.Values) {
				// Level 0 ships are skipped, and each ship is checked against the requirement of
				// level + 1, its next upgrade.
				if (ship.level <= 0) continue;
				var levelData = BaseDataManager.GetSvShipLevelData(ship.ship_id, ship.level + 1);
				if (levelData == null) continue;
				// Levels that need no drawings cannot consume this item.
				if (levelData.req_drawings < 1) continue;
				if ( item.category == levelData.req_item_category
				 &&  item.id == levelData.req_item_id 
				 &&  item.num >= levelData.req_drawings) {
					return true;
				}
			}
			return false;
		default :
			if (itemParam.item_def_id == 0) {
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// Chooses the button label from the table's item_def_id, not the raw category, so several
	/// categories sharing a definition id share one label. Definition ids without a case get an
	/// empty string.
	/// </summary>
	public static string GetUseButtonText(SvItemData item) {
		var itemParam = DataTableManager.GetData<ClItemData>(item.category);
		var ret = string.Empty;

		switch(itemParam.item_def_id) {
		case 8: //わんわんタンク 
		case 9: //厄介号
		case 30: //傷薬草
		case 44: //太陽ハンマー
		case 1000: //通常ガチャチケット
		case 2000: //子きりんガチャチケット
			ret = Localization.Get("ITEM_BOX_BUTTON_USE");
			break;
		case 18: //指名手配
		case 47: //有名海賊船団の指名手配 
			ret = Localization.Get("ITEM_BOX_BUTTON_SCOUT");
			break;
		case 17: //船の設計図
		case 46: //超級国家試験の成績書
		case 54: //国家試験の成績書P
			ret = Localization.Get("ITEM_BOX_BUTTON_UPGRADE");
			break;
		case 10: //素材 
		case 26: //遠征チケット
			ret = Localization.Get("ITEM_BOX_BUTTON_PUB");
			break;
		case 100:
		case 200:
		case 300:
			ret = Localization.Get("ITEM_BOX_BUTTON_TRAINING");
			break;
		case 43:
			ret = Localization.Get("ITEM_BOX_BUTTON_EVENT");
			break;
		case 45: //クエスト解放アイテム
			ret = Localization.Get("ITEM_BOX_BUTTON_QUEST_UNLOCK");
			break;
		case 50: //ヒーローメダル
			ret = Localization.Get("ITEM_BOX_BUTTON_HERO_SELL_MEDAL");
			break;
		}

		return ret;
	}

	/// <summary>
	/// Only the two gacha ticket definitions have a multi-use label; num fills the localized
	/// pattern, and any other item gets an empty string.
	/// </summary>
	public static string GetUseButtonTextMultiple(SvItemData item, int num) {
		var itemParam = DataTableManager.GetData<ClItemData>(item.category);
		var ret = string.Empty;

		switch(itemParam.item_def_id) {
		case 1000 : //通常ガチャチケット
		case 2000 : //子きりんガチャチケット
			ret = string.Format(Localization.Get("ITEM_BOX_BUTTON_MULTI_TICKET"), num);
			break;
		}

		return ret;
	}

	/// <summary>
	/// Returns the first quest that can give the item and sets method_str to that quest's area
	/// title. When no quest matches, it returns null and sets method_str to the hero's poster
	/// method text or a generic label. The searches run in order: mission series 2 reward packs and
	/// fixed rewards, special win items in the normal and hard series, their reward packs, then the
	/// first map of series 2 and 3. The first match wins.
	/// </summary>
	public static SvQuestData GetMethodString(SvItemData item, out string method_str) {
		var questLists = new List<List<SvQuestData>>();
		questLists.Add(QuestUtil.GetBaseQuestBySeries(DataTableManager.GetData<MapSeries>(GameDef.MAP_SERIES_NORMAL).GetIds()));
		questLists.Add(QuestUtil.GetBaseQuestBySeries(DataTableManager.GetData<MapSeries>(GameDef.MAP_SERIES_NORMAL_2ND).GetIds()));
		questLists.Add(QuestUtil.GetBaseQuestBySeries(DataTableManager.GetData<MapSeries>(GameDef.MAP_SERIES_NORMAL_3RD).GetIds()));
		questLists.Add(QuestUtil.GetBaseQuestBySeries(DataTableManager.GetData<MapSeries>(GameDef.MAP_SERIES_HARD).GetIds()));
		questLists.Add(QuestUtil.GetBaseQuestBySeries(DataTableManager.GetData<MapSeries>(GameDef.MAP_SERIES_HARD_2ND).GetIds()));
		questLists.Add(QuestUtil.GetBaseQuestBySeries(DataTableManager.GetData<MapSeries>(GameDef.MAP_SERIES_HARD_3RD).GetIds()));

		var seriesQuests = new List<SvQuestData>();
		seriesQuests.AddRange(questLists[0]);//アテナエウム
		seriesQuests.AddRange(questLists[1]);//クルン
		// The third and sixth series lists are added only when not null, and the other four are
		// added without a check.
		if (questLists[2] != null) {
			seriesQuests.AddRange(questLists[2]);//ジョリーロジャー
		}
		seriesQuests.AddRange(questLists[3]);//ロンド
		seriesQuests.AddRange(questLists[4]);//カラベル
		if (questLists[5] != null) {
			seriesQuests.AddRange(questLists[5]);//クルン特務
		}

		//ミッション特殊報酬
		var missionQuests = QuestUtil.GetBaseQuestBySeries(DataTableManager.GetData<MapSeries>(2).GetIds());
		foreach (var quest in missionQuests) {
			// A reward pack id of 0 means no pack, so the lookup is skipped.
			if (quest.reward_pack_id != 0)
			{
				var rewardPackList = BaseDataManager.GetQuestRewardPackList(quest.reward_pack_id);
				if (rewardPackList != null && rewardPackList.Length > 0)
				{
					foreach (var rewardItem in rewardPackList)
					{
						// A match also needs the quest to be currently playable, so a locked quest
						// is passed over even when it drops the item.
						if (rewardItem.category == item.category &&
							rewardItem.id == item.id && 
							QuestUtil.CanPlayQuest(quest.id))
						{
							method_str = DataTableManager.GetData<MapArea>(quest.area_id).GetTitle();
							return quest;
						}
					}
				}
			}
			if (quest.reward_fixed_list != null )
			{
				foreach (var rewardFixedExp in quest.reward_fixed_list)
				{
					// Zero entries in the fixed reward list are skipped.
					if (rewardFixedExp != 0)
					{
						var rewardPackList = BaseDataManager.GetQuestFixedRewardPackList(rewardFixedExp);
						if (rewardPackList != null && rewardPackList.Length > 0)
						{
							foreach (var rewardPackData in rewardPackList)
							{
								// Fixed pack entries without a reward object are skipped.
								if (rewardPackData.reward == null)
								{
									continue;
								}
								var rewardItem = rewardPackData.reward;
								if (rewardItem.category == item.category &&
									rewardItem.id == item.id && 
									QuestUtil.CanPlayQuest(quest.id))
								{
									method_str = DataTableManager.GetData<MapArea>(quest.area_id).GetTitle();
									return quest;
								}
							}
						}
					}
				}
			}
		}

		// Special win items are checked across every series quest before any reward pack is
		// examined, so a win-item source takes priority over a pack source.
		foreach (var quest in seriesQuests) {
			if (quest.win_sp_item_kind == item.category &&
				quest.win_sp_item_id == item.id) {
				method_str = DataTableManager.GetData<MapArea>(quest.area_id).GetTitle();
				return quest;

			}
		}

		foreach (var quest in seriesQuests) {
			if (quest.reward_pack_id != 0)
			{
				var rewardPackList = BaseDataManager.GetQuestRewardPackList(quest.reward_pack_id);
				if (rewardPackList != null && rewardPackList.Length > 0)
				{
					foreach (var rewardItem in rewardPackList)
					{
						if (rewardItem.category == item.category &&
							rewardItem.id == item.id && 
							QuestUtil.CanPlayQuest(quest.id))
						{
							method_str = DataTableManager.GetData<MapArea>(quest.area_id).GetTitle();
							return quest;
						}
					}
				}
			}
		}
		// Only the first map id of series 2 and series 3 is searched here.
		var trainingArr = new [] {
			DataTableManager.GetData<MapSeries>(2).GetIds()[0], //トレスト
			DataTableManager.GetData<MapSeries>(3).GetIds()[0] //物語
		};
		seriesQuests = QuestUtil.GetBaseQuestBySeries(trainingArr);
		foreach (var quest in seriesQuests) {
			if (quest.win_sp_item_kind == item.category &&
				quest.win_sp_item_id == item.id) {
				method_str = DataTableManager.GetData<MapArea>(quest.area_id).GetTitle();
				return quest;
			}
			else if (quest.reward_pack_id != 0){
				var rewardPackList = BaseDataManager.GetQuestRewardPackList(quest.reward_pack_id);
				if (rewardPackList != null && rewardPackList.Length > 0)
				{
					foreach (var rewardItem in rewardPackList)
					{
						// Unlike the earlier searches, this match does not require the quest to be
						// playable.
						if (rewardItem.category == item.category &&
							rewardItem.id == item.id)
						{
							method_str = DataTableManager.GetData<MapArea>(quest.area_id).GetTitle();
							return quest;
						}
					}
				}
			}
		}

		// With no quest found, wanted posters fall back to the hero's own text. If
		// poster_get_method1 is 0, the generic label is used. If only method1 is set, method1 is
		// used. If both are set, method1 applies before poster_get_method_change_time and method2
		// applies from that time on.
		if (IsHeroExchangeableItem(item.category)) {
			var heroData = BaseDataManager.GetBaseData().heroList[item.id];
			if (heroData.poster_get_method1 == 0) {
				method_str = Localization.Get("ITEM_BOX_BUTTON_GET_METHOD_AMBIGUOUS");
			} else if (heroData.poster_get_method2 == 0) {
				method_str = DataTableManager.GetText(heroData.poster_get_method1);
			} else {
				var datetime = TimeUtil.GetDateTime(heroData.poster_get_method_change_time, true);
				if (TimeUtil.Now < datetime) {
					method_str = DataTableManager.GetText(heroData.poster_get_method1);
				} else {
					method_str = DataTableManager.GetText(heroData.poster_get_method2);
				}
			}
		} else {
			method_str = Localization.Get("ITEM_BOX_BUTTON_GET_METHOD_AMBIGUOUS");
		}

		return null;
	}

	/// <summary>
	/// Totals the num of every legend wanted poster for the given hero in a list, and counts
	/// duplicate entries each time. EvalOpenLegendWantedPosterFull uses it to measure how much of a
	/// held count came from newly obtained items.
	/// </summary>
	private static Func<IEnumerable<SvItemData>, int, int> cmpObtainedHeroMedalNum = (in_list, hero_id) => {
		var ret = 0;

		foreach (var ownedItem in in_list) {
			if (ownedItem.category==ItemDef.HERO_WANTED_POSTER_LEGEND &&
			    ownedItem.id == hero_id) {
				ret += ownedItem.num;
			}
		}

		return ret;
	};
		
	//アイテム取得に必要な必要枚数取得
	public static int GetItemMax(int item_kind, int item_id){
		int max = 0;

		if(IsShipDesignDrawing(item_kind)){
			//現在データにある艦について現在のレベルに応じて設計図の必要数を取得する
			var shipData = GetShipIDUserShip(item_id);
			if(shipData != null) {
				var ship = BaseDataManager.GetSvShipData(item_id);
				// The owned ship's level is clamped into 1 to Length-1 and used directly as the
				// index. For example, level 0 reads level[1], and a level past the table's end
				// reads the last entry.
				var index = BtlFunc.Clampi(shipData.level, 1, ship.level.Length-1);
				var levelData = ship.level[index];

				if (levelData != null) { 
					// When the current level asks for a different drawing category than this item,
					// the level 1 count is used instead.
					if(item_kind == levelData.req_item_category) { 
						//データの品目が現在艦の必要品目と一致する場合
						max = ship.level[index].req_drawings;
					}
					else {
						//データの品目が現在艦の必要品目と一致しない場合
						//設計図に見えてマストを買わせるためのアイテムである場合
						max = ship.level[1].req_drawings; //1が入手目的艦が持つ レベル別必須枚数データの最低値
					}
				}
				else {
					//ゲーム続行には支障はないが原因が不明のため
					//データmissingの可能性を残しておく
					UnityEngine.Debug.LogWarning(
						string.Format("設計図の最大数取得に失敗しました.船のデータ設定を確認してください. ship_id:{0} lv:{1}",ship.id,index)
					);
					// Pauses the Unity editor after the warning; no count is set, so max stays 0.
					UnityEngine.Debug.Break();
				}


			}
			else {
				var ship = BaseDataManager.GetSvShipData(item_id);
				// A ship the user does not own uses the level 1 requirement.
				max = ship.level[1].req_drawings; //1が入手目的艦が持つ レベル別必須枚数データの最低値

			}
		}
		else if(IsHeroExchangeableItem(item_kind)){
			var heroData = CharaHero.GetSvHeroData(item_id);
			if(heroData != null){
				max = heroData.wanted_poster;
			}
		}
		else{
			var item = UserDataManager.GetItemData(item_kind, item_id);
			if (item != null) {
				max = item.max;
			}
		}

		return max;
	}

	/// <summary>
	/// Linear scan of the user's ships that returns the first one with this ship_id and skips null
	/// entries. It returns null when none matches.
	/// </summary>
	public static SvShipAllData GetShipIDUserShip(int ship_id){
		foreach(var userShip in UserDataManager.Ships.Values){
			if(userShip!=null && userShip.ship_id==ship_id) return userShip;
		}
		return null;	
	}

	/// <summary>
	/// Resolves a caption in layers. Drawings and wanted posters are matched by item_def_id and use
	/// a pattern filled with the ship or hero name. Everything else goes by name_type, then by the
	/// quest-unlock category or exchange-point type. Anything left reads the localized
	/// explanation_id. A missing category row, or an explanation_id equal to "NONE", logs a warning
	/// and returns an empty string.
	/// </summary>
	public static string GetItemExplanation(int item_kind, int item_id){
		var itemParam = DataTableManager.GetData<ClItemData>(item_kind);
		var explanation = string.Empty;

		if(itemParam == null){
			BtlFunc.DEBUG_WARNING("アイテムデータが見つかりません : "+item_kind);
			BtlFunc.DEBUG_BREAK();
			return string.Empty;
		}

		switch (itemParam.item_def_id) {
		case ItemDef.SHIP_DESIGN_DRAWING: //船の設計図
			explanation = string.Format(Localization.Get("ITEM_EXPLANATION_SHIP_DESIGN_DRAWING"), ShipUtil.GetShipName(item_id));
			break;
		case ItemDef.SHIP_ADVANCED_DESIGN_DRAWING: //超級国家試験の成績書
			explanation = string.Format(Localization.Get("ITEM_EXPLANATION_SHIP_ADVANCED_DESIGN_DRAWING"), ShipUtil.GetShipName(item_id));
			break;
		case ItemDef.SHIP_SUPER_DESIGN_DRAWING: //国家試験の成績書P
			explanation = string.Format(Localization.Get("ITEM_EXPLANATION_SHIP_SUPER_DESIGN_DRAWING"), ShipUtil.GetShipName(item_id));
			break;
		case ItemDef.HERO_WANTED_POSTER: //指名手配
			explanation = string.Format(Localization.Get("ITEM_EXPLANATION_WANTED_POSTER"), HeroUtil.GetName(item_id));
			break;
		case ItemDef.HERO_WANTED_POSTER_LEGEND: //有名海賊船団の指名手配 
			explanation = string.Format(Localization.Get("ITEM_EXPLANATION_WANTED_POSTER_LEGEND"), HeroUtil.GetName(item_id));
			break;
		default:
			switch (itemParam.name_type) {
			case ITEM_NAME_TYPE.TRAINING_ITEM:
				SvItemTrainingData trainingItem = BaseDataManager.GetItemTraningData(item_kind, item_id);
				if(trainingItem != null) {
					explanation = trainingItem.explanation;
				}
				break;
			case ITEM_NAME_TYPE.RESOURCE_TICKET:
				SvItemResourceTicketData resourceTicket = BaseDataManager.GetItemResourceTicketData(item_kind, item_id);
				if(resourceTicket != null) {
					explanation = resourceTicket.explanation;
				}
				break;
			case ITEM_NAME_TYPE.GACHA_TICKET:
				SvItemGachaTicketData item = BaseDataManager.GetGachaTicketData(item_kind, item_id);
				if(item != null) {
					explanation = item.explanation;
				}
				break;
			case ITEM_NAME_TYPE.HERO:
				// Hero items use the hero caption, and the id is taken as the hero id.
				explanation = HeroUtil.GetCaption(item_id);
				break;
			case ITEM_NAME_TYPE.SHIP:
				var shipData = DataTableManager.GetData<ClShipData>(item_id);
				explanation = DataTableManager.GetText(shipData.ship_caption_uid);
				break;
			case ITEM_NAME_TYPE.SHIP_OBJECT:
				var shipObjectData = DataTableManager.GetData<ClShipObjectData>(item_id);
				explanation = DataTableManager.GetText(shipObjectData.obj_caption_uid);
				break;
			case ITEM_NAME_TYPE.JOB_CHANGE:
				var jobChangeItem = BaseDataManager.GetItemJobChangeData(item_id);
				if (jobChangeItem != null) {
					explanation = jobChangeItem.explanation;
				}
				break;
			case ITEM_NAME_TYPE.KEY:
				var keyItem = BaseDataManager.GetItemKeyData(item_id);
				explanation = keyItem.explanation;
				break;
			default:
				if (item_kind == ItemDef.QUEST_UNLOCK) {
					var questUnlockItem = BaseDataManager.GetItemQuestUnlockData(item_id);
					if (questUnlockItem != null) {
						explanation = questUnlockItem.explanation;
					}
				}
				else if(itemParam.name_type == ITEM_NAME_TYPE.EXCHANGE_POINT) {
					var data = BaseDataManager.GetItemExchangePointData(item_id);
					explanation = data.explanation;
				}
				else {
					if(itemParam.explanation_id == "NONE"){
						BtlFunc.DEBUG_WARNING("アイテムデータの説明文テキストデータがありません。 : "+item_kind);
						BtlFunc.DEBUG_BREAK();
						return string.Empty;
					}
					explanation = Localization.Get(itemParam.explanation_id);
				}
				break;
			}
			break;
		}

		return explanation;
	}

	/// <summary>
	/// Builds one reward line for the get dialogs. Icon categories show the 24px icon and count,
	/// and give an empty string when num is 0, which the array dialog then drops. All other
	/// categories show the item name, and only when num &gt; 1 do they also get "x" with the count
	/// and a line break, so a single item is just its name.
	/// </summary>
	public static string CreateItemText(int item_category, int item_id, int num) {
		string quest_cleared = string.Empty;

		switch (item_category) {
		case 26: //遠征チケット
		case 27: //遠征チケットG
		case 29: //海賊商会の紹介状
		case 30: //傷薬草
		case 32: //大輸送依頼書
		case 1 : //zeni
		case 2 : //船
		case 3 : //設計図
		case 19 : //キー
			if (num == 0) break;
			quest_cleared += IconTagDef.Get_24(item_category, item_id) + num;
			break;
		default :
			quest_cleared += ItemUtil.GetItemName(item_category, item_id);
			if (num > 1) {
				quest_cleared += "x" + num;
				quest_cleared += "\n";
			}
			break;
		}
		return quest_cleared;
	}

	public static bool IsTrainingItem(int item_category) {
		switch (item_category) {
		case ItemDef.MONKEY:
		case ItemDef.PARROT:
		case ItemDef.MONKEY_LADY:
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns 0 for non-training categories or missing training data, which differs from
	/// GetItemRarity's default of 1.
	/// </summary>
	public static int GetTrainingItemRarity(int item_category, int item_id) {
		if (IsTrainingItem(item_category)) {
			var item = BaseDataManager.GetItemTraningData(item_category, item_id);
			if (item != null) {
				return item.rarity;
			}
		}
		return 0;
	}

	/// <summary>
	/// Training categories take their table rarity, and hero and poster categories take the hero's
	/// init_rarity. Any other category, or a null hero row, gives 1.
	/// </summary>
	public static int GetItemRarity(int item_category, int item_id) {
		switch (item_category) {
		case ItemDef.MONKEY:
		case ItemDef.PARROT:
		case ItemDef.MONKEY_LADY:
			return GetTrainingItemRarity(item_category, item_id);
		case ItemDef.HERO:
		case ItemDef.HERO_WANTED_POSTER:
		case ItemDef.HERO_WANTED_POSTER_LEGEND:
			var heroData = BaseDataManager.GetBaseData().heroList[item_id];
			if (heroData != null) {
				return heroData.init_rarity;
			}
			break;
		}

		return 1;
	}

	/// <summary>
	/// Shows a dialog when a legend wanted poster count has just reached its hero's threshold
	/// because of item_list. For each held legend poster at or above wanted_poster, it subtracts
	/// the amount in item_list and checks whether the count before was below the threshold. For
	/// example, with a threshold of 50, holding 52 with 5 just obtained gives 47, which is below
	/// 50, so the dialog opens. Only the first such hero is reported.
	/// </summary>
	public static void EvalOpenLegendWantedPosterFull(IEnumerable<SvItemData> item_list) {
			var legend_medals = new List<SvItemData>();
			
			//当該ヒーローに該当するメダルだけ取ってくる＆全部0枚なら何もしない
			if( UserDataManager.Items.ContainsKey(ItemDef.HERO_WANTED_POSTER_LEGEND) ) {
				foreach(var item in UserDataManager.Items[ItemDef.HERO_WANTED_POSTER_LEGEND].Values) {
					if(item.num==0) continue;
					legend_medals.Add(item);
				}
			}
			
			SvHeroData targetHero = null;
			foreach(var medal in legend_medals) {
				var heroData = BaseDataManager.GetBaseData().heroList[medal.id];
				if (medal.num < heroData.wanted_poster) {
					continue;
				}
				
				var obtaineditem = cmpObtainedHeroMedalNum(item_list, medal.id);
				if (medal.num - obtaineditem < heroData.wanted_poster) {
					targetHero = heroData;
					break;
				}
			}
			
			if (targetHero != null) {
				UIDialogData dialogData = new UIDialogData(
					Localization.Get("RESULT_LEGEND_WANTED_POSTER_FULL_TITLE"
	                ),
	                string.Format(Localization.Get("RESULT_LEGEND_WANTED_POSTER_FULL_TEXT"),
					              HeroUtil.GetName(targetHero.id)
	                ),
	                DialogBase.Type.Confirm,
	                Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK")
	                );
				DialogMessage.Open(
					dialogData, 
					null, 
					null, 
					true,
					UIAnchor.Side.Center,
					PANEL_TYPE.UI_DIALOG);
			}
	}

	
	
	/// <summary>
	/// Shows a confirm dialog listing one item, with the get message appended after
	/// CreateItemText's line. onClosed is passed through to the dialog.
	/// </summary>
	public static void ShowItemGetDialog(int item_category, int item_id, int num, Action<WindowResponse.Reply> onClosed = null) {
		string quest_cleared = CreateItemText(item_category, item_id, num);
		quest_cleared += Localization.Get ("QUEST_GOT_ITEM_MESSAGE");
		UIDialogData dialogData = new UIDialogData(
			Localization.Get( "QUEST_GOT_ITEM_DETAIL_TITLE"
			),
			quest_cleared,
			DialogBase.Type.Confirm,
			Localization.Get( "DIALOG_BUTTON_OK" ), Localization.Get( "DIALOG_BUTTON_OK" )
		);
		DialogMessage.Open(
			dialogData, 
			null, 
			onClosed,
			false,
			UIAnchor.Side.Center,
			PANEL_TYPE.UI_DIALOG);
	}

	/// <summary>
	/// Lists each non-null item with non-empty text on its own line, then the named crews that
	/// exist in the user's crew table. Crew capacity is also reported as a toast: over crew_max
	/// gives an over-limit notice and the closing message is left off. Otherwise fewer than 5 free
	/// slots gives a remaining-count notice; for example, crew_max 100 with 97 unset crews reports
	/// 3.
	/// </summary>
	public static void ShowItemGetDialog(SvItemData[] items, long[] crews = null, Action<WindowResponse.Reply> onClosed = null) {
		string quest_cleared = string.Empty;
		foreach (SvItemData item in items) {
			if (item == null) continue;
			var temp = CreateItemText(item.category, item.id, item.num);
			if (!string.IsNullOrEmpty(temp)) {
				quest_cleared += temp + "\n";
			}
		}
		if (crews != null && crews.Length > 0) {
			// The count is read once before the crew lines are built and is then used for both
			// capacity checks.
			var crewcnt = CrewUtil.GetUnsetCrewCount();

			foreach(long char_id in crews) {
				if (UserDataManager.Crews.ContainsKey(char_id)) {
					var crew = UserDataManager.Crews[char_id];
					quest_cleared += IconTagDef.Get_24(ItemDef.CREW, 0) + crew.name + " ★" + crew.rarity + "\n";
				}
			}

			if (crewcnt > UserDataManager.Param.crew_max) {
				SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("RESULT_CREW_GET_OVER"));
			} else {
				var remain = UserDataManager.Param.crew_max - crewcnt;
				if (remain < 5) {
					SingletonBase<UIInstantMessage>.Instance.Add(string.Format(Localization.Get("RESULT_CREW_GET_REMAIN"), remain));
				}
				quest_cleared += Localization.Get ("QUEST_GOT_ITEM_MESSAGE");
			}
		} else {
			quest_cleared += Localization.Get ("QUEST_GOT_ITEM_MESSAGE");
		}
		UIDialogData dialogData = new UIDialogData(
			Localization.Get( "QUEST_GOT_ITEM_DETAIL_TITLE"
			),
			quest_cleared,
			DialogBase.Type.Confirm,
			Localization.Get( "DIALOG_BUTTON_OK" ), Localization.Get( "DIALOG_BUTTON_OK" )
		);
		DialogMessage.Open(
			dialogData, 
			null, 
			onClosed,
			false,
			UIAnchor.Side.Center,
			PANEL_TYPE.UI_DIALOG);
	}
	
	/// <summary>
	/// Category 6 with max and num fixed at 1 represents one owned hero as an item.
	/// </summary>
	public static SvItemData ConvertUserHeroData2ItemData(SvUserHeroData source){
		return new SvItemData(){category=6, id=source.hero_id, max=1, num=1};
	}
	
	/// <summary>
	/// Produces an array of the same length and order as source, converting each element with the
	/// single-hero overload.
	/// </summary>
	public static SvItemData[] ConvertUserHeroData2ItemData(SvUserHeroData[] source){
		SvItemData[] items = new SvItemData[source.Length];
		for(int change = 0 ; change < items.Length ; change++){
			items[change] = ConvertUserHeroData2ItemData(source[change]);
		}
		return items;
	}
	
	public static bool IsGotHeroWantedPoster(SvItemData item){		
		return IsGotHeroWantedPoster(item.category, item.id);
	}

	/// <summary>
	/// True only for wanted-poster categories where the user's item exists, its total_num (not num)
	/// reaches the hero's wanted_poster, and the hero's personal data marks it as a story
	/// character. The hero and personal lookups run before the null check on the item.
	/// </summary>
	public static bool IsGotHeroWantedPoster(int category, int id){
		if(IsHeroExchangeableItem(category)){
			SvItemData item = UserDataManager.GetItemData(category, id);
			SvHeroData hero = CharaHero.GetSvHeroData(id);
			HeroPersonalData personal = BaseDataManager.GetHeroPersonalData( hero.personal_id );
			if (item != null && item.total_num >= hero.wanted_poster && personal.m_personal_data.is_story_chara == (int)IS_STORY_CHARA.YES ) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// A null item counts as not a drawing instead of being dereferenced.
	/// </summary>
	public static bool IsShipDesignDrawing(SvItemData item){
		if(item == null){
			return false;
		}
		return IsShipDesignDrawing(item.category);
	}
	
	public static bool IsShipDesignDrawing(int item_category){
		return item_category == ItemDef.SHIP_DESIGN_DRAWING ||
			item_category == ItemDef.SHIP_ADVANCED_DESIGN_DRAWING ||
			item_category == ItemDef.SHIP_SUPER_DESIGN_DRAWING;
	}
	
	public static bool IsHeroExchangeableItem(int item_category){
		return item_category == ItemDef.HERO_WANTED_POSTER ||
			item_category == ItemDef.HERO_WANTED_POSTER_LEGEND;
	}

	public static int GetPileagePoint() {
		var ret = 0;
		// Reads gacha ticket 600 and returns 0 when absent.
		var itemID = 600; //とりあえず指定
		if( UserDataManager.Items.ContainsKey( ItemDef.GACHA_TICKET ) ){
			var item = UserDataManager.Items[ItemDef.GACHA_TICKET];

			// Both the id dictionary and the stored entry are null-checked before num is read.
			if(item != null && item.ContainsKey(itemID)) {
				SvItemData data = item[itemID];
				if(data != null) {
					ret = data.num;
				}
			}
		}

		return ret;
	}
}
