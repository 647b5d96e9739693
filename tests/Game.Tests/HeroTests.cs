using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The heroes: job change and awakening, the hero info, compose materials, the hero list's order and selling, through the game's own
// rules and its reply parsing. Each test builds its own base and user data.
[Collection("Engine")]
public class HeroTests : GameDataTest
{
	public HeroTests()
	{
		PlayerPrefs.DeleteAll();
	}

	public override void Dispose()
	{
		// The list's sort settings are saved to the settings file; nothing is left there.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		base.Dispose();
	}

	void Hero(int id, int personal_id, int color = 0)
	{
		m_base.heroList[id] = new SvHeroData { id = id, personal_id = personal_id, color = color };
		m_base.heroPersonalList[personal_id] = new SvHeroPersonalData { description = "" };
	}

	static SvSoldierTeamObj Team(long user_hero_id, int hero_id, params SvUserCrewData[] crews)
	{
		return new SvSoldierTeamObj { hero = new SvUserHeroData { user_hero_id = user_hero_id, hero_id = hero_id }, crew_list = crews };
	}

	// An object of a prefab, named, under parent: a plain child, or one with a component of the type;
	// the game's own parts with a child for each of their serialized object fields, built the same way.
	static object Part(GameObject parent, string name, Type type)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		if (type == typeof(GameObject)) return go;
		Component part = go.AddComponent(type);
		for (Type t = type; t.Assembly == typeof(HeroInfoContent).Assembly; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (f.GetValue(part) == null && !f.FieldType.IsAbstract && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
					&& (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType)))
					f.SetValue(part, Part(go, f.Name, f.FieldType));
		return part;
	}

	// ---- job change and awakening

	[Fact]
	public void JobChangeReplyRaisesTheHerosJobToHighGradeAtTheDefinedLevel()
	{
		Hero(100, 10);
		Hero(101, 11);
		m_base.heroJobChangeList = new[] { new SvHeroJobChangeData { hero_id = 100, job_level = 3 } };
		m_base.defineList = new[] { new SvDefine { key = DefineDataType.JOB_CHANGE_HIGH_GRADE_LEVEL.ToString(), value = 3f } };
		m_user.soldiers = new[] { Team(1, 100) };
		m_user.soldiers[0].hero.job_level = 2;
		Apply();

		// Only a hero with job-change data can change job.
		Assert.True(HeroUtil.CanJobChange(100));
		Assert.False(HeroUtil.CanJobChange(101));
		Assert.False(HeroUtil.IsJobChanged(UserDataManager.Heroes[1].job_level));

		// The reply as ComposeSelect takes it.
		GameChangeUserHeroJobResponse res = Parse<GameChangeUserHeroJobResponse>(
			"{\"res\":0,\"result\":{\"user_hero_id\":1,\"hero_id\":100,\"job_level\":3},\"result_msg\":\"Grade up\"}");
		Assert.True(res.IsSuccess());
		UserDataManager.UpdateHero(res.result, res.result.user_ship_id);

		Assert.Equal(3, UserDataManager.Heroes[1].job_level);
		Assert.True(HeroUtil.IsJobChanged(UserDataManager.Heroes[1].job_level));
		// A hero the user does not have is not added by a reply.
		UserDataManager.UpdateHero(new SvUserHeroData { user_hero_id = 2, hero_id = 100, job_level = 3 }, 0);
		Assert.False(UserDataManager.Heroes.ContainsKey(2));
	}

	[Fact]
	public void AwakeningOfOneFormCountsForEveryFormOfThePirate()
	{
		// Heroes 200 and 201 are two forms of pirate 20.
		Hero(200, 20);
		Hero(201, 20);
		Hero(300, 30);
		m_user.unlocks = new[] { new SvUnlockData { item_category = ItemDef.HERO, item_id = 201, param_0 = "1" } };
		Apply();

		// 201 is on its awakening quest (1): not awoken yet, and the quest is played with 201.
		Assert.False(HeroUtil.IsAwoken(200));
		Assert.Equal(201, HeroUtil.GetUnderAwakeningQuestPlayingHeroId(20));
		// Without a form on the quest, the pirate's first form plays it.
		Assert.Equal(300, HeroUtil.GetUnderAwakeningQuestPlayingHeroId(30));

		m_user.unlocks[0].param_0 = "2";
		Apply();
		Assert.True(HeroUtil.IsAwoken(200));
		Assert.True(HeroUtil.IsAwoken(201));
		Assert.False(HeroUtil.IsAwoken(300));
	}

	// The awakening scene opens its dialog from a clip event sent to its AnimationEventReciever.
	[Fact]
	public void AwakeningClipEventReachesTheRecieverOnceWhenItsTimePasses()
	{
		GameObject direction = new GameObject("direction");
		Animation anim = direction.AddComponent<Animation>();
		anim.clip = new AnimationClip { name = "awakening", length = 3f };
		anim.clip.AddEvent(new AnimationEvent { functionName = "OnEvent", stringParameter = "open", time = 2.5f });
		List<string> got = new List<string>();
		direction.AddComponent<AnimationEventReciever>().onAnimationEvent += got.Add;
		anim.Play();

		EngineHost.RunFrames(60);
		Assert.Empty(got);
		EngineHost.RunFrames(60);
		Assert.Equal(new[] { "open" }, got);
	}

	// ---- hero info

	// The drop ticket's hero info, for a hero the user does not have, at job level 1.
	[Fact]
	public void UnownedHerosInfoListsTheTraitOfItsJobLevel()
	{
		Hero(100, 10);
		m_base.heroList[100].unit_type = 1;
		m_base.heroList[100].init_rarity = 1;
		m_base.heroList[100].tokusei_data = new SkillOneData { skill_id = 7 };
		m_base.heroList[100].skill_data = new SkillOneData[0];
		m_base.heroList[100].job_change_skills = new[] { 0, 0, 8 };
		m_base.heroRarityList[1] = new SvHeroRarityData { levelcap = 20 };
		m_base.heroEvolutionList = new Dictionary<int, SvHeroEvolutionData> { { 0, new SvHeroEvolutionData() } };
		m_base.eventList = new Dictionary<int, SvEventData>();
		m_base.unitTypeList = new Dictionary<int, SvUnitTypeData> { { 1, new SvUnitTypeData { id = 1, name = "Swordsman", job_change_names = new[] { "Blademaster" } } } };
		m_base.heroSkillList = new Dictionary<int, SvHeroSkillData> { { 7, new SvHeroSkillData { explanation = "" } }, { 8, new SvHeroSkillData { explanation = "" } } };
		m_base.defineList = new[] { new SvDefine { key = DefineDataType.JOB_CHANGE_HIGH_GRADE_LEVEL.ToString(), value = 3f } };
		Apply();
		DataTableManager.AddData(typeof(ClHeroSkillData), new Dictionary<IPrimaryKey, object> {
			{ new IdKey(7), new ClHeroSkillData { key = new IdKey(7) } }, { new IdKey(8), new ClHeroSkillData { key = new IdKey(8) } } });
		DataTableManager.AddData(typeof(ClUnitTypeData), new Dictionary<IPrimaryKey, object> { { new IdKey(1), new ClUnitTypeData { key = new IdKey(1) } } });

		// The pane as its prefabs hold it, under a UI root; it stays inactive, so its model preview loads nothing.
		GameObject holder = new GameObject("ui_root");
		holder.SetActive(false);
		holder.AddComponent<UIRoot>();
		HeroInfoContent content = (HeroInfoContent)Part(holder, "sim_hero_info_new", typeof(HeroInfoContent));
		HeroInfoParameterPart param = (HeroInfoParameterPart)Part(holder, "hero_info_part", typeof(HeroInfoParameterPart));
		HeroInfoAttachmentPart attach = (HeroInfoAttachmentPart)Part(param.gameObject, "attachment", typeof(HeroInfoAttachmentPart));
		SetField(content, "m_param_part", param);
		SetField(content, "m_attach_part", attach);
		SetField(attach.SkillList, "m_cell_prefab", ((Component)Part(holder, "skill_cell", typeof(HeroInfoSkillCell))).gameObject);
		Resources.Packed["Prefabs/Interfaces/Sim/skill_info_window"] = ((Component)Part(holder, "skill_info_window", typeof(HeroInfoSkillMiniWindow))).gameObject;

		content.Setup(100, false, 1);
		// The list starts with the trait, named by the job level.
		HeroInfoSkillCell trait = attach.SkillList.GetComponentsInChildren<HeroInfoSkillCell>(true)[0];
		Assert.Equal("Blademaster", trait.transform.Find("m_btn_skill_name").GetComponent<UILabel>().text);
	}

	// ---- materials

	[Fact]
	public void AHeroInTheConquestDefenceDeckCannotBeAnEvolutionMaterial()
	{
		// Hero 5 rides ship 9 and stands in the conquest defence deck; hero 6 rides ship 5 and is free.
		m_user.decks = new[] { new SvDeckData { type = GameDef.DECK_TYPE_CONQUEST_DEFENSE,
			deck = new[] { new SvSortieShipData { ship_id = 9, hero_id = 5 } } } };
		Apply();

		// The compose list's material icons, asked as ComposeHeroList sets them.
		HeroIconExtend_UnableSelect.Situation Material(long user_hero_id, long user_ship_id)
		{
			GameObject go = new GameObject("hero");
			go.SetActive(false);
			HeroIcon icon = go.AddComponent<HeroIcon>();
			icon.UserData = new SvUserHeroData { user_hero_id = user_hero_id, user_ship_id = user_ship_id };
			return HeroIconExtend_UnableSelect.IsIconUnable(HeroIconExtend_UnableSelect.Situation.EvolutionConsumeSelect, icon);
		}

		Assert.Equal(HeroIconExtend_UnableSelect.Situation.EvolutionConsumeSelect, Material(5, 9));
		Assert.Equal(HeroIconExtend_UnableSelect.Situation.None, Material(6, 5));
	}

	// ---- hero list and selling

	[Fact]
	public void SoldHeroesLeaveWithTheirCrewsAndTheReplyBringsTheGold()
	{
		Hero(100, 10);
		m_base.unitSellingList = new Dictionary<int, SvUnitSellingData> {
			{ 1, new SvUnitSellingData { id = 1, hero_price = 100 } }, { 3, new SvUnitSellingData { id = 3, hero_price = 500 } } };
		m_user.soldiers = new[] {
			Team(1, 100, new SvUserCrewData { user_crew_id = 11, user_hero_id = 1 }), Team(2, 100), Team(3, 100) };
		m_user.soldiers[0].hero.rarity = 3;
		m_user.soldiers[1].hero.rarity = 1;
		m_user.param.gold = 1000;
		Apply();

		// The price goes by rarity; a hero the user does not have sells for nothing.
		Assert.Equal(500, HeroUtil.GetSellPrice(1));
		Assert.Equal(100, HeroUtil.GetSellPrice(2));
		Assert.Equal(0, HeroUtil.GetSellPrice(9));

		// The reply as ConnectBase and SellHeroesListWindow take it.
		GameSellUserHeroesResponse res = Parse<GameSellUserHeroesResponse>(
			"{\"res\":0,\"total_hero_price\":600,\"user_data\":{\"param\":{\"gold\":1600}}}");
		Assert.True(res.IsSuccess());
		UserDataManager.SetUserData(res.user_data);
		foreach (long id in new long[] { 1, 2 }) UserDataManager.DeleteHero(id);

		Assert.Equal(600, res.total_hero_price);
		Assert.Equal(1600, UserDataManager.Param.gold);
		Assert.Equal(new long[] { 3 }, new List<long>(UserDataManager.Soldiers.Keys).ToArray());
		Assert.False(UserDataManager.Heroes.ContainsKey(1));
		Assert.False(UserDataManager.Crews.ContainsKey(11));
	}

	[Fact]
	public void TeamWithoutHeroOrCrewsIsKeptUnderKeyZeroWithAnEmptyCrewList()
	{
		Hero(100, 10);
		m_user.soldiers = new[] { new SvSoldierTeamObj(), Team(1, 100) };
		m_user.soldiers[1].crew_list = null;
		Apply();

		Assert.Equal(new long[] { 0, 1 }, new List<long>(UserDataManager.Soldiers.Keys).ToArray());
		Assert.Empty(UserDataManager.Soldiers[0].crew_list);
		Assert.Empty(UserDataManager.Soldiers[1].crew_list);
	}

	[Fact]
	public void HeroListSortsByItsConditionThenGoldFirstThenNewestFirst()
	{
		Hero(100, 10, 0);	// green
		Hero(101, 11, 4);	// gold
		Apply();
		List<SvUserHeroData> heroes = new List<SvUserHeroData> {
			new SvUserHeroData { user_hero_id = 1, hero_id = 100, rarity = 2 },
			new SvUserHeroData { user_hero_id = 2, hero_id = 101, rarity = 2 },
			new SvUserHeroData { user_hero_id = 3, hero_id = 101, rarity = 2 },
			new SvUserHeroData { user_hero_id = 4, hero_id = 100, rarity = 1 },
		};

		new SortHero().Sort(heroes, new SortHero.SortHeroCondition(SortHero.SortHeroCategory.RARITY, SortOrder.ASCEND),
			new SortHero.SortHeroCondition(SortHero.SortHeroCategory.NONE, SortOrder.ASCEND));
		Assert.Equal(new long[] { 4, 3, 2, 1 }, heroes.ConvertAll(h => h.user_hero_id).ToArray());
	}

	[Fact]
	public void CrewFilterShowsTheCrewOfEachCheckedRarity()
	{
		List<SvUserCrewData> crews = new List<SvUserCrewData> {
			new SvUserCrewData { user_crew_id = 1, rarity = 1 },
			new SvUserCrewData { user_crew_id = 2, rarity = 2 },
			new SvUserCrewData { user_crew_id = 3, rarity = 3 },
		};
		SortieFilterCrew filter = new SortieFilterCrew();
		filter.Init();

		// The crew list's filter window checks rarity 1 and rarity 2.
		filter.SetFilter(new[] { (int)SortieFilterCrew.FilterCategoryCrewType.FILTER_CONDITION_CREW_RARERITY_1,
			(int)SortieFilterCrew.FilterCategoryCrewType.FILTER_CONDITION_CREW_RARERITY_2 });
		Assert.Equal(new long[] { 1, 2 }, crews.FindAll(filter.ScreeningCrew).ConvertAll(c => c.user_crew_id).ToArray());
	}

	[Fact]
	public void HeroListKeepsItsSortConditionsAndStartsInAcquisitionOrder()
	{
		SortHero.SortHeroCondition[] conditions = new SortHero.SortHeroCondition[2];
		SortHero.LoadConditionList("HERO_LIST", ref conditions);
		Assert.Equal(SortHero.SortHeroCategory.GET, conditions[0].category);
		Assert.Equal(SortOrder.ASCEND, conditions[0].order);
		Assert.Equal(SortHero.SortHeroCategory.NONE, conditions[1].category);

		SortHero.SaveConditionList("HERO_LIST", new[] {
			new SortHero.SortHeroCondition(SortHero.SortHeroCategory.LEVEL, SortOrder.DESCEND),
			new SortHero.SortHeroCondition(SortHero.SortHeroCategory.HP, SortOrder.ASCEND) });
		SortHero.LoadConditionList("HERO_LIST", ref conditions);
		Assert.Equal(SortHero.SortHeroCategory.LEVEL, conditions[0].category);
		Assert.Equal(SortOrder.DESCEND, conditions[0].order);
		Assert.Equal(SortHero.SortHeroCategory.HP, conditions[1].category);
		// Another list keeps its own.
		SortHero.LoadConditionList("SELL_HEROES", ref conditions);
		Assert.Equal(SortHero.SortHeroCategory.GET, conditions[0].category);
	}
}
