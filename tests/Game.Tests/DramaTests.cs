using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Drama;

// The drama prefab is not here, so the test builds the objects it would hold (inactive, so Awake
// runs once the references are set, as when Unity instantiates a prefab). Texts and pictures come
// from downloaded asset bundles, which hold no assets here, so the scripts use commands that need
// none.
[Collection("Engine")]
public class DramaTests : IDisposable
{
	readonly ErrorLog m_errors = new ErrorLog();

	public DramaTests()
	{
		EngineHost.Reset();
		// Requests that earlier tests left open are finalized (and logged) now, not during this test.
		GC.Collect();
		GC.WaitForPendingFinalizers();
		Application.targetFrameRate = 60;
		m_errors.Watch();
	}

	public void Dispose()
	{
		m_errors.Dispose();
		ABD.Clear();
		EngineHost.Reset();
	}

	static TalkBox Box(GameObject parent, string name)
	{
		TalkBox box = Child<TalkBox>(parent, name);
		box.m_label = Child<UILabel>(box.gameObject, "label");
		return box;
	}

	// What the drama prefab holds: nodes, the five talkers, the fade, the buttons and the handlers
	// with scene references.
	static DramaPlayer BuildPlayer(CommandParser parser)
	{
		GameObject root = new GameObject("drama");
		root.SetActive(false);
		root.AddComponent<UIPanel>();
		DramaPlayer player = root.AddComponent<DramaPlayer>();
		player.m_parser = parser;
		player.do_panel_fade = false;

		foreach (string node in new[] { "m_scaling_node", "m_transform_node", "m_top_node", "m_center_node", "m_bottom_node", "m_left_node", "m_right_node" })
			SetField(player, node, new GameObject(node).transform);
		foreach (string side in new[] { "m_left", "m_right" })
		{
			TalkerCharacter chara = Child<TalkerCharacter>(root, side);
			SetField(chara, "m_texture", Child<UITexture>(chara.gameObject, "texture"));
			SetField(chara, "m_balloon", Box(chara.gameObject, "balloon"));
			SetField(chara, "m_name", Child<UILabel>(chara.gameObject, "name"));
			SetField(player, side, chara);
		}
		TalkerNarration narration = Child<TalkerNarration>(root, "narration");
		SetField(narration, "m_box", Box(narration.gameObject, "box"));
		SetField(player, "m_narration", narration);
		TalkerTextBox text_box = Child<TalkerTextBox>(root, "text_box");
		SetField(text_box, "m_box", Box(text_box.gameObject, "box"));
		SetField(player, "m_text_box", text_box);
		TalkerBalloon outside = Child<TalkerBalloon>(root, "outside");
		SetField(outside, "m_box", Box(outside.gameObject, "box"));
		SetField(outside, "m_name", Child<UILabel>(outside.gameObject, "name"));
		SetField(player, "m_outside", outside);

		DramaFade fade = Child<DramaFade>(root, "fade");
		SetField(fade, "m_Sprite", Child<UISprite>(fade.gameObject, "sprite"));
		SetField(fade, "m_Collider", fade.gameObject.AddComponent<BoxCollider>());
		player.m_fade = fade;
		SetField(player, "m_logviewer", Child<DramaLogViewer>(root, "log"));
		SetField(player, "m_buttons_tween", Child<UIPlayTween>(root, "buttons"));
		SetField(player, "m_tap_collider", Child<BoxCollider>(root, "tap"));
		SetField(player, "m_tap_detector", Child<UIEventListener>(root, "tap_detector"));

		SetField(player, "m_hdl_bg", new BgHandler { m_bg = Child<UITexture>(root, "bg") });
		SetField(player, "m_hdl_put_obj", new PutObjHandler { m_center_small = Child<UITexture>(root, "object") });
		DramaBranchSelecter selecter = Child<DramaBranchSelecter>(root, "selecter");
		SetField(selecter, "m_button_orig", new GameObject("button"));
		SetField(player, "m_hdl_selection", new SelectionHandler { m_selecter = selecter });
		SetField(player, "m_hdl_tween", new TweenHandler());
		return player;
	}

	[Fact]
	public void ScriptTextIsParsedIntoTheCommandsItNames()
	{
		var parser = new CommandParser(",FADE,OUT,BLACK,20\n,WAIT,10\nA,TWEEN_SCREEN,SHAKE\n,FADE,IN,BLACK,20");

		Assert.Equal(new[] { COMMAND.FADE, COMMAND.WAIT, COMMAND.TWEEN_SCREEN, COMMAND.FADE }, parser.Commands.Select(c => c.CmdType));
		Assert.Equal(FADE.OUT, ((FadeCommand)parser.Commands[0]).direction);
		Assert.Equal(10, ((WaitCommand)parser.Commands[1]).millisec);
		Assert.Equal("A", parser.Commands[2].Branch);
	}

