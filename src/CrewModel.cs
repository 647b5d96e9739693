/*
 * Crew version of the character model. The constructor reads the crew's client data and, through
 * the server crew list, its unit type; the overrides feed that data into the base load and
 * instantiate steps. The static GetAssetList builds the bundle list from the crew id alone (model,
 * all materials and the unit type's motion set), so it can be called before any instance exists.
 */
using UnityEngine;
using System.Collections.Generic;


public class CrewModel : CharaModel
{
    ClCrewData cl_data;

    private CrewModel():base(null){}
    public CrewModel(Transform parent, int crew_id):base(parent)
    {
        cl_data = DataTableManager.GetData<ClCrewData>(crew_id);
        SvCrewData sv_data = BaseDataManager.GetBaseData().crewList[crew_id];
        m_cl_unit_type_data = DataTableManager.GetData<ClUnitTypeData>(sv_data.unit_type_id);
    }

    public override void Instantiate()
    {
        base.Instantiate();
        // After the base builds the model, every child's layer is set to the parent's layer.
        Utility.SetLayerRecursively(m_mdl, parent.gameObject.layer, false);
    }

    public override void Destroy()
    {
        base.Destroy();
    }

    protected override void LoadMaterialSwitcher(CharaMaterialSwitcher switcher)
    {
        switcher.Load(cl_data);
    }

    protected override List<string> GetAssetList()
    {
        return GetAssetList(cl_data.key.id);
    }

    protected override string GetModelName()
    {
        return cl_data.at_mdl_id;
    }

    public static List<string> GetAssetList(int crew_id)
    {
        List<string> res_list = new List<string>();
        ClCrewData cl_data = DataTableManager.GetData<ClCrewData>(crew_id);

        //model
        res_list.Add(CharaCrew.GetMdlPath(cl_data,0));
        
        //material
        res_list.AddRange(CharaMaterialSwitcher.GetMaterialPathAll(cl_data));
        
        //motion
        SvCrewData sv_data = BaseDataManager.GetBaseData().crewList[crew_id];
        ClUnitTypeData data = DataTableManager.GetData<ClUnitTypeData>(sv_data.unit_type_id);
        res_list.Add(CharaHero.GetMotionSetPath(data));
        return res_list;
    }

}
