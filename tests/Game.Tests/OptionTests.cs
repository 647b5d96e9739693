using UnityEngine;
using Xunit;

// The options: the settings tab (OptionContents02) as the option window shows it, its switches
// saved on the device and read back when the tab opens again, the simulation-battle switch kept by
// the server (GameSetConfig through the game-server stand-in); the saved language choosing the
// asset folder. The tab's prefab is not here; the test builds its toggle buttons.
[Collection("Engine")]
public class OptionTests : GameServerTest
{
	UIButton[] m_buttons;
	UIButton[] m_simulation;

	public override void Dispose()
	{
		PlayerPrefs.DeleteKey("OPTION_BGM");
		PlayerPrefs.DeleteKey("use_language");
		PlayerPrefs.Save();
		base.Dispose();
	}

	// The tab with its eight ON/OFF pairs and the simulation-battle pair.
	OptionContents02 OpenTab()
	{
		GameObject root = new GameObject("option_contents_02");
		root.SetActive(false);
		OptionContents02 tab = root.AddComponent<OptionContents02>();
		m_buttons = new UIButton[16];
		for (int i = 0; i < m_buttons.Length; i++) m_buttons[i] = Toggle(root, "button_" + i);
		m_simulation = new[] { Toggle(root, "simulation_on"), Toggle(root, "simulation_off") };
		SetField(tab, "m_buttons", m_buttons);
		SetField(tab, "m_simulation_battle_buttons", m_simulation);
		root.SetActive(true);
		return tab;
	}

	static UIButton Toggle(GameObject root, string name)
	{
		UIButton button = Child<UIButton>(root, name);
		button.gameObject.AddComponent<UIToggle>();
		return button;
	}

	static bool On(UIButton button)
	{
		return button.GetComponent<UIToggle>().value;
	}

	[Fact]
	public void SwitchesAreKeptAndShownWhenTheTabOpensAgain()
	{
		UserDataManager.SimuBttlFlg = 0;
		OptionContents02 tab = OpenTab();
		Assert.True(On(m_buttons[0]));
		Assert.True(On(m_simulation[1]));

		tab.OnClickBgmOff();
		tab.OnClickSimulationOn();
		Assert.True(EngineHost.RunUntil(() => UserDataManager.SimuBttlFlg == 1, WAIT));
		Assert.Equal("1", Fields("game/SetConfig.do")["type"]);
		Assert.Equal("1", Fields("game/SetConfig.do")["val"]);
		// Already on: nothing more is sent.
		tab.OnClickSimulationOn();
		EngineHost.RunFrames(200);
		Assert.Single(Sent());

		OpenTab();
		Assert.False(On(m_buttons[0]));
		Assert.True(On(m_buttons[1]));
		Assert.True(On(m_simulation[0]));
		Assert.False(GameFunction.IsEnabled_BGM());
		Assert.Empty(m_errors);
	}

	[Fact]
	public void SavedLanguageChoosesTheAssetFolder()
	{
		SaveContext.language = 1;
		Assert.StartsWith(NetworkContext.assetURL + "en/", ABD.PATCH_SERVER_URL);
		// A language the game does not know falls back to Japanese.
		SaveContext.language = 7;
		Assert.StartsWith(NetworkContext.assetURL + "jp/", ABD.PATCH_SERVER_URL);
	}
}
