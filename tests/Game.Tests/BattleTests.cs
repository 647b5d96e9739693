/*
 * Drives the battle rules directly on hand-built state instead of a loaded battle scene. Chara
 * gives an inactive character with its passives and unit-type data ready, Player wraps characters
 * into a BtlPlayer with an empty ship array, and Battle places two players under a BtlMain stored
 * in the static s_battle_main. StatusChanges and DataTableManager.AddData put table rows in place.
 * The tests write these statics, the start data, the base data and the condition list, and Dispose
 * sets them back. The Engine collection keeps these tests from running in parallel with the other
 * engine tests.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// Sortie and battle. The battle scene needs its prefabs (characters, ships, path finders, the
// battle UI root), which are not here, so the battle tests set up the objects a loaded battle holds
// (BtlMain with its two BtlPlayers, characters on inactive objects so no prefab is loaded) and run
// the rules the battle rests on: the end of a battle, damage and passive rates, target search,
// the replay commands and the damage totals a chain round sends to the game-server stand-in.
[Collection("Engine")]
public class BattleTests : IDisposable
{
	public BattleTests()
	{
		EngineHost.Reset();
	}

	/// <summary>
	/// Sets back every static the tests write. The condition list is cleared rather than nulled,
	/// because the sortie test fills the dictionary that already exists (through GetStatic). The
	/// status change and effect tables are replaced with empty ones in the same way StatusChanges
	/// registers its rows.
	/// </summary>
	public void Dispose()
	{
		EngineHost.Reset();
		GameWork.s_btl_start_data = null;
		SetStatic(typeof(BtlMain), "s_battle_main", null);
		SetStatic(typeof(BaseDataManager), "m_basedata", null);
		GetStatic<Dictionary<int, List<SvBattleConditionData>>>(typeof(BaseDataManager), "m_condition_data_list").Clear();
		DataTableManager.AddData(typeof(StatusChangeData), new Dictionary<IPrimaryKey, object>());
		DataTableManager.AddData(typeof(EffectPlayData), new Dictionary<IPrimaryKey, object>());
	}

	/// <summary>
	/// Reads a static field by name, public or not. A wrong name makes GetField return null, so the
	/// call throws on GetValue. A field of another type fails at the cast.
	/// </summary>
	static T GetStatic<T>(Type type, string name)
	{
		return (T)type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);
	}

	// A character of a loaded battle, standing at pos (inactive, as pooled characters are).
	static T Chara<T>(int pl_idx, int index, Vector3 pos) where T : CharaBase
	{
		GameObject go = new GameObject("chara");
		// The object is deactivated before the component is added and is never activated, so the
		// fields set below are the character's whole state.
		go.SetActive(false);
		go.transform.position = pos;
		T chara = go.AddComponent<T>();
		chara.m_obj_type = BTL_OBJ_TYPE.CHARA;
		chara.m_pl_idx = pl_idx;
		chara.m_index = index;
		// -1 agrees with Player, whose ship array is empty, so there is no ship this character
		// could name.
		chara.m_my_ship_idx = -1;
		chara.m_exist = CHARA_EXIST.ON;
		chara.m_state = CHARA_STATE.LIVE;
		// Created and initialised here so that SetPassiveEffect and the stage_fog_resist write
		// have an object to write to.
		chara.m_passive_param = new PassiveParam();
		chara.m_passive_param.Init();
		// The damage test writes def.m_cl_unit_type_data.unit_type, which would throw if this were
		// left null.
		chara.m_cl_unit_type_data = new ClUnitTypeData();
		return chara;
	}

	static BtlPlayer Player(int idx, CharaBase[] soldiers)
	{
		BtlPlayer player = new BtlPlayer(idx);
		player.m_soldier = soldiers;
		// An empty array rather than null, so the player holds no ships but the array exists. The
		// chain test puts its own ship in its place.
		player.m_ship = new Ship[0];
		return player;
	}

	// The battle scene's BtlMain with its two players (inactive, so the battle UI is not loaded).
	static BtlMain Battle(BtlPlayer player, BtlPlayer enemy)
	{
		GameObject go = new GameObject("battle");
		go.SetActive(false);
		BtlMain main = go.AddComponent<BtlMain>();
		// Index 0 is our side and index 1 the enemy, the same values Chara takes as pl_idx.
		main.m_player = new BtlPlayer[] { player, enemy };
		main.m_start_data = new BtlStartData();
		// Game code reaches the battle through this static. Dispose sets it back to null.
		SetStatic(typeof(BtlMain), "s_battle_main", main);
		new GameObject("debug_param").AddComponent<BtlDebugParam>();	// the scene's tuning values (BtlDebugParam.DBGPRM)
		return main;
	}

	// The status change table as the battle reads it.
	static void StatusChanges(params StatusChangeData[] rows)
	{
		Dictionary<IPrimaryKey, object> table = new Dictionary<IPrimaryKey, object>();
		// Rows are keyed by their own key, so a repeated key keeps only the last row given.
		foreach (StatusChangeData row in rows) table[row.key] = row;
		DataTableManager.AddData(typeof(StatusChangeData), table);
	}

	// A crew member loaded for battle, with its status slots empty as Init leaves them.
	static CharaCrew LoadedCrew()
	{
		CharaCrew crew = Chara<CharaCrew>(0, 0, Vector3.zero);
		// Chara never creates m_status_change, so the slots cleared next are the ones Load leaves.
		crew.Load(null, null, BTL_OBJ_TYPE.CHARA, 0, -1);
		foreach (StatusPlayData slot in crew.m_status_change) slot.Init();
		return crew;
	}

	static SvShipAllData ShipWithHero(int hero_id)
	{
		SvShipAllData ship = new SvShipAllData();
		// A single soldier team led by hero_id, with crew_list an empty array and not null.
		ship.soldiers = new SvSoldierTeamObj[] { new SvSoldierTeamObj() };
		ship.soldiers[0].hero = new SvUserHeroData();
		ship.soldiers[0].hero.hero_id = hero_id;
		ship.soldiers[0].crew_list = new SvUserCrewData[0];
		return ship;
	}

	[Fact]
	public void SortieDeckIsCheckedAgainstTheQuestsConditions()
	{
		const int QUEST = 500, CONDITION = 7, GREEN_HERO = 1001, RED_HERO = 1002;
		BaseData base_data = new BaseData();
		base_data.heroList = new Dictionary<int, SvHeroData>();
		base_data.heroList[GREEN_HERO] = new SvHeroData { id = GREEN_HERO, color = (int)ColorTypeDef.GREEN };
		base_data.heroList[RED_HERO] = new SvHeroData { id = RED_HERO, color = (int)ColorTypeDef.RED };
		base_data.questList = new Dictionary<int, SvQuestData>();
		base_data.questList[QUEST] = new SvQuestData { id = QUEST, battle_condition_id = CONDITION };
		// Two heroes, one green and one red, and quest 500 pointing to battle condition 7.
		SetStatic(typeof(BaseDataManager), "m_basedata", base_data);
		// The quest forbids green heroes as fleet leaders.
		GetStatic<Dictionary<int, List<SvBattleConditionData>>>(typeof(BaseDataManager), "m_condition_data_list")[CONDITION] =
			new List<SvBattleConditionData> { new SvBattleConditionData { id = CONDITION, position_1 = 1,
				type_1 = (int)BattleConditionTypeDef.HERO_COLOR_DISABLED, value1_1 = (int)ColorTypeDef.GREEN } };

		// Red leads the first ship and green the second, so the check has to look past the first
		// ship to fail.
		SvShipAllData[] deck = { ShipWithHero(RED_HERO), ShipWithHero(GREEN_HERO) };
		Assert.False(BattleCondition.CanPlayBattle(QUEST, BattleCondition.JudgePhase.SortieSelect, deck, false));

		// Once both leaders are red, no green leader is left and the sortie is allowed.
		deck[1] = ShipWithHero(RED_HERO);
		Assert.True(BattleCondition.CanPlayBattle(QUEST, BattleCondition.JudgePhase.SortieSelect, deck, false));
	}

	[Fact]
	public void CrewMembersOfATeamGetTheirOwnRarityHpAndAttack()
	{
		SvSoldierTeamObj team_data = new SvSoldierTeamObj();
		team_data.hero = new SvUserHeroData { user_hero_id = 11, hero_id = 301, hp = 900, atk = 90 };
		team_data.crew_list = new SvUserCrewData[] { new SvUserCrewData { crew_id = 501, level = 7, rarity = 3, hp = 450, atk = 45 } };

		Team team = new Team();
		team.Setup(0, 0, team_data);

		// Member[1] is the crew member. The values asserted (501, level 7, rarity 3, hp 450, atk
		// 45) differ from the hero's 900 hp and 90 atk, so a member given the hero's stats would
		// fail.
		BtlUnitOneData crew = team.Member[1];
		Assert.Equal(501, crew.id);
		Assert.Equal(7, crew.lv);
		Assert.Equal(3, crew.rarity);
		Assert.Equal(450, crew.hp);
		Assert.Equal(45, crew.atk);
	}

	[Fact]
	public void BattleIsWonWhenEveryEnemyHeroIsDown()
	{
		CharaHero enemy_hero = Chara<CharaHero>(1, 0, Vector3.zero);
		BtlPlayer enemy = Player(1, new CharaBase[] { enemy_hero });
		enemy.m_hero = new CharaHero[] { enemy_hero };
		// Our side has no units; the outcome turns only on the enemy's single hero.
		Battle(Player(0, new CharaBase[0]), enemy);
		// Start data without victory conditions: the enemy fleet has to be wiped out.
		GameWork.s_btl_start_data = new BtlStartData();

		GameParam game_param = new GameParam();
		game_param.Init();
		// With the enemy hero alive, one Exec leaves the battle running. Setting it DEAD and
		// calling Exec again ends the battle as a win.
		game_param.Exec();
		Assert.False(game_param.m_is_end);

		enemy_hero.m_state = CHARA_STATE.DEAD;
		game_param.Exec();
		Assert.True(game_param.m_is_end);
		Assert.True(game_param.IsWin());
	}

	[Fact]
	public void APvPResultRaisesAFlagForEachStarEarnedAndALossFlagForEachMissed()
	{
		GameObject go = new GameObject("result");
		go.SetActive(false);
		UIResult result = go.AddComponent<UIResult>();
		result.m_result_data = new GameResultData { m_got_star_count = 1 };

		// The flags of the simulated PvP result, as UIResult opens it.
		UIResultSimulation.UIResultSimulationPvPParam pvp = new UIResultSimulation.UIResultSimulationPvPParam(result, new SvOpponentParam());
		// With 1 star of 3, the earned star gives the 1 and the two missed stars give the two 0s.
		Assert.Equal(new[] { 1, 0, 0 }, pvp.GetAnimeInfo());
	}

	[Fact]
	public void DamageRatesComeFromTheAttackersPassivesAndTheDefendersCuts()
	{
		CharaCrew atk = Chara<CharaCrew>(0, 0, Vector3.zero);
		CharaCrew def = Chara<CharaCrew>(1, 0, Vector3.zero);
		def.m_cl_unit_type_data.unit_type = UNIT_TYPE.GUNNER;
		// Created and initialised before the gunner entry is written. The defender is a gunner, so
		// CalcAttackPowerRate should read this 2.0.
		atk.m_attack_power = new AttackPowerRate();
		atk.m_attack_power.Init();
		atk.m_attack_power.unit_type_rate[(int)UNIT_TYPE.GUNNER] = 2.0f;

		float rate = 1.5f;
		atk.SetPassiveEffect(PASSIVE_TYPE.DAMAGE_CHARA, ref rate);
		float ship_rate = 3.0f;
		atk.SetPassiveEffect(PASSIVE_TYPE.DAMAGE_SHIP, ref ship_rate);
		float cut = 0.6f;
		def.SetPassiveEffect(PASSIVE_TYPE.DAMAGE_CUT_CHARA, ref cut);
		float monster_cut = 0.5f;
		def.SetPassiveEffect(PASSIVE_TYPE.DAMAGE_CUT_MONSTER, ref monster_cut);

		// Only the passives against characters apply between two characters.
		Assert.Equal(1.5f, BtlFunc.CalcPassiveDamageRate(atk, def), 3);
		// 0.6 rather than 0.5 (the monster cut) or 0.3 (both multiplied) shows that only the cut
		// against characters counts. Likewise the 1.5 above is neither 3.0 nor 4.5. The third
		// argument of each assertion is the decimal precision.
		Assert.Equal(0.6f, BtlFunc.CalcPassiveDamageCutRate(atk, def), 3);
		Assert.Equal(2.0f, BtlFunc.CalcAttackPowerRate(atk, def), 3);
	}

	[Fact]
	public void AnEffectWithNoAttackerClearsTheUnitsDebuffs()
	{
		const int WEAKEN = 41, CLEANSE = 42;
		StatusChanges(new StatusChangeData { key = new IdKey(WEAKEN), st_type = STATUS_CHANGE_TYPE.ATK_DOWN, buff_debuff = 1 },
			new StatusChangeData { key = new IdKey(CLEANSE), st_type = STATUS_CHANGE_TYPE.CLEAR_DEBUFF });
		CharaCrew crew = LoadedCrew();
		// The debuff is written straight into the first slot instead of being applied, so the test
		// checks only the clearing.
		crew.m_status_change[0].id = WEAKEN;

		// The fleet's effects reach a unit that boards mid-battle with no attacker.
		Assert.Equal(StatusPlayData.NO_STEP, crew.SetStatusChange(CLEANSE, null));
		// 0 is what a slot holds with nothing in it, which the fog test also expects of every
		// slot.
		Assert.Equal(0, crew.m_status_change[0].id);
	}

	[Fact]
	public void StageFogResistanceBlocksTheStagesFogDodge()
	{
		const int FOG = 43, RESIST_EFFECT = 583;
		StatusChanges(new StatusChangeData { key = new IdKey(FOG), st_type = STATUS_CHANGE_TYPE.STAGE_AVOID_FLY, time = 300 });
		// An effect row 583 with eff_node NONE is put in the effect table before the call. Dispose
		// empties that table again.
		DataTableManager.AddData(typeof(EffectPlayData), new Dictionary<IPrimaryKey, object> {
			{ new IdKey(RESIST_EFFECT), new EffectPlayData { key = new IdKey(RESIST_EFFECT), eff_node = BTL_NODE.NONE } } });
		CharaCrew crew = LoadedCrew();
		// A resistance of 1, which the assertions below show to be enough to block the fog
		// entirely.
		crew.m_passive_param.stage_fog_resist = 1f;
		GameObject stage_go = new GameObject("stage_effect");
		stage_go.SetActive(false);
		// One of the stage's effects, as StageEffectOne.Load leaves it.
		BtlObject stage = (BtlObject)stage_go.AddComponent(typeof(BtlObject).Assembly.GetType("StageEffectOne"));
		stage.m_obj_type = BTL_OBJ_TYPE.STAGE;

		// The call returns NO_STEP, and the fog's id 43 lands in no slot.
		Assert.Equal(StatusPlayData.NO_STEP, crew.SetStatusChange(FOG, stage));
		Assert.All(crew.m_status_change, slot => Assert.Equal(0, slot.id));
	}

	[Fact]
	public void RangeSearchFindsOnlyEnemiesInsideTheRing()
	{
		CharaCrew me = Chara<CharaCrew>(0, 0, Vector3.zero);
		CharaCrew ally = Chara<CharaCrew>(0, 1, new Vector3(3, 0, 0));
		CharaCrew near = Chara<CharaCrew>(1, 0, new Vector3(6, 0, 0));
		CharaCrew inside_ring = Chara<CharaCrew>(1, 1, new Vector3(1, 0, 0));
		CharaCrew far = Chara<CharaCrew>(1, 2, new Vector3(40, 0, 0));
		Battle(Player(0, new CharaBase[] { me, ally }), Player(1, new CharaBase[] { near, inside_ring, far }));
		BtlFunc.Init();
		BtlTargetSearch.CreateBtlObjectAllList(5);

		AttackData attack = new AttackData();
		attack.fly = new int[BtlDef.ATTACK_FLY_ONE_MAX];
		AttackHitData hit = new AttackHitData();
		hit.hit_target = HIT_TGT.TEKI;
		hit.target_live_state = 1;	// living targets

		// Ring from 2 to 10 around me.
		BtlObject[] found = BtlTargetSearch.SearchHitBtlObjectRange(me, attack, hit, 10f, 2f, -100f, 100f, me.GetPosition(), -1);

		// Worked through: near is at 6, inside the ring from 2 to 10. inside_ring is at 1, under
		// 2. far is at 40, over 10. ally is at 3 but on our side, and hit_target is TEKI.
		Assert.Contains(near, found);
		Assert.DoesNotContain(inside_ring, found);
		Assert.DoesNotContain(far, found);
		Assert.DoesNotContain(ally, found);
	}

	[Fact]
	public void FiringConeHoldsTheTargetAheadAndNotTheOneBehind()
	{
		// A unit at the origin facing +z (rotation 0) with a 90 degree cone and range 10.
		Assert.True(BtlFunc.IsInsideOfRange(Vector3.zero, new Vector3(1, 0, 5), 10f, 0f, 100f, -100f, 90f, 0f));
		// Both points are about 5.1 away, inside the range of 10. (1, 0, 5) is about 11.3 degrees
		// off +z, and (1, 0, -5) about 168.7 degrees. Only the first lies in the cone, whether the
		// 90 degrees span the whole cone or each side of it.
		Assert.False(BtlFunc.IsInsideOfRange(Vector3.zero, new Vector3(1, 0, -5), 10f, 0f, 100f, -100f, 90f, 0f));
	}

	[Fact]
	public void CappedAreaAttackTakesTheStrongestEvenWhenTwoHaveEqualHp()
	{
		CharaCrew me = Chara<CharaCrew>(0, 0, Vector3.zero);
		CharaCrew weak = Chara<CharaCrew>(1, 0, Vector3.zero);
		CharaCrew strong = Chara<CharaCrew>(1, 1, Vector3.zero);
		CharaCrew equal = Chara<CharaCrew>(1, 2, Vector3.zero);
		weak.m_param = new CharaSoldierParam { hp = 100 };
		strong.m_param = new CharaSoldierParam { hp = 500 };
		equal.m_param = new CharaSoldierParam { hp = 500 };
		Battle(Player(0, new CharaBase[] { me }), Player(1, new CharaBase[] { weak, strong, equal }));
		BtlFunc.Init();

		// An area attack on the two units with the most HP.
		AttackData attack = new AttackData { atk_tgt = ATK_TGT.AREA_MAX_HP, single_hit_count = 2 };
		List<BtlObject> found = new List<BtlObject> { weak, strong, equal };
		me.SearchBtlObjectListForSingleHitCount(ref found, attack);

		// Two slots with hp 100, 500 and 500. Both 500s are kept in their list order and weak is
		// dropped, so the tie does not cost one of the equal units its place.
		Assert.Equal(new BtlObject[] { strong, equal }, found);
	}

	[Fact]
	public void NextChainRoundSendsEachUnitsDamageTotal()
	{
		GameServerStub.Server server = new GameServerStub.Server();
		ErrorLog errors = new ErrorLog();
		errors.Watch();
		ClearAccessManagerSlots();
		NetworkContext.commonURL = server.Start();
		// The network objects come from the component the first scene holds. The two frames come
		// before any request is made.
		new GameObject("network").AddComponent<ServerWebAccessInitializer>();
		EngineHost.RunFrames(2);
		// The server, the error watch and the last quest are local to this test, so the finally
		// block rather than Dispose undoes them, even when an assertion fails.
		try
		{
			CharaHero hero = Chara<CharaHero>(0, 0, Vector3.zero);
			hero.m_user_hero_data = new SvUserHeroData();
			CharaHero enemy_hero = Chara<CharaHero>(1, 0, Vector3.zero);
			enemy_hero.m_user_hero_data = new SvUserHeroData();
			enemy_hero.m_sv_hero_data = new SvHeroData();
			GameObject ship_go = new GameObject("ship");
			ship_go.SetActive(false);
			Ship ship = ship_go.AddComponent<Ship>();
			ship.m_ship_all_data = new SvShipAllData();
			ship.m_cl_level_data = new ClShipLevelData { base_obj = new int[0] };
			ShipObject cannon = ship_go.AddComponent<ShipObject>();
			cannon.m_obj_type = BTL_OBJ_TYPE.SHIP_OBJ;
			// Both cannons sit on the one ship object. Only the enemy's is given pl_idx 1; ours
			// keeps the default 0.
			ShipObject enemy_cannon = ship_go.AddComponent<ShipObject>();
			enemy_cannon.m_obj_type = BTL_OBJ_TYPE.SHIP_OBJ;
			enemy_cannon.m_pl_idx = 1;
			BtlPlayer player = Player(0, new CharaBase[] { hero });
			player.m_hero = new CharaHero[] { hero };
			player.m_ship = new Ship[] { ship };
			BtlPlayer enemy = Player(1, new CharaBase[] { enemy_hero });
			enemy.m_hero = new CharaHero[] { enemy_hero };
			// Both sides share one start-player entry with no ships.
			player.m_start_data = enemy.m_start_data = new BtlStartPlayerData { ship_data = new BtlStartShipData[0] };
			BtlMain main = Battle(player, enemy);
			GameWork.s_btl_start_data = new BtlStartData();
			GameWork.s_map_start_data = new MapStartData { m_quest_battle_id = 1 };
			BaseData base_data = NewBaseData();
			base_data.questList[900] = new SvQuestData { id = 900 };
			BaseDataManager.SetBaseData(base_data);
			UserDataManager.SetUserData(NewUserData(), true);
			// Quest 900 is added to the base data above, so the last quest names one that exists.
			QuestUtil.SetLastQuest(900);
			main.m_game_param = new GameParam();
			main.m_game_param.Init();

			// The hero hits a character for 70 and a facility for 30; the ship's cannon 40 and 5.
			main.m_game_param.AddAttackDamage(hero, enemy_hero, 70);
			main.m_game_param.AddAttackDamage(hero, enemy_cannon, 30);
			main.m_game_param.AddAttackDamage(cannon, enemy_hero, 40);
			main.m_game_param.AddAttackDamage(cannon, enemy_cannon, 5);
			BtlStart.RequestNextChainBattle();

			// The round is over once the quest battle id, set to 1 above, reads 2. Only then is
			// the request checked.
			Assert.True(EngineHost.RunUntil(() => GameWork.s_map_start_data.m_quest_battle_id == 2, 20000));
			// 100 is the hero's 70 + 30 and 45 the cannon's 40 + 5, so character and facility hits
			// add into one total per attacker.
			Assert.Equal("100^45,0^", server.Requests.Find(r => r.Path == "game/NextQuestBattle.do").Fields["damage"]);
			Assert.Empty(errors);
		}
		finally
		{
			errors.Dispose();
			server.Stop();
			QuestUtil.ClearLastQuest();
		}
	}

	[Fact]
	public void ARaisedDeckCellCanBeTappedOverItsWholeCell()
	{
		// A deck of 2 rows and 3 columns of 2-unit cells, its middle top cell raised by 1.5.
		ShipCell[] cells = new ShipCell[6];
		for (int i = 0; i < cells.Length; i++) cells[i] = new ShipCell();
		// With 3 columns, cell 4 is row 1, column 1: the middle cell of the second row.
		cells[4].m_height_level = 1;
		cells[4].m_height = 1.5f;
		GameObject ship_go = new GameObject("ship");
		ship_go.SetActive(false);
		Ship ship = ship_go.AddComponent<Ship>();
		ship.m_cl_level_data = new ClShipLevelData { coll_size_x = 6f, coll_size_z = 4f };
		// Two rows and three columns of 2-unit cells give 6 by 4, the same size as coll_size_x and
		// coll_size_z.
		ship.Grid = new ShipGrid(new GameObject("grid_base").transform, new ShipGridData(2, 3, 2f, cells));

		// As Ship.AddTapCollider makes it, the hull at the grid centre.
		ShipTapCollider tap = new GameObject("ship_col").AddComponent<ShipTapCollider>();
		tap.SetOwner(ship);
		tap.CreateCollider(new Vector3(3f, 1f, 2f), 0.0f);

		// The second BoxCollider is the raised cell's. Cell 4 spans x 2 to 4 and z 2 to 4, so its
		// centre is (3, 3). Its y centre is the hull's 1 plus half of 1.5, giving 1.75, and its
		// height is the cell's 1.5.
		BoxCollider stair = tap.GetComponents<BoxCollider>()[1];
		Assert.Equal(new Vector3(2f, 1.5f, 2f), stair.size);
		Assert.Equal(new Vector3(3f, 1.75f, 3f), stair.center);
	}

	[Fact]
	public void FacilityWithoutServerLevelDataFinishesItsInit()
	{
		GameObject go = new GameObject("facility");
		go.SetActive(false);
		ShipObject facility = go.AddComponent<ShipObject>();
		// What ShipObject.Load leaves when the server has no level data for the facility's level
		// (it logs a warning and goes on): the battle object loaded, the client data, no components.
		facility.Load(null, null, BTL_OBJ_TYPE.SHIP_OBJ, 0, -1);
		facility.m_cl_ship_obj_data = new ClShipObjectData { height = 4f };
		facility.m_components = new ShipObjectComponent[0];
		Assert.Null(facility.m_sv_level_data);

		// Record.Exception returns null when nothing is thrown, so this asserts that Init(0)
		// completes. m_height then comes from the client data's 4.
		Assert.Null(Record.Exception(() => facility.Init(0)));
		Assert.Equal(4f, facility.m_height);
	}

	[Fact]
	public void SkillCameraGivesARenderedObjectItsOwnLayerBack()
	{
		GameObject holder = new GameObject("skill_manager");
		holder.SetActive(false);
		SkillManager skill_manager = holder.AddComponent<SkillManager>();
		GameObject effect = new GameObject("effect");
		effect.layer = 9;
		effect.AddComponent<MeshRenderer>();

		// true moves the object to the skill layer and false gives back the layer it had before,
		// so the old layer has to be kept between the two calls.
		skill_manager.SetSkillCameraObject(effect, true);
		Assert.Equal((int)PrjLayer.SKILL, effect.layer);
		skill_manager.SetSkillCameraObject(effect, false);
		Assert.Equal(9, effect.layer);
	}

	[Fact]
	public void ReplayCommandsAreWrittenAndReadBack()
	{
		GameObject go = new GameObject("replay");
		ReplayController recorder = go.AddComponent<ReplayController>();
		recorder.Load();
		recorder.Init();
		ReplayCommand command = new ReplayCommand();
		command.Init();
		// One ReplayCommand is filled by ref and handed to SetCommand four times. The read-back
		// below shows that each record kept its own values.
		recorder.SetCommandRandSeed(ref command, 0, 4711);
		recorder.SetCommand(command);
		recorder.SetCommandBattleStart(ref command, 90);
		recorder.SetCommand(command);
		// The three indices go in as 2, 0, 1 and come back as tmp_idx { 0, 1, 2 }, so the stored
		// order is not the argument order.
		recorder.SetCommandShipCannon(ref command, 120, 2, 0, 1, new Vector3(10.5f, 0f, -3.25f), new Vector3(1f, 2f, 3f));
		recorder.SetCommand(command);
		recorder.SetCommandBattleEnd(ref command, 900);
		recorder.SetCommand(command);
		string text = recorder.CreateReplayCommandString();

		// A second controller on the same object, reading only the text the first one wrote.
		ReplayController player = go.AddComponent<ReplayController>();
		player.Load();
		player.Init();
		player.SetReplayCommandString(text);

		int seed, start, end;
		player.GetReplayData(out seed, out start, out end);
		Assert.Equal(4711, seed);
		Assert.Equal(90, start);
		Assert.Equal(900, end);
		ReplayCommand cannon = player.SearchCommand(120, REPLAY_CMD_TYPE.SHIP_CANNON);
		Assert.NotNull(cannon);
		Assert.Equal(new[] { 0, 1, 2 }, cannon.tmp_idx);
		Assert.Equal(new Vector3(10.5f, 0f, -3.25f), cannon.tmp_pos);
		Assert.Equal(new Vector3(1f, 2f, 3f), cannon.tmp_pos_2);
		// The neighbouring value 121 finds nothing; the cannon command is found only at the 120 it
		// was written with.
		Assert.Null(player.SearchCommand(121, REPLAY_CMD_TYPE.SHIP_CANNON));
	}
}
