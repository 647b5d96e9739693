using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// Base AI behaviour for a ship: Load caches the Ship component on the same GameObject into
/// m_owner, so it must run before Init or Exec, which use that reference.
/// </summary>
public class ShipAI : MonoBehaviour
{
	protected Ship m_owner;

	public virtual void Load()
	{
		m_owner = GetComponent<Ship>();
	}

	public virtual void Init()
	{
	}

	public virtual void Exec()
	{
	}
}

/// <summary>
/// Assault AI that, once the ship has been transported, leaves its own line and moves toward an
/// enemy ship, choosing a new target only after the current one is dead.
/// </summary>
public class ShipAI_TransAssault : ShipAI
{
	/// <summary>
	/// Number of frames between AI decisions, converted to a timer value through
	/// BtlFunc.ChangeFrame2Sec with BtlDef.EXCEL_FRAME_RATE.
	/// </summary>
	const int AI_INTERVAL_FRAME = 15;

	[SerializeField] float m_ai_timer;
	[SerializeField] Ship m_tgt_ship;
	/// <summary>
	/// True while the ship still stands in its own player's line; it is cleared the first time the
	/// ship departs, so LeaveShipInLine runs at most once per Init.
	/// </summary>
	[SerializeField] bool m_in_my_line;

	public override void Load()
	{
		base.Load();
	}

	public override void Init()
	{
		base.Init();

		m_ai_timer = 0f;
		m_tgt_ship = null;
		m_in_my_line = true;

		// Any live enemy ship this ship clashes with becomes the target, so the next decision sees
		// a non-null, live target and keeps waiting instead of picking a new one.
		m_owner.eventClashed += (Ship ship) =>
		{
			if (ship.m_pl_idx == m_owner.m_pl_idx) return;
			if (!ship.IsLive()) return;

			m_tgt_ship = ship;
		};
	}

	public override void Exec()
	{
		// 防衛隊は何もしない
		if (m_owner.m_ad_type == AD_TYPE.DEFENSE)
		{
			return;
		}

		// 未転送の場合は何もしない
		if (!m_owner.IsTranspoted)
		{
			return;
		}

		// The timer counts down before the movement check, so it keeps running while the ship
		// moves, and a decision can happen on the first frame the ship stops.
		m_ai_timer -= GetFrameTime();

		// 移動中は何もしない
		if (m_owner.IsMove()) return;

		if (m_ai_timer <= 0f)
		{
			// Reset first, so every exit below (no target, target alive) still waits a full
			// interval before the next decision.
			m_ai_timer = BtlFunc.ChangeFrame2Sec(AI_INTERVAL_FRAME, BtlDef.EXCEL_FRAME_RATE);

			Vector3 tgt_pos = Vector3.zero;
			
			if (m_tgt_ship==null)
			{
				m_tgt_ship = GetNextTargetShip();
				
				// 標的が見つからない場合何もしない
				if (m_tgt_ship == null)
				{
					return;
				}

				tgt_pos = m_tgt_ship.GetShipPosition();
			}
			else
			{
				// 標的の船が生きていれば何もしない
				if (m_tgt_ship.IsLive())
				{
					return;
				}

				// 自ラインにいる場合かつ標的のラインに生存船がいない場合何もしない
				if (m_in_my_line && m_owner.m_en_player.m_ship_manager.GetLiveCount(m_tgt_ship.m_current_line) < 1)
				{
					return;
				}

				m_tgt_ship = GetNextTargetShip();

				// 標的が見つからない場合何もしない
				if (m_tgt_ship == null)
				{
					return;
				}

				tgt_pos = m_tgt_ship.GetShipPosition();
			}

			{
				// The first departure ends the battle-start camera modes by switching the camera
				// to normal battle mode; other camera modes are left as they are.
				var main = BtlMain.GetBtlMain();
				BTL_CAMERA mode = main.m_btl_camera.m_mode;
				if (mode == BTL_CAMERA.BATTLE_START || mode == BTL_CAMERA.BATTLE_START_FORT)
				{
					main.m_btl_camera.m_mode = BTL_CAMERA.BATTLE_NORMAL;
				}
			}

			if (m_in_my_line)
			{
				m_owner.m_my_player.m_ship_manager.LeaveShipInLine(m_owner);
				m_in_my_line = false;
			}

			// The clash target is set before the move starts, pairing the move with the ship it is
			// aimed at.
			m_owner.SetClashTargetShip(m_tgt_ship);
			m_owner.MoveToTarget(tgt_pos);
		}
	}

	/// <summary>
	/// Picks the nearest enemy ship from the current target's line, or from the front line when
	/// there is no target, and returns null when the search is already at the back line.
	/// </summary>
	Ship GetNextTargetShip()
	{
		var line = (m_tgt_ship == null) ? BTL_SORTIE_LINE_TYPE.FRONT : m_tgt_ship.m_current_line;

		if (line == BTL_SORTIE_LINE_TYPE.BACK) return null;

		// The search passes line + 1 to the enemy ship manager together with this ship's head
		// position.
		var tgt_ship = m_owner.m_en_player.m_ship_manager.GetNearestShipByAnyLine(m_owner.GetHeadPosition(), line + 1);

		if (tgt_ship == null) return null;

		// ！今のライン番号より、ターゲットのラインの方が大きかったら前列に行って
		if(line >= tgt_ship.m_current_line) return null;

		return tgt_ship;
	}

