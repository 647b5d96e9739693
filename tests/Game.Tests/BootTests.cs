using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using GameServerStub;
using UnityEngine;
using Xunit;

// The boot chain's network steps against the game-server stand-in on 127.0.0.1, through the scene
// roots as their scenes hold them (get_url, login, basedata, userdata) and the request pipeline the
// first scene's ServerWebAccessInitializer builds.
[Collection("Engine")]
public class BootTests : IDisposable
{
	readonly Server m_server = new Server();
	readonly string m_data = Path.Combine(Path.GetTempPath(), "boot-tests-" + Guid.NewGuid().ToString("N"));
	readonly string m_root;
	// Errors and exceptions the engine loop logs; a test passes only with none.
	readonly ErrorLog m_errors = new ErrorLog(true);

	public BootTests()
	{
		EngineHost.Reset();
		ClearAccessManagerSlots();
		Directory.CreateDirectory(m_data);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", m_data);
		// The download folder is kept from its first use; this test's data folder holds it.
		ABD.ClearDataPath();
		m_root = m_server.Start(0);
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", m_root);
		NetworkContext.commonURL = string.Empty;
		// The first scene's root objects, as the start makes them (UIManager logs that its ui_root
		// prefab is not here before the log is watched).
		GameRoot.Create();
		m_errors.Watch();
		EngineHost.RunFrames(2);
	}

	public void Dispose()
	{
		m_errors.Dispose();
		EngineHost.Reset();
		ABD.Clear();
		m_server.Stop();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
		Directory.Delete(m_data, true);
	}

	static T Scene<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	[Fact]
	public void BootChainStoresUrlsAccountBaseDataAndUserData()
	{
		// ServerWebAccessInitializer's Awake: the facade and one manager (with its control) per server type.
		Assert.NotNull(ServerWebRequestFacade.Instance);
		Assert.NotNull(ServerWebAccessManager.Instance(SERVER_TYPE.SIM));
		Assert.NotNull(ServerWebAccessManager.Instance(SERVER_TYPE.CHAT));
		Assert.NotNull(ServerWebAccessControl.Instance(SERVER_TYPE.SIM));
		Assert.NotNull(ServerWebAccessControl.Instance(SERVER_TYPE.CHAT));

		// BootMain loads login and basedata together, userdata after the login.
		Scene<GetUrlMain>("get_url");
		LoginMain login = Scene<LoginMain>("login");
		BaseDataConnectMain basedata = Scene<BaseDataConnectMain>("basedata");
		Assert.True(EngineHost.RunUntil(() => login.isDone, 3000), string.Join("\n", m_errors));
		UserDataConnectMain userdata = Scene<UserDataConnectMain>("userdata");
		Assert.True(EngineHost.RunUntil(() => basedata.IsCompleted && userdata.IsCompleted, 3000), string.Join("\n", m_errors));

		List<string> paths = m_server.Requests.ConvertAll(r => r.Path);
		Assert.Equal("common/GetUrl.do", paths[0]);
		Assert.True(paths.IndexOf("game/RegistAccount.do") < paths.IndexOf("game/Login.do"));
		Assert.Contains("game/GetBaseData.do", paths);
		Assert.Equal("game/GetUserData.do", paths[paths.Count - 1]);

		// GetUrl: the addresses of the reply (the request base with its scheme in capitals).
		Assert.Equal("HTTP" + m_root.Substring(4), NetworkContext.commonURL);
		Assert.Equal(m_root + "assets/", NetworkContext.assetURL);
		Assert.Equal(m_root + "chat/", NetworkContext.chatURL);
		// First run: the account the server registered is kept and used for the login.
		Assert.Equal("100001", PlayerPrefs.GetString("account_id"));
		Server.Request regist = m_server.Requests.Find(r => r.Path == "game/RegistAccount.do");
		Assert.Equal(PlayerPrefs.GetString("account_uuid"), regist.Fields["uuid"]);
		Assert.Equal("100001", m_server.Requests.Find(r => r.Path == "game/Login.do").Fields["account_id"]);
		Assert.Equal(16, login.tutorialData.intro_progress);
		Assert.False(login.isKiyakuRenewed);
		// Base data and user data as the managers keep them.
		Assert.Equal(2, Array.Find(BaseDataManager.GetBaseData().resCodeList, c => c.res == 999).state);
		Assert.Equal("Captain", UserDataManager.Param.name);
		Assert.Equal(1000, UserDataManager.Param.gold);
		Assert.Empty(m_errors);
	}

