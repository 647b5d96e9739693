/*
 * Places the player's city ships in a fleet area and tracks their placement changes. Load creates
 * one SimShip for each ship in UserDataManager that is built and placed in the city, then sets
 * mode NONE. ChangeFormationSetMode clears the input delegates and gives m_Proc.Func to one
 * FleetSet_* handler, and Exec runs that handler and then every ship each frame. Temporary ships
 * made by tap or drag are positioned and then confirmed, built, docked out or destroyed. Position
 * and placement changes collect in m_moved_ship_list until GetMovedShipList packs them into
 * strings and clears the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FleetSetManager : MonoBehaviour
{
	/// <summary>
	/// Local start position for ships made by BuildTempUserShip, before GetEmptySpacePos slides
	/// them to a free spot.
	/// </summary>
	[SerializeField] Transform m_initial_build_pos;
	/// <summary>
	/// Other search origins that GetEmptySpacePos tries in order, each after more than 50 moves
	/// fail in the previous area.
	/// </summary>
	[SerializeField] Transform[] m_area_base_pos;
	/// <summary>
	/// Distance of one slide step in GetEmptySpacePos, on both the z and the x axis.
	/// </summary>
	[SerializeField] int m_slide_length;

	/// <summary>
	/// Mode handlers. Each one receives Init(this) when its mode becomes active, and its Exec then
	/// becomes m_Proc.Func.
	/// </summary>
	[SerializeField] FleetSet_Select m_Select;
	[SerializeField] FleetSet_Move m_Move;
	[SerializeField] FleetSet_Build m_Build;
	[SerializeField] FleetSet_DragBuild m_DragBuild;
	[SerializeField] FleetSet_MoveTemp m_MoveTemp;
	[SerializeField] FleetSet_DockOut m_DockOut;
	[SerializeField] FleetSet_DragDockOut m_DragDockOut;
	[SerializeField] FleetSet_Replace m_Replace;

    /// <summary>
    /// Set in Load from SimMain or, failing that, FriendSimMain.
    /// </summary>
    public GameCamera m_sim_camera;

	/// <summary>
	/// Set through SelectSimShip, which releases the previous ship before selecting the new one.
	/// </summary>
	public SimShip m_selected_sim_ship;
	/// <summary>
	/// Every placed ship plus any temp ship not yet committed or removed. Overlap checks and Exec
	/// both iterate it.
	/// </summary>
	public List<SimShip> m_ship_list;
	/// <summary>
	/// Prefers the SimMain manager and falls back to the FriendSimMain one. Returns null when
	/// neither exists.
	/// </summary>
	public static List<SimShip> SimShipList
	{
		get
		{
			if(SimMain.GetSimMain() != null)
			{
				return SimMain.GetSimMain().GetFleetSetManager.m_ship_list;
			}
			else if(FriendSimMain.GetFriendSimMain != null)
			{
				return FriendSimMain.GetFriendSimMain.GetFleetSetManager.m_ship_list;
			}
			return null;
		}
	}

	/// <summary>
	/// Func holds the active mode's Exec. It is nulled on every mode change, so NONE runs no
	/// handler.
	/// </summary>
	private Procedure m_Proc = new Procedure();
	private FormationSetMode m_set_mode;
	public FormationSetMode SetMode{ get{return m_set_mode;}}

	/// <summary>
	/// Exec returns early until Load reaches its end.
	/// </summary>
	private bool m_is_load_complete = false;

	private GameObject m_sim_ship_prefab;

	/// <summary>
	/// Pending changes keyed by user ship id, so later changes to a ship overwrite earlier ones.
	/// Null until the first add and again after GetMovedShipList.
	/// </summary>
	private Dictionary<long, MovedShip> m_moved_ship_list;
	private class MovedShip
	{
		public long user_ship_id;
		public int  pos_x;
		public int  pos_z;
		public int  placement_id;
	}

	public void Init()
	{
		m_selected_sim_ship = null;
		InitEventDelegate();
	}

	/// <summary>
	/// Runs on every mode change so that handlers of the previous mode stop receiving input.
	/// </summary>
	private void InitEventDelegate()
	{
		onTapEvent 		= null;
		onDragMoveEvent = null;
		onDragEndEvent 	= null;
		onLongPressEvent= null;
		onPressEvent 	= null;
	}

    /// <summary>
    /// OnTap, OnDragMove, OnDragEnd, OnLongPress and OnPress at the end of the class forward input
    /// to these delegates when they are set.
    /// </summary>
    public delegate void OnDragEndDelegate( Vector2 end_pos );
	public OnDragEndDelegate	onDragEndEvent;
	
    public delegate void OnDragMoveDelegate( Vector2 drag_pos, Vector2 delta );
	public OnDragMoveDelegate	onDragMoveEvent;

    public delegate void OnTapDelegate( Vector2 tap_pos );
	public OnTapDelegate   		onTapEvent;

	public delegate void OnLongPressDelegate( Vector2 pos );
	public OnLongPressDelegate  onLongPressEvent;

	public delegate void OnPressDelegate(int fingerIndex, Vector2 fingerPos);
	public OnPressDelegate		onPressEvent;

	private SimMain m_sim_main;
	/// <summary>
	/// Must run as a coroutine. The ships are fully loaded before the camera is taken and mode NONE
	/// starts, and the load flag turns true only after both.
	/// </summary>
	public IEnumerator Load()
	{
		m_is_load_complete = false;

		Init();

		m_sim_main = SimMain.GetSimMain();

		m_sim_ship_prefab = ResourceLoader.Load("Assets/Resources/Prefabs/SimShipScript") as GameObject;

		yield return StartCoroutine(LoadFleetFormaition());

		if(SimMain.GetSimMain() != null)
		{
			m_sim_camera = SimMain.GetSimMain().GetCamera;
		}
		else if(FriendSimMain.GetFriendSimMain != null)
		{
			m_sim_camera = FriendSimMain.GetFriendSimMain.GetCamera;
		}

		ChangeFormationSetMode(FormationSetMode.NONE);

		m_is_load_complete = true;
	}

	/// <summary>
	/// Loads ships one at a time and waits for each LoadComplete before starting the next. Ships at
	/// level 0 are not built yet and get no SimShip. cnt counts only the ships that are loaded.
	/// </summary>
	public IEnumerator LoadFleetFormaition()
	{
		m_ship_list = new List<SimShip>();

		int cnt = 0;
		foreach(SvShipAllData ship_all_data in UserDataManager.Ships.Values)
		{
            if(ship_all_data.placement_id == SimSupport.PLACEMENT_CITY_ID
			   && ship_all_data.level > 0)
			{
				GameObject simship_go = SceneManager.Instantiate(m_sim_ship_prefab) as GameObject;
				simship_go.transform.parent = this.gameObject.transform;

				SimShip sim_ship = simship_go.GetComponent<SimShip>();

				long user_ship_id = ship_all_data.key;
				Vector3 ship_pos = new Vector3(ship_all_data.pos_x, 0, ship_all_data.pos_y);

				sim_ship.LoadSimShip(cnt, user_ship_id, ship_pos);
				while(!sim_ship.LoadComplete){yield return null;}

				if(sim_ship != null) m_ship_list.Add(sim_ship);

				cnt++;
			}
		}
	}
	
	/// <summary>
	/// Linear search by user ship id. Returns null when no ship matches, and SelectShip(long)
	/// passes that null on.
	/// </summary>
	public SimShip GetSimShip(long user_ship_id)
	{
		foreach(SimShip ss in m_ship_list)
		{
			if(ss.m_user_ship_id == user_ship_id)
			{
				return ss;
			}
		}
		return null;
	}

	public void Exec()
	{
		// The active mode handler runs before the ships update.
		if(!m_is_load_complete) return;

		m_Proc.Execute();
		foreach(SimShip ss in m_ship_list)
		{
			ss.Exec();
		}
	}

	#region 船を置けるかどうかのチェック
	/// <summary>
	/// Compares collider bounds with every other ship in m_ship_list, skipping the ship itself by
	/// reference. Returns true for an empty list or when no bounds intersect.
	/// </summary>
	public bool IsNotOverlapOtherShip(SimShip sim_ship)
	{
		foreach(SimShip ship in m_ship_list)
		{
			if(ship != sim_ship)
			{
				Bounds own_ship = ship.m_ship_box_colli.bounds;

				if(own_ship.Intersects(sim_ship.m_ship_box_colli.bounds))
				{
					return false;
				}
			}
		}
		return true;
	}
	#endregion

	#region ドラッグで出してきた船を置く仕組み
	/// <summary>
	/// Ignored while already in DRAG_BUILD, so a drag in progress does not create a second temp
	/// ship.
	/// </summary>
	public void BuildTempUserShipDragOut(long user_ship_id, Vector2 pos)
	{
		if(m_set_mode == FormationSetMode.DRAG_BUILD)
		{
			return;
		}

		StartCoroutine(_BuildTempUserShipDragOut(user_ship_id, pos));
	}

	IEnumerator _BuildTempUserShipDragOut(long user_ship_id, Vector2 pos)
	{
		// Starts parked at -100 on each local axis until it is loaded and placed.
		SimShip s = InstantiateSimShip();

		Vector3 ship_pos = Vector3.zero;
		
		// On a miss, ship_pos stays zero and the ship loads at the origin. The miss is only
		// logged.
		if(TryGetScreenToOceanPoint(pos, out ship_pos) == false)
		{
			Debug.Log("ship_pos error");
		}
		// Flattens the hit point onto the water height.
		ship_pos.y = 0f;
		
		// Uses the current list count as the new ship's index, which is the next index after the
		// existing ships.
		s.LoadSimShip(this.m_ship_list.Count, user_ship_id, ship_pos);
		while(!s.LoadComplete)yield return null;
		
		s.transform.localPosition = ship_pos;
		
		// The temp flag lets ConfirmShipPos and DestroyTempUserShip remove this ship.
		s.m_is_temp = true;
		m_ship_list.Add(s);
		SelectSimShip(s);
		
		m_sim_main.GetSimUI.SetFleetSetTapEvent();
		
		SvShipAllData dat = UserDataManager.Ships[user_ship_id];
		
		// Over the ship limit, the ship gets ChangeMateral(true) and mode DRAG_DOCK_OUT. A built
		// ship goes to DRAG_DOCK_OUT unchanged. An unbuilt ship updates the fleet UI with its
		// overlap result and the arrow, then enters DRAG_BUILD.
		if(SimFunc.IsOverSimShipCount(user_ship_id))
		{
			s.ChangeMateral(true);
			ChangeFormationSetMode(FormationSetMode.DRAG_DOCK_OUT);
		}
		else if(dat.level > 0)
		{
			ChangeFormationSetMode(FormationSetMode.DRAG_DOCK_OUT);
		}
		else
		{
			m_sim_main.GetSimUI.m_fleet_set_ui.OnSelectShip
				(m_selected_sim_ship, IsNotOverlapOtherShip(m_selected_sim_ship));

			m_sim_main.GetSimUI.m_sim_arrow.OnSelectShip(m_selected_sim_ship);

			ChangeFormationSetMode(FormationSetMode.DRAG_BUILD);
		}
	}

	/// <summary>
	/// Casts only against the BTL_OCEAN layer, with no distance limit. On a miss, ocean_point is set to zero
	/// and the method returns false.
	/// </summary>
	bool TryGetScreenToOceanPoint(Vector2 pos, out Vector3 ocean_point)
	{
		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit hit;
		LayerMask mask = 1 << LayersDefine.BTL_OCEAN;
		if(Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
		{
			ocean_point = hit.point;
			return true;
		}
		else
		{
			ocean_point = Vector3.zero;
			return false;	
		}
	}
	
	/// <summary>
	/// Passing null only releases the current selection.
	/// </summary>
	public void SelectSimShip(SimShip ship)
	{
		if(m_selected_sim_ship != null)
		{
			m_selected_sim_ship.ReleaseSelectShip();
		}
		
		if(ship != null)
		{
			ship.SelectShip();
		}
		m_selected_sim_ship = ship;
	}
	#endregion

	#region STATE MANAGE
	/// <summary>
	/// The delegates and Func are cleared before the mode's Init_ runs, so each handler starts
	/// clean. An enum value with no case leaves no handler active.
	/// </summary>
	public void ChangeFormationSetMode(FormationSetMode set_mode)
	{
		InitEventDelegate();

		m_set_mode = set_mode;
		m_Proc.Func = null;

		switch(set_mode)
		{
		case FormationSetMode.NONE:			Init_NONE();			break;
		case FormationSetMode.SELECT_SHIP: 	Init_SELECT_SHIP();		break;
		case FormationSetMode.MOVE_SHIP:	Init_MOVE_SHIP();		break;
		case FormationSetMode.BUILD_TEMP:	Init_BUILD_TEMP();		break;
		case FormationSetMode.DRAG_BUILD:	Init_DRAG_BUILD();		break;
		case FormationSetMode.MOVE_TEMP:	Init_MOVE_TEMP();		break;
		case FormationSetMode.DOCK_OUT:		Init_DOCK_OUT();		break;
		case FormationSetMode.DRAG_DOCK_OUT:Init_DRAG_DOCK_OUT();	break;
		case FormationSetMode.REPLACE:		Init_REPLACE();			break;
		}
	}
	
	/// <summary>
	/// Clears the selection, enables camera dragging and restores the main sim UI when SimMain is
	/// present.
	/// </summary>
	private void Init_NONE()
	{
		if(m_selected_sim_ship != null)
		{
			SelectSimShip(null);
		}
		
		SetCameraDragMovable(true);

		if(m_sim_main != null)
		{
			m_sim_main.GetSimUI.SetSimUITapEvent();
			m_sim_main.GetSimUI.m_fleet_set_ui.CancellSelectShip();
			m_sim_main.GetSimUI.m_sim_arrow.SetActivePosArrow(false);
			
			m_sim_main.GetSimUI.m_sim_main_ui.PlayAllTween(true);
		}
	}
	
	/// <summary>
	/// Enters SELECT_SHIP even when ship is null.
	/// </summary>
	public void SelectShip(SimShip ship)
	{
		SelectSimShip(ship);
		ChangeFormationSetMode(FormationSetMode.SELECT_SHIP);
	}
	
	public void SelectShip(long user_ship_id)
	{
		SimShip ship = GetSimShip(user_ship_id);
		
		SelectShip(ship);
	}
	
	private void Init_SELECT_SHIP()
	{
		m_Select.Init(this);
		m_Proc.Func = m_Select.Exec;
	}

	/// <summary>
	/// Discards a temp ship instead of placing it. A placed ship that overlaps another snaps back
	/// to m_ship_pos with an error message. Otherwise SetShipPos commits the position.
	/// </summary>
	public void ConfirmShipPos()
	{
		if(m_selected_sim_ship != null)
		{
			if(m_selected_sim_ship.m_is_temp)
			{
				m_ship_list.Remove(m_selected_sim_ship);
				Destroy(m_selected_sim_ship.gameObject);
			}
			else
			{
				if(!IsNotOverlapOtherShip(m_selected_sim_ship))
				{
					ResetShipPos(m_selected_sim_ship, Localization.Get("SHIP_PLACEMENT_ERROR_PLACE_POINT"));
				}
				else
				{
					SetShipPos();
				}
			}
		}
	}

	/// <summary>
	/// Requires a selected ship. It compares truncated coordinates with the stored data. For
	/// example, local (12.7, 0, -3.2) becomes (12, -3), and if the stored pos_x and pos_y are
	/// already 12 and -3, nothing is recorded. Note that z is stored in pos_y.
	/// </summary>
	public void SetShipPos()
	{
		Vector3 ship_pos = m_selected_sim_ship.transform.localPosition;
		
		SvShipAllData svinfo = UserDataManager.Ships[m_selected_sim_ship.m_user_ship_id];
		if( svinfo.pos_x != (int)ship_pos.x 
		   || svinfo.pos_y != (int)ship_pos.z )
		{
			m_selected_sim_ship.SetShipPos(ship_pos);
			svinfo.pos_x = (int)ship_pos.x;
			svinfo.pos_y = (int)ship_pos.z;
			AddMovedShipList(m_selected_sim_ship.m_user_ship_id, (int)m_selected_sim_ship.m_ship_pos.x, (int)m_selected_sim_ship.m_ship_pos.z, 
			               SimSupport.PLACEMENT_CITY_ID);
		}
	}

	/// <summary>
	/// Creates the dictionary on first use. An existing entry is overwritten in place, so each ship
	/// is sent once with its latest values.
	/// </summary>
	private void AddMovedShipList(long user_ship_id, int pos_x, int pos_z, int placement_id)
	{
		if(m_moved_ship_list == null)
		{
			m_moved_ship_list = new Dictionary<long, MovedShip>();
		}

		MovedShip moved_ship = null;
		if(!m_moved_ship_list.ContainsKey(user_ship_id))
		{
			moved_ship = new MovedShip();
			m_moved_ship_list.Add(user_ship_id, moved_ship);
		}
		else
		{
			moved_ship = m_moved_ship_list[user_ship_id];
		}

		moved_ship.user_ship_id = user_ship_id;
		moved_ship.pos_x        = pos_x;
		moved_ship.pos_z        = pos_z;
		moved_ship.placement_id = placement_id;
	}

	/// <summary>
	/// Moves the transform back to the last committed m_ship_pos and resets the material. An empty
	/// message shows nothing.
	/// </summary>
	public void ResetShipPos(SimShip sim_ship, string message)
	{
		sim_ship.transform.localPosition = sim_ship.m_ship_pos;

		if(message != string.Empty)
		{
			SingletonBase<UIInstantMessage>.Instance.Add(message);
		}

		if(sim_ship != null)
			sim_ship.ChangeMateral(false);
	}

	private void Init_MOVE_SHIP()
	{
		m_Move.Init(this);
		m_Proc.Func = m_Move.Exec;
	}
	
	private void Init_BUILD_TEMP()
	{
		m_Build.Init(this);
		m_Proc.Func = m_Build.Exec;
	}

	private void Init_DRAG_BUILD()
	{
		m_DragBuild.Init(this);
		m_Proc.Func = m_DragBuild.Exec;
	}
	
	private void Init_MOVE_TEMP()
	{
		m_MoveTemp.Init(this);
		m_Proc.Func = m_MoveTemp.Exec;
	}

	private void Init_DRAG_DOCK_OUT()
	{
		m_DragDockOut.Init(this);
		m_Proc.Func = m_DragDockOut.Exec;
	}

	/// <summary>
	/// Shows the count-limit message and the docking prompt before the handler starts.
	/// </summary>
	private void Init_DOCK_OUT()
	{
		SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SHIP_REPLACE_COUNT_MAX"));
		SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SHIP_REPLACE_SELECT_DOCKING_SHIP"));
		
		m_DockOut.Init(this);
		m_Proc.Func = m_DockOut.Exec;
	}

	private void Init_REPLACE()
	{
		m_Replace.Init(this);
		m_Proc.Func = m_Replace.Exec;
	}
	#endregion
	
	private void SetCameraDragMovable(bool movable)
	{
		if(m_sim_main != null)
		{
			m_sim_main.GetCamera.DragMovable = movable;
		}
	}
	
	#region ユーザーデータから船の作成
	/// <summary>
	/// Spawns a temp ship at m_initial_build_pos, searches for a free spot, pans the camera there
	/// and then chooses a mode.
	/// </summary>
	public void BuildTempUserShip(long user_ship_id)
	{
		StartCoroutine(_BuildTempUserShip(user_ship_id));
	}
	
	IEnumerator _BuildTempUserShip(long user_ship_id)
	{
		SimShip s = InstantiateSimShip();

		Vector3 init_pos = m_initial_build_pos.localPosition;
		s.LoadSimShip(m_ship_list.Count, user_ship_id, init_pos);
		while(!s.LoadComplete){ yield return null; }

		s.m_is_temp = true;
		m_ship_list.Add(s);

		SelectSimShip(s);

		Vector3 pos = Vector3.zero;
		// GetEmptySpacePos returns a world position, which is the target of the camera pan below.
		pos = GetEmptySpacePos(s);
		yield return null;		//GetEmptySpacePos 同フレーム内でやるとずれるため回避

		if(pos == Vector3.zero)
		{
			yield return null;
		}

		m_sim_main.GetCamera.MoveHorizontal(
			pos,
			m_sim_main.GetCamera.transform.rotation, 
			m_sim_main.GetCamera.GetComponent<Camera>().orthographicSize,
			0.2f,
			UITweener.Method.EaseInOut);

		SvShipAllData dat = UserDataManager.Ships[user_ship_id];

		IEnumerator build_ie;

		// Over the limit leads to DOCK_OUT and unbuilt leads to BUILD_TEMP. A built ship gets city
		// placement and is placed at once through DockOutConfirm.
		if(SimFunc.IsOverSimShipCount(user_ship_id))  // 船の最大所持数オーバー
		{
			s.ChangeMateral(true);
			ChangeFormationSetMode(FormationSetMode.DOCK_OUT);
		}
		else if(dat.level == 0)
		{
			ChangeFormationSetMode(FormationSetMode.BUILD_TEMP);
		}
		else
		{
			dat.placement_id = SimSupport.PLACEMENT_CITY_ID;

			build_ie = DockOutConfirm(s);
			StartCoroutine(build_ie);
		}
	}

	/// <summary>
	/// Each overlap moves the ship one step back (-z). A spot that is clear but outside the fleet
	/// area or inside island bounds starts the next column one step left (-x) with z reset. For
	/// example, with step 10 from (0,0,0): two overlaps give (0,0,-20), then leaving the area gives
	/// (-10,0,0). After more than 50 moves the search restarts at the next area base. When no area
	/// base is left, the ship returns to its start and the search stops.
	/// </summary>
	private Vector3 GetEmptySpacePos(SimShip new_ship)
	{
		int z_value = 0, x_value = 0;
		Vector3 org_pos = new_ship.transform.localPosition;
		Vector3 base_pos = org_pos;
		int retry_cnt = 0;

		int area_idx = 0;

		while(true)
		{
			if(!IsNotOverlapOtherShip(new_ship))
			{
				z_value++;
				Vector3 pos = base_pos + Vector3.back * m_slide_length * z_value + Vector3.left * m_slide_length * x_value;

				new_ship.SetShipPos(pos);
			}
			else if(!new_ship.IsInsideFleetArea() || SimIslandColChecker.Instance.IsContainChildrenBounds(new_ship))
			{
				x_value++;
				z_value = 0;
				Vector3 pos = base_pos + Vector3.back * m_slide_length * z_value + Vector3.left * m_slide_length * x_value;

				new_ship.SetShipPos(pos);
			}
			else
			{
				break;
			}

			retry_cnt++;
			if(retry_cnt > 50)
			{
				if(area_idx < m_area_base_pos.Length)
				{
					base_pos = m_area_base_pos[area_idx].transform.localPosition;
					z_value = 0;
					x_value = 0;
					area_idx++;
					retry_cnt = 0;
				}
				else
				{
					new_ship.SetShipPos(org_pos);
					break;
				}
			}
		}

		// Returns the world position, not the local one used during the search.
		return new_ship.transform.position;
	}
	#endregion

	private SimShip InstantiateSimShip()
	{
		GameObject simship_go = SceneManager.Instantiate(m_sim_ship_prefab) as GameObject;
		simship_go.transform.parent = this.gameObject.transform;
		simship_go.transform.localPosition = Vector3.one * -100;
		SimShip s = simship_go.GetComponent<SimShip>();
		return s;
	}

	/// <summary>
	/// Only a temp selection is destroyed. A placed ship stays, and the mode returns to NONE in
	/// every case.
	/// </summary>
	public void DestroyTempUserShip()
	{
		if(m_selected_sim_ship != null)
		{
			if(m_selected_sim_ship.m_is_temp)
			{
				m_ship_list.Remove(m_selected_sim_ship);
				Destroy(m_selected_sim_ship.gameObject);
			}
		}
		
		ChangeFormationSetMode(FormationSetMode.NONE);
	}
	
	/// <summary>
	/// An overlapping spot discards the temp ship. Otherwise the current transform is committed,
	/// the build request starts in the background and the mode returns to NONE in the same call.
	/// </summary>
	public void BuildParmanentUserShip()
	{
		if(!CanBuild(m_selected_sim_ship))
		{
			DestroyTempUserShip();
			return;
		}

		m_selected_sim_ship.PlayWakeEffect();
		
		m_selected_sim_ship.SetShipPos(m_selected_sim_ship.transform.localPosition);

		StartCoroutine(StartBuildUserShip(m_selected_sim_ship));

		ChangeFormationSetMode(FormationSetMode.NONE);
	}

	private bool CanBuild(SimShip sim_ship)
	{
		if(!IsNotOverlapOtherShip(sim_ship))
		{
			SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SHIP_PLACEMENT_ERROR_PLACE_POINT"));
			return false;
		}

		return true;
	}

	#region 船の入れ換え
	/// <summary>
	/// StartCoroutine runs _ReplaceShip up to its first yield, so before_ship leaves the list
	/// before the mode becomes REPLACE.
	/// </summary>
	public void ReplaceShip(SimShip before_ship, SimShip after_ship)
	{
		StartCoroutine(_ReplaceShip(before_ship, after_ship));
		ChangeFormationSetMode(FormationSetMode.REPLACE);
	}
	
	/// <summary>
	/// The outgoing ship is recorded as moved to the harbor. The loop then waits until Unity's null
	/// comparison reports the object destroyed. An unbuilt incoming ship goes through
	/// BuildParmanentUserShip, and a built one through DockOutConfirm.
	/// </summary>
	private IEnumerator _ReplaceShip(SimShip before_ship, SimShip after_ship)
	{
		if(before_ship != null)
		{
			m_ship_list.Remove(before_ship);
			AddMovedShipList(before_ship.m_user_ship_id, (int)before_ship.m_ship_pos.x, (int)before_ship.m_ship_pos.z, 
			                 SimSupport.PLACEMENT_HARBOR_ID);
			
			UserDataManager.Ships[before_ship.m_user_ship_id].placement_id = SimSupport.PLACEMENT_HARBOR_ID;
			
			before_ship.PutAway();
		}
		
		while(before_ship != null)
		{
			yield return null;
		}
		
		if(after_ship != null)
		{
			after_ship.ChangeMateral(false);
			
			if(after_ship.m_ship_level == 0)
			{
				BuildParmanentUserShip();
			}
			else
			{
				StartCoroutine(DockOutConfirm(after_ship));
			}
		}
	}
	
	/// <summary>
	/// Records city placement, commits the ship's current position and clears its temp flag. It
	/// then waits for MoveAllUserShip to finish before returning to NONE.
	/// </summary>
	private IEnumerator DockOutConfirm(SimShip ship)
	{
		AddMovedShipList(ship.m_user_ship_id, (int)ship.m_ship_pos.x, (int)ship.m_ship_pos.z, 
		                 SimSupport.PLACEMENT_CITY_ID);
		
		UserDataManager.Ships[ship.m_user_ship_id].placement_id = SimSupport.PLACEMENT_CITY_ID;
		SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SHIP_REPLACE_SET"), 
		                                             ColorType.InstMessage_Accept);
		
		ship.PlayWakeEffect();
		ship.SetShipPos(ship.transform.localPosition);
		
		ship.m_is_temp = false;
		
		m_sim_main.GetSimUI.m_sim_main_ui.DisableBuildButton();
		StartCoroutine(m_sim_main.m_sim_com.MoveAllUserShip());
		
		while(!m_sim_main.m_sim_com.isDone)
		{ yield return null; }
		
		ChangeFormationSetMode(FormationSetMode.NONE);
	}
	#endregion

	#region 船の移動を行ったかどうかのチェックを行って送信データを作る
	/// <summary>
	/// Builds four parallel strings of ids, x, z and placement from a single pass over the entries,
	/// so position i refers to the same ship in each string. Returns null when nothing is pending
	/// and clears the list after packing.
	/// </summary>
	public string[] GetMovedShipList()
	{
		if(m_moved_ship_list != null)
		{
			int mlist_cnt = m_moved_ship_list.Count;
		
			ConnectBase cb = new ConnectBase();
		
			if(mlist_cnt > 0)
			{
				List<long> user_ship_id = new List<long>();
				List<int> pos_x_list = new List<int>();
				List<int> pos_z_list = new List<int>();
				List<int> placement_id_list = new List<int>();

				foreach(MovedShip ms in m_moved_ship_list.Values)
				{
					user_ship_id.Add(ms.user_ship_id);
					pos_x_list.Add(ms.pos_x);
					pos_z_list.Add(ms.pos_z);
					placement_id_list.Add(ms.placement_id);
				}

				string[] send_message = new string[4];
				send_message[0] = cb.GetUnderScoreString<long>(user_ship_id.ToArray());
				send_message[1] = cb.GetUnderScoreString<int>(pos_x_list.ToArray());
				send_message[2] = cb.GetUnderScoreString<int>(pos_z_list.ToArray());
				send_message[3] = cb.GetUnderScoreString<int>(placement_id_list.ToArray());

				m_moved_ship_list = null;

				return send_message;
			}
		}

		return null;
	}
	#endregion

	#region 船の作成
	/// <summary>
	/// Local data gets its level raised and city placement before the request. The request sends
	/// the SimShip's m_ship_level, which LevelUp changes only after isDone.
	/// </summary>
	IEnumerator StartBuildUserShip(SimShip ship)
	{
		SvShipAllData dat = UserDataManager.Ships[ship.m_user_ship_id];
		dat.level++;
		dat.placement_id = SimSupport.PLACEMENT_CITY_ID;
		
		m_sim_main.GetSimUI.m_sim_main_ui.DisableBuildButton();
		m_sim_main.m_sim_com.UpgradeUserShip(ship.m_user_ship_id, (int)ship.m_ship_pos.x, (int)ship.m_ship_pos.z,
		                                     SimSupport.PLACEMENT_CITY_ID, ship.m_ship_level);
		
		while(!m_sim_main.m_sim_com.isDone)
		{ yield return null; }
		
		ship.LevelUp();
	}
	#endregion

	#region 船のレベルアップを行う関連
	/// <summary>
	/// Checks drawings first. On a shortage it shows a message and spends no gold.
	/// </summary>
	public void StartUpgradeUserShip(SimShip ship, System.Action completed = null)
	{
		if(SimFunc.IsHaveEnoughDrawing(ship.m_ship_id, ship.m_ship_level))
		{
			UpgrageShip(ship, completed);
		}
		else
		{
			SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("SHIP_UPGRADE_SHORTAGE_DRAWING"));
		}
	}
	
	/// <summary>
	/// Upgrades a ship in the harbor through UserDataManager only, with no SimShip. The cost comes
	/// from level+1 data. On success the first returned ship replaces the local data but keeps its
	/// soldiers, and then the drawings for the new level are subtracted.
	/// </summary>
	public void StartUpgradeUserShipInDock(long user_ship_id)
	{
		SvShipAllData ship = UserDataManager.Ships[user_ship_id];
		SvShipLevelData next = BaseDataManager.GetSvShipLevelData(ship.ship_id, ship.level+1);
		
		ResourceConsumeManager.Consume(
				ConsumeType.Gold, 
				next.gold, 
				null, 
				true,
				GameUpgradeUserShipRequest.Create(user_ship_id, (int)ship.pos_x, (int)ship.pos_y, SimSupport.PLACEMENT_HARBOR_ID, ship.level),
				(success, response)=>{
			if(success)
			{
				GameUpgradeUserShipResponse res = (GameUpgradeUserShipResponse)response;
				SvShipAllData all_info = res.ships[0];
				if(all_info != null)
				{
					SvShipAllData svinfo = UserDataManager.Ships[all_info.key];
					all_info.soldiers = svinfo.soldiers; //交換前の兵キャラをそのまま使う
					UserDataManager.UpdateShip(all_info);
					
					ConsumeDrawing(all_info.ship_id, all_info.level);
				}
			}
		});
	}

	/// <summary>
	/// Drops any pending move for this ship, because the upgrade request carries its position. On
	/// success the callback runs completed, then MoveAllUserShip and LevelUp, and then pans the
	/// camera to the ship.
	/// </summary>
	void UpgrageShip(SimShip ship, System.Action completed = null)
	{
		if(m_moved_ship_list != null)
		{
			if(m_moved_ship_list.ContainsKey(ship.m_user_ship_id))
			{
				m_moved_ship_list.Remove(ship.m_user_ship_id);
			}
		}

		SvShipLevelData next = ship.m_sv_ship_level_data_next;

		ResourceConsumeManager.Consume(
				ConsumeType.Gold,
				next.gold,
				null,
				true,
				GameUpgradeUserShipRequest.Create(ship.m_user_ship_id, (int)ship.m_ship_pos.x, (int)ship.m_ship_pos.z, SimSupport.PLACEMENT_CITY_ID, ship.m_ship_level),
				(success, response)=>{
			if(success)
			{
				
				GameUpgradeUserShipResponse res = (GameUpgradeUserShipResponse)response;
				SvShipAllData all_info = res.ships[0];
				if(all_info != null)
				{
					SvShipAllData svinfo = UserDataManager.Ships[all_info.key];
					all_info.soldiers = svinfo.soldiers; //交換前の兵キャラをそのまま使う
					UserDataManager.UpdateShip(all_info);

					ConsumeDrawing(all_info.ship_id,all_info.level);
				}
				
				if(completed != null)
				{
					completed();
				}

				StartCoroutine(m_sim_main.m_sim_com.MoveAllUserShip());
				ship.LevelUp();
				
				m_sim_main.GetCamera.MoveHorizontal(
					ship.transform.position,
					m_sim_main.GetCamera.transform.rotation, 
					m_sim_main.GetCamera.GetComponent<Camera>().orthographicSize,
					0.2f,
					UITweener.Method.EaseInOut);
			}
		});
	}

	/// <summary>
	/// Subtracts the required drawings for that level from the matching item. For example, num 5
	/// with req_drawings 3 leaves 2, and nothing stops the value going below zero. It does nothing
	/// when the level data or the item is missing.
	/// </summary>
	private void ConsumeDrawing(int ship_id, int next_level)
	{
		SvShipLevelData next = BaseDataManager.GetSvShipLevelData(ship_id, next_level);
		if(next != null)
		{
			SvItemData req_item = UserDataManager.GetItemData(next.req_item_category, next.req_item_id);
			if(req_item != null)
			{
				req_item.num -= next.req_drawings;
			}
		}
	}
	#endregion

	#region 艦を展開したとき全ての船の配置を再計算する
		/// <summary>
		/// Parks every ship at one far point, then places each ship in list order against the ones
		/// before it and records each as a city move.
		/// </summary>
		public void AllShipPosRearrange()
	{
		StartCoroutine(_AllShipPosRearrange());
	}

	IEnumerator _AllShipPosRearrange()
	{
		//一旦全部座標位置を軍港にとばす
		Vector3 temp_pos = new Vector3(1000, -1000, 1000);
		foreach(SimShip s in m_ship_list)
		{
			s.SetShipPos(temp_pos);
		}
		yield return null;
		
		foreach(SimShip s in m_ship_list)
		{
			Vector3 pos = Vector3.zero;
			
			pos = GetEmptySpacePos(s);
			yield return null;		//GetEmptySpacePos 同フレーム内でやるとずれるため回避
			
			if(pos == Vector3.zero)
			{
				yield return null;
			}
			
			AddMovedShipList(s.m_user_ship_id, (int)s.m_ship_pos.x, (int)s.m_ship_pos.z, 
			                 SimSupport.PLACEMENT_CITY_ID);
		}
	}
	#endregion

	#region タップ、ドラッグ関連デリゲート
	/// <summary>
	/// These forwarders do nothing when the current mode has not set the matching delegate.
	/// </summary>
	public void OnTap(Vector2 pos)
	{
		if(onTapEvent != null){ onTapEvent(pos); }
	}
	
	public void OnDragMove(Vector2 pos, Vector2 delta)
	{
		if(onDragMoveEvent != null){ onDragMoveEvent(pos, delta); }
	}
	
	public void OnDragEnd(Vector2 end_pos)
	{
		if(onDragEndEvent != null){ onDragEndEvent(end_pos); }
	}

	public void OnLongPress(Vector2 pos)
	{
		if(onLongPressEvent != null){ onLongPressEvent(pos); }
	}

	public void OnPress(int fingerIndex, Vector2 fingerPos)
	{
		if(onPressEvent != null){ onPressEvent(fingerIndex, fingerPos); }
	}

	#endregion
}
