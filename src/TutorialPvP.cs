/*
 * Runs a group of in-game tutorial phases, each a TutorialPhaseSequenceBase subclass that names a
 * drama script, a phase number and a tutorial type. Most phases handle no commands of their own
 * and report every command as done at once. The scout, map and PvP phases react to specific
 * command strings by creating a nested step object. On each Update that step moves a focus circle
 * and pointing arrow from button to button and sets m_done after the player's last tap. The outer
 * phase polls IsTutorialCommandDone until that flag is set, and two of the phases queue a
 * follow-up tutorial from End.
 */
using UnityEngine;

//----------------------------------------------------------------------------
public class TutorialSimScout2 : TutorialPhaseSequenceBase
{
	//------------------------------------------------------------------------
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/sim_07"; }
	}
	//------------------------------------------------------------------------
	public override int PhaseNumber
	{
		get { return 11; }
	}
	//------------------------------------------------------------------------
	public override TutorialType TutorialType
	{
		get { return TutorialType.Ingame; }
	}
	//------------------------------------------------------------------------
	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}
	//------------------------------------------------------------------------
	protected override void OnTutorialCommand(string param)
	{
		// This phase defines no commands, so every command from its drama is passed straight to
		// TutorialCommandWarning.
		TutorialCommandWarning(param);
	}
	//------------------------------------------------------------------------
	protected override bool IsTutorialCommandDone()
	{
		// Returning true at once means the drama never pauses on a command in this phase.
		return true;
	}
}

//----------------------------------------------------------------------------
public class TutorialSimShip : TutorialPhaseSequenceBase
{
	//------------------------------------------------------------------------
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/sim_02"; }
	}
	//------------------------------------------------------------------------
	public override int PhaseNumber
	{
		// The phase number and the drama file are set separately: sim_02 pairs with phase 5 here,
		// while sim_03 pairs with 7.
		get { return 5; }
	}
	//------------------------------------------------------------------------
	public override TutorialType TutorialType
	{
		get { return TutorialType.Ingame; }
	}
	//------------------------------------------------------------------------
	protected override void OnTutorialCommand(string param)
	{
		TutorialCommandWarning(param);
	}
	//------------------------------------------------------------------------
	protected override bool IsTutorialCommandDone()
	{
		return true;
	}
}

//----------------------------------------------------------------------------
public class TutorialRaiseResourceLimit : TutorialPhaseSequenceBase
{
	//------------------------------------------------------------------------
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/sim_03"; }
	}
	//------------------------------------------------------------------------
	public override int PhaseNumber
	{
		get { return 7; }
	}
	//------------------------------------------------------------------------
	public override TutorialType TutorialType
	{
		get { return TutorialType.Ingame; }
	}
	//------------------------------------------------------------------------
	protected override void OnTutorialCommand(string param)
	{
		TutorialCommandWarning(param);
	}
	//------------------------------------------------------------------------
	protected override bool IsTutorialCommandDone()
	{
		return true;
	}
}

//----------------------------------------------------------------------------
public class TutorialShipObj : TutorialPhaseSequenceBase
{
	//------------------------------------------------------------------------
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/sim_04"; }
	}
	//------------------------------------------------------------------------
	public override int PhaseNumber
	{
		get { return 8; }
	}
	//------------------------------------------------------------------------
	public override TutorialType TutorialType
	{
		get { return TutorialType.Ingame; }
	}
	//------------------------------------------------------------------------
	protected override void OnTutorialCommand(string param)
	{
		TutorialCommandWarning(param);
	}
	//------------------------------------------------------------------------
	protected override bool IsTutorialCommandDone()
	{
		return true;
	}
}

//----------------------------------------------------------------------------
public class TutorialSimReinforce : TutorialPhaseSequenceBase
{
	//------------------------------------------------------------------------
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/sim_05"; }
	}
	//------------------------------------------------------------------------
	public override int PhaseNumber
	{
		get { return 9; }
	}
	//------------------------------------------------------------------------
	public override TutorialType TutorialType
	{
		get { return TutorialType.Ingame; }
	}
	//------------------------------------------------------------------------
	protected override void OnTutorialCommand(string param)
	{
		TutorialCommandWarning(param);
	}
	//------------------------------------------------------------------------
	protected override bool IsTutorialCommandDone()
	{
		return true;
	}
}

//----------------------------------------------------------------------------
public class TutorialSimAwakening : TutorialPhaseSequenceBase
{
	//------------------------------------------------------------------------
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/sim_06"; }
	}
	//------------------------------------------------------------------------
	public override int PhaseNumber
	{
		get { return 10; }
	}
	//------------------------------------------------------------------------
	public override TutorialType TutorialType
	{
		get { return TutorialType.Ingame; }
	}
	//------------------------------------------------------------------------
	protected override void OnTutorialCommand(string param)
	{
		TutorialCommandWarning(param);
	}
	//------------------------------------------------------------------------
	protected override bool IsTutorialCommandDone()
	{
		return true;
	}
}