	[Fact]
	public void ErrorReplyTakesTheErrorTypeOfTheBaseData()
	{
		Scene<GetUrlMain>("get_url");
		BaseDataConnectMain basedata = Scene<BaseDataConnectMain>("basedata");
		Assert.True(EngineHost.RunUntil(() => basedata.IsCompleted, 3000), string.Join("\n", m_errors));

		// A reply with res 301, which the base data's resCodeList gives state 1 (a plain dialog).
		string file = Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "data", "game", "SearchFriend.json");
		File.WriteAllText(file, "{\"res\":301,\"msg\":\"No such captain.\"}");
		try
		{
			// The dialog has no prefab here: its request is taken and shows nothing.
			NetworkExceptionDialog.Disabled = true;
			bool? ok = null;
			ServerWebResponse got = null;
			new ConnectBase().Request(GameSearchFriendRequest.Create(123456), (success, res) => { ok = success; got = res; });
			Assert.True(EngineHost.RunUntil(() => ok != null, 3000), string.Join("\n", m_errors));

			Assert.False(ok);
			Assert.Equal(301, got.res_code);
			Assert.Equal("No such captain.", got.exception.Message);
			// A fatal type (2) would hold the manager in its retry wait.
			Assert.False(ServerWebAccessManager.Instance(SERVER_TYPE.SIM).IsConnecting);
			Assert.Empty(m_errors);
		}
		finally
		{
			NetworkExceptionDialog.Disabled = false;
			File.Delete(file);
		}
	}

	[Fact]
	public void DownloadThatCannotBeStoredEndsInAnError()
	{
		Scene<GetUrlMain>("get_url");
		Assert.True(EngineHost.RunUntil(() => GetUrlMain.Instance.isDone, 3000), string.Join("\n", m_errors));

		// A plain file of the asset host, whose place in the download folder is taken by a folder.
		DownloadData data = new DownloadData { type = ABD.FILE_TYPE_RAWDATA, path = "Assets/Download/Data/", file = "Localization_AssetBundle", ext = "txt", id = "localization" };
		Directory.CreateDirectory(ABD.GetAssetDownloadPath() + data.path + data.file + "." + data.ext);
		AssetBundleDownloadRoutine routine = new GameObject("download").AddComponent<AssetBundleDownloadRoutine>();
		routine.AddDownload(data);
		Assert.True(routine.DownloadStart(false, 0));

		Assert.True(EngineHost.RunUntil(() => !routine.IsDownload, 3000), string.Join("\n", m_errors));
		Assert.NotNull(routine.Exception);
		Assert.Equal(DownloadData.STATE.DL_ERROR, data.state);
		Assert.Empty(m_errors);
	}

	[Fact]
	public void CommonLoadBringsTheServersTablesAndLocalization()
	{
		// The first scene's managers of the download.
		AssetBundleData lists = UnityEngine.Object.FindObjectOfType<AssetBundleData>();
		Scene<GetUrlMain>("get_url");
		Assert.True(EngineHost.RunUntil(() => GetUrlMain.Instance.isDone, 3000), string.Join("\n", m_errors));

		// The download scene: the lists of the asset host, then the state of each file.
		bool listed = false;
		lists.StartSequence(() => listed = true, e => m_errors.Add(e.ToString()));
		Assert.True(EngineHost.RunUntil(() => listed, 3000), string.Join("\n", m_errors));
		foreach (DownloadData item in ABD.Data) item.CheckState();
		Assert.Equal(45, ABD.CategoryDictionary["const"].Count);

		// The "const" and "common" bundles: fetched by a first load, read by the load the boot makes.
		// (Unpacking runs on a thread while frames go on without waiting, hence the many frames.)
		Assert.True(AssetBundleManager.Load("common_load"));
		Assert.True(EngineHost.RunUntil(() => AssetBundleManager.IsDone, 30000), string.Join("\n", m_errors));
		Assert.True(AssetBundleManager.Load("common_load"));
		DataTableManager.LoadCommonLoad();
		Assert.True(EngineHost.RunUntil(() => AssetBundleManager.IsDone && !DataTableManager.IsLoading(), 30000), string.Join("\n", m_errors));
		LocalizationManager.SetLanguage(1);
		LocalizationManager.LoadAssetBundle();

		UIDialogData quit = DataTableManager.GetData<UIDialogData>((int)DIALOG_KIND.APPLICATION_QUIT);
		Assert.Equal(DialogBase.Type.NoYes, quit.dialog_type);
		Assert.Equal("Quit the game?", Localization.Get(quit.context));
		Assert.Equal("Connecting", Localization.Get("CONNECTING"));
		Assert.Empty(m_errors);
	}
}