	private float GetFrameTime()
	{
		// Frame time scaled by EXCEL_FRAME_RATE, the unit in which m_ai_timer is decremented.
		return BtlFunc.GetFrameTime(false) * BtlDef.EXCEL_FRAME_RATE;
	}
}

public class ShipBase : MonoBehaviour
{
	#region Define

	/// <summary>
	/// Degrees added to the transform's Y rotation in GetForward.
	/// </summary>
	public const float FORWARD_ANGLE = 90f;

	#endregion // Define

	#region Fields (serializable)

	public int m_pl_idx;
	public int m_index;
	public int m_level;
	public AD_TYPE m_ad_type;

	public BtlPlayer m_my_player;
	public BtlPlayer m_en_player;

	public int m_ship_id;
	public SvShipAllData m_ship_all_data;
	public ClShipData m_cl_ship_data;
	public SvShipData m_sv_ship_data;
	public ClShipLevelData m_cl_level_data;
	public SvShipLevelData m_sv_level_data;
	public CModelBase m_model_ship;

	protected CModelBase m_model_fence;
	
	/// <summary>
	/// Every Transform under this object, inactive ones included, gathered in LoadNode and reused
	/// by the material switcher and the grid-parent search.
	/// </summary>
	protected Transform[] m_all_node_trans;
	protected Transform[] m_base_obj_node_trans;
	protected Transform[] m_ship_obj_node_trans;
	protected Transform[] m_cannon_node_trans;
	protected Transform[] m_ram_node_trans;
	protected Transform[] m_mast_node_trans;
	protected Transform m_flag_node_trans;
	protected Transform[] m_hero_node_trans;
	protected Transform m_grid_center_node;
	protected Transform m_grid_base_node;

	protected ShipMaterialSwitcher m_mat_switcher;

	#endregion // Fields

	#region Fields

	/// <summary>
	/// Cell grid of the ship; LoadGrid always assigns it, using a single placeholder cell when the
	/// level data has no grid id.
	/// </summary>
	protected ShipGrid m_grid;

	/// <summary>
	/// Index of the main mast within the mast nodes.
	/// </summary>
	public int m_main_mast_idx = 0;

	#endregion // Fields

	#region Property

	public ShipGrid Grid
	{
		get { return m_grid; }
		set { m_grid = value; }
	}

	public Transform[] HeroNodeTrans
	{
		get { return m_hero_node_trans; }
	}

	#endregion	// Property

	#region Interface functions

	/// <summary>
	/// ロードフェーズで呼ばれる処理
	/// </summary>
	public virtual void Load(BtlPlayer my_player, BtlPlayer en_player, int ship_id, int pl_idx, int idx, SvShipAllData ship_all_data)
	{
		// The steps below run in dependency order: level data supplies the model name and grid id,
		// the model supplies the child nodes, and the nodes are needed by the material switcher
		// and the grid.
		m_my_player = my_player;
		m_en_player = en_player;

		m_ship_id = ship_id;
		m_pl_idx = pl_idx;
		m_index = idx;
		m_ship_all_data = ship_all_data;

		// A level below 1 makes LoadLevelData throw, so a ship cannot finish loading with an
		// invalid level.
		m_level = m_ship_all_data.level;
		m_ad_type = BtlMain.GetBtlMain().GetPlayerAD(m_pl_idx);

		m_cl_ship_data = DataTableManager.GetData<ClShipData>(m_ship_id);
		m_sv_ship_data = BaseDataManager.GetSvShipData(m_ship_id);

		LoadLevelData();
		LoadModel();
		LoadNode();
		LoadMaterial();
		LoadGrid();
	}

	/// <summary>
	/// 初期化フェーズで呼ばれる処理
	/// </summary>
	public virtual void Init()
	{
	}

	/// <summary>
	/// 毎フレーム呼ばる処理
	/// </summary>
	public virtual void Exec()
	{
	}

	/// <summary>
	/// 船の座標を取得する
	/// </summary>
	public virtual Vector3 GetShipPosition()
	{
		return transform.position;
	}


	public virtual float GetShipRotY()
	{
		return transform.rotation.eulerAngles.y;
	}

	/// <summary>
	/// ノードの情報を取得する
	/// </summary>
	public virtual Vector3 GetNodePos( BTL_NODE node )
	{
		// In this base class every node resolves to the ship position, whatever node is asked for.
		return GetShipPosition();
	}

	/// <summary>
	/// ノードの回転クォータニオンを取得する
	/// </summary>
	public virtual Quaternion GetNodeRotation( BTL_NODE node )
	{
		return transform.rotation;
	}

	/// <summary>
	/// モデルのノード取得する
	/// </summary>
	public virtual Transform GetMdlNode()
	{
		return m_model_ship.m_mdl.transform;
	}

	/// <summary>
	/// 船のタイプ取得
	/// </summary>
	public virtual BTL_SHIP_TYPE GetShipType()
	{
		return m_cl_ship_data.ship_type;
	}