//----------------------------------------------------------------------------
public class TutorialSimScout : TutorialPhaseSequenceBase
{
	//------------------------------------------------------------------------
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/sim_18"; }
	}
	//------------------------------------------------------------------------
	public override int PhaseNumber
	{
		get { return 3; }
	}
	//------------------------------------------------------------------------
	public override TutorialType TutorialType
	{
		get { return TutorialType.Ingame; }
	}
	//------------------------------------------------------------------------
	protected override void OnTutorialCommand(string param)
	{
		TutorialCommandWarning(param);
	}
	//------------------------------------------------------------------------
	protected override bool IsTutorialCommandDone()
	{
		return true;
	}
}

//----------------------------------------------------------------------------
public class TutorialScoutSim : TutorialPhaseSequenceBase
{
	/// <summary>
	/// The step object that is currently running, or null while no command is in progress;
	/// IsTutorialCommandDone and Update both key off it.
	/// </summary>
	private TutorialScoutSimBase	m_current = null;
	private SimMain					m_sim_main = null;
	/// <summary>
	/// The focus circle and arrow live on the outer phase so the nested step classes can create,
	/// retarget and destroy them across several callbacks.
	/// </summary>
	private FocusCircle				m_focus = null;
	private PointingArrow			m_arrow = null;
	//------------------------------------------------------------------------
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/map_04_sim"; }
	}
	//------------------------------------------------------------------------
	public override int PhaseNumber
	{
		get { return 6; }
	}
	//------------------------------------------------------------------------
	public override TutorialType TutorialType
	{
		get { return TutorialType.Ingame; }
	}
	//------------------------------------------------------------------------
	public override void End()
	{
		base.End();
		
		// Ending this phase queues SIM_Scout2, just as TutorialScoutMap.End queues SIM_Scout, so
		// the map, sim and second sim scout tutorials run as a chain.
		TutorialManager.RequestTutorial_Ingame(new TutorialIngameDef[] {
			TutorialIngameDef.SIM_Scout2
		});
	}
	//------------------------------------------------------------------------
	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}
	//------------------------------------------------------------------------
	protected override void OnTutorialCommand(string param)
	{
		switch (param)
		{
		case "s107":
			// m_sim_main must be assigned before the step is built, because the TutorialScoutSim1
			// constructor reads it immediately.
			m_sim_main = SimMain.GetSimMain();
			m_current = new TutorialScoutSim1(this);
			break;
			
		// Other commands are ignored silently here, unlike TutorialScoutSim2 and TutorialScoutMap,
		// which pass them to TutorialCommandWarning.
		default:
			break;
		}
	}
	//------------------------------------------------------------------------
	protected override bool IsTutorialCommandDone()
	{
		// No step has been created yet, so the command is reported as still running.
		if (m_current == null)
		{
			return false;
		}
		bool result = m_current.IsTutorialCommandDone();
		if (result)
		{
			// Clearing the step once it reports done makes later polls return false until another
			// command creates a new step.
			m_current = null;
		}
		return result;
	}
	//------------------------------------------------------------------------
	public override void Update()
	{
		// The step advances before base.Update, so a step that finishes in this frame is visible
		// to the base class in the same frame.
		if (m_current != null)
		{
			m_current.Update();
		}
		base.Update();
	}
	
	//------------------------------------------------------------------------
	abstract class TutorialScoutSimBase
	{
		/// <summary>
		/// Set only by a step's final tap callback, or early when the step cannot start; the outer
		/// phase reads it through IsTutorialCommandDone.
		/// </summary>
		protected bool							m_done			= false;
		protected TutorialScoutSim				m_tutorial		= null;
		/// <summary>
		/// Holds the step's current stage in Func; the outer Update calls Execute every frame, and
		/// a stage moves on by assigning the next method.
		/// </summary>
		protected Procedure						m_proc			= new Procedure();
		//------------------------------------------------------------------------
		protected TutorialScoutSimBase(TutorialScoutSim tutorial)
		{
			m_tutorial		= tutorial;
		}
		//------------------------------------------------------------------------
		public bool IsTutorialCommandDone()
		{
			return m_done;
		}
		//------------------------------------------------------------------------
		public void Update()
		{
			m_proc.Execute();
		}
		//------------------------------------------------------------------------
		public virtual bool DummyCommunication(System.Type type, System.Action<bool, ServerWebResponse> callback)
		{
			// The base version returns false, and none of the steps in this file overrides it.
			return false;
		}
	}
	//------------------------------------------------------------------------		
	class TutorialScoutSim1 : TutorialScoutSimBase
	{
		private Drama.TimeCounter				timer	= null;
		private SelectTabMenu					tab		= null;
		private SvShipAllData					ship_all_data		= null;

		//------------------------------------------------------------------------
		public TutorialScoutSim1(TutorialScoutSim tutorial) : base(tutorial)
		{
			GameObject build_btn_go = m_tutorial.m_sim_main.GetSimUI.m_sim_main_ui.BuildButton;
			
			// If the build button is hidden, the step is marked done at once and nothing is
			// highlighted, so the drama moves on without waiting.
			if (!build_btn_go.activeSelf)
			{
				m_done = true;
				return;
			}

			// focus/arrow
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

			BoxCollider collider = build_btn_go.GetComponent<BoxCollider>();
			UISprite sprite = build_btn_go.GetComponentInChildren<UISprite>();

			// A tap on the focus is passed on to the button as OnClick, which opens the build
			// menu; the highlight is then removed and the next stage waits for the menu's list.
			System.Action<GameObject> cb = (obj) =>
			{
				obj.SendMessage("OnClick");
				
				// focus/arrow
				GameObject.Destroy(m_tutorial.m_focus.gameObject);
				GameObject.Destroy(m_tutorial.m_arrow.gameObject);
				
				m_proc.Func = BuildShip;
			};

			// The cast comes before the doubling: a collider 40.7 wide gives (int)40.7 * 2 = 80.
			m_tutorial.m_focus.SetTarget(build_btn_go, 
										 (int)collider.size.x * 2, (int)collider.size.y * 2,
										 Vector3.zero,
										 cb);
			m_tutorial.m_arrow.SetTarget(sprite, UIAnchor.Side.Top, Vector3.zero);
			// With no stage pending, the step now waits for the tap callback to set BuildShip.
			m_proc.Func = null;
		}
		//------------------------------------------------------------------------
		void BuildShip()
		{
			tab = SelectTabMenu.s_select_tab_menu;
			
			// The tab menu's list is not filled yet; Func stays BuildShip, so this check runs
			// again on the next Execute.
			if (tab.m_list.m_items == null)
			{
				return;
			}
			
			// focus/arrow
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();

			// The first item in the list is always the one highlighted.
			GameObject ship_icon_go = tab.m_list.m_items[0].icon.gameObject;
			BoxCollider collider = ship_icon_go.GetComponentInChildren<BoxCollider>();
			UISprite sprite = tab.m_list.m_items[0].icon.BG;
			
			ship_all_data = null;
			// Picks the first ship with level 0, in the enumeration order of
			// UserDataManager.Ships.Values; its key is used later by BuildTempUserShip.
			foreach (SvShipAllData data in UserDataManager.Ships.Values)
			{
				if (data.level == 0)
				{
					ship_all_data = data;
					break;
				}
			}
			
			// Used both as the camera tween length and as the timer length, so WaitMoveCamera
			// continues only once the move has had time to finish.
			float move_time = 0.2f;
			
			System.Action<GameObject> cb = (obj) =>
				{
					timer = new Drama.TimeCounter(move_time, true);
				
					// A fixed camera position, fed to MoveHorizontal together with the current
					// rotation and orthographic size, so only the position changes.
					Vector3 target_pos = new Vector3(30f * -1f, 0f, 70f * -1f);
					m_tutorial.m_sim_main.GetCamera.MoveHorizontal(target_pos, 
														   m_tutorial.m_sim_main.GetCamera.gameObject.transform.rotation, 
														   m_tutorial.m_sim_main.GetCamera.GetComponent<Camera>().orthographicSize, 
														   move_time, 
														   UITweener.Method.EaseInOut);
				
					m_proc.Func = WaitMoveCamera;
				};

			// Here the multiply comes before the cast: 40.7 * 2.5 = 101.75, which becomes 101.
			m_tutorial.m_focus.SetTarget(ship_icon_go, 
										 (int)(collider.size.x * 2.5f), (int)(collider.size.y * 2.5f),
										 Vector3.zero,
										 cb);
			m_tutorial.m_arrow.SetTarget(sprite, UIAnchor.Side.Top, Vector3.zero);
			m_proc.Func = null;
		}
		//------------------------------------------------------------------------
		void WaitMoveCamera()
		{
			// This stage runs every frame until the timer set in the icon-tap callback is reached.
			if (!timer.IsReached)
			{
				return;
			}
			
			// Places the chosen ship and closes the tab menu before the upgrade button is
			// highlighted.
			m_tutorial.m_sim_main.GetFleetSetManager.BuildTempUserShip(ship_all_data.key);
			tab.CloseAndDestroy();
			
			// focus/arrow
			GameObject.Destroy(m_tutorial.m_focus.gameObject);
			GameObject.Destroy(m_tutorial.m_arrow.gameObject);
			
			m_proc.Func = TapBuild;
		}
		//------------------------------------------------------------------------
		void TapBuild()
		{
			// focus/arrow
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();
			
			// Highlights the fleet set UI's upgrade button; tapping it forwards OnClick and ends
			// the step.
			GameObject lvup_get_item_go = m_tutorial.m_sim_main.GetSimUI.m_fleet_set_ui.m_upgrade_button.gameObject;
			UISprite lvup_get_item_sprite = lvup_get_item_go.GetComponentInChildren<UISprite>();
			
			System.Action<GameObject> cb = (obj) =>
			{
				obj.SendMessage("OnClick");
				
				// focus/arrow
				GameObject.Destroy(m_tutorial.m_focus.gameObject);
				GameObject.Destroy(m_tutorial.m_arrow.gameObject);
				
				m_done = true;
			};
			
			// The sprite width is used for both sizes, so the focus is square: a width of 60 gives
			// 120 by 120.
			m_tutorial.m_focus.SetTarget(lvup_get_item_go, 
										 lvup_get_item_sprite.width * 2, lvup_get_item_sprite.width * 2,
										 Vector3.zero,
										 cb);
			m_tutorial.m_arrow.SetTarget(lvup_get_item_sprite, UIAnchor.Side.Top, Vector3.zero);
			m_proc.Func = null;
		}
		//------------------------------------------------------------------------
	}	
}