// A master-data table as the download brings it: a text file in an asset bundle (a zip archive in the
// engine stand-in) registered where AssetBundleData looks, read by the scene's loader into DataTableManager.
[Collection("Engine")]
public class MasterDataTests : IDisposable
{
	public MasterDataTests()
	{
		EngineHost.Reset();
	}

	public void Dispose()
	{
		ABD.Clear();
		EngineHost.Reset();
	}

	[Fact]
	public void SceneTableIsReadFromItsBundleAndRowsFoundByKey()
	{
		// motion_data.txt as TextReader reads it: type, row count, then each row, every field followed by a comma.
		string text = "BtlMotionData,2,"
			+ "7,1,0,1,0,0,0,1.5,0,attack,0,0,"
			+ "8,0,0,0,0,1,0,1,0,jump,7,0,";
		MemoryStream zip = new MemoryStream();
		using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
		using (StreamWriter writer = new StreamWriter(archive.CreateEntry("Assets/Download/Data/GameConst/motion_data.txt").Open()))
			writer.Write(text);
		DownloadData data = new DownloadData { type = "asset", path = "Assets/Download/Data/GameConst/", file = "motion_data", ext = "txt", category = "const" };
		data.asset = AssetBundle.LoadFromMemory(zip.ToArray());
		ABD.DataDictionary[data.path + data.file + "." + data.ext] = data;

		// The "sim" scene's tables.
		Assert.True(DataTableManager.Load("sim"));
		Assert.True(EngineHost.RunUntil(() => !DataTableManager.IsLoading(), 10));

		BtlMotionData jump = DataTableManager.GetData<BtlMotionData>(8);
		Assert.Equal("jump", jump.name);
		Assert.Equal(1, jump.muteki);
		Assert.Equal((BTL_MOTION)7, jump.next_motion_id);
		Assert.Equal(1.5f, DataTableManager.GetData<BtlMotionData>(7).scale);
		Assert.Null(DataTableManager.GetData<BtlMotionData>(9));

		// Leaving the scene drops its tables.
		DataTableManager.Unload("sim");
		Assert.Null(DataTableManager.GetData<BtlMotionData>(8));
	}

	[Fact]
	public void TableMissingFromTheDownloadLeavesTheLaterTablesRead()
	{
		// Of the conquest tables only the second, the site effects, is in the download.
		string text = "ConquestBattleSiteEffectData,1,5,1.5,1,1,1,1,1,0,0,";
		MemoryStream zip = new MemoryStream();
		using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
		using (StreamWriter writer = new StreamWriter(archive.CreateEntry("Assets/Download/Data/GameConst/conquest_battle_site_effect_data.txt").Open()))
			writer.Write(text);
		DownloadData data = new DownloadData { type = "asset", path = "Assets/Download/Data/GameConst/", file = "conquest_battle_site_effect_data", ext = "txt", category = "const" };
		data.asset = AssetBundle.LoadFromMemory(zip.ToArray());
		ABD.DataDictionary[data.path + data.file + "." + data.ext] = data;

		Assert.True(DataTableManager.Load("conquest_battles_attack_map"));
		Assert.True(EngineHost.RunUntil(() => !DataTableManager.IsLoading(), 10));
		Assert.Equal(1.5f, DataTableManager.GetData<ConquestBattleSiteEffectData>(5).atk_rate);
		DataTableManager.Unload("conquest_battles_attack_map");
	}
}