	public virtual float GetForward()
	{
		// For example, a transform Y rotation of 30 degrees gives a forward angle of 120.
		return transform.rotation.eulerAngles.y + FORWARD_ANGLE;
	}

	public virtual void SetRotation( float rot_y )
	{
		// Only the local Y angle is replaced; the current local X and Z Euler angles are kept.
		transform.localRotation = Quaternion.Euler( transform.localRotation.eulerAngles.x, rot_y, transform.localRotation.eulerAngles.z );
	}

	#endregion // Interface functions

	// ------------------------------
	#region Protected functions

	protected float GetFrameTime()
	{
		// Same scaled frame time as the assault AI uses.
		return BtlFunc.GetFrameTime(false) * BtlDef.EXCEL_FRAME_RATE;
	}

	protected virtual void LoadLevelData()
	{
		if (m_level < 1)
		{
			throw new GeneralException(string.Format("レベルが正しくありません. SHIP_ID:{0} LV:{1}", m_ship_id, m_level));
		}

		// Client and server level rows are both looked up with the same ship id and level.
		m_cl_level_data = DataTableManager.GetLevelData<ClShipLevelData>(m_ship_id, m_level);
		m_sv_level_data = BaseDataManager.GetSvShipLevelData(m_ship_id, m_level);
	}

	protected virtual void LoadModel()
	{
		m_model_ship = new CModelBase();
		// The model path directory depends on the ship type from the client ship data, as resolved
		// by GetMdlPath.
		m_model_ship.Load(GetMdlPath(m_cl_level_data.base_mdl, m_cl_ship_data.ship_type), gameObject.transform);
	}

	protected virtual void LoadNode()
	{
		// The model loaded just before is searched together with the rest of the hierarchy here,
		// so LoadModel has to come first.
		m_all_node_trans = GetComponentsInChildren<Transform>(true);
		// The array sizes match the loop bounds below; a slot whose name is not found stays null.
		m_base_obj_node_trans = new Transform[5];
		m_ship_obj_node_trans = new Transform[31];
		m_cannon_node_trans = new Transform[14];
		m_ram_node_trans = new Transform[1];
		m_mast_node_trans = new Transform[3];
		m_hero_node_trans = new Transform[5];

		foreach (Transform node in m_all_node_trans)
		{
			for (int i = 0; i < 5; i++)
			{
				if (node.name == BtlFunc.s_btl_base_obj_node_name[i])
				{
					m_base_obj_node_trans[i] = node;
					break;
				}
			}
			for (int i = 0; i < 31; i++)
			{
				if (node.name == BtlFunc.s_btl_ship_obj_node_name[i])
				{
					m_ship_obj_node_trans[i] = node;
					break;
				}
			}
			for (int i = 0; i < 14; i++)
			{
				if (node.name == BtlFunc.s_btl_cannon_node_name[i])
				{
					m_cannon_node_trans[i] = node;
					break;
				}
			}
			for (int i = 0; i < 1; i++)
			{
				if (node.name == BtlFunc.s_btl_ram_node_name[i])
				{
					m_ram_node_trans[i] = node;
					break;
				}
			}
			for (int i = 0; i < 3; i++)
			{
				if (node.name == BtlFunc.s_btl_mast_node_name[i])
				{
					m_mast_node_trans[i] = node;
					break;
				}
			}
			for (int i = 0; i < 5; i++)
			{
				if (node.name == BtlFunc.s_btl_hero_node_name[i])
				{
					m_hero_node_trans[i] = node;
					break;
				}
			}

			// Matched by substring rather than equality; if several nodes contain the flag name,
			// the last one in hierarchy order is kept.
			if (node.name.Contains(BtlFunc.s_btl_flag))
			{
				m_flag_node_trans = node;
			}

			// Both the ram name and the grid name feed the grid centre, and whichever match comes
			// last in hierarchy order is kept.
			if (node.name == BtlFunc.s_btl_ram)
			{
				m_grid_center_node = node;
			}

			if (node.name == BtlFunc.s_btl_grid)
			{
				m_grid_center_node = node;
			}
		}
	}

	protected virtual void LoadMaterial()
	{
		m_mat_switcher = ShipMaterialSwitcher.AddComponent(m_model_ship.m_mdl, m_cl_ship_data.material_switch_type);
		m_mat_switcher.Load(m_cl_level_data.base_mdl, BtlFunc.GetPlayerType(m_pl_idx));
		// Starts with the non-over material state.
		ChangeMaterial(false);
	}

