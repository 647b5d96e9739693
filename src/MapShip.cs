/*
 * Loads and moves the player's mother-ship marker on the map. GetAssetsPath must run before Load:
 * it finds the user's first ship of type MOTHER and stores its level data, model path and two
 * wake-effect paths in static fields, which Load then reads to build the model and wakes under one
 * root object. MoveToHub either places the ship on a hub at once or picks a MapCourse and a
 * direction. Exec, called each frame, then moves the ship along that course's Bezier curve until
 * the rate reaches 0 or 1, when MoveDone stops the wake and fires the stored callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapShip
{
	/// <summary>
	/// Default seconds for one full traversal of a course, rate 0 to 1; MoveToHub can override it
	/// per call.
	/// </summary>
	private const float MOVING_TIME = 5.0f;

	private CModelBase m_ship_model;
	private GameObject m_root;
	private GameObject m_wave_stop;
	private GameObject m_wave_move;
	private Animation m_wave_stop_animation;
	private Animation m_wave_move_animation;

	private static string m_model_path;
	private static ClShipLevelData m_cl_ship_level_data;
	private static ClShipData m_cl_ship_data;
	private static string  m_wave_stop_path;
	private static string  m_wave_move_path;

	private float m_moving_time;
	private bool m_moving;
	private MapCourse m_moving_course;
	/// <summary>
	/// Position along m_moving_course: 0 is its start point and 1 its end point.
	/// </summary>
	private float m_moving_rate;
	/// <summary>
	/// +1 moves toward the course end and -1 toward its start; Exec uses it both as a sign on the
	/// step and to pick which bound ends the move.
	/// </summary>
	private float m_moving_direction;
	private Transform m_parent;
	private int m_current_area_id;
	private int m_current_hub_id;
	private System.Action m_moving_done_callback;

	#region Public
	public MapShip()
	{
	}

	public void Exec()
	{
		if(m_moving)
		{
			if(m_moving_course == null)
			{
				// With no course to follow, the move finishes on the first frame.
				MoveDone(1.0f);
			}
			else
			{
				var start_pos	= m_moving_course.m_start_v;
				var control_pos	= m_moving_course.m_control_v;
				var end_pos		= m_moving_course.m_end_v;

				// Example: with m_moving_time 5 and a 0.05 s frame, the rate changes by 0.01 per
				// frame, upward or downward by direction.
				m_moving_rate += Time.deltaTime / m_moving_time * m_moving_direction;

				if(m_moving_direction > 0.0f)
				{
					if(m_moving_rate >= 1.0f)
					{
						// MoveDone snaps the rate to exactly 1 before the curve is sampled below,
						// so the last frame lands on the end point. Its callback runs before that
						// final SetPosition.
						MoveDone(1.0f);
					}
				}
				else if(m_moving_rate <= 0.0f)
				{
					MoveDone(0.0f);
				}

				var pos = BezierLine.BezierCurve(m_moving_rate, start_pos, control_pos, end_pos);
				// The curve is 2D. Its x and y are scaled by 320 into the parent's X and Z axes at
				// height 0.
				var vec = new Vector3(pos.x * 320.0f, 0.0f, pos.y* 320.0f);
				SetPosition(vec, m_parent);
			}
		}
	}

	/// <summary>
	/// Ends a move at the given rate, switches the wake back to the stopped state and invokes the
	/// callback stored by MoveToHub. The callback is not cleared, so a later move without a new
	/// callback reuses it.
	/// </summary>
	private void MoveDone( float moving_rate )
	{
		m_moving_rate = moving_rate;
		m_moving = false;
		MoveEffect(false);

		if( m_moving_done_callback != null ){
			m_moving_done_callback();
		}
	}

	/// <summary>
	/// Reads the static paths and level data set by GetAssetsPath, so that call must come first.
	/// Also builds the root object that LoadWave and SetPosition depend on.
	/// </summary>
	public void Load()
	{
		m_root = new GameObject("m_ship_root");

		m_ship_model = new CModelBase();
		m_ship_model.Load(m_model_path, m_root.transform);

		SetMaterial();

		m_wave_stop = LoadWave(m_wave_stop_path);
		m_wave_stop_animation = m_wave_stop.GetComponent<Animation>();
		
		m_wave_move = LoadWave(m_wave_move_path);
		m_wave_move_animation = m_wave_move.GetComponent<Animation>();

		// Every material on the ship model's active renderers gets render queue 3600. The wake
		// objects are not passed here and keep their own queues.
		SetRenderQueue(m_ship_model.m_mdl , 3600);

		MoveEffect(false);
	}

	/// <summary>
	/// Searches every descendant of the model, inactive ones included, for the three mast nodes by
	/// exact name and a flag node by substring. If several nodes contain the flag text, the last
	/// one found wins. The switcher then applies the player-side materials to them.
	/// </summary>
	private void SetMaterial()
	{
		Transform[] mastNodes = new Transform[3];
		Transform flagNode = null;
		Transform[] nodes = m_ship_model.m_mdl.GetComponentsInChildren<Transform>(true);
		foreach (Transform node in nodes)
		{
			for (int i = 0; i < 3; i++)
			{
				if (node.name == BtlFunc.s_btl_mast_node_name[i])
				{
					mastNodes[i] = node;
					break;
				}
			}
			if (node.name.IndexOf(BtlFunc.s_btl_flag) > -1)
			{
				flagNode = node;
			}
		}
		ShipMaterialSwitcher switcher = m_ship_model.m_mdl.AddComponent<ShipMaterialSwitcherForMother>();
		switcher.Load(m_cl_ship_level_data.base_mdl, PLAYER_TYPE.PLAYER);
		switcher.ChangeMaterial(false, nodes, mastNodes, flagNode);
	}

	/// <summary>
	/// Cross-fades the two wakes by playing clip eff_shipwake_fade forward from its start on one
	/// wake and backward from its end on the other. move decides which wake runs forward.
	/// </summary>
	public void MoveEffect(bool move)
	{
		if( move ){
			m_wave_stop_animation["eff_shipwake_fade"].speed			= 1;
			m_wave_stop_animation["eff_shipwake_fade"].normalizedTime	= 0;

			m_wave_move_animation["eff_shipwake_fade"].speed			= -1;
			m_wave_move_animation["eff_shipwake_fade"].normalizedTime	= 1;
		}else{
			m_wave_stop_animation["eff_shipwake_fade"].speed			= -1;
			m_wave_stop_animation["eff_shipwake_fade"].normalizedTime	= 1;

			m_wave_move_animation["eff_shipwake_fade"].speed			= 1;
			m_wave_move_animation["eff_shipwake_fade"].normalizedTime	= 0;
		}

		m_wave_stop_animation.Play();
		m_wave_move_animation.Play();
	}
    private void SetRenderQueue(GameObject go, int render_queue)
    {
        // Without the includeInactive argument, renderers on inactive children are skipped.
        Renderer[] renderers = go.transform.GetComponentsInChildren<Renderer>();
        foreach (var e in renderers)
        {
            Material[] materials = e.materials;

            foreach (var m in materials)
            {

                m.renderQueue = render_queue;

            }
        }
    }
	/// <summary>
	/// Parents the instantiated effect under the ship root with an identity local transform, so the
	/// wake follows every move and turn of the ship.
	/// </summary>
	private GameObject LoadWave(string path)
	{
		Object src = ResourceLoader.Load(path);
		GameObject go = SceneManager.Instantiate(src) as GameObject;
		Transform trans = go.transform;
		trans.parent = m_root.transform;
		trans.localPosition	= Vector3.zero;
		trans.localRotation	= Quaternion.identity;
		trans.localScale	= Vector3.one;

		return go;
	}

	/// <summary>
	/// Reparents the root each call and faces it along the step from its old local position to the
	/// new one. 57.29578 converts radians to degrees. Example: a step of +1 on x with 0 on z gives
	/// atan2(1,0) = 90°, so the yaw is 0°. A zero-length step gives atan2(0,0) = 0, so the yaw
	/// becomes -90°.
	/// </summary>
	private void SetPosition( Vector3 pos ,Transform parent)
	{
		m_root.transform.parent = parent;
		m_root.transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
		m_root.transform.localScale = Vector3.one * 2.5f;

		float x = pos.x - m_root.transform.localPosition.x;
		float z = pos.z - m_root.transform.localPosition.z;
		float dir = Mathf.Atan2(x,z) * 57.29578f;
		
		m_root.transform.localEulerAngles = new Vector3(0.0f, dir-90.0f, 0.0f);
		m_root.transform.localPosition = pos;
		
	}

	/// <summary>
	/// Requesting the hub the ship already stands on in the same area only runs the callback.
	/// Otherwise a non-immediate move searches for a course in this order: a course directly
	/// linking the current hub and the target, then any active non-terminate course touching the
	/// target, then the previous area's terminate course. If none is found, or immediate is true,
	/// the ship is placed on the hub at once.
	/// </summary>
	public void MoveToHub( MapArea area, MapArea area_before, int hub_id, Transform parent, Transform parent_before, bool immediate=false, System.Action callback=null, float moving_time = MOVING_TIME )
	{
		m_moving_time = moving_time;
		if( area.GetId() == m_current_area_id &&
			m_current_hub_id == hub_id )
		{
			if( callback != null ){
				callback();
			}
			return;
		}

		// 違うエリアに移動した場合、現在地を初期化する.
		if( area.GetId() != m_current_area_id ){
			// Hub id 0 means no known current hub. Its index then defaults to 0 below.
			m_current_hub_id = 0;
		}

		int hub_index = area.GetHubIndexFromID(hub_id);
		int current_hub_index = 0;
		if( m_current_hub_id != 0 ){
			current_hub_index = area.GetHubIndexFromID(m_current_hub_id);
		}

		m_current_area_id = area.GetId();
		m_current_hub_id = hub_id;

		if( !immediate ){
			m_parent = parent;
			m_moving_done_callback = callback;

			// 移動対象
			m_moving = true;
			MoveEffect(true);

			// 現在地からhub_idの位置まで移動して停止.
			foreach( var course in area.GetCourses() )
			{
				if( course.m_end == hub_index && 
				    course.m_start == current_hub_index )
				{
					if( course.GetActive() )
					{
						// The rate is kept when the same course is chosen again, so a move
						// reversed midway carries on from the current point instead of jumping to
						// an end.
						if(m_moving_course != course)
						{
							m_moving_rate = 0.0f;
						}
						m_moving_direction = 1;
						m_moving_course = course;
						return;
					}
				}
				else if( course.m_start == hub_index &&
				         course.m_end == current_hub_index )
				{
					if( course.GetActive() )
					{
						if(m_moving_course != course)
						{
							m_moving_rate = 1.0f;
						}
						m_moving_direction = -1;
						m_moving_course = course;
						return;
					}
				}
			}

			// 現在地が見つからない場合.
			// 見つからない場合、hub_idにスタート地点がセットされているものを探して、そちらから加算減算を行う
			// Terminateのルートは対象とならない
			foreach( var course in area.GetCourses() )
			{
				if(course == area.GetTerminateCourse())
				{
					continue;
				}

				// A course that starts at the target hub is run backward, from 1 toward 0, so it
				// ends on that hub. A course ending there is run forward.
				if( course.m_start == hub_index )
				{
					if( course.GetActive() )
					{
						if(m_moving_course != course)
						{
							m_moving_rate = 1.0f;
						}
						m_moving_direction = -1;
						m_moving_course = course;
						return;
					}
				}
				else if( course.m_end == hub_index )
				{
					if( course.GetActive() )
					{
						if(m_moving_course != course)
						{
							m_moving_rate = 0.0f;
						}
						m_moving_direction = 1;
						m_moving_course = course;
						return;
					}
				}
			}

			// まだ見つからない場合
			// Area移動しているか？
			// Areaを移動しているなら、前AreaのTerminateRootから加算して移動する.
			if(area_before != null)
			{
				// Follows the previous area's terminate course under the previous area's parent
				// transform, because that course's points are placed relative to it.
				m_moving_rate = 0.0f;
				m_moving_direction = 1;
				m_moving_course = area_before.GetTerminateCourse();
				m_parent = parent_before;
				return;
			}

			// それでも見つからない場合は、止まる
			MoveEffect(false);
			m_moving = false;
		}

		// 即時反映
		if( callback != null ){
			callback();
		}
		
		// The hub's 3D object local position is used as the ship's local position under parent, so
		// both must share that parent frame.
		var hub_pos = area.GetHub(hub_index).m_gameobject_3d.transform.localPosition;
		SetPosition(hub_pos, parent);
	}

	public Vector3 GetPosition(bool world)
	{
		if(world)
		{
			return m_root.transform.position;
		}
		else
		{
			return m_root.transform.localPosition;
		}
	}
	#endregion

	#region static
	private static string GetEffectPath(string name)
	{
		return BtlDef.PTC_PATH + name + ".prefab";
	}

	/// <summary>
	/// Picks the first MOTHER-type ship in the user's ship collection. If there is none, it returns
	/// null and leaves the static paths as they were.
	/// </summary>
	public static List<string> GetAssetsPath()
	{
		List<string> assets = new List<string>();
		SvShipAllData s_data = null;
	
		foreach( var svShip in  UserDataManager.Ships.Values)
		{
			m_cl_ship_data= DataTableManager.GetData<ClShipData>(svShip.ship_id);
			if(m_cl_ship_data.ship_type == BTL_SHIP_TYPE.MOTHER)
			{
				s_data = svShip;
				break;
			}
		}

		if(s_data == null)
		{
			return null;
		}


		m_cl_ship_level_data = DataTableManager.GetLevelData<ClShipLevelData>(s_data.ship_id, s_data.level);
		
		int maxLevel = ShipUtil.GetShipLevelMax(s_data.ship_id);
		// The level is clamped to [1, max] for the model path only; the level data above uses the
		// raw level. Example: level 0 loads the level 1 model.
		int level = Mathf.Clamp(s_data.level, 1, maxLevel);
		m_model_path = SimShip.GetModelPath(s_data.ship_id, level);

		assets.Add(m_model_path);
		assets.AddRange(ShipMaterialSwitcher.GetMaterialPath(s_data, PLAYER_TYPE.PLAYER));

		m_wave_stop_path = GetEffectPath("eff_shipwake01_map");
		m_wave_move_path = GetEffectPath("eff_shipwake_map");

		assets.Add(m_wave_stop_path);
		assets.Add(m_wave_move_path);

		return assets;
	}
	#endregion
}
