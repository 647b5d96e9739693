using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The dojo (Dojo.CheckDojoData): it fetches the player's dojo data from the game-server stand-in, then
// asks SceneManager for the dojo scene. The dojo screen itself is a scene prefab that is not here, so
// the scene change is asked for and never ends.
[Collection("Engine")]
public class DojoTests : IDisposable
{
	readonly GameServerStub.Server m_server = new GameServerStub.Server();
	readonly ErrorLog m_errors = new ErrorLog();

	public DojoTests()
	{
		EngineHost.Reset();
		ClearAccessManagerSlots();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", m_server.Start());
		NetworkContext.commonURL = NetworkContext.rootURL;
		// The start's root objects (UIManager logs that its ui_root prefab is not here first).
		GameRoot.Create();
		m_errors.Watch();
		EngineHost.RunFrames(2);
	}

	public void Dispose()
	{
		m_errors.Dispose();
		EngineHost.Reset();
		m_server.Stop();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
	}

	[Fact]
	public void EnteringTheDojoFetchesItsDataThenAsksForTheDojoScene()
	{
		Assert.True(SceneManager.IsDone);
		Dojo.CheckDojoData();
		Assert.True(EngineHost.RunUntil(() => !SceneManager.IsDone, 20000), string.Join("\n", m_errors));

		Assert.Equal("game/DojoGetData.do", m_server.Requests[m_server.Requests.Count - 1].Path);
		Assert.Empty(m_errors);
	}

	[Fact]
	public void TheDojoTopListsTheMembersTheServerSent()
	{
		SetStatic(typeof(Dojo), "s_dojo_data", null);
		Dojo.CheckDojoData();
		Assert.True(EngineHost.RunUntil(() => Dojo.DojoData != null, 20000), string.Join("\n", m_errors));
		Assert.Equal(new[] { "Windmill Master" }, OpenDojoTop());
		Assert.Empty(m_errors);
	}

	[Fact]
	public void TheDojoTopListsTheMembersInTheSortListsUserIdOrder()
	{
		SvDojoMember[] members = new[] { new SvDojoMember { user_id = 302, user_name = "Cook" },
			new SvDojoMember { user_id = 300, user_name = "Abbot" }, new SvDojoMember { user_id = 301, user_name = "Bosun" } };
		SetStatic(typeof(Dojo), "s_dojo_data", new SvDojoData { dojo_member = members });
		Assert.Equal(new[] { "Abbot", "Bosun", "Cook" }, OpenDojoTop());
		Assert.Empty(m_errors);
	}

	// Opens the dojo top on Dojo.DojoData and gives the names its member list shows, in order.
	string[] OpenDojoTop()
	{
		// The dojo scene root, held inactive: its Start would create the tab list from a prefab that is not here.
		GameObject scene = new GameObject("dojo");
		scene.SetActive(false);
		DojoMain main = scene.AddComponent<DojoMain>();
		main.m_ui_main = new GameObject("dojo_tab_list").AddComponent<DojoUI>();
		SetField(main.m_ui_main, "m_bg", Child<UITexture>(main.m_ui_main.gameObject, "bg"));
		SetStatic(typeof(SceneManager), "m_SceneObject", scene);

		// dojo_top_part: the member list's scroll view, list, cell and sort button.
		GameObject top = new GameObject("dojo_top_part");
		DojoUI_Top content = top.AddComponent<DojoUI_Top>();
		SetField(content, "m_tween", new TweenPosition[0]);
		UIPanel view = Child<UIPanel>(top, "members");
		view.SetRect(0f, 0f, 400f, 400f);
		view.gameObject.AddComponent<UIScrollView>().movement = UIScrollView.Movement.Vertical;
		DojoMemberList members = view.gameObject.AddComponent<DojoMemberList>();
		UIDynamicContent list = Child<UIDynamicContent>(view.gameObject, "list");
		list.prefab = new GameObject("dojo_member_cell");
		list.prefab.SetActive(false);
		DojoMemberListCell cell = list.prefab.AddComponent<DojoMemberListCell>();
		foreach (string label in new[] { "m_member_name", "m_pl_level", "m_login_time" })
			SetField(cell, label, Child<UILabel>(list.prefab, label));
		SetField(cell, "m_button", list.prefab.AddComponent<UIEventListener>());
		list.itemLines = 4;
		SetField(members, "m_dynamic_scroll", list);
		SortButton sort = Child<SortButton>(top, "sort");
		SetField(sort, "m_sort_grid", Child<UIGrid>(sort.gameObject, "grid"));
		SetField(sort, "m_sort_title", Child<UILabel>(sort.gameObject, "title"));
		GameObject filter = new GameObject("filter_type");
		filter.AddComponent<FilterTypeButton>().m_toggle = filter.AddComponent<UIToggle>();
		filter.GetComponent<FilterTypeButton>().m_name = filter.AddComponent<UILabel>();
		SetField(sort, "m_filter_type_prefab", filter);
		SetField(members, "m_sort_button", sort);
		SetField(content, "m_member_list", members);

		content.Open();
		EngineHost.RunFrames(3);
		return list.GetChildren().Select(c => c.transform.Find("m_member_name").GetComponent<UILabel>().text).ToArray();
	}
}
