using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The home island and the screens it leads to, through the game's own rules: resource ships, the
// island's time of day, stamina, ship upgrades, landmarks, island characters, hero and crew growth,
// compose, the exchange store and quest availability. Each test builds its own master data (base
// data, table rows) and user data.
[Collection("Engine")]
public class HomeTests : GameDataTest
{
	public HomeTests()
	{
		SetServerTime(NOON);
	}

	void Define(DefineDataType type, float value)
	{
		List<SvDefine> list = new List<SvDefine>(m_base.defineList);
		list.Add(new SvDefine { key = type.ToString(), value = value });
		m_base.defineList = list.ToArray();
	}

	// ---- home island: resource collection

	[Fact]
	public void ResourceShipHoldsWhatWasProducedSinceItWasEmptied()
	{
		// Gold ship: 1000 at most, 100 an hour, full two hours from now, so 800 are waiting.
		m_user.products = new[] { new SvProductAllData { type = SimFunc.SILVER_RESOURCE, max = 1000, per_hour = 100, max_time = NOON + 2 * HOUR } };
		Apply();

		Assert.Equal(800, SimFunc.UpdateUserResource(SimFunc.SILVER_RESOURCE));
		Assert.Equal(800, UserDataManager.Products[SimFunc.SILVER_RESOURCE].value);

		// Past its full time the ship holds its maximum.
		SetServerTime(NOON + 5 * HOUR);
		Assert.Equal(1000, SimFunc.UpdateUserResource(SimFunc.SILVER_RESOURCE));
	}

	[Fact]
	public void ResourceShipShowsNothingBelowFiveMinutesOfProduction()
	{
		// 1200 an hour: less than 100 (five minutes' worth) counts as nothing to collect, though
		// the amount is kept.
		m_user.products = new[] { new SvProductAllData { type = SimFunc.GOLD_RESOURCE, max = 1000, per_hour = 1200, max_time = NOON + 950 * HOUR / 1200 } };
		Apply();

		Assert.Equal(0, SimFunc.UpdateUserResource(SimFunc.GOLD_RESOURCE));
		Assert.Equal(50, UserDataManager.Products[SimFunc.GOLD_RESOURCE].value);
		// A product the user has no ship for gives nothing.
		Assert.Equal(0, SimFunc.UpdateUserResource(SimFunc.STRANGE_POINT_RESOURCE));
	}

	[Fact]
	public void PointResourceRateIsStoredInHundredthsAndHasNoThreshold()
	{
		// per_hour 50 means half a point an hour: 10 at most, full in 18 hours, so 1 is there.
		m_user.products = new[] { new SvProductAllData { type = SimFunc.STRANGE_RESOURCE, max = 10, per_hour = 50, max_time = NOON + 18 * HOUR } };
		Apply();

		Assert.Equal(1, SimFunc.UpdateUserResource(SimFunc.STRANGE_RESOURCE));
	}

	[Fact]
	public void ResourceBarFollowsGoldSpentFromTheCap()
	{
		m_user.param = new SvUserParam { gold = 1000, gold_max = 1000 };
		m_user.cp = new SvUserCP();
		Apply();

		GameObject bar = new GameObject("sim_status");
		bar.SetActive(false);
		SimStatus status = bar.AddComponent<SimStatus>();
		UILabel label = Child<UILabel>(bar, "gold_label");
		SetField(status, "m_gold_label", label);
		SetField(status, "m_gold_gauge", Child<UISprite>(bar, "gold_gauge"));
		bar.SetActive(true);
		EngineHost.RunFrames(60);

		// Gold spent while at the cap: the bar counts down to what is left.
		UserDataManager.Param.gold = 400;
		EngineHost.RunFrames(60);
		Assert.StartsWith("400/", label.text);
	}

	// ---- home island: time of day

