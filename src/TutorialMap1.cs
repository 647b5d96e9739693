/*
 * Intro map tutorial phase that plays a drama file and, when the drama issues the commands "m1" to
 * "m7", creates a step object that steers the player through the map UI with a focus circle and a
 * pointing arrow. The outer class holds the MapMain, FocusCircle and PointingArrow references that
 * steps create and destroy. m_current is the active step: Update ticks it, and it is cleared the
 * first time the drama polls IsTutorialCommandDone and gets true. A step may also answer a server
 * request locally through DummyCommunication, as "m7" does for the quest battle start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class TutorialMap1 : TutorialPhaseSequenceBase
{
	/// <summary>
	/// Base for steps: m_done is what the drama's done-poll sees, and m_proc carries the step's
	/// per-frame work until the step sets its Func to null.
	/// </summary>
	private abstract class TutorialMapBase
	{
		protected bool m_done;

		protected TutorialMap1 m_tutorial;

		protected Procedure m_proc = new Procedure();

		protected TutorialMapBase(TutorialMap1 tutorial)
		{
			m_tutorial = tutorial;
		}

		public bool IsTutorialCommandDone()
		{
			return m_done;
		}

		public void Update()
		{
			m_proc.Execute();
		}

		/// <summary>
		/// By default a step answers no request and returns false.
		/// </summary>
		public virtual bool DummyCommunication(Type type, Action<bool, ServerWebResponse> callback)
		{
			return false;
		}
	}

	private class TutorialMap1_1 : TutorialMapBase
	{
		public TutorialMap1_1(TutorialMap1 tutorial)
			: base(tutorial)
		{
			// The focus and arrow are stored on the outer tutorial so the tap handler, or a later
			// step, can destroy them.
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();
			m_proc.Func = SetCameraPosition;
		}

		/// <summary>
		/// Runs once through m_proc: it centers the camera on hub (1, 2), points the arrow at the
		/// bottom of its icon button and sizes the focus at twice the collider, so a 60x40 collider
		/// gives a 120x80 focus. Setting Func to null keeps it from running again.
		/// </summary>
		private void SetCameraPosition()
		{
			m_tutorial.m_map_main.m_map_func.LookAtHub(1, 2, Vector3.zero, 0.3f);
			GameObject hubIconObject = m_tutorial.m_map_main.m_map_func.GetHubIconObject(1, 2);
			MapHubContainer hub_container = hubIconObject.GetComponent<MapHubContainer>();
			m_tutorial.m_arrow.SetTarget(hub_container.m_icon_button_object.GetComponent<UIWidget>(), UIAnchor.Side.Bottom, new Vector3(0f, 0f, 0f));
			BoxCollider button_collider = hub_container.m_icon_button_object.GetComponent<BoxCollider>();
			m_tutorial.m_focus.SetTarget(hub_container.m_icon_button_object, (int)(button_collider.size.x * 2f), (int)(button_collider.size.y * 2f), Vector3.zero, WaitTapHub);
			m_proc.Func = null;
		}

		private void WaitTapHub(GameObject go)
		{
			// The tap is forwarded to the hub button's own click listener, so the map reacts as if
			// the button were tapped directly.
			UIEventListener.Get(go).onClick(go);
			Object.Destroy(m_tutorial.m_arrow.gameObject);
			Object.Destroy(m_tutorial.m_focus.gameObject);
			// With m_done set, the drama moves on at its next poll.
			m_done = true;
		}
	}

	private class TutorialMap1_2 : TutorialMapBase
	{
		public TutorialMap1_2(TutorialMap1 tutorial)
			: base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();
			m_proc.Func = SetQuestFocus;
		}

		private void SetQuestFocus()
		{
			// Polled on each frame until the quest list window exists and has finished opening;
			// only then are the first cell's bounds read.
			MapQuestListWindow questListDummy = m_tutorial.m_map_main.m_map_quest_list.m_quest_list_window;
			if (!(questListDummy == null) && !questListDummy.m_window.IsOpening)
			{
				MapQuestListWindowCell first_cell = questListDummy.QuestCells[0];
				Bounds bounds = first_cell.BG.CalculateBounds();
				// The focus is twice the cell background's widget size and is shifted down by half
				// its bounds height.
				m_tutorial.m_focus.SetTarget(first_cell.gameObject, first_cell.BG.width * 2, first_cell.BG.height * 2, new Vector3(0f, 0f - bounds.size.y / 2f, 0f), WaitTapQuest);
				m_tutorial.m_arrow.SetTarget(first_cell.BG.GetComponent<UIWidget>(), UIAnchor.Side.Bottom, new Vector3(0f, 0f, 0f));
				m_proc.Func = null;
			}
		}

		private void WaitTapQuest(GameObject go)
		{
			UIEventListener.Get(go).onClick(go);
			Object.Destroy(m_tutorial.m_arrow.gameObject);
			Object.Destroy(m_tutorial.m_focus.gameObject);
			m_done = true;
		}
	}

	private class TutorialMap1_3 : TutorialMapBase
	{
		public TutorialMap1_3(TutorialMap1 tutorial)
			: base(tutorial)
		{
			// This step completes during construction: it highlights the first cell's stamina
			// background with no tap handler and leaves the focus in place for the next command.
			m_tutorial.m_focus = FocusCircle.Create();
			MapQuestListWindow questListDummy = m_tutorial.m_map_main.m_map_quest_list.m_quest_list_window;
			MapQuestListWindowCell first_cell = questListDummy.QuestCells[0];
			UISprite staminaBG = first_cell.StaminaBG;
			Bounds bounds = staminaBG.CalculateBounds();
			m_tutorial.m_focus.SetTarget(staminaBG.gameObject, (int)(bounds.size.x * 2f), (int)(bounds.size.y * 2f), Vector3.zero, null);
			m_done = true;
		}
	}

	private class TutorialMap1_4 : TutorialMapBase
	{
		public TutorialMap1_4(TutorialMap1 tutorial)
			: base(tutorial)
		{
			// Removes the focus left by the "m3" step, so m_focus must still refer to it when "m4"
			// arrives.
			Object.Destroy(m_tutorial.m_focus.gameObject);
			m_done = true;
		}
	}

	private class TutorialMap1_5 : TutorialMapBase
	{
		public TutorialMap1_5(TutorialMap1 tutorial)
			: base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();
			m_proc.Func = SetStartBattleFocus;
		}

		/// <summary>
		/// Targets the first quest cell's start button, sizing the focus from the button's
		/// tweenTarget sprite and pointing the arrow at it from the left.
		/// </summary>
		private void SetStartBattleFocus()
		{
			MapQuestListWindow questListDummy = m_tutorial.m_map_main.m_map_quest_list.m_quest_list_window;
			MapQuestListWindowCell first_cell = questListDummy.QuestCells[0];
			UIButton start_button = first_cell.StartButton.GetComponent<UIButton>();
			UISprite button_sprite = start_button.tweenTarget.GetComponent<UISprite>();
			Bounds bounds = button_sprite.CalculateBounds();
			m_tutorial.m_focus.SetTarget(first_cell.StartButton, (int)(bounds.size.x * 2f), (int)(bounds.size.y * 2f), Vector3.zero, WaitTapStartBattle);
			m_tutorial.m_arrow.SetTarget(button_sprite, UIAnchor.Side.Left, new Vector3(0f, 0f, 0f));
			m_proc.Func = null;
		}

		private void WaitTapStartBattle(GameObject go)
		{
			UIEventListener.Get(go).onClick(go);
			Object.Destroy(m_tutorial.m_arrow.gameObject);
			Object.Destroy(m_tutorial.m_focus.gameObject);
			m_done = true;
		}
	}

	private class TutorialMap1_6 : TutorialMapBase
	{
		public TutorialMap1_6(TutorialMap1 tutorial)
			: base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();
			m_proc.Func = SetSortieSelect;
		}

		private void SetSortieSelect()
		{
		}
	}

	private class TutorialMap1_7 : TutorialMapBase
	{
		/// <summary>
		/// Seconds left before the sortie window closes; set to 0.8 on tap and reduced by frame
		/// time.
		/// </summary>
		private float se_wait;

		public TutorialMap1_7(TutorialMap1 tutorial)
			: base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();
			m_proc.Func = SetBattleStart;
		}

		private void SetBattleStart()
		{
			// The SortieSelect window must already be open with its start button when "m7"
			// arrives.
			UISprite button_sprite = SortieSelect.m_window.m_start_button.gameObject.GetComponent<UIButton>().tweenTarget.GetComponent<UISprite>();
			Bounds bounds = button_sprite.CalculateBounds();
			m_tutorial.m_focus.SetTarget(SortieSelect.m_window.m_start_button.gameObject, (int)(bounds.size.x * 2f), (int)(bounds.size.y * 2f), Vector3.zero, WaitTapBattleStart);
			m_tutorial.m_arrow.SetTarget(button_sprite, UIAnchor.Side.Left, new Vector3(0f, 0f, 0f));
			m_proc.Func = null;
		}

		private void WaitTapBattleStart(GameObject go)
		{
			// Unlike the other steps, this tap is not forwarded: it plays a sound and switches
			// m_proc to a countdown. m_done is set when the countdown runs out, or earlier by
			// DummyCommunication.
			se_wait = 0.8f;
			SeManager.PlaySE("SIM_15");
			m_proc.Func = WaitBattleStartSound;
		}

		private void WaitBattleStartSound()
		{
			se_wait -= Time.deltaTime;
			// The window closes once se_wait is zero or below; at 60 fps, about 0.0167 s per
			// frame, 0.8 s takes roughly 48 frames.
			if (!(se_wait > 0f))
			{
				SortieSelect.m_window.Close();
				m_done = true;
				Object.Destroy(m_tutorial.m_arrow.gameObject);
				Object.Destroy(m_tutorial.m_focus.gameObject);
			}
		}

		/// <summary>
		/// Answers a GameStartQuestBattleRequest from the bundled "RTS2_START" JSON without going
		/// to the server, then marks the step done.
		/// </summary>
		public override bool DummyCommunication(Type type, Action<bool, ServerWebResponse> callback)
		{
			if (type == typeof(GameStartQuestBattleRequest))
			{
				GameStartQuestBattleResponse response = new GameStartQuestBattleResponse();
				TextAsset json_asset = TutorialJSONLoader.Load("RTS2_START");
				ServerSimpleJSON source = new ServerSimpleJSON(json_asset.text, true);
				IEnumerator parse_routine = ServerResponseParseHelper.ParseClass_GameStartQuestBattleResponse((Dictionary<string, object>)source.parse(), response);
				// The parse helper is an enumerator, and stepping it to the end fills response
				// synchronously before the callback fires.
				while (parse_routine.MoveNext())
				{
				}
				callback(true, response);
				m_done = true;
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Active step, or null between commands; a new command replaces it without destroying the old
	/// step's focus or arrow.
	/// </summary>
	private TutorialMapBase m_current;

	public MapMain m_map_main;

	public FocusCircle m_focus;

	public PointingArrow m_arrow;

	protected override string DramaFilePath
	{
		get
		{
			return "Tutorial/intro/tutorial_01_a";
		}
	}

	public override TutorialType TutorialType
	{
		get
		{
			return TutorialType.Intro;
		}
	}

	public override int PhaseNumber
	{
		get
		{
			return 6;
		}
	}

	public override void Begin(Action callbackDone)
	{
		// The battle-return flag is reset and the last quest cleared before base.Begin requests
		// the drama.
		GameWork.s_map_start_data.m_is_battle_return = false;
		QuestUtil.ClearLastQuest();
		base.Begin(callbackDone);
	}

	protected override void OnDramaLoadDone()
	{
		m_map_main = SingletonBase<MapMain>.Instance;
		// The last quest is cleared again once the drama has loaded, just before
		// base.OnDramaLoadDone starts playback.
		QuestUtil.ClearLastQuest();
		base.OnDramaLoadDone();
	}

	protected override void OnTutorialCommand(string param)
	{
		// An unknown command only reaches TutorialCommandWarning and leaves m_current unchanged.
		switch (param)
		{
		case "m1":
			m_current = new TutorialMap1_1(this);
			break;
		case "m2":
			m_current = new TutorialMap1_2(this);
			break;
		case "m3":
			m_current = new TutorialMap1_3(this);
			break;
		case "m4":
			m_current = new TutorialMap1_4(this);
			break;
		case "m5":
			m_current = new TutorialMap1_5(this);
			break;
		case "m6":
			m_current = new TutorialMap1_6(this);
			break;
		case "m7":
			m_current = new TutorialMap1_7(this);
			break;
		default:
			TutorialCommandWarning(param);
			break;
		}
	}

	protected override bool IsTutorialCommandDone()
	{
		// While no step is active, the drama's poll gets false and keeps waiting.
		if (m_current == null)
		{
			return false;
		}
		bool result = m_current.IsTutorialCommandDone();
		if (result)
		{
			// Because m_current is cleared on the first true, later polls return false until the
			// next command.
			m_current = null;
		}
		return result;
	}

	public override void Update()
	{
		// The step ticks before the base class runs its own drama-loading procedure.
		if (m_current != null)
		{
			m_current.Update();
		}
		base.Update();
	}

	public override bool DummyCommunication(Type type, Action<bool, ServerWebResponse> callback)
	{
		if (m_current != null)
		{
			// With no active step the request is not answered here and false is returned.
			return m_current.DummyCommunication(type, callback);
		}
		return false;
	}
}
