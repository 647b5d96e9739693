/*
 * Adds a decoy part to the base ship material switch. Load runs the base load, then fetches one
 * extra material from a fixed asset path and records whether a battle object exists. On each
 * material change, the first ship node whose name contains the decoy marker is shown only when not
 * in the over state, and it gets the extra material, but only in battle. Outside battle that node
 * is always hidden. Load must run before ChangeMaterial, because both the material and the battle
 * flag are set there.
 */
using UnityEngine;

public class ShipMaterialSwitcherForGhost : ShipMaterialSwitcher 
{
    private const string DECOY_MATERIAL_PATH = "Assets/Download/Models/ship/trans/Materials/_common_ghost_decoy_.mat";
    private const string DECOY_NODE = "_ghost_decoy_";

    [SerializeField]
    private Material m_decoy;

    /// <summary>
    /// Set once in Load; later battle start or end does not update it.
    /// </summary>
    private bool is_battle;

    //---------------------------------------
    public override void Load( string mdl, PLAYER_TYPE pl_type )
    {
        base.Load( mdl, pl_type );

        m_decoy = ResourceLoader.Load( GetAdditionalMaterialPath() ) as Material;

        is_battle = BtlMain.GetBtlMain() != null;
    }

    public override void ChangeMaterial( bool is_over, Transform[] ship_nodes, Transform[] mast_nodes, Transform flag_node )
    {
        base.ChangeMaterial( is_over, ship_nodes, mast_nodes, flag_node );

        // ゴーストデコイマテリアルを取得していないなら戻る
        if( m_decoy == null ){
            return;
        }

        if( ship_nodes == null ){
            return;
        }

        foreach( Transform node in ship_nodes ){
            // Substring match anywhere in the node name; the break below means only the first
            // matching node is handled.
            if( node != null && node.name.IndexOf( DECOY_NODE ) > -1 ){

                if( is_battle ){
                    node.gameObject.SetActive( is_over == false );

                    // Passing true includes inactive children, so renderers get the decoy material
                    // even while the node is hidden.
                    MeshRenderer[] mesh_renderers = node.GetComponentsInChildren<MeshRenderer>( true );

                    foreach( MeshRenderer mesh_renderer in mesh_renderers ){
                        mesh_renderer.material = m_decoy;
                    }
                } else {
                    // バトル中ではなければ非表示
                    node.gameObject.SetActive( false );
                }
                break;
            }
        }
    }

    public static string GetAdditionalMaterialPath()
    {
        return DECOY_MATERIAL_PATH;
    }
}