//----------------------------------------------------------------------------
public class TutorialScoutSim2 : TutorialPhaseSequenceBase
{
	private TutorialScoutSimBase	m_current = null;
	private SimMain					m_sim_main = null;
	private FocusCircle				m_focus = null;
	private PointingArrow			m_arrow = null;
	//------------------------------------------------------------------------
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/map_04_sim_02"; }
	}
	//------------------------------------------------------------------------
	public override int PhaseNumber
	{
		get { return 36; }
	}
	//------------------------------------------------------------------------
	public override TutorialType TutorialType
	{
		get { return TutorialType.Ingame; }
	}
	//------------------------------------------------------------------------
	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}
	//------------------------------------------------------------------------
	protected override void OnTutorialCommand(string param)
	{
		switch (param)
		{
		// s108 zooms to the pub icon and highlights it; s104 highlights the scout button on the
		// gacha scene.
		case "s108":
			m_sim_main = SimMain.GetSimMain();
			m_current = new TutorialScoutSim2_2(this);
			break;
			
		case "s104":
			// This path does not set m_sim_main, because TutorialScoutSim2_3 reads only the gacha
			// scene.
			m_current = new TutorialScoutSim2_3(this);
			break;
			
		default:
			TutorialCommandWarning(param);
			break;
		}
	}
	//------------------------------------------------------------------------
	protected override bool IsTutorialCommandDone()
	{
		if (m_current == null)
		{
			return false;
		}
		bool result = m_current.IsTutorialCommandDone();
		if (result)
		{
			m_current = null;
		}
		return result;
	}
	//------------------------------------------------------------------------
	public override void Update()
	{
		if (m_current != null)
		{
			m_current.Update();
		}
		base.Update();
	}
	
	//------------------------------------------------------------------------
	abstract class TutorialScoutSimBase
	{
		protected bool							m_done			= false;
		protected TutorialScoutSim2				m_tutorial		= null;
		protected Procedure						m_proc			= new Procedure();
		//------------------------------------------------------------------------
		protected TutorialScoutSimBase(TutorialScoutSim2 tutorial)
		{
			m_tutorial		= tutorial;
		}
		//------------------------------------------------------------------------
		public bool IsTutorialCommandDone()
		{
			return m_done;
		}
		//------------------------------------------------------------------------
		public void Update()
		{
			m_proc.Execute();
		}
		//------------------------------------------------------------------------
		public virtual bool DummyCommunication(System.Type type, System.Action<bool, ServerWebResponse> callback)
		{
			return false;
		}
	}
	//------------------------------------------------------------------------		
	class TutorialScoutSim2_2 : TutorialScoutSimBase
	{
		private Drama.TimeCounter 	timer	= null;
		private SimIcon				m_target_icon = null;
		
		//------------------------------------------------------------------------
		public TutorialScoutSim2_2(TutorialScoutSim2 tutorial) : base(tutorial)
		{
			// Starting with Func set means the first Execute from Update runs TapPubIcon, so the
			// zoom begins on the next frame rather than in the constructor.
			m_proc.Func = TapPubIcon;
		}
		//------------------------------------------------------------------------
		void TapPubIcon()
		{
			// コマンド→酒場アイコンにズーム演出
			m_target_icon = null;
			// Takes the first active icon whose type is PUB; m_target_icon stays null if there is
			// none.
			foreach (SimIcon icon in m_tutorial.m_sim_main.GetIconManager.m_sim_icon_)
			{
				if (icon.gameObject.activeSelf && icon.m_icon_type == SIM_ICON_TYPE.PUB)
				{
					m_target_icon = icon;
					break;
				}
			}
			
			float move_time = 0.2f;
			
			// Moves the camera to the icon's target object, keeping the rotation and zoom, over
			// the same time the timer waits.
			Vector3 target_pos = m_target_icon.m_target_obj.transform.position;
			m_tutorial.m_sim_main.GetCamera.MoveHorizontal(target_pos, 
				m_tutorial.m_sim_main.GetCamera.gameObject.transform.rotation, 
				m_tutorial.m_sim_main.GetCamera.GetComponent<Camera>().orthographicSize, 
				move_time, 
				UITweener.Method.EaseInOut);
			
			timer = new Drama.TimeCounter(move_time, true);
			
			m_proc.Func = WaitMoveCamera;
		}
		//------------------------------------------------------------------------
		void WaitMoveCamera()
		{
			if (!timer.IsReached)
			{
				return;
			}
			
			// focus/arrow
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();
			
			System.Action<GameObject> cb = (obj) =>
			{
				// A tap on the 3D focus calls SimGround.UnmanageObject instead of forwarding
				// OnClick to the icon, then clears the highlight and ends the step.
				SimGround.UnmanageObject();
				
				// focus/arrow
				GameObject.Destroy(m_tutorial.m_focus.gameObject);
				GameObject.Destroy(m_tutorial.m_arrow.gameObject);
				
				m_done = true;
			};
			
			BoxCollider collider = m_target_icon.gameObject.GetComponent<BoxCollider>();
			// SetTarget_3D takes two size pairs: the collider size times 2.5 with the cast
			// afterwards, and the collider size cast first and then doubled; a 10-wide collider
			// gives 25 and 20. The focus is raised 15 units up.
			m_tutorial.m_focus.SetTarget_3D(m_target_icon.gameObject, 
											(int)(collider.size.x * 2.5f), (int)(collider.size.y * 2.5f),
											Vector3.up * 15f,
											(int)collider.size.x * 2, (int)collider.size.y * 2,
											cb);
			// The arrow points at the focus circle itself rather than at a UI sprite, and is moved
			// up 40 units.
			m_tutorial.m_arrow.SetTarget(m_tutorial.m_focus.circle, UIAnchor.Side.Bottom, Vector3.up * 40f);
			
			m_proc.Func = null;
		}
		//------------------------------------------------------------------------
	}	
	//------------------------------------------------------------------------		
	class TutorialScoutSim2_3 : TutorialScoutSimBase
	{
		private GachaMain m_gacha_main;
		//------------------------------------------------------------------------
		public TutorialScoutSim2_3(TutorialScoutSim2 tutorial) : base(tutorial)
		{
			// The running scene object is cast to GachaMain, so this command is valid only while
			// the gacha scene is active.
			m_gacha_main = (GachaMain)SingletonBase<SceneObject>.Instance;
			
			// focus/arrow
			GameObject scout_btn_go = m_gacha_main.m_ui_main.m_btn_scout.gameObject;

			// The two layouts differ only in focus width (440 or 880, both 204 high) and in where
			// the arrow sits: on the left side shifted 100 units, or on top.
			if (GachaUI.isNewWindow)
			{
				// ガチャup2
				m_tutorial.m_focus = FocusCircle.Create();
				m_tutorial.m_focus.SetTarget(scout_btn_go, 
											 440, 204,
											 Vector3.zero,
											 OnCircleTap);
			
				m_tutorial.m_arrow = PointingArrow.Create();
				m_tutorial.m_arrow.SetTarget(m_tutorial.m_focus.circle, UIAnchor.Side.Left, new Vector3(100f, 0f, 0f));
			}
			else
			{
				m_tutorial.m_focus = FocusCircle.Create();
				m_tutorial.m_focus.SetTarget(scout_btn_go, 
											 880, 204,
											 Vector3.zero,
											 OnCircleTap);
			
				m_tutorial.m_arrow = PointingArrow.Create();
				m_tutorial.m_arrow.SetTarget(m_tutorial.m_focus.circle, UIAnchor.Side.Top, Vector3.zero);
			}
		}
		//------------------------------------------------------------------------
		void OnCircleTap(GameObject go)
		{
			// The tap is forwarded to the scout button as OnClick before the highlight is removed
			// and the step is marked done.
			go.SendMessage("OnClick");
			
			// focus/arrow
			GameObject.Destroy(m_tutorial.m_focus.gameObject);
			GameObject.Destroy(m_tutorial.m_arrow.gameObject);
			
			m_done = true;
		}
	}
}