	protected virtual void LoadGrid()
	{
		int grid_id = m_cl_level_data.grid_id;
		// Only a positive grid id has grid data; zero or negative ids take the placeholder branch.
		if (0 < grid_id)
		{
			ShipGridData grid_data = GridDataManager.GetGridData(m_cl_level_data.grid_id);
			// The grid base node is created under this transform around the centre node found in
			// LoadNode, sized from the grid data's columns, rows and cell size.
			m_grid_base_node = ShipGrid.CreateGirdBaseNode(transform, m_grid_center_node, grid_data.m_numberOfColumns, grid_data.m_numberOfRows, grid_data.m_cellSize);
			m_grid = new ShipGrid(m_grid_base_node, grid_data);

			// ShipDataの[Grid Parent Name]が記述されている場合
			if (!string.IsNullOrEmpty(m_cl_ship_data.grid_parent_name))
			{
				foreach (Transform node_trans in m_all_node_trans)
				{
					if (node_trans.name == m_cl_ship_data.grid_parent_name)
					{
						// The first node with the configured name becomes the parent; if none
						// matches, the base node stays where it was created.
						m_grid_base_node.parent = node_trans;
						break;
					}
				}
			}
		}
		else
		{
			// マスが存在しない場合は仮のマスデータを与えて、すべてが遮蔽物となる状態にする
			ShipGridData grid_data = new ShipGridData(1, 1, 1f, new ShipCell[] { new ShipCell() });
			m_grid = new ShipGrid(transform, grid_data);
		}
	}

	public virtual void ChangeMaterial( bool is_over )
	{
		m_mat_switcher.ChangeMaterial(is_over, m_all_node_trans, m_mast_node_trans, m_flag_node_trans);
	}

	public virtual void SetBuffEffectMaterial(BTL_SHIP_BUFF_EFFECT_TYPE type)
	{
		m_mat_switcher.SetBuffEffectMaterial(type, m_all_node_trans);
	}

	public virtual void RemoveBuffEffectMaterial(BTL_SHIP_BUFF_EFFECT_TYPE type)
	{
		m_mat_switcher.RemoveBuffEffectMaterial(type, m_all_node_trans);
	}

	// 色タイプの取得
	public int GetColorType()
	{
		return m_sv_ship_data.color;
	}

	#endregion // Protected functions

	// ------------------------------
	#region Public static functions

	public static List<string> GetAssetPathAll( SvShipAllData ship_all_data, PLAYER_TYPE pl_type )
	{
		// Collects every asset a ship needs before it is built: model and grid paths, ship object
		// assets and, for ships that pass ShipUtil.IsShip, the material paths for the player type.
		List<string> asset_list = new List<string>();

		asset_list.AddRange(GetAssetPath(ship_all_data));
		asset_list.AddRange(ShipObject.GetAssetPath(ship_all_data, true));
		if(ShipUtil.IsShip(ship_all_data.ship_id))
		{
			asset_list.AddRange(ShipMaterialSwitcher.GetMaterialPath(ship_all_data, pl_type));
		}

		asset_list.TrimExcess();
		return asset_list;
	}

	public static List<string> GetAssetPath(SvShipAllData ship_all_data)
	{
		List<string> asset_list = new List<string>();

		int ship_id = ship_all_data.ship_id;
		// A level of 0 is looked up as level 1, so the asset list can still be built for unset
		// levels.
		int level = (ship_all_data.level == 0) ? 1 : ship_all_data.level;
		BTL_SHIP_TYPE ship_type = ShipUtil.GetShipType(ship_id);
		// ShipLevelDataを取得
		ClShipLevelData ship_level_data = DataTableManager.GetLevelData<ClShipLevelData>(ship_id, level);

		// 本体モデルのPrefabPath格納
		asset_list.Add(GetMdlPath(ship_level_data.base_mdl, ship_type));

		// 補充用船はコリジョン無しのモデルで読み込みはしない
		if (!ShipUtil.IsShip(ship_id))
		{
			asset_list.Add(GetMdlPath(ship_level_data.col_mdl, ship_type));
		}

		// マスのAssetPath格納
		int grid_id = ship_level_data.grid_id;
		if (0 < grid_id)
		{
			asset_list.Add(GridDataManager.GetAssetPath(grid_id));
		}

		// 国旗上書き対象
		ClShipData cl_ship_data = DataTableManager.GetData<ClShipData>(ship_id);
		// The flag asset is added only when the ship overwrites its flag colour and the server
		// colour is valid for ShipFlag.
		if (cl_ship_data.overwrite_flag_color == 1)
		{
			SvShipData sv_ship_data	= BaseDataManager.GetSvShipData(ship_id);
			ColorTypeDef color_type = (ColorTypeDef)sv_ship_data.color;
			if(ShipFlag.IsValidColor(color_type))
			{
				asset_list.Add(ShipFlag.GetAssetPath(color_type));
			}
		}

		// モンスター船専用コリジョン
		if (cl_ship_data.monster_colli != "none")
		{
			asset_list.Add(GetMonsterCollisionPath(cl_ship_data));
		}

		asset_list.TrimExcess();
		return asset_list;
	}

	public static string GetMonsterCollisionPath(ClShipData cl_ship_data)
	{
		// For example, a monster_colli of "abc" gives MONSTER_COLLI_PREFAB_PATH followed by
		// "abc.prefab".
		return BtlDef.MONSTER_COLLI_PREFAB_PATH + cl_ship_data.monster_colli + ".prefab";
	}