	[Fact]
	public void IslandTurnsToNightFrom19To5WhenTimeZonesAreOn()
	{
		Define(DefineDataType.SIM_TIMEZONE_ENABLE, 1f);
		m_base.agitoModelList = new[] {
			new SvAgitoModel { island_day = "day.prefab", island_night = "night.prefab", ocean_day = "", ocean_night = "sea_night.prefab", term_start = 0, term_end = long.MaxValue },
		};
		Apply();

		Assert.Equal(SimTimeZone.Type.Day, SimTimeZone.Current);
		SetServerTime(NOON + 8 * HOUR);		// 20:00
		Assert.Equal(SimTimeZone.Type.Night, SimTimeZone.Current);
		SetServerTime(NOON + 17 * HOUR);	// 05:00 the next day
		Assert.Equal(SimTimeZone.Type.Day, SimTimeZone.Current);

		// The current model gives the island; an empty day ocean falls back to the night one.
		SvAgitoModel model = SimTimeZone.GetCurrentAgito();
		Assert.Equal("night.prefab", SimTimeZone.GetIsland(model, SimTimeZone.Type.Night));
		Assert.Equal("sea_night.prefab", SimTimeZone.GetOcean(model, SimTimeZone.Type.Day));
	}

	[Fact]
	public void IslandStaysInDaylightWhenTimeZonesAreOff()
	{
		Define(DefineDataType.SIM_TIMEZONE_ENABLE, 0f);
		Apply();
		SetServerTime(NOON + 10 * HOUR);	// 22:00

		Assert.Equal(SimTimeZone.Type.Day, SimTimeZone.Current);
		// With no model for now the default island is used.
		Assert.Equal("_sim_homeport_islandbaseday_01_.prefab", SimTimeZone.GetIsland(SimTimeZone.GetCurrentAgito(), SimTimeZone.Type.Day));
	}

	// ---- stamina

	[Fact]
	public void StaminaRecoversOnePointPerRecoveryTime()
	{
		// 10 at most, one point a minute, full in five minutes: 5 points now.
		m_user.param = new SvUserParam { stamina = 0, stamina_max = 10, stamina_recovery_sec = 60, stamina_max_time = NOON + 5 * 60 * 1000 };
		Apply();

		new GameObject("stamina").AddComponent<StaminaManager>();
		EngineHost.RunFrames(2);

		Assert.Equal(5, UserDataManager.Param.stamina);
		Assert.InRange(StaminaManager.GetRemainsOfStaminaMaxTime(), 299.0, 300.0);
	}

	// ---- ship building and upgrade

	[Fact]
	public void ShipUpgradeNeedsTheNextLevelsGoldAndDrawingsAndStopsAtTheLastLevel()
	{
		const int SHIP = 5001;
		m_base.shipList[SHIP] = new SvShipData { id = SHIP, level = new[] {
			new SvShipLevelData { level_id = 1 },
			new SvShipLevelData { level_id = 2, gold = 300, req_item_category = ItemDef.SHIP_DESIGN_DRAWING, req_item_id = SHIP, req_drawings = 2 },
			new SvShipLevelData { level_id = 3, gold = 900, req_item_category = ItemDef.SHIP_DESIGN_DRAWING, req_item_id = SHIP, req_drawings = 5 },
		} };
		m_user.param = new SvUserParam { gold = 500 };
		m_user.items = new[] { new SvItemData { category = ItemDef.SHIP_DESIGN_DRAWING, id = SHIP, num = 2 } };
		Apply();

		Assert.Equal(3, ShipUtil.GetShipLevelMax(SHIP));
		Assert.True(SimFunc.IsHaveEnoughGold(SHIP, 1));
		Assert.True(SimFunc.IsHaveEnoughDrawing(SHIP, 1));
		Assert.False(SimFunc.IsHaveEnoughGold(SHIP, 2));
		Assert.False(SimFunc.IsHaveEnoughDrawing(SHIP, 2));
		// No upgrade past the last level.
		Assert.False(SimFunc.IsHaveEnoughDrawing(SHIP, 3));

		int category, id;
		ShipUtil.GetDesingDrawingForNextUpgrade(SHIP, 2, out category, out id);
		Assert.Equal(ItemDef.SHIP_DESIGN_DRAWING, category);
		Assert.Equal(SHIP, id);
	}