//----------------------------------------------------------------------------
public class TutorialScoutMap : TutorialPhaseSequenceBase
{
	private TutorialScoutMapBase	m_current = null;
	private MapMain					m_map_main = null;
	private FocusCircle				m_focus = null;
	private PointingArrow			m_arrow = null;
	//------------------------------------------------------------------------
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/map_04_map"; }
	}
	//------------------------------------------------------------------------
	public override int PhaseNumber
	{
		get { return 32; }
	}
	//------------------------------------------------------------------------
	public override TutorialType TutorialType
	{
		get { return TutorialType.Ingame; }
	}
	//------------------------------------------------------------------------
	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}
	//------------------------------------------------------------------------
	protected override void OnTutorialCommand(string param)
	{
		switch (param)
		{
		case "s105":
			// The map scene is fetched when s105 arrives, and the step's SetSimButton reads
			// m_map_ui from it.
			m_map_main = SingletonBase<MapMain>.Instance;
			m_current = new TutorialScoutMap1(this);
			break;
			
		default:
			TutorialCommandWarning(param);
			break;
		}
	}
	//------------------------------------------------------------------------
	protected override bool IsTutorialCommandDone()
	{
		if (m_current == null)
		{
			return false;
		}
		bool result = m_current.IsTutorialCommandDone();
		if (result)
		{
			m_current = null;
		}
		return result;
	}
	//------------------------------------------------------------------------
	public override void Update()
	{
		if (m_current != null)
		{
			m_current.Update();
		}
		base.Update();
	}
	//------------------------------------------------------------------------
	public override void End()
	{
		base.End();
		
		TutorialManager.RequestTutorial_Ingame(new TutorialIngameDef[] {
			TutorialIngameDef.SIM_Scout
		});
	}
	
	//------------------------------------------------------------------------
	abstract class TutorialScoutMapBase
	{
		protected bool							m_done			= false;
		protected TutorialScoutMap				m_tutorial		= null;
		protected Procedure						m_proc			= new Procedure();
		//------------------------------------------------------------------------
		protected TutorialScoutMapBase(TutorialScoutMap tutorial)
		{
			m_tutorial		= tutorial;
		}
		//------------------------------------------------------------------------
		public bool IsTutorialCommandDone()
		{
			return m_done;
		}
		//------------------------------------------------------------------------
		public void Update()
		{
			m_proc.Execute();
		}
		//------------------------------------------------------------------------
		public virtual bool DummyCommunication(System.Type type, System.Action<bool, ServerWebResponse> callback)
		{
			return false;
		}
	}
	//------------------------------------------------------------------------		
	class TutorialScoutMap1 : TutorialScoutMapBase
	{
		//------------------------------------------------------------------------
		public TutorialScoutMap1(TutorialScoutMap tutorial) : base(tutorial)
		{
			// focus/arrow
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();
			
			// The focus is placed on the OK button object, while the arrow and the focus size come
			// from the sprite of the button's tweenTarget; a 100 by 40 sprite gives a 200 by 80
			// focus.
			GameObject close_btn_go = MapShipGotWindow.GetOkButton();
			UISprite close_btn_sprite = close_btn_go.GetComponent<UIButton>().tweenTarget.GetComponent<UISprite>();
			
			m_tutorial.m_arrow.SetTarget(close_btn_sprite, UIAnchor.Side.Bottom, new Vector3(0f, 0f, 0f));
			
			m_tutorial.m_focus.SetTarget(close_btn_go, 
										 close_btn_sprite.width * 2, close_btn_sprite.height * 2,
										 Vector3.zero,
										 WaitTapShipGotWindow);
		}
		//------------------------------------------------------------------------
		void WaitTapShipGotWindow(GameObject go)
		{
			// focus/arrow
			GameObject.Destroy(m_tutorial.m_arrow.gameObject);
			GameObject.Destroy(m_tutorial.m_focus.gameObject);
			
			// The window is closed without its callback, and the same tap callback then highlights
			// the sim button, so the step runs entirely on callbacks and never sets m_proc.Func.
			MapShipGotWindow.Instance.CloseWithoutCallback();
			
			SetSimButton();
		}
		//------------------------------------------------------------------------
		void SetSimButton()
		{
			// focus/arrow
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();
			
			GameObject sim_btn_go = m_tutorial.m_map_main.m_map_ui.m_obj_sim_button;
			
			UISprite sim_btn_sprite = sim_btn_go.GetComponent<UISprite>();
			
			m_tutorial.m_arrow.SetTarget(sim_btn_sprite, UIAnchor.Side.Top, new Vector3(0f, 0f, 0f));
			
			m_tutorial.m_focus.SetTarget(sim_btn_go, 
										 sim_btn_sprite.width * 2, sim_btn_sprite.height * 2,
										 Vector3.zero,
										 WaitTapSim);
		}
		//------------------------------------------------------------------------
		void WaitTapSim(GameObject go)
		{
			// Only the select sound plays here; no click is forwarded to the sim button, and the
			// step just finishes.
			SeManager.PlaySelect();
			
			// focus/arrow
			GameObject.Destroy(m_tutorial.m_arrow.gameObject);
			GameObject.Destroy(m_tutorial.m_focus.gameObject);
			
			m_done = true;
		}
	}
}