	public static string GetMdlPath(string mdl_name, BTL_SHIP_TYPE ship_type = BTL_SHIP_TYPE.MOTHER)
	{
		string path;
		switch (ship_type)
		{
		// Every type other than forts and monsters, MOTHER included, uses the ship model
		// directory.
		default:
			path = BtlDef.SHIP_MDL_PATH;
			break;

		case BTL_SHIP_TYPE.FORT:
		case BTL_SHIP_TYPE.FORT_SUB:
			path = BtlDef.FORT_MDL_PATH;
			break;

		case BTL_SHIP_TYPE.MONSTER:
			path = BtlDef.MONSTER_MDL_PATH;
			break;
		}

		// For example, a FORT model named "x" resolves to FORT_MDL_PATH followed by "x.prefab".
		return string.Format("{0}{1}.prefab", path, mdl_name);
	}

	public static string GetShipCategoryIconTexPath( ClShipData cl_ship_data )
	{
		string ship_icon_tex_path 
				= BtlDef.SHIP_CATEGORY_ICON_PATH + cl_ship_data.category_icon_name + ".png";

		return ship_icon_tex_path;
	}

	public static string GetShipTexturePath( int ship_id, int ship_level )
	{
		// The level is clamped into 1 through the ship's maximum level, so 0 reads the level 1
		// texture and a level above the maximum reads the last one.
		int level = Mathf.Clamp(ship_level, 1, ShipUtil.GetShipLevelMax(ship_id));

		ClShipLevelData cl_ship_level_data
			= DataTableManager.GetLevelData<ClShipLevelData>(ship_id, level);

		string ship_tex_path
			= BtlDef.SHIP_TEX_PATH + cl_ship_level_data.texture_name + ".png";

		return ship_tex_path;
	}

	public static string GetName( int ship_id )
	{
		string ship_name = string.Empty;

		// Ids of zero or below, or ids with no server data, give an empty name.
		if (ship_id > 0)
		{
			SvShipData sv_ship_data = BaseDataManager.GetSvShipData(ship_id);
			if (sv_ship_data != null)
			{
				ship_name = sv_ship_data.ship_name;
			}
		}

		return ship_name;
	}

	#endregion // Public static functions
}

/// <summary>
/// A single ship cannon: loads its attack data and fly objects, turns its rotating node toward a
/// target and launches fly objects when that rotation completes.
/// </summary>
public class ShipCannon : BtlObject
{
	// セーブデータから
	[SerializeField]
	int m_cannon_id;

	// 砲台のレベル
	[SerializeField]
	int m_level;

	// 砲台のパラメータ
	[SerializeField]
	ShipCannonParam m_param;

	// 砲台のマスター
	[SerializeField]
	ClShipCannonData m_cl_cannon_data;

	// 砲台のレベルパラメータ
	[SerializeField]
	SvShipCannonLevelData m_sv_cannon_level_data;

	// 回転させるノード
	[SerializeField]
	Transform m_rot_node;

	AttackData m_attack_data;
	/// <summary>
	/// Launch actions for the shot being prepared; Shoot replaces it on each call and _Shoot reads
	/// it when the coroutine starts.
	/// </summary>
	List<Action> m_fly_attacks;

	/// <summary>
	/// Drives the rotation of m_rot_node through RotationCannon and runs queued shots.
	/// </summary>
	WeaponRotation m_weapon_rotation;

	// ----------------------------------
	#region Property

	public int CannonID { get { return m_cannon_id; } }
	public int Level { get { return m_level; } }

	#endregion	// Property

	// ----------------------------------
	#region Interface functions

	public void Load(BtlPlayer my_player, BtlPlayer en_player, int cannon_id, int level, int pl_idx, int ship_idx, int idx)
	{
		// The cannon registers as a MOTHER_CANNON object, carrying the ship index and its slot
		// index.
		base.Load(my_player, en_player, BTL_OBJ_TYPE.MOTHER_CANNON, pl_idx, ship_idx, idx);
		
		m_cannon_id = cannon_id;
		m_level = level;

		// ClShipCannonDataを取得
		m_cl_cannon_data = DataTableManager.GetData<ClShipCannonData>(cannon_id);
		
		// レベル
		if (m_level < 1)
		{
			BtlFunc.DEBUG_BREAK();
			BtlFunc.DEBUG_WARNING(string.Format("砲台レベルが正しくありません. CANNON_ID:{0} LV:{1}"
									, m_cannon_id.ToString(), m_level.ToString()));

			// Unlike ShipBase, an invalid level only warns and falls back to level 1 instead of
			// stopping the load.
			m_level = 1;
		}

		// ShipCannonLevelDataを取得
		m_sv_cannon_level_data = BaseDataManager.GetSvShipCannonLevelData(m_cannon_id, m_level);
		
		// 各種パラメータ設定
		m_param = new ShipCannonParam();
		// Attack is 0 when no server level row exists for the cannon and level.
		m_param.atk = (m_sv_cannon_level_data != null)? m_sv_cannon_level_data.atk : 0;

		// 攻撃力倍率
		// 初期値で倍率計算をしておく
		m_attack_power = new AttackPowerRate();
		m_attack_power.Init();

		// 艦砲デフォルト攻撃ID
		int attack_id = m_cl_cannon_data.attack_id;
		// Attack data is read even for attack id 0; the preload below is skipped in that case.
		m_attack_data = DataTableManager.GetData<AttackData>(attack_id);


		// 最初にロードしておく fly
		if (attack_id != 0)
		{
			var main = BtlMain.GetBtlMain();
			if (main != null)
			{
				// Flyファイル
				for (int i = 0; i < m_attack_data.fly.Length; i++)
				{
					if (m_attack_data.fly[i] != 0)
					{
						main.m_fly_manager.LoadFlyObject(m_attack_data.fly[i]);
						var fly_data = DataTableManager.GetData<AttackFlyData>(m_attack_data.fly[i]);
						// Fly objects of the bomb attack a fly triggers are preloaded as well, one
						// level deep.
						if (fly_data.bom_at_id != 0)
						{
							var f_data = DataTableManager.GetData<AttackData>(fly_data.bom_at_id);
							for (int f = 0; f < f_data.fly.Length; f++)
							{
								if (f_data.fly[f] != 0)
								{
									main.m_fly_manager.LoadFlyObject(f_data.fly[f]);
								}
							}
						}
					}
				}
			}
		}

		// Iterating a Transform visits only its direct children, so the first direct child whose
		// name contains "rot" becomes the rotating node; without one the cannon never turns.
		foreach (Transform t in transform)
		{
			if (t.name.IndexOf("rot") > -1)
			{
				m_rot_node = t;
				break;
			}
		}

		m_fly_attacks = new List<Action>(BtlDef.ATTACK_FLY_ONE_MAX);
		// Rotations are spread over the 10 frames that GetRotationFrameTime returns.
		m_weapon_rotation = new WeaponRotation(RotationCannon, GetRotationFrameTime());
	}

