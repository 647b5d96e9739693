/*
 * Hero version of the character model, built from the server hero entry for the given id and
 * optionally carrying its weapons. Instantiate scales the model by the hero's scale, attaches
 * right and left weapon prefabs to the hand nodes once per instantiation cycle, and matches the
 * model's layer to the parent. The static GetAssetList lists the model, motion set, materials and
 * each weapon not marked "none" for the given job level, building weapon paths the same way
 * AttachWeapon does.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroModel : CharaModel
{
    private SvHeroData sv_data;
    private bool is_awoken;
    private bool attach_weapon;
    private bool is_weapon_instantiated;
    private int job_level;
    
    private HeroModel():base(null){}
    public HeroModel(Transform parent, int hero_id,bool is_awoken,bool attach_weapon,int job_lv):base(parent)
    {
        this.attach_weapon = attach_weapon;
        this.is_awoken = is_awoken;
        sv_data = BaseDataManager.GetBaseData().heroList[hero_id];
        m_cl_unit_type_data = DataTableManager.GetData<ClUnitTypeData>(sv_data.unit_type);
        job_level = job_lv;
    }

    public SvHeroData SvData
    {
        get{return sv_data;}
    }
    public override void Destroy()
    {
        // Clearing this before the base teardown lets the next Instantiate attach weapons again.
        is_weapon_instantiated = false;
        base.Destroy();
    }

    public override void Instantiate()
    {
        base.Instantiate();
        // This scale overrides the unit scale set by the base; for example, a scale of 1.2 gives
        // (1.2, 1.2, 1.2).
        m_mdl.gameObject.transform.localScale = Vector3.one*sv_data.scale;
        
        if(attach_weapon && !is_weapon_instantiated)
            AttachWeapon(sv_data,m_cl_unit_type_data,job_level);
        
        Utility.SetLayerRecursively(m_mdl, parent.gameObject.layer, false);
    }

    protected override void LoadMaterialSwitcher(CharaMaterialSwitcher switcher)
    {
        switcher.Load(sv_data,is_awoken);
    }

    protected override List<string> GetAssetList()
    {
        return GetAssetList(sv_data.id,job_level);
    }

    protected override string GetModelName()
    {
        return sv_data.model_name;
    }
    private void AttachWeapon(SvHeroData hero_data, ClUnitTypeData cl_unit_type_data, int job_level)
    {
        // Slot 0 holds the right weapon and slot 1 the left, and a side whose weapon name is
        // "none" stays null. The array is local, so afterwards the spawned objects are reachable
        // only through the hand nodes.
        GameObject[] weapons = new GameObject[2];
        if(hero_data.right_weapon != "none")
        {
            string weapon_path = CharaHero.GetBukiMdlPath(sv_data, BUKI_TYPE.RIGHT, job_level);
            GameObject weapon_obj = (GameObject)ResourceLoader.Load(weapon_path);
            weapons[0] = (GameObject)SceneManager.Instantiate(weapon_obj);
            // Parented to the right hand node and reset to zero offset, unit scale and no
            // rotation, so the prefab's own pose sits exactly on the node.
            weapons[0].transform.parent = m_node_trans[(int)BTL_NODE.BUKI_R];
            weapons[0].transform.localPosition = Vector3.zero;
            weapons[0].transform.localScale = Vector3.one;
            weapons[0].transform.localRotation = Quaternion.identity;

            HideWeaponEffect(weapons[0]);
        }
        if(hero_data.left_weapon != "none")
        {
            string weapon_path = CharaHero.GetBukiMdlPath(sv_data, BUKI_TYPE.LEFT, job_level);
            GameObject weapon_obj = (GameObject)ResourceLoader.Load(weapon_path);
            weapons[1] = (GameObject)SceneManager.Instantiate(weapon_obj);
            weapons[1].transform.parent = m_node_trans[(int)BTL_NODE.BUKI_L];
            weapons[1].transform.localPosition = Vector3.zero;
            weapons[1].transform.localScale = Vector3.one;
            weapons[1].transform.localRotation = Quaternion.identity;

            HideWeaponEffect(weapons[1]);
        }
        is_weapon_instantiated = true;
    }
    
    /// <summary>
    /// Only while a sim scene or friend sim scene exists, every descendant of the weapon that has a
    /// ParticleSystem is deactivated; the weapon root itself stays active even if it has one.
    /// </summary>
    private void HideWeaponEffect(GameObject weapon_model)
    {
        // シムの場合は武器の攻撃エフェクトを表示させない
        if ( (SimMain.GetSimMain() != null) || (FriendSimMain.GetFriendSimMain != null))
        {
            Transform[] trans_arr = weapon_model.GetComponentsInChildren<Transform>();
            //子のParticleを非表示にする
            if ( trans_arr != null )
            {
                foreach ( Transform trans in trans_arr )
                {
                    if ( trans.gameObject != weapon_model )
                    {		
                        ParticleSystem partile = trans.GetComponent<ParticleSystem>();
                        if ( partile != null )
                        {
                            trans.gameObject.SetActive(false);
                        }	
                    }
                }
            }
        }
    }
    
	
    /// <summary>
    /// Reads the hero by id from the server hero list; weapons are added only for sides not marked
    /// "none", so a hero with one weapon yields one weapon path.
    /// </summary>
    public static List<string> GetAssetList(int hero_id,int job_level)
    {
        List<string> res_list = new List<string>();
        SvHeroData hero = BaseDataManager.GetBaseData().heroList[hero_id];

        //model
        res_list.Add(BtlDef.CHARA_MDL_PATH + hero.model_name + ".prefab");

        //motion
        ClUnitTypeData unit_type = DataTableManager.GetData<ClUnitTypeData>(hero.unit_type);
        res_list.Add(CharaHero.GetMotionSetPath(unit_type));

		//material
		res_list.AddRange(CharaMaterialSwitcher.GetMaterialPathAll(hero));

        //weapon
        if(hero.right_weapon != "none")
        {
            res_list.Add(CharaHero.GetBukiMdlPath(hero, BUKI_TYPE.RIGHT,job_level));
        }
        if(hero.left_weapon != "none")
        {
            res_list.Add(CharaHero.GetBukiMdlPath(hero, BUKI_TYPE.LEFT,job_level));
        }
        return res_list;
    }
}