//----------------------------------------------------------------------------
public class TutorialShipDesignDrawing : TutorialPhaseSequenceBase
{
	//------------------------------------------------------------------------
	protected override string DramaFilePath
	{
		// Like the simple sim phases, this phase takes no commands and reports each one as done at
		// once.
		get { return "Tutorial/ingame/rts_04"; }
	}
	//------------------------------------------------------------------------
	public override int PhaseNumber
	{
		get { return 4; }
	}
	//------------------------------------------------------------------------
	public override TutorialType TutorialType
	{
		get { return TutorialType.Ingame; }
	}
	//------------------------------------------------------------------------
	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}
	//------------------------------------------------------------------------
	protected override void OnTutorialCommand(string param)
	{
		TutorialCommandWarning(param);
	}
	//------------------------------------------------------------------------
	protected override bool IsTutorialCommandDone()
	{
		return true;
	}
}

//----------------------------------------------------------------------------
public class TutorialPvP : TutorialPhaseSequenceBase
{
	/// <summary>
	/// Both scene references are kept, because the PvP button is reached through the map UI when
	/// MapMain exists and through the sim UI otherwise.
	/// </summary>
	private TutorialPvPBase	m_current = null;
	private MapMain					m_map_main = null;
	private SimMain					m_sim_main = null;
	