	[Fact]
	public void LeavingTheIslandGoesOnWhenTheServerRefusesTheShipMoves()
	{
		// res 301 is a plain error (state 1): its dialog, then the request's callback with failure.
		m_base.resCodeList = new[] { new SvResCodeData { res = 301, state = 1 } };
		Apply();
		ClearAccessManagerSlots();
		using (ReplyServer server = new ReplyServer(request => "{\"res\":301}"))
		{
			NetworkContext.commonURL = server.RootURL + "socialsv/";
			new GameObject("network").AddComponent<ServerWebAccessInitializer>();
			EngineHost.RunFrames(2);
			// The dialog has no prefab here: its request is taken and shows nothing.
			NetworkExceptionDialog.Disabled = true;
			try
			{
				// The island with one ship moved since the last send (its scene's sequences not running).
				GameObject island = new GameObject("sim");
				island.SetActive(false);
				FleetSetManager fleet = island.AddComponent<FleetSetManager>();
				typeof(FleetSetManager).GetMethod("AddMovedShipList", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
					.Invoke(fleet, new object[] { 7L, 10, 20, 1 });
				SimMain sim = island.AddComponent<SimMain>();
				SetField(sim, "m_fleet_set_manager", fleet);
				SetStatic(typeof(SimMain), "s_sim_main", sim);
				SimCommunication com = new GameObject("sim_com").AddComponent<SimCommunication>();

				// The scene change first waits for the moves to be sent; a refused send ends the wait too.
				System.Collections.IEnumerator move = com.MoveAllUserShip();
				Assert.True(EngineHost.RunUntil(() => !move.MoveNext(), 3000));
			}
			finally
			{
				NetworkExceptionDialog.Disabled = false;
				SetStatic(typeof(SimMain), "s_sim_main", null);
			}
		}
	}

	// ---- landmarks

	[Fact]
	public void LandmarkModelsOfTheUsersLevelsAreLoadedOnce()
	{
		DataTableManager.AddData(typeof(ClLandmarkLevelData), new Dictionary<IPrimaryKey, object> {
			{ new LevelKey(11, 1), new ClLandmarkLevelData { model_name = "lm_market_01" } },
			{ new LevelKey(11, 2), new ClLandmarkLevelData { model_name = "lm_market_02" } },
			{ new LevelKey(12, 1), new ClLandmarkLevelData { model_name = "lm_pub_01" } },
		});
		m_user.landmarks = new[] {
			new SvLandmarkAllData { user_landmark_id = 1, landmark_id = 11, level = 2 },
			// A landmark still being built for the first time shows its level 1 model.
			new SvLandmarkAllData { user_landmark_id = 2, landmark_id = 12, level = 0 },
			new SvLandmarkAllData { user_landmark_id = 3, landmark_id = 12, level = 1 },
		};
		Apply();

		SimBuildingManager.MakeAssetBundleLoadTargetPaths();
		List<string> paths = SimBuildingManager.GetAssetBundleLoadTargetPaths();
		Assert.Equal(new[] { BtlDef.SIM_MDL_PATH + "lm_market_02.prefab", BtlDef.SIM_MDL_PATH + "lm_pub_01.prefab" }, paths.ToArray());
		SimBuildingManager.DisposeAssetBundleLoadTargetPaths();
	}

	[Fact]
	public void LandmarkUpgradeIsSentFromItsInfoWindowAndStartsTheBuild()
	{
		m_base.landmarkList[11] = new SvLandmarkData { id = 11, need_button = 1, level = new[] {
			new SvLandmarkLevelData { level_id = 1 },
			new SvLandmarkLevelData { level_id = 2, gold = 500, time = 60 },
		} };
		m_user.landmarks = new[] { new SvLandmarkAllData { user_landmark_id = 1, landmark_id = 11, level = 1 } };
		Apply();
		DataTableManager.AddData(typeof(ClLandmarkData), new Dictionary<IPrimaryKey, object> { { new IdKey(11), new ClLandmarkData() } });
		DataTableManager.AddData(typeof(ClLandmarkLevelData), new Dictionary<IPrimaryKey, object> {
			{ new LevelKey(11, 1), new ClLandmarkLevelData() }, { new LevelKey(11, 2), new ClLandmarkLevelData() },
		});

		GameServerStub.Server server = new GameServerStub.Server();
		using ErrorLog errors = new ErrorLog();
		errors.Watch();
		ClearAccessManagerSlots();
		NetworkContext.commonURL = server.Start();
		try
		{
			// The start's root objects (the previews load through its download managers; UIManager logs
			// that its ui_root prefab is not here) and a UI root.
			GameRoot.Create();
			errors.Clear();
			SetStatic(typeof(UIManager), "m_Root", new GameObject("ui_root").AddComponent<UIRoot>());
			// The icon that the labels' icon tags place, loaded afresh.
			GameObject holder = new GameObject("packed");
			holder.SetActive(false);
			UISprite icon = Child<UISprite>(holder, "UIIcon");
			icon.atlas = Child<UIAtlas>(holder, "atlas");
			icon.gameObject.AddComponent<UIIcon>();
			Resources.Packed["Prefabs/Interfaces/UIIcon"] = icon.gameObject;
			SetStatic(typeof(StringTagProcessor), "initialized", false);
			PackWindow<SimLandmarkInfoWindow>("Sim/sim_landmark_info_window", "m_name", "m_level", "m_effect", "m_effect_num", "m_flavor", "m_model_preview", "m_effect_caption");
			PackWindow<SimLandmarkUpgradeInfoWindow>("Sim/sim_landmark_upgrade_info_window", "m_upgrade_button", "m_name", "m_level_now", "m_level_after", "m_effect",
				"m_coefficient_before", "m_coefficient_after", "m_cost", "m_model_preview", "m_upgrade_button_caption", "m_effect_caption", "m_add_info");

			// The building's buttons, as the sim UI holds them.
			GameObject set = new GameObject("building_set_ui");
			set.SetActive(false);
			SimBuildingSetUI set_ui = set.AddComponent<SimBuildingSetUI>();
			SetField(set_ui, "m_set_01", new GameObject("set_01"));
			SetField(set_ui, "m_set_02", new GameObject("set_02"));
			SetField(set_ui, "m_action_button", Child<UIEventListener>(set, "action"));
			SetField(set_ui, "m_action_label", Child<UILabel>(set, "action_label"));
			UIEventListener info_button = Child<UIEventListener>(set, "info_01");
			SetField(set_ui, "m_info_button_01", info_button);
			SetField(set_ui, "m_info_button_02", Child<UIEventListener>(set, "info_02"));
			set.SetActive(true);
			SimBuilding building = new GameObject("landmark").AddComponent<SimBuilding>();
			building.m_landmark_user_id = 1;
			SetField(building, "m_landmark_id", 11);
			EngineHost.RunFrames(2);

			// Info, then the info window's upgrade button (its prefab's button message), then the
			// upgrade window's button.
			set_ui.SetActiveButtonObj(building, 11, 1);
			info_button.onClick(info_button.gameObject);
			SimLandmarkInfoWindow info = Object.FindObjectOfType<SimLandmarkInfoWindow>();
			info.gameObject.SendMessage("OnClickUpgradeBtn", info.gameObject);
			SimLandmarkUpgradeInfoWindow upgrade = Object.FindObjectOfType<SimLandmarkUpgradeInfoWindow>();
			Assert.NotNull(upgrade);
			upgrade.UpgradeButton.GetComponent<UIEventListener>().onClick(upgrade.UpgradeButton);

			Assert.True(EngineHost.RunUntil(() => building.m_build_time > 0f, 20000), string.Join("\n", errors));
			Assert.Equal(new[] { "game/UpgradeUserLandmark.do" }, server.Requests.ConvertAll(r => r.Path).ToArray());
			Assert.Equal("1", server.Requests[0].Fields["user_landmark_id"]);
			// The next level's build time; the times the reply merged into the user data.
			Assert.Equal(60f, building.m_build_time);
			Assert.Equal(1767236460000L, building.m_last_build_end_time);
			Assert.Empty(errors);
		}
		finally
		{
			server.Stop();
			SetStatic(typeof(UIManager), "m_Root", null);
			SetStatic(typeof(StringTagProcessor), "initialized", false);
		}
	}

	// ---- island characters

	[Fact]
	public void HeroesWalkTheIslandAndLeaveWhenTakenAway()
	{
		m_base.heroList[100] = new SvHeroData { id = 100, personal_id = 1, model_name = "chara_100" };
		m_base.heroPersonalList[1] = new SvHeroPersonalData { description = "" };
		m_user.soldiers = new[] {
			new SvSoldierTeamObj { hero = new SvUserHeroData { user_hero_id = 1, hero_id = 100 }, crew_list = new SvUserCrewData[0] },
			new SvSoldierTeamObj { hero = new SvUserHeroData { user_hero_id = 2, hero_id = 100 }, crew_list = new SvUserCrewData[0] },
		};
		Apply();

		// The island's spots: two places to stand.
		GameObject island = new GameObject("island");
		island.SetActive(false);
		SimUnitSpawnPointManager spawn = island.AddComponent<SimUnitSpawnPointManager>();
		Transform spot_a = new GameObject("spot_a").transform;
		Transform spot_b = new GameObject("spot_b").transform;
		spot_b.position = new Vector3(5f, 0f, 0f);
		SetField(spawn, "defaultStableNodes", new[] { spot_a, spot_b });
		SetField(spawn, "defaultCources", new SimUnitSpawnPointManager.Cource[0]);
		SetField(spawn, "releaseByLandmark", new SimUnitSpawnPointManager.NodeSet[0]);
		SimCharaManager charas = island.AddComponent<SimCharaManager>();
		SetField(charas, "m_spawn_point_manager", spawn);
		island.SetActive(true);

		charas.Load();
		Assert.NotNull(charas.GetParty(1));
		Assert.NotNull(charas.GetParty(2));
		Assert.Equal(2, island.GetComponentsInChildren<SimChara>().Length);

		// A hero sold or sent to the lounge leaves the island.
		charas.ReloadHero(1, 0);
		EngineHost.RunFrames(1);
		Assert.Null(charas.GetParty(1));
		SimChara[] left = island.GetComponentsInChildren<SimChara>();
		Assert.Single(left);
		Assert.Equal(2, left[0].m_user_hero_data.user_hero_id);
	}

	// ---- hero list and compose

	[Fact]
	public void HeroNeedsTheRestOfTheNextLevelsTotalExperienceUpToTheLevelCap()
	{
		m_base.heroList[100] = new SvHeroData { id = 100, growth_type = 1 };
		m_base.heroGrowthTypeList = new[] { new SvHeroGrowthTypeData { growth_type = 1, level = new[] {
			new SvHeroLevelData { level_id = 1, req_exp = 0 },
			new SvHeroLevelData { level_id = 2, req_exp = 100 },
			new SvHeroLevelData { level_id = 3, req_exp = 250 },
			new SvHeroLevelData { level_id = 4, req_exp = 450 },
		} } };
		m_base.heroRarityList[2] = new SvHeroRarityData { id = 2, levelcap = 3 };
		Apply();

		Assert.Equal(250, HeroUtil.GetLevelRequireTotalExp(100, 3));
		Assert.Equal(60, HeroUtil.GetNextLevelRequierExp(100, 1, 2, 40));
		// At the rarity's level cap nothing more is needed.
		Assert.Equal(0, HeroUtil.GetNextLevelRequierExp(100, 3, 2, 250));
		// A level the growth table lacks needs nothing.
		Assert.Equal(0, HeroUtil.GetLevelRequireTotalExp(100, 9));
	}

	[Fact]
	public void LevelUpGaugeStartsFromTheExperienceBeforeTheGain()
	{
		m_base.heroList[100] = new SvHeroData { id = 100, growth_type = 1 };
		m_base.heroGrowthTypeList = new[] { new SvHeroGrowthTypeData { growth_type = 1, level = new[] {
			new SvHeroLevelData { level_id = 1, req_exp = 0 },
			new SvHeroLevelData { level_id = 2, req_exp = 100 },
			new SvHeroLevelData { level_id = 3, req_exp = 250 },
		} } };
		m_base.heroRarityList[2] = new SvHeroRarityData { id = 2, levelcap = 3 };
		Apply();
		GameObject go = new GameObject("exp_gauge");
		go.SetActive(false);
		ExpGauge gauge = go.AddComponent<ExpGauge>();
		SetField(gauge, "m_exp_remain_label", Child<UILabel>(go, "remain"));
		SetField(gauge, "m_exp_value", Child<UILabel>(go, "value"));
		UISprite bar = Child<UISprite>(go, "bar");
		SetField(gauge, "m_exp_gauge", bar);
		go.SetActive(true);

		// Level 1 with 40 of 100, then 90 more: the bar starts at 0.4.
		gauge.LevelUpDirection(100, 1, 2, 2, 40, 130, null, null);
		Assert.Equal(0.4f, bar.fillAmount, 3);
	}

	[Fact]
	public void TrainingGivesMaterialExperienceAndCapsNewCrewSlots()
	{
		Define(DefineDataType.MATERIAL_BASIC_EXP, 100f);
		Define(DefineDataType.MATERIAL_TOTALEXP_COEFFICIENT, 0.5f);
		m_base.heroRarityList[3] = new SvHeroRarityData { id = 3, material_coefficient = 1.5f, max_slot_num = 4 };
		Apply();

		SvUserHeroData base_hero = new SvUserHeroData { hero_id = 100, rarity = 3, slot_num = 2, level = 10 };
		SvUserHeroData same = new SvUserHeroData { hero_id = 100, rarity = 3, exp = 200 };
		SvUserHeroData other = new SvUserHeroData { hero_id = 101, rarity = 3, exp = 0 };
		SvItemTrainingData lady = new SvItemTrainingData { item_category = ItemDef.MONKEY_LADY, effect_val = 500 };
		SvItemTrainingData monkey = new SvItemTrainingData { item_category = ItemDef.MONKEY, effect_val = 3 };

		// (100 + 200 * 0.5) * 1.5 + (100 + 0) * 1.5 + 500
		Assert.Equal(950, ComposeUtil.GetTrainingTotalExp(new[] { same, other }, new[] { lady }));
		// One slot for the same hero, three for the item, but only two slots are left.
		Assert.Equal(2, ComposeUtil.GetTrainingCrewAdd(base_hero, new[] { same, other }, new[] { monkey }));
		Assert.Equal(1, ComposeUtil.GetTrainingCrewAdd(base_hero, new[] { same, other }, new SvItemTrainingData[0]));
	}

	// ---- crew

	[Fact]
	public void CrewUpgradeAndReleaseCostFollowLevelAndRarity()
	{
		Define(DefineDataType.CREW_MAX_LEVEL, 3f);
		m_base.crewList[200] = new SvCrewData { id = 200, crew_type_id = 1, growth_type = 1 };
		m_base.crewGrowthTypeList = new[] { new SvCrewGrowthTypeData { growth_type = 1, level = new[] {
			new SvCrewLevelData { level_id = 1, req_food_lv = 0, req_food_fire = 20 },
			new SvCrewLevelData { level_id = 2, req_food_lv = 150, req_food_fire = 40 },
			new SvCrewLevelData { level_id = 3, req_food_lv = 400, req_food_fire = 90 },
		} } };
		m_base.crewRarityTypeList = new[] { new SvCrewRarityTypeData { rarity_type = 1, rarity = new[] {
			new SvCrewRarityData { rarity_id = 2, level_up_coefficient = 1.25f, fire_coefficient = 0.5f },
		} } };
		m_user.soldiers = new[] { new SvSoldierTeamObj {
			hero = new SvUserHeroData { user_hero_id = 1, hero_id = 100 },
			crew_list = new[] { new SvUserCrewData { user_crew_id = 7, user_hero_id = 1, crew_id = 200, level = 1, rarity = 2 } },
		} };
		Apply();

		// Level 1 to 2: 150 food at 1.25.
		Assert.Equal(187, CrewUtil.GetUpgradeCost(7));
		// Releasing at level 2: 40 at 0.5.
		Assert.Equal(20, CrewUtil.GetReleaseCost(200, 2, 2));
		// Past the crew level cap, and for a crew the user does not have, there is no cost.
		Assert.Equal(-1, CrewUtil.GetUpgradeCost(200, 4, 2));
		Assert.Equal(-1, CrewUtil.GetUpgradeCost(8));
	}

	// ---- exchange store

	[Fact]
	public void ExchangeNeedsEveryPriceAndEndsAfterItsSaleTime()
	{
		m_user.items = new[] {
			new SvItemData { category = ItemDef.EXCHANGE_POINT, id = 1, num = 5 },
			new SvItemData { category = ItemDef.DOCKYARD_POINT, id = 0, num = 3 },
		};
		Apply();

		SvExchangeConsumePoints points = new SvExchangeConsumePoints { point_type = ItemDef.EXCHANGE_POINT, point_id = 1, price = 5 };
		SvExchangeConsumePoints dock = new SvExchangeConsumePoints { point_type = ItemDef.DOCKYARD_POINT, point_id = 0, price = 3 };
		Assert.True(ExchangeStoreUtil.HasEnoughMaterials(new[] { points, dock }));
		dock.price = 4;
		Assert.False(ExchangeStoreUtil.HasEnoughMaterials(new[] { points, dock }));
		// An item the user never had counts as none.
		Assert.False(ExchangeStoreUtil.HasEnough(new SvExchangeConsumePoints { point_type = ItemDef.EXCHANGE_POINT, point_id = 2, price = 1 }));

		Assert.True(ExchangeStoreUtil.Expired(new SvUserExchangeShopLineup { sell_end = NOON - HOUR }));
		Assert.False(ExchangeStoreUtil.Expired(new SvUserExchangeShopLineup { sell_end = NOON + HOUR }));
		// No end time: never expires.
		Assert.False(ExchangeStoreUtil.Expired(new SvUserExchangeShopLineup { sell_end = 0 }));
	}

	// ---- quest map

	[Fact]
	public void QuestIsPlayableOnceItsHubIsOpenedByAClearedQuest()
	{
		// Hub 1 of area 1 is open with the area; quest 1000 there opens hub 2 where quest 1001 waits.
		m_base.questList[1000] = new SvQuestData { id = 1000, area_id = 1, position_id = 1, cultivate_id1 = 2 };
		m_base.questList[1001] = new SvQuestData { id = 1001, area_id = 1, position_id = 2 };
		m_user.areas = new[] { 1 };
		m_user.quests = new[] { new SvQuestAllData { quest_id = 1000 }, new SvQuestAllData { quest_id = 1001 } };
		Apply();

		Assert.True(QuestUtil.CanPlayQuest(1000));
		Assert.False(QuestUtil.CanPlayQuest(1001));

		UserDataManager.Quests[1000].is_cleared = 1;
		Assert.True(QuestUtil.CanPlayQuest(1001));
		// A quest the user has not received cannot be played.
		Assert.False(QuestUtil.CanPlayQuest(1002));
	}
}