	public override void Init()
	{
		base.Init();
	}

	public override void Exec()
	{
		// 再生中のエフェクトを制御
		m_eff_play_controller.Exec();

		// パラメータ制御
		CalcAttackParam();
	
		// The rotation runs after the attack parameters are refreshed, so a shot released by the
		// rotation uses this frame's values.
		m_weapon_rotation.Exec();
	}

	// 攻撃パラメータ
	public override void CalcAttackParam()
	{
		// Recomputed every frame from the level attack, so power is always atk scaled by
		// SIM_PARAM_CHANGE_RATE with a bonus of 1.
		m_attack_param.power = m_param.atk * BtlDef.SIM_PARAM_CHANGE_RATE;
		m_attack_param.bonus = 1;
	}

	public void Shoot( Vector3 tgt_pos, Vector3 offset_pos, float offset_rot_y, Ship enemy_ship, float wait_time = 0f )
	{
		int owner_pl_idx = m_pl_idx;
		// Position is captured at call time, so every launch starts from where the cannon was when
		// Shoot was called, not when it fires.
		Vector3 pos = GetPosition();
		bool tgt_pos_flag = false;
		float rot_y = GetRotY();

		BtlMain btl_main = BtlMain.GetBtlMain();

		// Each call builds its own list of launches, which is handed to its coroutine when it starts.
		m_fly_attacks = new List<Action>(BtlDef.ATTACK_FLY_ONE_MAX);
		List<Action> fly_attacks = m_fly_attacks;

		int motion_uniq = BtlFunc.GetIncreaseAttackMotionUniq();
		// Each of the first ATTACK_FLY_ONE_MAX fly slots with a non-zero id adds one launch.
		for (int i = 0; i < BtlDef.ATTACK_FLY_ONE_MAX; i++)
		{
			int fly_id = m_attack_data.fly[i];
			if (fly_id != 0)
			{
				AttackFlyData fly_data = DataTableManager.GetData<AttackFlyData>(fly_id);
				if (fly_data.fly_type == FLY_TYPE.TARGET_POS)
				{
					Vector3 offset = Vector3.zero;
					// The offset is turned by the cannon's Y angle: at 0 degrees sin is 0 and cos
					// is 1, so x gets tgt_offset_yoko and z gets tgt_offset_tate.
					float nn = BtlFunc.BtlSin(BtlFunc.DEGtoRAD(GetRotY()));
					float nc = BtlFunc.BtlCos(BtlFunc.DEGtoRAD(GetRotY()));
					offset.x += fly_data.tgt_offset_tate * nn + fly_data.tgt_offset_yoko * nc;
					offset.z += fly_data.tgt_offset_tate * nc - fly_data.tgt_offset_yoko * nn;
					rot_y = BtlFunc.CalcTargetAngleXZ(GetPosition() + offset, pos);
					// Each launch keeps its own angle in fly_rot_y, while rot_y keeps only the
					// last slot's angle for the rotation and effects.
					float fly_rot_y = rot_y;

					m_fly_attacks.Add(() => 
						{ btl_main.m_fly_manager.SetFlyObject(owner_pl_idx, this, null, m_attack_data, motion_uniq, fly_id, pos, fly_rot_y, IsNoTimeStop(), null, null, Vector3.zero, Vector3.zero, 0f); }
					);

					tgt_pos_flag = true;
				} 
				else if (fly_data.fly_type == FLY_TYPE.TARGET_BOM)
				{
					rot_y = BtlFunc.CalcTargetAngleXZ(tgt_pos, pos);
					float fly_rot_y = rot_y;
					m_fly_attacks.Add(() => 
						{ btl_main.m_fly_manager.SetFlyObject(owner_pl_idx, this, null, m_attack_data, motion_uniq, fly_id, pos, fly_rot_y, IsNoTimeStop(), null, enemy_ship, tgt_pos, offset_pos, offset_rot_y); }
					);
					tgt_pos_flag = true;
				}
				else if (fly_data.fly_type == FLY_TYPE.TARGET_TAP)
				{
					rot_y = BtlFunc.CalcTargetAngleXZ(tgt_pos, pos);
					float fly_rot_y = rot_y;
					m_fly_attacks.Add(() => 
						{ btl_main.m_fly_manager.SetFlyObject(owner_pl_idx, this, null, m_attack_data, motion_uniq, fly_id, pos, fly_rot_y, IsNoTimeStop(), null, enemy_ship, tgt_pos, offset_pos, offset_rot_y); }
					);
					tgt_pos_flag = true;
				}
				else 
				{
					BtlFunc.DEBUG_WARNING("ATTACK_FLY_DATAが正しくありません"); 
					BtlFunc.DEBUG_BREAK(); 
				}
			}
		}

		// Nothing rotates or fires unless at least one fly slot had a supported type.
		if(tgt_pos_flag)
		{	
			Action _shoot = () =>
			{
				// 例外的 コルーチンはサブでやる
				m_fly_attacks = fly_attacks;
				StartCoroutine(_Shoot(rot_y, wait_time));
			};

			// A busy rotation queues the shot; otherwise rotation starts from the current muzzle
			// angle toward rot_y and the shot runs when it completes.
			if(m_weapon_rotation.IsUsing())
			{
				m_weapon_rotation.AddAttack(_shoot);
			}
			else
			{
				m_weapon_rotation.Ready(_shoot, GetMuzzuleRotY(), rot_y);
			}
		}
	}

