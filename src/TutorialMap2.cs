/*
 * Intro map tutorial phase that runs after a battle, using a battle result built from bundled JSON
 * so the map starts as a return from a cleared battle. The drama commands "m8", "m8_2" and "m9"
 * create steps that wait for the ship-got window, guide the tap on its OK button while waiting for
 * the map's own processing, and then highlight the sim button. Steps share the outer class's
 * MapMain, focus circle and arrow. The drama polls IsTutorialCommandDone to move on, and that poll
 * also clears the finished step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class TutorialMap2 : TutorialPhaseSequenceBase
{
	private abstract class TutorialMapBase
	{
		protected bool m_done;

		protected TutorialMap2 m_tutorial;

		protected Procedure m_proc = new Procedure();

		protected TutorialMapBase(TutorialMap2 tutorial)
		{
			m_tutorial = tutorial;
		}

		public bool IsTutorialCommandDone()
		{
			return m_done;
		}

		public virtual void Update()
		{
			m_proc.Execute();
		}

		public virtual bool DummyCommunication(Type type, Action<bool, ServerWebResponse> callback)
		{
			return false;
		}
	}

	private class TutorialMap2_1 : TutorialMapBase
	{
		public TutorialMap2_1(TutorialMap2 tutorial)
			: base(tutorial)
		{
			// Opens the item detail dialog through the map functions, then polls on each frame
			// until the ship-got window appears.
			m_tutorial.m_map_main.m_map_func.ItemDetailDialog(ItemGotClosed, false);
			m_proc.Func = WaitShipGotWindow;
		}

		private void WaitShipGotWindow()
		{
			if (MapShipGotWindow.Instance != null)
			{
				// Completion hangs on the window's opened callback, so m_done is set only once the
				// window has finished opening, not on the frame it appears.
				MapShipGotWindow.SetOpenedDelegate(delegate
				{
					m_done = true;
				});
				m_proc.Func = null;
			}
		}

		private void ItemGotClosed(WindowResponse.Reply rep)
		{
		}
	}

	private class TutorialMap2_1_2 : TutorialMapBase
	{
		public TutorialMap2_1_2(TutorialMap2 tutorial)
			: base(tutorial)
		{
			// The OK button is targeted during construction, so the ship-got window must already
			// exist when "m8_2" arrives. The focus is twice the button sprite's width and height.
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();
			GameObject okButton = MapShipGotWindow.GetOkButton();
			UIButton button = okButton.GetComponent<UIButton>();
			UISprite button_sprite = button.tweenTarget.GetComponent<UISprite>();
			m_tutorial.m_arrow.SetTarget(button_sprite, UIAnchor.Side.Bottom, new Vector3(0f, 0f, 0f));
			m_tutorial.m_focus.SetTarget(okButton, button_sprite.width * 2, button_sprite.height * 2, Vector3.zero, WaitTapDialog);
		}

		private void WaitTapDialog(GameObject go)
		{
			Object.Destroy(m_tutorial.m_arrow.gameObject);
			Object.Destroy(m_tutorial.m_focus.gameObject);
			// Touch stays locked while the window closes and the map handles the reply;
			// CheckCourseOpened unlocks it once MapMain is idle.
			UIManager.LockTouch();
			MapShipGotWindow.Instance.Close();
			// The close is reported to the map functions directly with Accept, in place of the
			// window's own reply.
			m_tutorial.m_map_main.m_map_func.ItemGotDialogClosed(WindowResponse.Reply.Accept);
			m_proc.FuncExec = CheckCourseOpened;
		}

		private void CheckCourseOpened()
		{
			// The step waits while MapMain.IsProcExec is true and completes on the first frame it
			// is false.
			if (!m_tutorial.m_map_main.IsProcExec())
			{
				m_done = true;
				UIManager.UnlockTouch();
			}
		}
	}

	private class TutorialMap2_2 : TutorialMapBase
	{
		public TutorialMap2_2(TutorialMap2 tutorial)
			: base(tutorial)
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();
			m_proc.Func = SetSimButton;
		}

		private void SetFocusPoint(GameObject go, UISprite sprite, Action<GameObject> onClicked, UIAnchor.Side arrow_pos)
		{
			if (m_tutorial.m_focus == null)
			{
				m_tutorial.m_focus = FocusCircle.Create();
			}
			if (m_tutorial.m_arrow == null)
			{
				m_tutorial.m_arrow = PointingArrow.Create();
			}
			Bounds bounds = sprite.CalculateBounds();
			m_tutorial.m_arrow.SetTarget(sprite, arrow_pos, Vector3.zero);
			m_tutorial.m_focus.SetTarget(go, (int)(bounds.size.x * 2f), (int)(bounds.size.y * 2f), Vector3.zero, delegate(GameObject obj)
			{
				if (m_tutorial.m_focus != null)
				{
					Object.Destroy(m_tutorial.m_arrow.gameObject);
				}
				if (m_tutorial.m_arrow != null)
				{
					Object.Destroy(m_tutorial.m_focus.gameObject);
				}
				onClicked(obj);
			});
		}

		/// <summary>
		/// Highlights the map UI sim button with the arrow above it; the focus is twice the sprite
		/// bounds, so 50x50 bounds give a 100x100 focus.
		/// </summary>
		private void SetSimButton()
		{
			GameObject obj_sim_button = m_tutorial.m_map_main.m_map_ui.m_obj_sim_button;
			UISprite sim_sprite = obj_sim_button.GetComponent<UISprite>();
			Bounds bounds = sim_sprite.CalculateBounds();
			m_tutorial.m_arrow.SetTarget(sim_sprite, UIAnchor.Side.Top, new Vector3(0f, 0f, 0f));
			m_tutorial.m_focus.SetTarget(obj_sim_button, (int)(bounds.size.x * 2f), (int)(bounds.size.y * 2f), Vector3.zero, WaitTapSim);
			m_proc.Func = null;
		}

		private void WaitTapSim(GameObject go)
		{
			Object.Destroy(m_tutorial.m_arrow.gameObject);
			Object.Destroy(m_tutorial.m_focus.gameObject);
			m_done = true;
		}
	}

	private TutorialMapBase m_current;

	public MapMain m_map_main;

	public FocusCircle m_focus;

	public PointingArrow m_arrow;

	protected override string DramaFilePath
	{
		get
		{
			return "Tutorial/intro/tutorial_01_b";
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
			return 10;
		}
	}

	public override void Begin(Action callbackDone)
	{
		QuestUtil.SetLastQuest(102);
		// Builds a GameEndQuestBattleResponse from the bundled "RTS2_END" JSON and stores its
		// result as the battle result, after quest 102 is set as the last quest.
		GameEndQuestBattleResponse response = new GameEndQuestBattleResponse();
		TextAsset json_asset = TutorialJSONLoader.Load("RTS2_END");
		ServerSimpleJSON source = new ServerSimpleJSON(json_asset.text, true);
		IEnumerator parse_routine = ServerResponseParseHelper.ParseClass_GameEndQuestBattleResponse((Dictionary<string, object>)source.parse(), response);
		// Draining the parse enumerator fills response synchronously before its result is read.
		while (parse_routine.MoveNext())
		{
		}
		GameWork.s_btl_result_data.result_data = response.result;
		// These flags mark the map start data as a return from a cleared battle, and they are set
		// before base.Begin requests the drama.
		GameWork.s_map_start_data.m_is_battle_return = true;
		GameWork.s_map_start_data.m_is_battle_cleared = true;
		base.Begin(callbackDone);
	}

	protected override void OnDramaLoadDone()
	{
		// MapMain is captured only once the drama has loaded, and every step reaches it through
		// m_map_main.
		m_map_main = SingletonBase<MapMain>.Instance;
		base.OnDramaLoadDone();
	}

	protected override void OnTutorialCommand(string param)
	{
		switch (param)
		{
		case "m8":
			m_current = new TutorialMap2_1(this);
			break;
		case "m8_2":
			m_current = new TutorialMap2_1_2(this);
			break;
		case "m9":
			m_current = new TutorialMap2_2(this);
			break;
		default:
			TutorialCommandWarning(param);
			break;
		}
	}

	protected override bool IsTutorialCommandDone()
	{
		if (m_current == null)
		{
			return false;
		}
		bool result = m_current.IsTutorialCommandDone();
		if (result)
		{
			// Clearing the step after true makes later polls return false until another command
			// arrives.
			m_current = null;
		}
		return result;
	}

	public override void Update()
	{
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
			// None of this class's steps override DummyCommunication, so the result is false
			// either way.
			return m_current.DummyCommunication(type, callback);
		}
		return false;
	}
}
