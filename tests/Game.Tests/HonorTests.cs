using System;
using UnityEngine;
using Xunit;

// Titles: HonorWindow as the player panel opens it (CreateAndOpen), its list from GameGetHonorList,
// a title picked and set with GameSetHonor through the game-server stand-in, the new title reported
// to the opener. The window and cell prefabs and the full-window frame are not here; the test builds
// the window's list and buttons and a cell as the prefabs hold them, and does what CreateAndOpen does
// once the prefab is loaded.
[Collection("Engine")]
public class HonorTests : GameServerTest
{
	// The title cell: its button, labels, marks and background.
	static GameObject CellPrefab()
	{
		GameObject go = new GameObject("honor_cell");
		go.SetActive(false);
		HonorCell cell = go.AddComponent<HonorCell>();
		cell.m_button = Child<UIEventListener>(go, "button");
		SetField(cell, "m_number", Child<UILabel>(go, "number"));
		SetField(cell, "m_rank", Child<UILabel>(go, "rank"));
		SetField(cell, "m_sprite", Child<UISprite>(go, "bg"));
		foreach (string mark in new[] { "m_selected", "m_new_icon", "m_in_use_icon" })
			SetField(cell, mark, new GameObject(mark));
		return go;
	}

	[Fact]
	public void PickedTitleIsSetOnTheServerAndReportedToTheOpener()
	{
		GameObject root = new GameObject("honor_window");
		root.SetActive(false);
		root.AddComponent<UIPanel>().SetRect(0f, 0f, 400f, 400f);
		root.AddComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
		HonorWindow window = root.AddComponent<HonorWindow>();
		window.m_button_event = Child<UIEventListener>(root, "set");
		UIButton set_button = window.m_button_event.gameObject.AddComponent<UIButton>();
		SetField(window, "m_set_button", set_button);
		UIDynamicContent list = Child<UIDynamicContent>(root, "list");
		list.prefab = CellPrefab();
		list.itemLines = 4;
		SetField(window, "m_honorary_title_list", list);
		SvHonorInfo changed = null;
		SetField(window, "m_honorChangeEvent", (Action<SvHonorInfo>)(h => changed = h));
		root.SetActive(true);

		window.Setup();
		window.ServerRequest();
		Assert.True(EngineHost.RunUntil(() => list.GetChildren().Count == 2, WAIT));
		Assert.False(set_button.isEnabled);
		// Nothing is set before a title is picked.
		window.m_button_event.onClick(window.m_button_event.gameObject);
		EngineHost.RunFrames(200);
		Assert.Equal(new[] { "game/GetHonorList.do" }, Sent());

		HonorCell second = list.GetChildren()[1].transform.GetComponent<HonorCell>();
		Assert.Equal("Season 2", second.transform.Find("number").GetComponent<UILabel>().text);
		second.m_button.onClick(second.m_button.gameObject);
		Assert.True(set_button.isEnabled);
		window.m_button_event.onClick(window.m_button_event.gameObject);

		Assert.True(EngineHost.RunUntil(() => changed != null, WAIT));
		Assert.Equal("502", Fields("game/SetHonor.do")["uniq_id"]);
		Assert.Equal(502L, changed.uniq_id);
		Assert.Empty(m_errors);
	}
}