	[Fact]
	public void PlayerRunsTheScriptUntilItEnds()
	{
		var parser = new CommandParser(",FADE,OUT,BLACK,20\n,WAIT,10\n,TWEEN_SCREEN,SHAKE\n,FADE,IN,BLACK,20\n,CLEAR,,-1");
		parser.AddEndCommand();
		DramaPlayer player = BuildPlayer(parser);
		bool ended = false, finished = false;
		player.eventFadeOut += () => ended = true;
		player.eventFinished += () => finished = true;

		player.gameObject.SetActive(true);
		Assert.True(EngineHost.RunUntil(() => ended, 200000));
		// As DramaQuePlayer does once the end command has run.
		player.End();

		Assert.True(finished);
		Assert.True(DramaPlayer.IsFinished());
		Assert.Empty(m_errors);
	}

	// Replay from the drama collection: the cell's play button queues the drama, whose load makes no
	// player; the replay makes the one player once its fade to black is done (the drama prefab is not
	// here, so the test stops before that).
	[Fact]
	public void CollectionReplayLoadsTheDramaWithoutAPlayerOfItsOwn()
	{
		// The start's root objects with the drama manager (UIManager logs that its ui_root prefab is not here).
		GameRoot.Create();
		m_errors.Clear();
		Download(LoadRequierment.FORMAT_PATH + "story/c1/e1.txt", ",WAIT,10");
		GameObject root = new GameObject("drama_cell");
		root.SetActive(false);
		DramaCell cell = root.AddComponent<DramaCell>();
		cell.title = Child<UILabel>(root, "title");
		cell.sub_title = Child<UILabel>(root, "sub_title");
		cell.play_button = Child<UIEventListener>(root, "play");
		cell.m_animation = root.AddComponent<Animation>();
		cell.m_animation.AddClip(new AnimationClip(), "open");
		cell.m_anim_state_name = "open";
		cell.m_removable_widgets = new UIWidget[0];
		cell.m_removable_objects = new GameObject[0];
		root.SetActive(true);
		cell.SetDrama("story/c1/e1", "Episode 1", "");

		cell.play_button.onClick(cell.play_button.gameObject);
		Assert.True(DramaDataManager.IsLoading);
		Assert.True(EngineHost.RunUntil(() => !DramaDataManager.IsLoading, 10));
		Assert.False(Fade.IsDone);
		// A player made on the parser adds its END command.
		CommandParser parser = (CommandParser)typeof(DramaDataManager).GetField("m_parser", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(DramaDataManager.Instance);
		Assert.DoesNotContain(parser.Commands, c => c.CmdType == COMMAND.END);
		// Leaving the collection stops the replay; its fade runs out, as later tests expect it done.
		GameObject.Destroy(root);
		Assert.True(EngineHost.RunUntil(() => Fade.IsDone, 30));
		Assert.Empty(m_errors);
	}

	[Fact]
	public void LoginDramaWithNoNameEndsTheLoginInsertion()
	{
		// The game-server stand-in answers GetLoginDrama with an empty drama name.
		GameServerStub.Server server = new GameServerStub.Server();
		ClearAccessManagerSlots();
		NetworkContext.commonURL = server.Start();
		try
		{
			new GameObject("network").AddComponent<ServerWebAccessInitializer>();
			EngineHost.RunFrames(2);
			UserDataManager.LoginDrama = 5;
			DialogInsertionManager manager = new GameObject().AddComponent<DialogInsertionManager>();
			manager.EvalInsertion(InsertionPlaceDef.AGITO, InsertionDialogType.LoginDrama);
			Assert.True(manager.IsAnyDialogActive);
			Assert.True(EngineHost.RunUntil(() => !manager.IsAnyDialogActive, 20000));
			Assert.Equal("game/GetLoginDrama.do", server.Requests[server.Requests.Count - 1].Path);
			Assert.Equal(0, UserDataManager.LoginDrama);
			Assert.Empty(m_errors);
		}
		finally
		{
			UserDataManager.LoginDrama = 0;
			server.Stop();
		}
	}

	[Fact]
	public void UnknownCommandIsLeftOut()
	{
		Assert.Null(CommandParser.CreateCommand(new[] { "", "JUMP", "1" }, 1));
		Assert.Equal(new[] { COMMAND.WAIT }, new CommandParser(",JUMP,1\n,WAIT,10").Commands.Select(c => c.CmdType));
	}

	[Fact]
	public void BlankLineIsLeftOutAndTheLinesAfterItParsed()
	{
		var parser = new CommandParser(",WAIT,10\n\n,WAIT,20");

		Assert.Equal(new[] { 10, 20 }, parser.Commands.Select(c => ((WaitCommand)c).millisec));
	}
}
