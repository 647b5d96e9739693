/*
 * Base for character models that load their asset bundles, build the model under a parent
 * transform and play battle motions. The order is LoadAssetBundle from a coroutine, then
 * Instantiate, which loads the prefab, adds a material switcher, attaches the motion set and
 * starts the idle motion. Subclasses supply the asset list, the model name and the material
 * source. Destroy releases the model, unloads the bundles that were listed and clears both flags
 * so the model can be loaded again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;


public abstract class CharaModel : CModelBase
{
    public bool IsLoadDone{get; protected set;}

    public ClUnitTypeData UnitTypeData{get{return m_cl_unit_type_data;}}
	
    protected CharaMaterialSwitcher m_mat_switcher;
    protected ClUnitTypeData m_cl_unit_type_data;
    protected Transform parent;
    protected List<string> assets_pathes;
    protected bool is_instantiated;
    
    protected abstract List<string> GetAssetList();
    protected abstract string GetModelName();
    protected abstract void LoadMaterialSwitcher(CharaMaterialSwitcher switcher);

    public CharaModel(Transform parent):base()
    {
        this.parent = parent;
        IsLoadDone = false;
        is_instantiated = false;
    }

    public virtual void Destroy()
    {
        Release();
        if(assets_pathes != null)
        {
            AssetBundleManager.UnloadFile(assets_pathes.ToArray());
            assets_pathes.Clear();
        }
        is_instantiated = false;
        IsLoadDone = false;
    }

    /// <summary>
    /// Returns at once if already loaded. Otherwise it keeps the asset list so Destroy can unload
    /// the same files, and it waits only when LoadFile returns true, polling
    /// AssetBundleManager.IsDone once per frame.
    /// </summary>
    public IEnumerator LoadAssetBundle(bool auto_instantiate)
    {
        if(IsLoadDone)
            yield break;
		
        assets_pathes = GetAssetList();
        if(AssetBundleManager.LoadFile(assets_pathes.ToArray(),true))
        {
            while(!AssetBundleManager.IsDone)
                yield return null;
        }
        IsLoadDone = true;
        if(auto_instantiate)
            Instantiate();
    }

    public virtual void Instantiate()
    {
        // Repeated calls return early until Destroy clears this flag.
        if(is_instantiated) return;

        InstantiateModel();
        AttachMaterialSwitcher();

        AttachMotion(m_cl_unit_type_data);
        PlayMotion(BTL_MOTION.IDLE);
		
        is_instantiated = true;
    }


    private void InstantiateModel()
    {
		string model_name = GetModelName();

        string path = BtlDef.CHARA_MDL_PATH +model_name+".prefab";
        Load(path,parent);

        m_mdl.transform.localPosition = Vector3.zero;
        m_mdl.transform.localRotation = Quaternion.identity;
        m_mdl.transform.localScale = Vector3.one;
    }

    private void AttachMaterialSwitcher()
    {
        m_mat_switcher = m_mdl.AddComponent<CharaMaterialSwitcher>();
        LoadMaterialSwitcher(m_mat_switcher);
        m_mat_switcher.SetMaterial(m_mdl.transform, true);
    }

    private void AttachMotion(ClUnitTypeData unit_type)
    {
        if(unit_type != null){
            CharaHero.SetMotionSet(m_cl_unit_type_data, m_mdl);
        }
    }

    public string GetMotionName(BTL_MOTION type)
    {
        BTL_MOTION convert_motion = type;
        
        // For cannoneer unit types, idle and walk map to the gunner variants; other motions pass
        // through unchanged, and the result is looked up by its enum value in the motion table.
        if(m_cl_unit_type_data != null && m_cl_unit_type_data.cannoneer){
            if(type == BTL_MOTION.IDLE)
                convert_motion = BTL_MOTION.GUNNER_IDLE;
            else if(type == BTL_MOTION.WALK)
                convert_motion = BTL_MOTION.GUNNER_WALK;
        }
        
        BtlMotionData mot_data = DataTableManager.GetData<BtlMotionData>((int)convert_motion);
        return mot_data.name;
    }
    public void PlayMotion(BTL_MOTION type)
    {
        PlayMotion(GetMotionName(type));
    }

    public void PlayMotion(string clip_name)
    {
        // Needs Instantiate to have run first, since it reads the Animation component on m_mdl.
        m_mdl.GetComponent<Animation>().Play(clip_name);
    }
}