	private FocusCircle				m_focus = null;
	private PointingArrow			m_arrow = null;

	//------------------------------------------------------------------------
	protected override string DramaFilePath
	{
		get { return "Tutorial/ingame/map_03"; }
	}
	//------------------------------------------------------------------------
	public override int PhaseNumber
	{
		get { return 18; }
	}
	//------------------------------------------------------------------------
	public override TutorialType TutorialType
	{
		get { return TutorialType.Ingame; }
	}
	//------------------------------------------------------------------------
	protected override void OnDramaLoadDone()
	{
		base.OnDramaLoadDone();
	}
	//------------------------------------------------------------------------
	protected override void OnTutorialCommand(string param)
	{
		switch (param)
		{
		case "m102":
			// Either reference may be null, and TutorialPvP1 uses whether m_map_main is null to
			// choose between map mode and sim mode.
			m_map_main = SingletonBase<MapMain>.Instance;
			m_sim_main = SimMain.GetSimMain();
			m_current = new TutorialPvP1(this);
			break;
			
		default:
			TutorialCommandWarning(param);
			break;
		}
	}
	//------------------------------------------------------------------------
	protected override bool IsTutorialCommandDone()
	{
		if (m_current == null)
		{
			return false;
		}
		bool result = m_current.IsTutorialCommandDone();
		if (result)
		{
			m_current = null;
		}
		return result;
	}
	//------------------------------------------------------------------------
	public override void Update()
	{
		if (m_current != null)
		{
			m_current.Update();
		}
		base.Update();
	}
	
