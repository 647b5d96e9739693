/*
 * Adds a second material to the base ship material switch. It is loaded in Load from a path held
 * in BtlDef. When the material changes to the non-over state, the first ship node whose name
 * contains the base-object marker gets that material on every mesh renderer beneath it, inactive
 * ones included. In the over state only the base switch runs.
 */
using UnityEngine;

public class ShipMaterialSwitcherForMother : ShipMaterialSwitcher
{
    private const string BASE_OBJ_01 = "_baseobj_01_";
    [SerializeField]
    protected Material m_offence_cannon;

    //---------------------------------------
    public override void Load( string mdl, PLAYER_TYPE pl_type )
    {
        base.Load( mdl, pl_type );
        
        m_offence_cannon = ResourceLoader.Load( GetAdditionalMaterialPath() ) as Material;
    }

    public override void ChangeMaterial( bool is_over, Transform[] ship_nodes, Transform[] mast_nodes, Transform flag_node )
    {
        base.ChangeMaterial( is_over, ship_nodes, mast_nodes, flag_node );

        // Over state: nothing beyond the base switch is applied here.
        if( is_over ){
            return;
        }

        // 赤ターゲットまとのマテリアルを取得していないなら戻る
        if( m_offence_cannon == null ){
            return;
        }

        if( ship_nodes == null ){
            return;
        }

        foreach( Transform node in ship_nodes ){
            // Matches by substring, and the break stops after the first matching node.
            if( node != null && node.name.IndexOf( BASE_OBJ_01 ) > -1 ){

                MeshRenderer[] mesh_renderers = node.GetComponentsInChildren<MeshRenderer>( true );

                foreach( MeshRenderer mesh_renderer in mesh_renderers ){
                    mesh_renderer.material = m_offence_cannon;
                }

                break;
            }
        }
    }
    
	/// <summary>
	/// Returns the same path Load reads from, without needing an instance.
	/// </summary>
	public static string GetAdditionalMaterialPath()
	{
		return BtlDef.SHIPOBJ_COMMON_MAT;
	}
}
