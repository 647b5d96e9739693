/*
 * Loads a ship model for display under this object, optionally with the hero of its first soldier,
 * and plays the ship's wake effect on request. LoadShip stores the data and starts _LoadSimShip.
 * That coroutine fills the level data, collects asset paths, waits for the bundles, builds the
 * model with its flag and materials, finds the hero anchor and then starts the hero load.
 * LoadComplete becomes true once the ship part is done, while the hero keeps loading in its own
 * coroutine. Unload destroys the hero and the model root and releases the same asset paths.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RaidShip : MonoBehaviour
{
    public int m_ship_id;
    public int m_ship_level;
    public Vector3 m_ship_pos;

    public bool m_is_temp;
    public CModelBase m_ship_model;
    public ClShipData m_ship_data;

    public ClShipLevelData m_cl_ship_level_data;
    public SvShipLevelData m_sv_ship_level_data_next;

    public Transform m_deck_center;

    //材質切替
    public ShipMaterialSwitcher m_material_switcher;
    public Transform m_hero_set_pos;

    private GameObject m_root;
    private List<string> m_asset_list;

    private ClShipLevelData m_max_level_data;
	public SvShipAllData m_ship_all_data;

    /// <summary>
    /// Reset to false at the start of every LoadShip and set to true when _LoadSimShip finishes.
    /// </summary>
    private bool m_load_complete = false;

    [SerializeField]
    private RaidShipObjectManager m_sim_ship_object_manager;

    BtlEffectManager m_effect_manager = null;

    const int m_margin = 0;

    /// <summary>
    /// エフェクトID、Index、ユニークIDの初期値.
    /// </summary>
    int m_wake_eff_id = -1;
    /// <summary>
    /// SetEffect fills the index and unique id through ref. SetOffsetScale then uses them to reach
    /// the same effect instance.
    /// </summary>
    int m_wake_eff_idx = -1;
    int m_wake_eff_uniq = -1;

    private CharaModel m_model;

    public bool LoadComplete
    {
        get { return m_load_complete; }
    }

    public void LoadShip(SvShipAllData sad, Vector3 pos)
    {
        m_load_complete = false;
        m_ship_pos = pos;
		m_ship_all_data = sad;
		StartCoroutine(_LoadSimShip( sad ));
    }

    private IEnumerator _LoadSimShip(SvShipAllData sad)
    {
        m_ship_level = sad.level;
        m_ship_id = sad.ship_id;
        LoadShipData(sad);
        LoadAssetPathList(sad);

        // When the define value equals the flag-on constant, monster, fort, fort-sub and untyped
        // ships skip loading the model and hero, but LoadComplete still becomes true.
        if (BaseDataManager.GetDefineData(DefineDataType.MODIFIED_RAID_FORTBATTLE) == BtlDef.BTL_MODIFIED_MANTIS_FLG_ON)
        {
            //モンスター船のみマンティスのオブジェクトを読み込まない
            switch (m_ship_data.ship_type)
            {
                case BTL_SHIP_TYPE.MONSTER:
                case BTL_SHIP_TYPE.FORT:
                case BTL_SHIP_TYPE.FORT_SUB:
                case BTL_SHIP_TYPE.NONE:
                    break;
                default:
                    {
                        yield return LoadModel(sad);
                        LoadHeroSetPos();
                        
                        // The hero is loaded only when the first soldier has a nonzero user hero
                        // id. It is started, not awaited, so LoadComplete can become true before
                        // the hero appears.
                        if (sad.soldiers != null && sad.soldiers.Length > 0 && sad.soldiers[0].hero.user_hero_id != 0) 
                        {
                            StartCoroutine(LoadHero(sad.soldiers[0].hero));
                        }
                    }
                    break; 
            }
        }

        //マンティスの場合否定が入っているのでかならずelse
        else
        {
            yield return LoadModel(sad);
            LoadHeroSetPos();

            if (sad.soldiers != null && sad.soldiers.Length > 0 && sad.soldiers[0].hero.user_hero_id != 0)
            {
                StartCoroutine(LoadHero(sad.soldiers[0].hero));
            }
        }

		m_load_complete = true;

    }

    void LoadShipData(SvShipAllData ship_all_data)
    {
        if (ship_all_data != null)
        {
            // The level is clamped to the range from 1 to the maximum for the level table, so
            // level 0 reads level 1 data. The next-level server data uses the raw level plus one.
            int c_level = Mathf.Clamp(ship_all_data.level, 1, ShipUtil.GetShipLevelMax(ship_all_data.ship_id));
            m_cl_ship_level_data = SimFunc.GetShipLevelData(c_level, ship_all_data.ship_id);
            m_ship_data = DataTableManager.GetData<ClShipData>(ship_all_data.ship_id);
            m_sv_ship_level_data_next = BaseDataManager.GetSvShipLevelData(ship_all_data.ship_id, ship_all_data.level + 1);
        }
    }

    public static string GetModelPath(int ship_id, int level)
    {
        ClShipLevelData ship_level_data = DataTableManager.GetLevelData<ClShipLevelData>(ship_id, level);
        string path = ShipBase.GetMdlPath(ship_level_data.base_mdl, BTL_SHIP_TYPE.MOTHER);
        return path;
    }

    private IEnumerator LoadModel(SvShipAllData ship_all_data)
    {
        m_root = new GameObject("m_root");
        m_root.transform.parent = this.transform;
        m_root.transform.localPosition = Vector3.zero;
        m_root.transform.localEulerAngles = Vector3.zero;
        m_root.transform.localScale = Vector3.one;

        int mdl_level = Mathf.Clamp(m_ship_level, 1, ShipUtil.GetShipLevelMax(ship_all_data.ship_id));

        // Waits for every path collected by LoadAssetPathList, so that method must run first. Each
        // step of the iterator yields one frame.
        var it = AssetBundleManager.WaitForLoad(GetAssetPathList().ToArray(), true);
        while (it.MoveNext()) { yield return null; }

        string path = GetModelPath(ship_all_data.ship_id, mdl_level);
        m_ship_model = new CModelBase();
        m_ship_model.Load(path, m_root.transform);
        m_ship_model.m_mdl.transform.localEulerAngles = Vector3.zero;
        m_ship_model.m_mdl.transform.localPosition = Vector3.zero;

        // Runs after the model is built. The flag and material steps that follow use the node
        // transforms this manager provides.
        m_sim_ship_object_manager.Load(this);

        LoadFlag();
        LoadMaterial();

        // The ship starts with the non-over material.
        ChangeMateral(false);
    }

    void LoadFlag()
    {
        // A flag is added only when overwrite_flag_color is 1. Its color comes from the server
        // ship data.
        if (m_ship_data.overwrite_flag_color == 1)
        {
            SvShipData sv_ship = BaseDataManager.GetSvShipData(m_ship_id);
            ShipFlag ship_flag = this.gameObject.AddComponent<ShipFlag>();
            ship_flag.Load(m_sim_ship_object_manager.m_flag_node_trans, (ColorTypeDef)sv_ship.color);
        }
    }

    void LoadMaterial()
    {
        string mdl_file_name = m_cl_ship_level_data.base_mdl;

        m_material_switcher = ShipMaterialSwitcher.AddComponent(m_ship_model.m_mdl, m_ship_data.material_switch_type);
        m_material_switcher.Load( mdl_file_name, PLAYER_TYPE.PLAYER );
    }

    void LoadHeroSetPos()
    {
        // Looks through this object and its active children. The "_heropos_agt_" node is chosen
        // and ends the search. Otherwise, a node matching one of the first five hero node names is
        // recorded and the search goes on. If nothing matches, the earlier value is kept.
        Transform[] trans = GetComponentsInChildren<Transform>();

        foreach (Transform tr in trans)
        {
            if (tr.name == "_heropos_agt_")
            {
                m_hero_set_pos = tr;
                break;
            }

            for (int j = 0; j < 5; j++)
            {
                if (tr.name == BtlFunc.s_btl_hero_node_name[j])
                {
                    m_hero_set_pos = tr;
                    break;
                }
            }
        }
    }

    private IEnumerator LoadHero(SvUserHeroData sv_data)
    {
        // The hero model is placed under the anchor found by LoadHeroSetPos and turned 90 degrees
        // on Y once its bundle has loaded.
        m_model = new HeroModel(m_hero_set_pos, sv_data.hero_id, HeroUtil.IsAwoken(sv_data.hero_id), true, sv_data.job_level);

        var it = m_model.LoadAssetBundle(true);
        while (it.MoveNext()) { yield return null; }
		m_model.m_mdl.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
    }

    private void LoadAssetPathList(SvShipAllData ship_all_data)
    {
        m_asset_list = new List<string>();
        m_asset_list.AddRange(ShipBase.GetAssetPath(ship_all_data)); //戦艦本体
        m_asset_list.AddRange(ShipObject.GetAssetPath(ship_all_data, false));
        m_asset_list.AddRange(ShipMaterialSwitcher.GetMaterialPath(ship_all_data, PLAYER_TYPE.PLAYER));
    }

    public List<string> GetAssetPathList()
    {
        return m_asset_list;
    }

    //航行エフェクト再生.
    public void PlayWakeEffect(BtlEffectManager eff_manager)
    {
        m_effect_manager = eff_manager;

        // The wake effect plays only when the table entry has a positive eff_id. Its position is
        // this object's world position plus the table offset. For example, a ship at (10,0,0) with
        // offset (0,1,-2) gives (10,1,-2).
        EffectPlayData eff_data = DataTableManager.GetData<EffectPlayData>(m_cl_ship_level_data.eff_stop_wake);
        m_wake_eff_id = eff_data.eff_id;

        if (m_wake_eff_id > 0)
		{
            //---基本位置を設定---
            Vector3 eff_pos = Vector3.zero;
            eff_pos.Set(eff_data.off_x, eff_data.off_y, eff_data.off_z);

			Vector3 base_pos = (this.transform.position + eff_pos);

			eff_manager.SetEffect
			(
				ref m_wake_eff_idx,
				ref m_wake_eff_uniq,
				m_wake_eff_id,
				base_pos,
				this.gameObject.transform.rotation,
				true,
				false,
				false,
				false
			);

            //---大きさを設定---
            float scl_x = eff_data.sx; 
            float scl_y = eff_data.sy; 
            float scl_z = eff_data.sz;

            Vector3 eff_scl = new Vector3(scl_x, scl_y, scl_z);

			eff_manager.SetOffsetScale(eff_data.eff_id, m_wake_eff_idx, m_wake_eff_uniq, eff_scl);
        }
    }

    public void SetShipPos(Vector3 pos)
    {
        // Keeps the stored position and the local transform position equal.
        this.m_ship_pos = pos;
        this.transform.localPosition = pos;
    }

    public void ChangeMateral(bool is_over)
    {
        // Before LoadMaterial has run there is no switcher, so the call does nothing.
        if (m_material_switcher != null)
        {
            m_material_switcher.ChangeMaterial(is_over, this.m_sim_ship_object_manager.m_all_trans,
                                               m_sim_ship_object_manager.m_mast_node_trans,
                                               m_sim_ship_object_manager.m_flag_node_trans);
        }
    }

    public void Unload()
    {
        if (m_model != null)
        {
            m_model.Destroy();
        }

        Destroy(m_root);

        // Releases the list built by LoadAssetPathList, so that method must have run before
        // Unload.
        AssetBundleManager.UnloadFile(GetAssetPathList().ToArray());
        AssetBundleManager.UnloadExec();
    }
}