	//------------------------------------------------------------------------
	abstract class TutorialPvPBase
	{
		protected bool							m_done			= false;
		protected TutorialPvP					m_tutorial		= null;
		protected Procedure						m_proc			= new Procedure();
		//------------------------------------------------------------------------
		protected TutorialPvPBase(TutorialPvP tutorial)
		{
			m_tutorial		= tutorial;
		}
		//------------------------------------------------------------------------
		public bool IsTutorialCommandDone()
		{
			return m_done;
		}
		//------------------------------------------------------------------------
		public void Update()
		{
			m_proc.Execute();
		}
		//------------------------------------------------------------------------
		public virtual bool DummyCommunication(System.Type type, System.Action<bool, ServerWebResponse> callback)
		{
			return false;
		}
	}
	//------------------------------------------------------------------------		
	class TutorialPvP1 : TutorialPvPBase
	{
		//------------------------------------------------------------------------
		public TutorialPvP1(TutorialPvP tutorial) : base(tutorial)
		{
			bool is_map_mode = m_tutorial.m_map_main != null;
			// When the newer UI flag is set for the current mode, the PvP button sits inside the
			// right multi-button, so that button is highlighted first and TapMulti opens it;
			// otherwise the PvP button is highlighted directly.
			bool enable = is_map_mode ? MapUI.IsEnableMapUI2 : SimUI.IsEnableSimUI2;
			if (enable)
			{
				CreateFocusArrow();
				GameObject multi_btn_go = MultiButtonManager.Instance.GetRightButton().Button.gameObject;
				UISprite multi_btn_sprite = MultiButtonManager.Instance.GetRightButton().Icon;
				// The focus size is twice the icon's bounds, cast after the multiply: a size of 64
				// by 48 gives 128 by 96.
				Bounds multi_btn_rect = multi_btn_sprite.CalculateBounds();
				m_tutorial.m_arrow.SetTarget(multi_btn_sprite, UIAnchor.Side.Top, new Vector3(0f, 0f, 0f));
				m_tutorial.m_focus.SetTarget(multi_btn_go, 
											 (int)(multi_btn_rect.size.x * 2), (int)(multi_btn_rect.size.y * 2),
											 Vector3.zero,
											 TapMulti);
			}
			else
			{
				// focus/arrow
				m_tutorial.m_focus = FocusCircle.Create();
				m_tutorial.m_arrow = PointingArrow.Create();
				
				GameObject pvp_btn_go;
				if (m_tutorial.m_map_main != null)
				{
					// On this path the arrow goes below the button, whereas after opening the
					// multi-button it goes on top.
					pvp_btn_go = m_tutorial.m_map_main.m_map_ui.m_obj_pvp_button.m_pvp_button.gameObject;
				}
				else
				{
					pvp_btn_go = m_tutorial.m_sim_main.GetSimUI.m_sim_main_ui.PvPButton.gameObject;
				}
			
				UISprite pvp_btn_sprite = pvp_btn_go.GetComponent<UISprite>();
				Bounds pvp_btn_rect = pvp_btn_sprite.CalculateBounds();

				m_tutorial.m_arrow.SetTarget(pvp_btn_sprite, UIAnchor.Side.Bottom, new Vector3(0f, 0f, 0f));

				m_tutorial.m_focus.SetTarget(pvp_btn_go, 
											 (int)(pvp_btn_rect.size.x * 2), (int)(pvp_btn_rect.size.y * 2),
											 Vector3.zero,
											 WaitTapPvP);
			}
		}
		//------------------------------------------------------------------------
		void CreateFocusArrow()
		{
			m_tutorial.m_focus = FocusCircle.Create();
			m_tutorial.m_arrow = PointingArrow.Create();
		}
		//------------------------------------------------------------------------
		void DestroyFocusArrow()
		{
			if (m_tutorial.m_focus != null)
			{
				GameObject.Destroy(m_tutorial.m_focus.gameObject);
			}
			if (m_tutorial.m_arrow != null)
			{
				GameObject.Destroy(m_tutorial.m_arrow.gameObject);
			}
		}
		//------------------------------------------------------------------------
		void TapMulti(GameObject go)
		{
			DestroyFocusArrow();
			
			bool is_map_mode = m_tutorial.m_map_main != null;
			// The button is resolved before opening the menu so the open callback can capture it.
			GameObject PvPButton = is_map_mode ? m_tutorial.m_map_main.m_map_ui.m_obj_pvp_button.m_pvp_button.gameObject : m_tutorial.m_sim_main.GetSimUI.m_sim_main_ui.PvPButton.gameObject;
			// The focus and arrow are rebuilt only in the callback ForceOpenRight receives, which
			// positions them on the PvP button from its sprite's current bounds.
			MultiButtonManager.Instance.ForceOpenRight(() => {
				CreateFocusArrow();
				UISprite pvp_btn_sprite = PvPButton.GetComponent<UISprite>();
				Bounds pvp_btn_rect = pvp_btn_sprite.CalculateBounds();
				m_tutorial.m_arrow.SetTarget(pvp_btn_sprite, UIAnchor.Side.Top, Vector3.zero);
				
				m_tutorial.m_focus.SetTarget(PvPButton, 
											 (int)(pvp_btn_rect.size.x * 2), (int)(pvp_btn_rect.size.y * 2),
											 Vector3.zero,
											 WaitTapPvP);
			});
		}
		//------------------------------------------------------------------------		
		void WaitTapPvP(GameObject go)
		{
			// The button's UIEventListener onClick is called directly instead of sending OnClick.
			// The focus and arrow are left alive so WaitTapSelect can retarget them.
			UIEventListener.Get(go).onClick(go);
			
			m_proc.Func = WaitTapSelect;
		}
		//------------------------------------------------------------------------		
		void WaitTapSelect()
		{
			// The step waits frame by frame until the battle select window exists, then moves the
			// existing focus and arrow onto that window's PvP button.
			if (PvPBattleSelectWindow.Instance != null)
			{
				GameObject btn = PvPBattleSelectWindow.Instance.PvPButton;
				UISprite arrow = PvPBattleSelectWindow.Instance.PvPBg;

				System.Action<GameObject> cb = (obj) => {
					// The final tap goes to the window's PvP button through its onClick handler,
					// then the highlight is removed and the step ends.
					UIEventListener.Get(btn).onClick(btn);

					// focus/arrow
					GameObject.Destroy(m_tutorial.m_arrow.gameObject);
					GameObject.Destroy(m_tutorial.m_focus.gameObject);
				
					m_done = true;
				};

				m_tutorial.m_focus.SetTarget(btn, 
											 arrow.width * 2, arrow.height * 2,
											 Vector3.zero,
											 cb);
			
				m_tutorial.m_arrow.SetTarget(arrow, UIAnchor.Side.Top, Vector3.zero);
				m_proc.Func = null;
			}
		}
	}
}