	private IEnumerator _Shoot( float rot_y, float wait_time )
	{
		// Copied before waiting, so a Shoot call during the wait cannot change which launches this
		// coroutine fires.
		var fly_attacks = m_fly_attacks;
		yield return new WaitForSeconds(wait_time);

		foreach (var a in fly_attacks)
		{
			a();
		}

		int j = 0;
		// Effects play after all launches, turned to the last fly slot's angle, for each non-zero
		// effect id.
		while (j < BtlDef.ATTACK_EFF_ONE_MAX)
		{
			if (m_attack_data.eff_play[j] != 0)
			{
				SetEffectPlay(m_attack_data.eff_play[j], rot_y, 0F, IsNoTimeStop());
			}
			j += 1;
		}

	    int i = 0;
		while( i < m_attack_data.se_id.Length )
		{
			// The string "NONE" marks an empty sound slot.
			if( m_attack_data.se_id[i] != "NONE" )
			{
				SeManager.PlaySE(m_attack_data.se_id[i]);
			}
			i++;
		}
	}

	#endregion

	#region WeaponRotation

	int GetRotationFrameTime()
	{
		return 10;
	}

	/// <summary>
	/// RotationCannon subtracts the 90 degrees that GetMuzzuleRotY adds, so an angle read from the
	/// muzzle is written back unchanged.
	/// </summary>
	void RotationCannon(float rot_y)
	{
		if(m_rot_node)
		{
			// 模型に合わせてあとで変えてもいいかも
			rot_y -= 90f;
			m_rot_node.rotation = Quaternion.Euler(0, rot_y, 0);
		}
	}

	float GetMuzzuleRotY()
	{
		if(m_rot_node)
		{
			return m_rot_node.rotation.eulerAngles.y + 90f;
		}
		// Without a rotating node the muzzle angle is reported as 0.
		return 0f;
	}

	#endregion // WeaponRotation

	void OnDestroy()
	{
		// Stops pending _Shoot coroutines so queued launches do not fire after the cannon is
		// destroyed.
		StopAllCoroutines();
	}

	#region Unused

	// 砲台にダメージはないので空っぽ。
	// ダメージは本体に投げます
	public override void Damage(BtlObject atk_object, ATK_TYPE atk_type, 
								AttackData attack_data,  AttackHitData hit_data, FlyObject fly_object,
								AttackParam attack_param, PassiveParam passive_param, float huki_rot_y, bool is_dot = false)
	{
	}

	public override void SetDispSpriteBaseData(ref SpriteDispStock sprite_stock, BTL_SPRITE sprite_id) {}
	public override float GetHP() { return 1f; }
	public override float GetHPShield() { return 0f; }
	public override float GetHPBarrier() { return 0f; }
	public override float GetMaxHP() { return 1f; }
	public override float GetMaxHPBarrier() { return 0f; }
	public override int GetID() { return 0; }
	public override Vector3 GetPosition() { return gameObject.transform.position; }
	public override Quaternion GetRotation() { return gameObject.transform.rotation; }
	public override float GetRadius() { return 0f; }
	public override float GetHeight() { return 0f; }
	/// <summary>
	/// The cannon always reports itself alive with 1 of 1 HP, since damage goes to the ship body.
	/// </summary>
	public override bool IsLive() { return true; }
	public override int GetEffectPlayStockMax() { return BtlDef.EFF_STOCK_CANNON_MAX; }
	public override Vector3 GetTargetCursorPos() { return Vector3.zero; }
	public override void ApplyPassiveEffect_HP() {}
	public override bool IsCounterOK() { return false; }
	#endregion // Unused
}

