using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// TutorialManager as BootMain and SceneManager drive it. The scene prefabs are not here, so a
// requested scene never loads and the test reports it loaded (SceneChanged) itself. The phases'
// canned server answers are read from the downloaded tutorial JSON, which a test registers where
// AssetBundleData looks.
[Collection("Engine")]
public class TutorialTests : IDisposable
{
	ReplyServer m_listener;
	string m_path;
	// Errors and exceptions the engine loop logs, once a test watches them.
	readonly ErrorLog m_errors = new ErrorLog();

	public TutorialTests()
	{
		EngineHost.Reset();
		BootMain.IsDone = false;
		new GameObject("tutorial").AddComponent<TutorialManager>();
		TutorialManager.Instance.ForceSuspendTutorial();
	}

	public void Dispose()
	{
		m_errors.Dispose();
		if (m_listener != null) m_listener.Dispose();
		// Later tests' requests are not held for a tutorial this one left running.
		TutorialManager.Instance.ForceSuspendTutorial();
		ABD.Clear();
		EngineHost.Reset();
	}

	// The listener the game's server URL points at; the network objects come with the root.
	void Listen()
	{
		ClearAccessManagerSlots();
		m_listener = new ReplyServer(request =>
		{
			m_path = request.Url.AbsolutePath;
			return "{\"res\":0}";
		});
		NetworkContext.commonURL = m_listener.RootURL + "socialsv/";
	}

	void StartServer()
	{
		Listen();
		new GameObject("network").AddComponent<ServerWebAccessInitializer>();
		EngineHost.RunFrames(2);
	}

	[Fact]
	public void IngameProgressBitsDecideWhatIsDoneAndNotIssuedAgain()
	{
		TutorialManager.SetProgress_Ingame((1L << (int)TutorialIngameDef.SIM_Chat) | (1L << (int)TutorialIngameDef.LEAGUE));

		Assert.True(TutorialManager.IsIngameTutorialDone(TutorialIngameDef.SIM_Chat));
		Assert.True(TutorialManager.IsIngameTutorialDone(TutorialIngameDef.LEAGUE));
		Assert.False(TutorialManager.IsIngameTutorialDone(TutorialIngameDef.SIM_Scout));
		Assert.False(TutorialManager.RequestTutorial_Ingame(TutorialIngameDef.SIM_Chat, TutorialIngameDef.LEAGUE));
		Assert.False(TutorialManager.IsTutorial);
	}

	[Fact]
	public void CrewTutorialWaitsOnAHeroListThatIsAlreadyOpen()
	{
		// The "sim" scene with the hero list window open (the scene's objects inactive, so no prefab
		// is loaded; the list's window is active itself).
		GameObject sim = new GameObject("sim");
		sim.SetActive(false);
		SimMain sim_main = sim.AddComponent<SimMain>();
		SimUI sim_ui = sim.AddComponent<SimUI>();
		sim_ui.m_hero_list = sim.AddComponent<HeroListWindowNew>();
		GameObject window = new GameObject("hero_list");
		window.transform.parent = sim.transform;
		sim_ui.m_hero_list.m_full_window = window.AddComponent<FullWindow>();
		SetField(sim_main, "m_sim_ui", sim_ui);
		SetStatic(typeof(SceneManager), "m_SceneObject", sim);

		// s103 finds no crew window, so it goes to the hero list and waits there, frame after frame,
		// for a selected hero.
		TutorialTreatCrew2 phase = new TutorialTreatCrew2();
		typeof(TutorialTreatCrew2).GetMethod("OnTutorialCommand", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
			.Invoke(phase, new object[] { "s103" });
		phase.Update();
		phase.Update();
	}

	[Fact]
	public void IntroFromTheBootDownloadReportsItsStepAndGoesOnToTheSummary()
	{
		StartServer();
		// Inactive once awake: the summary's drama is only named, not loaded (no asset bundles here).
		GameObject drama = new GameObject("drama");
		drama.AddComponent<DramaDataManager>();
		drama.SetActive(false);

		// intro_progress 14 (WaitDownload) starts at once, in the "boot" scene.
		TutorialManager.BeginTutorial_Intro((int)TutorialIntroDef.WaitDownload, null);
		TutorialManager.SceneChanged("boot");
		Assert.True(TutorialManager.IsIntroTutorialPlaying(TutorialIntroDef.WaitDownload));
		Assert.False(TutorialManager.IsIntroDone);

		// The step is reported to the server (the running phase does not answer it itself).
		BootMain.IsDone = true;
		Assert.True(EngineHost.RunUntil(() => m_path != null && !ServerWebAccessManager.Instance(SERVER_TYPE.SIM).IsConnecting, 200000));
		Assert.Equal("/socialsv/game/NotifyTutorialPhase.do", m_path);
		Assert.False(TutorialManager.IsIntroTutorialPlaying(TutorialIntroDef.WaitDownload));

		TutorialManager.SceneChanged("map");
		Assert.True(TutorialManager.IsIntroTutorialPlaying(TutorialIntroDef.GameSummary));
	}

	[Fact]
	public void BattleStartInTheRtsIntroIsAnsweredFromTheTutorialJSONNotTheServer()
	{
		Listen();
		// The start's root objects with the drama manager (UIManager logs that its ui_root prefab is
		// not here before the log is watched), and the phase's drama script from the tutorial download.
		GameRoot.Create();
		m_errors.Watch();
		EngineHost.RunFrames(2);
		Download(Drama.LoadRequierment.FORMAT_PATH + "Tutorial/intro/rts_01.txt", ",WAIT,10");
		Download(TutorialJSONLoader.GetSavePath("UserData_RTS1"), "{\"user_data\":{\"param\":{},\"ships\":[],\"campaign\":[]}}");
		Download(TutorialJSONLoader.GetSavePath("RTS1_START"), "{\"res\":0,\"quest_battle_id\":4321,\"sp_ship_num\":2}");
		BaseData base_data = new BaseData { questList = new Dictionary<int, SvQuestData>() };
		base_data.questList[101] = new SvQuestData { id = 101, bg_model = "sea_01", time_limit = 180 };
		SetStatic(typeof(BaseDataManager), "m_basedata", base_data);

		// The intro reaches RTS_1 only after the TutorialDownload phase, whose "download_tutorial"
		// scene prefab is not here; so the test starts where Advance_Intro goes on after it: RTS_1 in
		// the "battle" scene. Once that has loaded, the phase begins and starts its quest battle.
		TutorialManager.Instance.ChangeSceneThenStartPhase(TutorialIntroDef.RTS_1);
		TutorialManager.SceneChanged("battle");

		// BtlStart's callback got the phase's answer at once: success, and RTS1_START's values.
		Assert.True(TutorialManager.IsIntroTutorialPlaying(TutorialIntroDef.RTS_1));
		Assert.Equal(4321, GameWork.s_map_start_data.m_quest_battle_id);
		Assert.Equal(2, GameWork.s_btl_start_data.sp_ship_num);
		Assert.Equal(BATTLE_ID.QUEST, GameWork.s_btl_start_data.battle_id);
		Assert.Equal("sea_01", GameWork.s_btl_start_data.bg_model);
		Assert.False(BtlStart.IsConnecting());

		// Nothing was sent to the server.
		EngineHost.RunFrames(30);
		Assert.Null(m_path);
		Assert.False(ServerWebAccessManager.Instance(SERVER_TYPE.SIM).IsConnecting);
		Assert.Empty(m_errors);
	}
}
