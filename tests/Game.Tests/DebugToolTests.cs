using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using MergeFormationTool;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The debug tools as their scenes hold them. The scenes are not here, so the tests build the objects
// a scene would hold (inactive, so Awake runs once the references are set).
[Collection("Engine")]
public class DebugToolTests : IDisposable
{
	readonly ErrorLog m_errors = new ErrorLog();
	readonly string m_dir = Path.Combine(Path.GetTempPath(), "debug-tool-tests-" + Guid.NewGuid().ToString("N"));

	public DebugToolTests()
	{
		EngineHost.Reset();
		m_errors.Watch();
	}

	public void Dispose()
	{
		m_errors.Dispose();
		EngineHost.Reset();
		Environment.SetEnvironmentVariable("MERGE_FORMATION_ROOT", null);
		if (Directory.Exists(m_dir)) Directory.Delete(m_dir, true);
	}

	static BtlShipFormationData Formation(int id, string code_name)
	{
		return new BtlShipFormationData(new IdKey(id), code_name, 0f, 0f, 90f,
			new[] { new BtlShipFormationOneData(20010000, 1, 10f, 20f) }, new BtlVictoryConditionData[0]);
	}

	static void WriteFormations(string path, params BtlShipFormationData[] formations)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		using (var tw = new global::TextWriter(path))
		{
			tw.WriteString("BtlShipFormationData");
			tw.WriteInt32(formations.Length);
			foreach (var f in formations) f.TextWrite(tw);
		}
	}

	MergeFormation_Input Input(GameObject root, string name)
	{
		MergeFormation_Input input = Child<MergeFormation_Input>(root, name);
		Dropdown drop_down = Child<Dropdown>(root, name + "_versions");
		drop_down.captionText = Child<Text>(root, name + "_caption");
		SetField(input, "dropDown", drop_down);
		SetField(input, "modeRoots", new[] { new GameObject(name + "_list"), new GameObject(name + "_free") });
		return input;
	}

	[Fact]
	public void FormationToolMergesTheNewFormationsOfOneFileIntoTheOther()
	{
		// The tool's fixed D:\Project\... folder stands for the test's folder; the report is written
		// in Shift_JIS, which Unity's runtime carries and .NET has as a code-page provider.
		Environment.SetEnvironmentVariable("MERGE_FORMATION_ROOT", m_dir);
		Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

		GameObject root = new GameObject("merge_formation");
		root.SetActive(false);
		MergeFormation_Context context = root.AddComponent<MergeFormation_Context>();
		SetField(context, "title", Child<Text>(root, "title"));
		MergeFormation_Input src = Input(root, "src");
		MergeFormation_Input dst = Input(root, "dst");
		SetField(context, "srcInput", src);
		SetField(context, "dstInput", dst);
		MergeFormation_Dialog dialog = Child<MergeFormation_Dialog>(root, "dialog");
		SetField(dialog, "message", Child<Text>(root, "message"));
		SetField(dialog, "btnRoots", new[] { new GameObject("ok"), new GameObject("yes_no") });
		SetField(context, "dialog", dialog);
		SetField(context, "version", new MergeFormationTool_Version());
		MergeFormation_Message msg = new MergeFormation_Message();
		Type msg_data = typeof(MergeFormation_Message).GetNestedType("MsgData", BindingFlags.NonPublic);
		SetField(msg, "msgData", Array.CreateInstance(msg_data, 0));
		SetField(context, "msg", msg);
		root.SetActive(true);

		context.Setup();
		src.OnChanged_DropDown(2);   // a branch: rom_ver200
		Assert.StartsWith(m_dir, src.Path);
		Assert.StartsWith(m_dir, dst.Path);   // trunk

		WriteFormations(src.Path, Formation(1, "beta"), Formation(7, "gamma"));
		WriteFormations(dst.Path, Formation(1, "alpha"), Formation(2, "beta"));

		context.ShowComfirmDialog();
		dialog.OnClicked_YES();

		string merged_path = Path.Combine(Application.dataPath, "Tool", "EditFormation", "Data", "GameConst", "formation_data.txt");
		var reader = new global::TextReader(File.ReadAllBytes(merged_path));
		File.Delete(merged_path);
		reader.ReadString();
		int count = reader.ReadInt32();
		var merged = new List<string>();
		for (int i = 0; i < count; i++)
		{
			var f = new BtlShipFormationData();
			f.TextRead(reader);
			merged.Add(f.key.id + ":" + f.code_name);
		}
		// beta is already in the target; gamma is new and takes the next id after the target's last.
		Assert.Equal(new[] { "1:alpha", "2:beta", "3:gamma" }, merged);
		Assert.Empty(m_errors);
	}

	[Fact]
	public void DebugAccountListIsSavedAndLoadedBack()
	{
		string path = Path.Combine(Application.persistentDataPath, "account.txt");
		File.Delete(path);
		PlayerPrefs.SetString("account_id", "dbg0001");
		try
		{
			// The account already selected is saved to the list without a registration.
			var save = new GameObject("debug_scene").AddComponent<DebugAccountDataSave>();
			save.StartGame("local", "dbg0001", "first", () => { });

			var loaded = new GameObject("debug_scene_again").AddComponent<DebugAccountDataSave>();
			Assert.Equal(new[] { "", "dbg0001" }, loaded.GetAccountIds("local"));
			Assert.Equal("first", loaded.GetMemo("local", loaded.GetAccountIndex("local", "dbg0001")));
			Assert.False(loaded.HasAccount("other", "dbg0001"));
			Assert.Empty(m_errors);
		}
		finally
		{
			File.Delete(path);
			PlayerPrefs.DeleteKey("account_id");
		}
	}

	[Fact]
	public void DebugAccountSceneRegistersAnAccountAndKeepsItsId()
	{
		GameServerStub.Server server = new GameServerStub.Server();
		ClearAccessManagerSlots();
		// DbgDbgRegistAccount turns "http:" into "https:"; the stand-in's scheme in capitals is left alone.
		NetworkContext.commonURL = server.Start(0).Replace("http:", "HTTP:");
		try
		{
			// The start's root objects (UIManager logs that its ui_root prefab is not here), and the
			// get_url scene that the scene's Awake loads, empty: the URL it would fetch is set above.
			GameRoot.Create();
			m_errors.Clear();
			Resources.Packed["Prefabs/Scenes/get_url"] = new GameObject("get_url");
			PlayerPrefs.SetInt("UNITY5_READY", 1);
			new GameObject("debug_account").AddComponent<DebugAccountMain>();
			Assert.True(EngineHost.RunUntil(() => PlayerPrefs.GetString("account_id") == "900001", 3000), string.Join("\n", m_errors));

			GameServerStub.Server.Request sent = Assert.Single(server.Requests);
			Assert.Equal("dbg/DbgRegistAccount.do", sent.Path);
			Assert.Equal("2", sent.Fields["platform_type"]);
			Assert.Equal(1, PlayerPrefs.GetInt("UNITY5_READY"));
			Assert.Empty(m_errors);
		}
		finally
		{
			server.Stop();
			PlayerPrefs.DeleteAll();
		}
	}
}
