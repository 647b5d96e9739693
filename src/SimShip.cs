/*
 * A tappable ship in the sim scene that works under SimMain or, when SimMain is absent,
 * FriendSimMain. LoadSimShip records the ids and position. A coroutine then loads level data, the
 * model, the hero node, the asset path list and the position before LoadComplete turns true.
 * LevelUp raises the level and either rebuilds the model or, for a temporary ship, finishes
 * construction by adding ship objects. m_asset_list keeps the paths this ship uses so
 * SimShipAssetManager can unload only files no placed ship still needs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class SimShip : SimTapObject
{
	const int m_margin = 0;

    /// <summary>
    /// LoadModel calls Load on this manager, and LoadFlag, ChangeMateral and AddShipObject read its
    /// nodes, so it must be assigned in the inspector.
    /// </summary>
    [SerializeField]
    private SimShipObjectManager m_sim_ship_object_manager = null;

    /// <summary>
    /// Set in LoadSimShip from SimMain first, else FriendSimMain. OnTapEvent and UpdateModel depend
    /// on it.
    /// </summary>
    private FleetSetManager m_fleet_set = null;

    public long m_user_ship_id = -1;
	public int  m_ship_id = -1;
	public int  m_ship_level = 1;

	public Vector3 m_ship_pos = Vector3.zero;

	// 建造中 or 設置前の時にtrue
	public bool 	m_is_temp = false;
	public CModelBase 	m_ship_model = null;
	public BoxCollider 	m_ship_box_colli = null;
	public ClShipData m_ship_data = null;
    public ClShipLevelData m_cl_ship_level_data = null;
    public SvShipLevelData m_sv_ship_level_data_next = null;

    public Transform m_deck_center = null;
    public ShipMaterialSwitcher m_material_switcher = null;
    public Transform m_hero_set_pos = null;

    /// <summary>
    /// Parent of the loaded model, rotated 180 degrees about Y. UpdateModel destroys it and
    /// LoadModel creates a new one.
    /// </summary>
    GameObject m_root = null;
    /// <summary>
    /// Null until LoadAssetPathList runs, so it stays null for a ship missing from
    /// UserDataManager.Ships. GetAssetPathList hands it out as is.
    /// </summary>
    List<string> m_asset_list = null;

    /// <summary>
    /// Cached once. The collider is always sized from the highest level, whatever the current
    /// level.
    /// </summary>
    ClShipLevelData m_max_level_data = null;
 
    bool m_load_complete = false;
    public bool LoadComplete { get { return m_load_complete; } }

    public SimShipObjectManager GetSimShipObjectManager { get { return m_sim_ship_object_manager; } }

    /// <summary>
    /// Falls back to the ship's own transform when the model has no "_grid_" node.
    /// </summary>
    public Transform DeckCenter 
    {
        get
        {
            if (m_deck_center != null)
            {
                return m_deck_center;
            }

            return this.gameObject.transform;
        }
    }

    /// <summary>
    /// Handles for the wake effect. They are -1 until PlayWakeEffect fills idx and uniq through
    /// ref, and are later used by ExecWakeEffect and DisappearShip.
    /// </summary>
    int m_wake_eff_id = -1;
    int m_wake_eff_idx = -1;
    int m_wake_eff_uniq = -1;
    int m_build_comp_eff_id = 49;

    void Awake()
    {
        this.gameObject.layer = (int)GameDef.Layer.TapObj;
    }

    /// <summary>
    /// A ship id absent from UserDataManager.Ships still sets LoadComplete to true, just with no
    /// model, so callers polling LoadComplete don't wait forever.
    /// </summary>
    public void LoadSimShip(int tap_index, long user_ship_id, Vector3 pos)
    {
		m_load_complete = false;

        if (SimMain.GetSimMain() != null)
        {
            m_fleet_set = SimMain.GetSimMain().GetFleetSetManager;
        }
        else if (FriendSimMain.GetFriendSimMain != null)
        {
            m_fleet_set = FriendSimMain.GetFriendSimMain.GetFleetSetManager;
        }

        m_obj_type = TAP_OBJ_TYPE.SHIP;
		m_index = tap_index;

		m_user_ship_id = user_ship_id;
		m_ship_pos = pos;

		if(UserDataManager.Ships.ContainsKey(m_user_ship_id) == true)
		{
			StartCoroutine(_LoadSimShip(user_ship_id));
		}
		else
		{
			m_load_complete = true;
		}
    }

	/// <summary>
	/// LoadShipData must run first because LoadModel reads m_ship_data and m_cl_ship_level_data.
	/// LoadHeroSetPos must follow the model because it searches the model's child nodes.
	/// </summary>
	IEnumerator _LoadSimShip(long user_ship_id)
	{
		SvShipAllData sad = UserDataManager.Ships[m_user_ship_id];

		m_ship_level = sad.level;
		m_ship_id = sad.ship_id;

        LoadShipData(sad);

        yield return LoadModel(sad);
        LoadHeroSetPos();
        LoadAssetPathList(sad);

		SetShipPos(m_ship_pos);

		m_load_complete = true;
	}

    /// <summary>
    /// The level is clamped to 1..max before the table lookup, so level 12 with a maximum of 10
    /// reads level 10. The next-level data uses the raw level + 1, and OnTapEvent null-checks it.
    /// </summary>
    private void LoadShipData(SvShipAllData ship_all_data)
    {
        if (ship_all_data != null)
        {
            var ship_level = Mathf.Clamp(ship_all_data.level, 1
                , ShipUtil.GetShipLevelMax(ship_all_data.ship_id));

            m_cl_ship_level_data = SimFunc.GetShipLevelData(ship_level, ship_all_data.ship_id);

            m_ship_data = DataTableManager.GetData<ClShipData>(ship_all_data.ship_id);

            m_sv_ship_level_data_next = BaseDataManager.GetSvShipLevelData(ship_all_data.ship_id, ship_all_data.level + 1);
        }
    }

    /// <summary>
    /// Completes construction when the ship is building and its end time is now or past, that is,
    /// when the remaining seconds are 0 or fewer.
    /// </summary>
    void LoadBuildTime(SvShipAllData ship_all_data)
    {
        if (ship_all_data != null && ship_all_data.is_building == 1)
        {
            var last_build_time = TimeUtil.GetDateTime(ship_all_data.last_build_end_time, true);

            if (((float)(last_build_time - TimeUtil.Now).TotalSeconds) <= 0.0f)
            {
                LevelUp();
            }
        }
    }

    public static string GetModelPath(int ship_id, int level)
    {
        var cl_ship_level_data = DataTableManager.GetLevelData<ClShipLevelData>(ship_id, level);

        return ShipBase.GetMdlPath(cl_ship_level_data.base_mdl, BTL_SHIP_TYPE.MOTHER);
    }

    /// <summary>
    /// Under SimMain, the ship's bundles are loaded one frame per iterator step before the model is
    /// built. Under FriendSimMain no load is done here. The order after the model matters: LoadFlag
    /// needs the object manager's flag node, and ChangeMateral needs the material switcher created
    /// by LoadMaterial.
    /// </summary>
    IEnumerator LoadModel(SvShipAllData ship_all_data)
    {
        m_root = new GameObject("m_root");
        m_root.transform.parent = this.transform;
        m_root.transform.localPosition = Vector3.zero;
        m_root.transform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
        m_root.transform.localScale = Vector3.one;

        var mdl_level = Mathf.Clamp(m_ship_level, 1, ShipUtil.GetShipLevelMax(ship_all_data.ship_id));

        if (SimMain.GetSimMain() != null)
        {
            if (ship_all_data == null)
            {
                yield break;
            }

            var itr = SimShipAssetManager.LoadShipFile(ship_all_data);

            while (itr.MoveNext())
            {
                yield return null;
            }
        }

        var path = GetModelPath(ship_all_data.ship_id, mdl_level);

        m_ship_model = new CModelBase();

        m_ship_model.Load(path, m_root.transform);

        // Zeroing the model's local transform lets m_root's 180 degree turn set the facing.
        m_ship_model.m_mdl.transform.localEulerAngles = Vector3.zero;
        m_ship_model.m_mdl.transform.localPosition = Vector3.zero;

        m_sim_ship_object_manager.Load(this);

        LoadFlag();
        LoadMaterial();
		ChangeMateral(false);         
        LoadShipCollider();

        yield break;
    }

    /// <summary>
    /// A flag is added only when overwrite_flag_color is 1. Its color comes from the server ship
    /// data.
    /// </summary>
    void LoadFlag()
    {
        if (m_ship_data.overwrite_flag_color == 1)
        {
            var sv_ship_data = BaseDataManager.GetSvShipData(m_ship_id);

            var flag = this.gameObject.AddComponent<ShipFlag>();
            flag.Load(m_sim_ship_object_manager.m_flag_node_trans, (ColorTypeDef)sv_ship_data.color);
        }
    }

    void LoadMaterial()
    {
        var base_mdl = m_cl_ship_level_data.base_mdl;

        var material_switcher = m_material_switcher = ShipMaterialSwitcher.AddComponent(m_ship_model.m_mdl, m_ship_data.material_switch_type);

        material_switcher.Load(base_mdl, PLAYER_TYPE.PLAYER);            
    }

    /// <summary>
    /// The model must contain a "_grid_" node, because the collider centre height is copied from
    /// its local Y. The X and Z sizes are cells times CELL_SIZE, while Y is used unscaled. The
    /// maximum level is the length of the server level array, so 5 entries means level 5 data.
    /// </summary>
    void LoadShipCollider()
    {
        var grid_name = "_grid_";

        if ((this.m_ship_model != null) && (this.m_ship_model.m_mdl != null))
        {
            m_deck_center = this.m_ship_model.m_mdl.transform.Find(grid_name);
        }

        if (m_max_level_data == null)
        {
            var sv_ship_data = BaseDataManager.GetSvShipData(this.m_ship_id);

            var level = sv_ship_data.level.Length;

            m_max_level_data = DataTableManager.GetLevelData<ClShipLevelData>(this.m_ship_id, level);
        }

        m_ship_box_colli = this.GetComponent<BoxCollider>();

        var size = new Vector3(
            (m_max_level_data.coll_size_x * BtlDef.CELL_SIZE),
            (m_max_level_data.coll_size_y),
            (m_max_level_data.coll_size_z * BtlDef.CELL_SIZE));

        m_ship_box_colli.size = size;

        var center = m_ship_box_colli.center;
        center.y = m_deck_center.localPosition.y;

        m_ship_box_colli.center = center;
    }

    /// <summary>
    /// A node named "_heropos_agt_" wins and ends the search, even if a deck-tower node was seen
    /// earlier. Otherwise the first transform matching one of the first five BtlFunc hero node
    /// names is used. If neither exists, m_hero_set_pos is null.
    /// </summary>
    void LoadHeroSetPos()
    {
        Transform agt_pos = null;
        Transform deck_tower_pos = null;

        Transform[] trans_ary = this.transform.GetComponentsInChildren<Transform>();
        foreach (Transform trans in trans_ary)
        {
            if(trans.name == "_heropos_agt_")
            {
                agt_pos = trans;
                break;
            }
			else if(deck_tower_pos == null)
			{
				for(int i=0;i<5;i++)
				{
					if(trans.name == BtlFunc.s_btl_hero_node_name[i])
					{
						deck_tower_pos = trans;
						break;
					}
				}	
			}
        }

        this.m_hero_set_pos = (!agt_pos) ? deck_tower_pos : agt_pos;
    }

    /// <summary>
    /// Gathers the same three path sources as SimShipAssetManager.LoadShipFile, so both sides agree
    /// on what this ship needs.
    /// </summary>
    private void LoadAssetPathList(SvShipAllData ship_all_data)
    {
        m_asset_list = new List<string>();
        m_asset_list.AddRange(ShipBase.GetAssetPath(ship_all_data));
        m_asset_list.AddRange(ShipObject.GetAssetPath(ship_all_data, false));
        m_asset_list.AddRange(ShipMaterialSwitcher.GetMaterialPath(ship_all_data, PLAYER_TYPE.PLAYER));
    }

    public List<string> GetAssetPathList()
    {
        return m_asset_list;
    }

    /// <summary>
    /// Nothing is played when the table's eff_id is 0 or less. The position is the ship's world
    /// position plus the table offset, and the scale comes from sx, sy and sz.
    /// </summary>
    public void PlayWakeEffect()
    {
        var data = DataTableManager.GetData<EffectPlayData>(m_cl_ship_level_data.eff_stop_wake);
        m_wake_eff_id = data.eff_id;

        if (m_wake_eff_id > 0)
        {
            // オフセットを取得してposを設定
            Vector3 offset = Vector3.zero;
            offset.Set(data.off_x, data.off_y, data.off_z);
            var pos = this.transform.position + offset;
            BtlEffectManager bem = null;
            if (SimMain.GetSimMain() != null)
            {
                bem = SimMain.GetSimMain().GetEffectManager;
            }
            else if (FriendSimMain.GetFriendSimMain != null)
            {
                bem = FriendSimMain.GetFriendSimMain.GetEffectManager;
            }

            // シミュではゲーム速度かかることがないのでAddSpeedは入れない
            bem.SetEffect(ref m_wake_eff_idx, ref m_wake_eff_uniq, m_wake_eff_id, pos, Quaternion.identity, true, false, false, false);

            // オフセットを取得して寸法を設定
            float x = data.sx;
            float y = data.sy;
            float z = data.sz;
            Vector3 scale = new Vector3(x, y, z);
            bem.SetOffsetScale(data.eff_id, m_wake_eff_idx, m_wake_eff_uniq, scale);
        }
    }

    /// <summary>
    /// Called from Exec so the wake effect follows the ship as it moves.
    /// </summary>
    private void ExecWakeEffect()
    {
        if (m_wake_eff_id > 0)
        {
            var bem = SimMain.GetSimMain() != null ? 
                      SimMain.GetSimMain().GetEffectManager : 
                      FriendSimMain.GetFriendSimMain.GetEffectManager;

            bem.SetPos(m_wake_eff_id, m_wake_eff_idx, m_wake_eff_uniq, this.transform.position);
        }
    }

    /// <summary>
    /// After selecting the ship and playing the tap animation, this requests the drawing tutorial
    /// when the next level needs drawings. At maximum level the next-level data is null and no
    /// tutorial is asked for.
    /// </summary>
    public override void OnTapEvent()
    {
        m_fleet_set.SelectShip(this);

        PlayTappedAnim();

        if (m_sv_ship_level_data_next != null)
        {
            if (m_sv_ship_level_data_next.req_drawings > 0)
            {
                // ［編集する］チュートリアル
                TutorialManager.RequestTutorial_Ingame(new TutorialIngameDef[]
                    { TutorialIngameDef.SIM_ShipDesignDrawing });
            }
        }
    }

    void PlaySe()
    {
        SeManager.PlaySE(m_ship_data.tap_se_name);
    }

    void PlayTappedAnim()
    {
        if (this.GetComponent<Animation>() != null)
        {
            this.GetComponent<Animation>().Play();
        }
    }

    public override void Cancel() { }

    public override bool IsSetOK()
    {
        return true;
    }

    /// <summary>
    /// In a friend's sim every position counts as inside the fleet area.
    /// </summary>
    public bool IsInsideFleetArea()
    {
        if (FriendSimMain.GetFriendSimMain != null)
        {
            return true;
        }

        return SimFleetArea.Instance.InsideArea(this.transform.position);
    }

    public void SetShipPos(Vector3 pos)
    {
        m_ship_pos = pos;
        this.transform.localPosition = pos;
    }

    /// <summary>
    /// Upgradable only when the ship isn't temporary, is below its maximum level, and isn't being
    /// built on the server copy.
    /// </summary>
    public bool IsUpgradable()
    {
        if (!m_is_temp &&
            m_ship_level < ShipUtil.GetShipLevelMax(m_ship_id) &&
            UserDataManager.Ships[m_user_ship_id].is_building == 0)
        {
            return true;
        }
        return false;
    }
    //======================================================================

    #region execute
    public void Exec()
    {
        ExecWakeEffect();
    }
    #endregion

    #region エフェクト
    private void PlayEffect(int eff)
    {
		SimMain.GetSimMain().GetEffectManager.SetEffectOneshot(eff, this.transform.position, 0.0f);
    }
    #endregion

    /// <summary>
    /// LoadShipData reads the level from the UserDataManager entry, not from m_ship_level, so that
    /// entry must already hold the new level for the two to agree. A temporary ship takes the
    /// construction-complete path: it switches to normal materials, shows the build-complete text
    /// and loads only ship objects.
    /// </summary>
    public void LevelUp()
    {
        SeManager.PlaySE("SIM_04");
        SeManager.PlayJingle("ME_03", false);
        PlayEffect(m_build_comp_eff_id);

        m_ship_level = m_ship_level + 1;

        LoadShipData(UserDataManager.Ships[m_user_ship_id]);

        if (!m_is_temp)
        {
            StartCoroutine(UpdateModel(UserDataManager.Ships[m_user_ship_id]));
            SimLevelUpAnimation.Create(this.gameObject, Vector3.zero);
        }
        else
        {
            m_is_temp = false;

            ChangeMateral(false);

            SimLevelUpAnimation.Create(this.gameObject, Vector3.zero, Localization.Get("SIM_BUILD_COMPLETE"));

            StartCoroutine(AddShipObject(UserDataManager.Ships[m_user_ship_id]));
        }

        UpgradeUserResourceData();
    }

    /// <summary>
    /// Only gold and food resource ships raise the matching cap to the new level's maximum. Other
    /// ship types leave the caps unchanged.
    /// </summary>
    void UpgradeUserResourceData()
    {
        var cl_ship_data = DataTableManager.GetData<ClShipData>(this.m_ship_id);
        var sv_shiplevel_data = BaseDataManager.GetSvShipLevelData(this.m_ship_id, this.m_ship_level);

        switch (cl_ship_data.ship_type)
        {
            case BTL_SHIP_TYPE.RESOURCE_GOLD:
                UserDataManager.Param.gold_max = sv_shiplevel_data.gold_max;
                break;
            case BTL_SHIP_TYPE.RESOURCE_FOOD:
                UserDataManager.Param.food_max = sv_shiplevel_data.food_max;
                break;
        }
    }

    /// <summary>
    /// Heroes are moved to the fleet set before m_root is destroyed, because Destroy also removes
    /// children. m_root is reparented first because Destroy is deferred, and the old nodes would
    /// otherwise still be found by LoadHeroSetPos. Afterwards, parties are put back on the new hero
    /// node. m_asset_list is switched to the new paths before the previous level's paths are handed
    /// to SimShipAssetManager, so files shared by both levels pass IsUsedOtherShip and stay loaded.
    /// </summary>
    IEnumerator UpdateModel(SvShipAllData ship_all_data)
    {
        var path_list = new List<string>();
        path_list.AddRange(ShipBase.GetAssetPath(ship_all_data));
        path_list.AddRange(ShipObject.GetAssetPath(ship_all_data, false));
        path_list.AddRange(ShipMaterialSwitcher.GetMaterialPath(ship_all_data, PLAYER_TYPE.PLAYER));
        path_list.TrimExcess();

        yield return StartCoroutine(LoadNextLevelFile(path_list));

        var charas = m_hero_set_pos.GetComponentsInChildren<SimChara>();

        if (charas != null)
        {
            foreach (var chara in charas)
            {
                chara.gameObject.transform.parent = m_fleet_set.transform;
            }
        }

        m_root.transform.parent = m_fleet_set.transform;
        Destroy(m_root);

        yield return LoadModel(ship_all_data);

        LoadHeroSetPos();

        if (charas != null)
        {
            foreach (var chara in charas)
            {
                if (chara.m_user_hero_data != null)
                {
                    var party = SimMain.GetSimMain().GetCharaManager.GetParty(chara.m_user_hero_data.user_hero_id);
                    party.PutToNode(m_hero_set_pos, true);
                }
            }
        }

        m_asset_list = path_list;

        var remove_list = GetUnloadPathList(ship_all_data);

        SimShipAssetManager.UpdateAssetBundleLoadTargetPaths(path_list, remove_list);
    }

    /// <summary>
    /// For a ship finishing construction, only ship object assets are loaded. The object manager
    /// then reloads, and those paths are appended to m_asset_list.
    /// </summary>
    IEnumerator AddShipObject(SvShipAllData ship_all_data)
    {
        var path_list = new List<string>();
        path_list.AddRange(ShipObject.GetAssetPath(ship_all_data, false));

        yield return StartCoroutine(LoadNextLevelFile(path_list));

        m_sim_ship_object_manager.Load(this);

        m_asset_list.AddRange(path_list);
    }

    public void UpdateShipObject(SvShipObjectOne obj_data)
    {
        StartCoroutine(UpdateShipObjModel(obj_data));
    }
    /// <summary>
    /// Compares the paths for the new object level with those for level - 1, element by element.
    /// Two lists of the same length and entries skip all work. Only changed paths are loaded,
    /// swapped into m_asset_list and reported to the asset manager. Remove drops one occurrence per
    /// old path.
    /// </summary>
    IEnumerator UpdateShipObjModel(SvShipObjectOne obj_data)
    {
        var list = new List<string>();
        var path_list = ShipObject.GetShipObjectMdlPath(list, obj_data.obj_id, obj_data.level, false);
        path_list.TrimExcess();

        var old_list = new List<string>();
        var old_path_list = ShipObject.GetShipObjectMdlPath(old_list, obj_data.obj_id, obj_data.level - 1, false);
        old_path_list.TrimExcess();

        var is_equal = (path_list.Count == old_path_list.Count);

        if (path_list.Count == old_path_list.Count)
        {
            for (int i = 0; i < path_list.Count; ++i)
            {
                if (path_list[i] != old_path_list[i])
                {
                    is_equal = false;
                }
            }
        }

        if (!is_equal)
        {
            yield return StartCoroutine(LoadNextLevelFile(path_list));

            m_sim_ship_object_manager.UpdateShipObject(obj_data);

            foreach (var old_path in old_path_list)
            {
                if (m_asset_list.Contains(old_path))
                {
                    m_asset_list.Remove(old_path);
                }
            }
            m_asset_list.AddRange(path_list);
            SimShipAssetManager.UpdateAssetBundleLoadTargetPaths(path_list, old_path_list);
        }
    }

    /// <summary>
    /// Drains the AssetBundleManager iterator, yielding one frame per step.
    /// </summary>
    IEnumerator LoadNextLevelFile(List<string> path_list)
    {
        var itr = AssetBundleManager.WaitForLoad(path_list.ToArray(), true);
        while (itr.MoveNext()) { yield return null; }
    }

    /// <summary>
    /// Decrements the level on ship_all_data2, an object filled by SimFunc.CloneShipAllData, so the
    /// previous level's paths are found without changing the caller's data.
    /// </summary>
    List<string> GetUnloadPathList(SvShipAllData ship_all_data)
    {
        var ship_all_data2 = new SvShipAllData();
        SimFunc.CloneShipAllData(ship_all_data, ship_all_data2);
        ship_all_data2.level--;

        var path_list = new List<string>();
        path_list.AddRange(ShipBase.GetAssetPath(ship_all_data2));
        path_list.AddRange(ShipObject.GetAssetPath(ship_all_data2, false));
        path_list.AddRange(ShipMaterialSwitcher.GetMaterialPath(ship_all_data2, PLAYER_TYPE.PLAYER));
        path_list.TrimExcess();

        return path_list;
    }

	/// <summary>
	/// Plays the ship's tap sound and sets the collider to the maximum-level size used by
	/// LoadShipCollider.
	/// </summary>
	public void SelectShip()
	{
		this.PlaySe();

		var size = new Vector3(
			(m_max_level_data.coll_size_x * BtlDef.CELL_SIZE), 
			(m_max_level_data.coll_size_y), 
			(m_max_level_data.coll_size_z * BtlDef.CELL_SIZE));

		m_ship_box_colli.size = size;
	}

	public void ReleaseSelectShip()
	{
		var size = new Vector3(
			(m_max_level_data.coll_size_x * BtlDef.CELL_SIZE),
			(m_max_level_data.coll_size_y),
			(m_max_level_data.coll_size_z * BtlDef.CELL_SIZE));
			
		m_ship_box_colli.size = size;
	}

    /// <summary>
    /// Returns an empty string when m_ship_id is 0 or less, as it is before loading.
    /// </summary>
    public string GetName()
    {
        var name = string.Empty;

		if (m_ship_id > 0)
		{
            var sv_ship_data = BaseDataManager.GetSvShipData(m_ship_id);

            name = sv_ship_data.ship_name;
		}

		return name;
    }

	/// <summary>
	/// Outside the fleet area the over material is forced whatever the caller passes. Before
	/// LoadMaterial has run, nothing changes.
	/// </summary>
	public void ChangeMateral(bool is_over)
	{
        if (!IsInsideFleetArea())
        {
            is_over = true;            
        }

		if(m_material_switcher != null)
		{
			m_material_switcher.ChangeMaterial(is_over, 
                m_sim_ship_object_manager.m_all_trans, 
                m_sim_ship_object_manager.m_mast_node_trans, 
                m_sim_ship_object_manager.m_flag_node_trans);
		}
	}

    /// <summary>
    /// Only acts under SimMain. Heroes are reloaded off the ship first, and the coroutine then
    /// waits for them to leave.
    /// </summary>
    public void PutAway()
    {
        if (SimMain.GetSimMain() == null)
        {
            return;
        }

        Disembarkation();

        StartCoroutine(DisappearShip());
    }

    private void Disembarkation()
    {
        var charas = this.transform.GetComponentsInChildren<SimChara>();
        foreach (var chara in charas)
        {
            if (chara.IsHero)
            {
                SimMain.GetSimMain().GetCharaManager.ReloadHero(chara.m_user_hero_data.user_hero_id, 0L);
            }
        }
    }

    /// <summary>
    /// Waits frame by frame until no SimChara remains under the ship, including any non-hero ones
    /// Disembarkation leaves in place. Only then does it end the wake effect and destroy the ship.
    /// </summary>
    private IEnumerator DisappearShip()
    {
        while (true)
        {
            var charas = this.transform.GetComponentsInChildren<SimChara>();
            if (charas.Length == 0) { break; }
            yield return null;
        }

        var eff_manager = SimMain.GetSimMain().GetEffectManager;
        eff_manager.EndEffect(m_wake_eff_id, m_wake_eff_idx, m_wake_eff_uniq, 0.0f);

        Destroy(this.gameObject);
    }
}
