using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The window prefabs are not here, so the tests build the objects a prefab would hold (inactive,
// so Awake runs once the references are set, as when Unity instantiates a prefab) and hand the
// frame to the content as WindowBase.Create does.
[Collection("Engine")]
public class WindowTests : IDisposable
{
	// Errors and exceptions the engine loop logs; a test passes only with none.
	readonly ErrorLog m_errors = new ErrorLog();

	public WindowTests()
	{
		EngineHost.Reset();
		m_errors.Watch();
	}

	public void Dispose()
	{
		m_errors.Dispose();
		EngineHost.Reset();
	}

	[Fact]
	public void DialogReplyReachesTheOpenersCallback()
	{
		GameObject root = new GameObject("dialog_");
		root.SetActive(false);

		// Frame.
		WindowBase window = WindowFrame(root);

		// Content: the common dialog.
		DialogMessage dialog = root.AddComponent<DialogMessage>();
		DialogParts(dialog, root);
		root.SetActive(true);
		dialog.SetWindow(window);

		// The opener's registration, as DialogMessage.Open does it.
		List<WindowResponse.Reply> replies = new List<WindowResponse.Reply>();
		bool opened = false;
		dialog.SetDelegate(() => opened = true, rep => replies.Add(rep));
		dialog.SetTexts(DialogBase.Type.NoYes, "Leave the guild?", "Guild", "Yes", "No");
		dialog.Open();
		Assert.True(EngineHost.RunUntil(() => opened, 10));
		Assert.Equal("Guild", window.TitleText);
		Assert.Empty(replies);

		// The player taps the deny button.
		UIEventListener deny = dialog.m_noYes.m_button_deny;
		deny.onClick(deny.gameObject);
		Assert.True(EngineHost.RunUntil(() => replies.Count > 0, 10));
		EngineHost.RunFrames(2);

		Assert.Equal(new[] { WindowResponse.Reply.Deny }, replies);
		Assert.Equal(WindowResponse.Reply.No, replies[0]);
		Assert.False(window.IsClosing);
		Assert.Empty(m_errors);
	}

	[Fact]
	public void BackKeyClosesTheOpenWindowUnlessLockedOrTakenByTheOpener()
	{
		GameObject root = new GameObject("window");
		root.SetActive(false);
		WindowBase window = WindowFrame(root);
		root.SetActive(true);
		bool closed = false;
		window.ClosedDelegate = () => closed = true;
		window.Open();
		EngineHost.RunFrames(2);

		// The back key reaches the window as StaticManager sends it.
		window.BackKeyLock = true;
		root.SendMessage("SendMessageBack");
		EngineHost.RunFrames(2);
		Assert.False(closed);

		window.BackKeyLock = false;
		bool taken = false;
		window.AndroidBackKeyDelegate = () => taken = true;
		root.SendMessage("SendMessageBack");
		Assert.True(taken);
		Assert.False(window.IsClosing);

		window.AndroidBackKeyDelegate = null;
		root.SendMessage("SendMessageBack");
		Assert.True(EngineHost.RunUntil(() => closed, 10));
		Assert.Empty(m_errors);
	}

	[Fact]
	public void DynamicContentShowsTheItemsOfTheScrollPosition()
	{
		GameObject view = new GameObject("scroll_view");
		UIPanel panel = view.AddComponent<UIPanel>();
		panel.SetRect(0f, 0f, 300f, 250f);
		UIScrollView scroll = view.AddComponent<UIScrollView>();
		scroll.movement = UIScrollView.Movement.Vertical;
		UIDynamicContent list = Child<UIDynamicContent>(view, "list");
		list.prefab = new GameObject("cell");
		list.itemHeight = 100f;
		list.itemsParLine = 2;
		list.itemLines = 4;

		// item index -> cell it is shown in
		Dictionary<int, Transform> shown = new Dictionary<int, Transform>();
		list.Initialize(13, (i, t) => shown.Add(i, t), (i, t) => Assert.True(shown.Remove(i)));
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7 }, Sorted(shown.Keys));
		Assert.Equal(-100f, shown[3].localPosition.y);
		Assert.True(list.CanScroll());

		// Scrolled 2.5 lines down: lines 2..5, which hold items 4..11.
		scroll.MoveRelative(new Vector3(0f, 250f, 0f));
		EngineHost.RunFrames(1);
		Assert.Equal(new[] { 4, 5, 6, 7, 8, 9, 10, 11 }, Sorted(shown.Keys));
		Assert.Equal(-500f, shown[10].localPosition.y);
		Assert.Equal(8, list.GetChildren().Count);

		// The last line (item 12 alone) at the bottom of the 250-high view.
		list.ScrollToEndLine();
		Assert.Equal(new[] { 8, 9, 10, 11, 12 }, Sorted(shown.Keys));

		// Fewer items, position kept within the shorter list.
		list.Reset(4);
		Assert.Equal(new[] { 0, 1, 2, 3 }, Sorted(shown.Keys));
		Assert.False(list.CanScroll());
		Assert.Empty(m_errors);
	}

	[Fact]
	public void ShortTextWithATagMarkAfterAnIconTextIsShownAsItIs()
	{
		// The icon that the labels' icon tags place.
		GameObject holder = new GameObject("packed");
		holder.SetActive(false);
		UISprite icon = Child<UISprite>(holder, "UIIcon");
		icon.atlas = Child<UIAtlas>(holder, "atlas");
		icon.gameObject.AddComponent<UIIcon>();
		Resources.Packed["Prefabs/Interfaces/UIIcon"] = icon.gameObject;
		SetStatic(typeof(StringTagProcessor), "initialized", false);
		try
		{
			UICustomLabel price = new GameObject("price").AddComponent<UICustomLabel>();
			price.SetTagText("<icon=gold_24> 500");
			Assert.Single(price.m_icons);

			// The icon's name written before its tag stays a word; the icon takes the tag's place.
			UICustomLabel reward = new GameObject("reward").AddComponent<UICustomLabel>();
			reward.SetTagText("gold_24 for <icon=gold_24>5");
			Assert.StartsWith("gold_24 for  ", reward.text);
			Assert.StartsWith("gold_24 for  ", reward.updatableTagText);
			Assert.Equal(12, reward.m_placer[0].start_idx);

			// A label short enough not to be scanned for tags.
			UICustomLabel level = new GameObject("level").AddComponent<UICustomLabel>();
			Assert.Equal("Lv<10", level.SetTagText("Lv<10"));
			Assert.Equal("Lv<10", level.text);
			Assert.Null(level.m_icons);
			Assert.Empty(m_errors);
		}
		finally
		{
			SetStatic(typeof(StringTagProcessor), "initialized", false);
		}
	}

	[Fact]
	public void ButtonSelectedOnAwakePlaysItsSelectAndBlinkClips()
	{
		GameObject go = new GameObject("select_button");
		go.SetActive(false);
		Animation anim = go.AddComponent<Animation>();
		UISelectButton button = go.AddComponent<UISelectButton>();
		button.selectedOnAwake = true;
		button.animStates = new[] {
			new UISelectButton.AnimClipDef { type = UISelectButton.AnimType.Select, clip = new AnimationClip { length = 1f } },
			new UISelectButton.AnimClipDef { type = UISelectButton.AnimType.Blink, clip = new AnimationClip { length = 1f, wrapMode = WrapMode.Loop } } };
		go.SetActive(true);

		Assert.True(anim.IsPlaying("Select"));
		Assert.True(anim.IsPlaying("Blink"));
	}

	[Fact]
	public void CheckBoxDialogFromDialogDataShowsItsDenyLabel()
	{
		SetStatic(typeof(UIManager), "m_Root", new GameObject("ui_root").AddComponent<UIRoot>());
		try
		{
			// The check box dialog's prefab: frame, the common dialog's parts, the box and its label.
			CheckBoxDialog content = PackWindow<CheckBoxDialog>("Common/checkbox_dialog");
			DialogParts(content, content.gameObject);
			content.m_check_box = Child<UIToggle>(content.gameObject, "check_box");
			content.m_check_box_label = Child<UILabel>(content.gameObject, "check_box_label");

			UIDialogData data = new UIDialogData("Download", "Download the new data now?", DialogBase.Type.NoYes, "Now", "Later");
			CheckBoxDialog dialog = CheckBoxDialog.Open(data, null, rep => { }, check => { }, "Don't ask again");
			Assert.Equal("Now", dialog.m_noYes.m_text_accept.text);
			Assert.Equal("Later", dialog.m_noYes.m_text_deny.text);
			Assert.Empty(m_errors);
		}
		finally
		{
			SetStatic(typeof(UIManager), "m_Root", null);
		}
	}

	// ---- windows opened without a close callback, as their callers open them

	[Fact]
	public void WindowsOpenedWithoutACloseCallbackCloseWhenThePlayerClosesThem()
	{
		ClearAccessManagerSlots();
		// The server refuses every request with a plain error (res 301, state 1).
		List<string> asked = new List<string>();
		using ReplyServer server = new ReplyServer(request => { lock (asked) asked.Add(request.Url.AbsolutePath); return "{\"res\":301}"; });
		NetworkContext.commonURL = server.RootURL + "socialsv/";
		// The start's root objects (UIManager logs that its ui_root prefab is not here) and a UI root.
		GameRoot.Create();
		m_errors.Clear();
		SetStatic(typeof(UIManager), "m_Root", new GameObject("ui_root").AddComponent<UIRoot>());
		try
		{
			BaseData data = NewBaseData();
			data.itemTrainingList = new[] { new SvItemTrainingData { item_category = ItemDef.MONKEY, item_id = 1, name = "Monkey", rarity = 1 } };
			data.resCodeList = new[] { new SvResCodeData { res = 301, state = 1 } };
			// A ship part with three levels.
			data.shipObjectList = new Dictionary<int, SvShipObjectData> { { 401, new SvShipObjectData { id = 401, obj_name = "Cannon", level = new[] {
				new SvShipObjectLevelData { level_id = 1 }, new SvShipObjectLevelData { level_id = 2, gold = 100 }, new SvShipObjectLevelData { level_id = 3, gold = 200 },
			} } } };
			BaseDataManager.SetBaseData(data);
			UserDataManager.SetUserData(NewUserData(), true);
			// The error dialog has no prefab here: its request is taken and shows nothing.
			NetworkExceptionDialog.Disabled = true;

			PackWindow<ComposeItemWindow>("Compose/compose_item_window", "m_description", "m_fravor", "m_texture", "m_rarity_star", "m_rarity_grid");
			ClosesOnTap(ComposeItemWindow.Open(ItemDef.MONKEY, 1));
			// The battle menu once its league data was refused.
			PackWindow<PvPBattleSelectWindow>("Common/battle_menu_select_window");
			PvPBattleSelectWindow menu = PvPBattleSelectWindow.Open(null);
			Assert.True(EngineHost.RunUntil(() => !ServerWebAccessManager.Instance(SERVER_TYPE.SIM).IsConnecting, 3000));
			Assert.Equal(new[] { "/socialsv/game/GetLeagueMenu.do" }, asked);
			ClosesOnTap(menu);
			// The grand arena decks of the player, none set yet.
			GrandArenaPreviewWindow preview = PackWindow<GrandArenaPreviewWindow>("Common/sortie_party_preview_window");
			GrandAreanaDeck deck = Child<GrandAreanaDeck>(preview.gameObject, "deck");
			SetField(deck, "m_button_text", Child<UILabel>(deck.gameObject, "caption"));
			SetField(preview, "m_deck", new[] { deck });
			ClosesOnTap(GrandArenaPreviewWindow.Open(new[] { new SvDeckData() }, "Decks"));
			// The rewards of a quest that drops nothing.
			QuestItemWindow rewards = PackWindow<QuestItemWindow>("Map/quest_item_window", "m_scroll_view");
			SetField(rewards, "m_list_root", Child<UIGrid>(rewards.gameObject, "list").transform);
			ClosesOnTap(QuestItemWindow.Open(new List<SvItemData>(), new List<SvFixedItemData>(), null));
			// The landmark won in a quest, shown until the player presses OK.
			DataTableManager.AddData(typeof(ClLandmarkLevelData), new Dictionary<IPrimaryKey, object> {
				{ new LevelKey(11, 1), new ClLandmarkLevelData { preview_texture = "lm_market_01" } },
			});
			PackWindow<MapLandmarkGotWindow>("Map/questclear_landmark_window", "m_name", "m_ok_button", "m_texture");
			ClosesOnTap(MapLandmarkGotWindow.Open(11, null), "m_ok_button");
			// The upgrade of the part at level 1, which the player cancels.
			SimObjInfoWindow2 upgrade = PackWindow<SimObjInfoWindow2>("Sim/sim_obj_info_window_2", "m_obj_info_cell", "m_upgrade_button", "m_upgrade_label",
				"m_upgrading_label", "m_upgrade_cost", "m_now_level", "m_next_level", "m_now_gold", "m_up_button", "m_down_button", "m_max_button", "m_max_button_text");
			SetField(upgrade.transform.Find("m_obj_info_cell").GetComponent<ShipObjInfoCell>(), "m_status", new ShipObjInfoCellStatus[0]);
			ClosesOnTap(SimObjInfoWindow2.Open(new SvShipObjectOne { obj_id = 401, level = 1 }, null));
			// The single-level upgrade of the same part, which the player cancels.
			SimObjInfoWindow info = PackWindow<SimObjInfoWindow>("Sim/sim_obj_info_window", "m_now_level", "m_next_level");
			info.m_obj_info_cell = Child<ShipObjInfoCell>(info.gameObject, "cell");
			SetField(info.m_obj_info_cell, "m_status", new ShipObjInfoCellStatus[0]);
			info.m_upgrade_button = Child<UIButton>(info.gameObject, "upgrade");
			info.m_upgrade_label = Child<UILabel>(info.gameObject, "upgrade_label");
			info.m_upgrading_label = Child<UICustomLabel>(info.gameObject, "upgrading_label");
			info.m_upgrade_cost = Child<UICustomLabel>(info.gameObject, "cost");
			ClosesOnTap(SimObjInfoWindow.Open(new SvShipObjectOne { obj_id = 401, level = 1 }, null));
			// The ship won in a quest, shown until the player presses OK.
			data.shipList[5001] = new SvShipData { id = 5001, ship_name = "Sloop", level = new[] { new SvShipLevelData { level_id = 1 } } };
			DataTableManager.AddData(typeof(ClItemData), new Dictionary<IPrimaryKey, object> { { new IdKey(4), new ClItemData { name_type = ITEM_NAME_TYPE.SHIP } } });
			DataTableManager.AddData(typeof(ClShipLevelData), new Dictionary<IPrimaryKey, object> { { new LevelKey(5001, 1), new ClShipLevelData { texture_name = "sloop" } } });
			PackWindow<MapShipGotWindow>("Map/questclear_ship_window", "m_ship_name", "m_ok_button", "m_ship_texture");
			ClosesOnTap(MapShipGotWindow.Open(new[] { 5001 }, null), "m_ok_button");
			Assert.Empty(m_errors);
		}
		finally
		{
			NetworkExceptionDialog.Disabled = false;
			SetStatic(typeof(UIManager), "m_Root", null);
		}
	}

	// The common dialog's parts on root, as its prefab holds them: the scroll view with the text, the
	// frame, and the accept and deny buttons with their labels.
	static void DialogParts(DialogBase dialog, GameObject root)
	{
		UIScrollView scroll = Child<UIScrollView>(root, "scroll");
		scroll.gameObject.AddComponent<UIPanel>().SetRect(0f, 0f, 400f, 300f);
		SetField(dialog, "m_scroll_view", scroll);
		dialog.m_text = Child<UICustomLabel>(scroll.gameObject, "text");
		dialog.m_text_frame = Child<UISprite>(root, "frame");
		dialog.m_position_node = new GameObject("position").transform;
		dialog.m_buttons = new GameObject("buttons").transform;
		dialog.m_buttons.parent = root.transform;
		dialog.m_window_size = new Vector2(500f, 400f);
		dialog.m_noYes = new DialogBase.NoYesDialog();
		dialog.m_noYes.m_button_accept = Child<UIEventListener>(dialog.m_buttons.gameObject, "accept");
		dialog.m_noYes.m_text_accept = Child<UICustomLabel>(dialog.m_noYes.m_button_accept.gameObject, "label");
		dialog.m_noYes.m_button_deny = Child<UIEventListener>(dialog.m_buttons.gameObject, "deny");
		dialog.m_noYes.m_text_deny = Child<UICustomLabel>(dialog.m_noYes.m_button_deny.gameObject, "label");
	}

	// The player taps the frame's close button (or the named one) once the window is open; the window
	// closes and is destroyed.
	static void ClosesOnTap(WindowContentBase content, string button = "close")
	{
		WindowBase window = content.m_window;
		Assert.True(EngineHost.RunUntil(() => !window.IsOpening, 10));
		UIEventListener close = window.transform.Find(button).GetComponent<UIEventListener>();
		close.onClick(close.gameObject);
		Assert.True(EngineHost.RunUntil(() => window == null, 10));
	}

	static int[] Sorted(IEnumerable<int> keys)
	{
		List<int> list = new List<int>(keys);
		list.Sort();
		return list.ToArray();
	}
}