public class ShipCannonManager : MonoBehaviour
{
	// ----------------------------------
	#region Fields

	private Ship m_owner;
	
	/// <summary>
	/// One operator per distinct cannon id, in HashSet enumeration order; FireCannons,
	/// ChangeTransform and GetCannonTimerRatio all index into this array.
	/// </summary>
	private ShipCannonOperator[] m_cannon_kinds;

	#endregion // Fields
	
	// ----------------------------------
	#region Interface functions

	public ShipCannonOperator[] Operator
	{
		get { return m_cannon_kinds; }
	}

	public void Load(Ship owner, int[] cannon_id, Transform[] nodes)
	{
		m_owner = owner;

		// Creates one cannon per slot with a node and a valid id, keeping the slot number as the
		// cannon index, then groups the cannons by id under operators.
		var cannon_list = new List<ShipCannon>(cannon_id.Length);

		for(int i = 0; i < cannon_id.Length; ++i)
		{
			// ノードの数以下しか読み込まない。
			// ただし、移動船には数があわないので、その場合はスキップ
			if (nodes.Length <= i) continue;

			int l_cannon_id = cannon_id[i];
			if (l_cannon_id <= BtlDef.INVALID) continue;

			Transform cannon_node = nodes[i];
			if (cannon_node == null) continue;

			ShipCannon cannon = nodes[i].gameObject.AddComponent<ShipCannon>();

			var my_player = m_owner.m_my_player;
			var en_player = m_owner.m_en_player;

			cannon.Load(my_player, en_player, l_cannon_id, owner.m_level, m_owner.m_pl_idx, m_owner.m_index, i);
			cannon_list.Add(cannon);
		}

		// 砲台ID一覧を作る
		// ここで作っているのはソートされないことと、C4.0対応の為です。
		// ソートされないのは意図的な物(発射タイミングは船によって異なり、発射位置によって調整する必要があるため)
		var cannons_id = new HashSet<int>();
		foreach ( int c in cannon_id )
		{			
			if ( c <= BtlDef.INVALID ) continue;
			cannons_id.Add(c);
		}
		// Operators come from the id list, not from the created cannons, so an id whose every slot
		// was skipped still gets an operator with an empty cannon array; for example, ids [7, 7,
		// 9] with three nodes give an operator for 7 with two cannons and one for 9 with one.
		m_cannon_kinds = new ShipCannonOperator[cannons_id.Count];

		int oplidx = 0;
		foreach ( int c in cannons_id )
		{	
			int v_id = c;
			// v_id is a fresh local per iteration, so each lambda compares with its own id.
			var this_cannons = cannon_list.Where(n => n.CannonID == v_id).ToArray();
			m_cannon_kinds[oplidx] = gameObject.AddComponent<ShipCannonOperator>();
			m_cannon_kinds[oplidx].Load(m_owner, this_cannons, c, owner.m_level);
			oplidx++;
		}
	}

	public void Init()
	{
		foreach (ShipCannonOperator kind in m_cannon_kinds)
		{
			kind.Init();
		}
	}

	public void Exec()
	{
		foreach (ShipCannonOperator kind in m_cannon_kinds)
		{
			kind.Exec();
		}
	}

	public void ExecAuto()
	{
		foreach (ShipCannonOperator kind in m_cannon_kinds)
		{
			kind.ExecAuto();
		}		
	}

	// リンフォース時のリセット用
	public void ResetData()
	{
		// Resetting re-runs Init on every operator.
		Init();
	}

	public void ChangeTransform(int index, Transform[] change_to)
	{
		m_cannon_kinds[index].ChangeTransform(change_to);
	}

	// オート用
	public void FireCannons(int index, Vector3 tgt_pos, Ship enemy_ship)
	{
		// 範囲外チェック
		if((index < 0) || (index >= m_cannon_kinds.Length)) return;

		// The operator index is passed on as the fire index; indices outside the array are ignored
		// above.
		m_cannon_kinds[index].FireCannons(index, tgt_pos, enemy_ship);
	}

	// セクター用
	public int GetShotRemain()
	{
		int sum = 0;
		foreach (var canon_operator in m_cannon_kinds)
		{
			// The sum counts the remaining shots of all cannon kinds together.
			sum += canon_operator.ShotRemain;
		}
		return sum;
	}

	public void RecoverCannon( int add )
	{
		foreach (var canon_operator in m_cannon_kinds)
		{
			// The same amount is added to every cannon kind.
			canon_operator.RecoverShot(add);
		}
	}

	// セクター用
	public float GetCannonTimerRatio(int index)
	{
		// The index is an operator index, not a cannon slot index.
		return m_cannon_kinds[index].ReloadTimeRatio;
	}

	// 全砲の攻撃範囲表示
	public void ShowAttackRange()
	{
		foreach (var canon_operator in m_cannon_kinds)
		{
			canon_operator.ShowAttackRange();
		}
	}
	#endregion // Interface functions
}
