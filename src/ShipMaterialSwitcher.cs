/*
 * Gives a ship model its hull, mast and flag materials in normal and over variants, and swaps them
 * in place. It also adds and removes buff overlay materials on renderers. Load builds the hull and
 * mast asset paths from the model name, loads them together with the shared flag and buff
 * materials, and must run before ChangeMaterial. The static helpers return the same path list for
 * a ship record, with a variant path inserted for mother and ghost types, and a factory picks the
 * subclass that matches the switch type.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShipMaterialSwitcher : MonoBehaviour
{
    /// <summary>
    /// Its members follow the same order as MATERIAL_SUFFIX and the first four loaded paths.
    /// </summary>
    protected enum SHIP_MATERIAL_TYPE {

        Normal,     // 通常
        Over,       // オーバーキル時のマテリアル
        Mast,       // マストのマテリアル
        MastOver,   // オーバーキル時のマストのマテリアル
    }

    /// <summary>
    /// These values are compared with the switch type in the ship data table, both by the factory
    /// and by the path helper.
    /// </summary>
    private static class MaterialSwitchType {
        public const int NORMAL = 0;
        public const int MOTHER = 1;
        public const int GHOST  = 2;
    } 

    //-------------------------------

    // normal
    [SerializeField]
    protected Material m_normal       = null;     // 通常
    [SerializeField]
    protected Material m_over         = null;     // オーバーキル時のマテリアル
    [SerializeField]
    protected Material m_mast_normal  = null;     // マストのマテリアル
    [SerializeField]
    protected Material m_mast_over    = null;     // オーバーキル時のマストのマテリアル

    [SerializeField]
    protected Material m_flag_normal  = null;     // 通常
    [SerializeField]
    protected Material m_flag_over    = null;     // オーバーキル時のマテリアル

    // 艦モデル名
    private  string m_mdl;

    // suffix
    private static readonly string[] MATERIAL_SUFFIX = {
        "_",
        "_over_",
        "_mast_",
        "_mast_over_",
    };

    // ディレクトリパス
    private static readonly string MATERIAL_PATH  = "Assets/Download/Models/ship/";

    // 船モデル名先頭に固定で付いてくる文字列
    private static readonly string  BASE_PREFIX  = "_ship_";

    // マテリアル名のナンバー
    // 艦側には2しかないが、2の間に艦ID内での006のバリエーションを増やす可能性もあるので
    // 配列にしておく(2の前に増やすと、艦モデルのマテリアル付け替えが不要になる)
    private static readonly string[] MATERIAL_NUM  = {
        "01",
        "02",
    };

    // フラグのマテリアルパス
    private static readonly string FLAG_MATERIAL_PATH =
                                    "Assets/Download/Models/common/Materials/";

    // フラグのマテリアル通常時
    private static readonly string FLAG_MATERIAL_NORMAL =
                                    ShipMaterialSwitcher.FLAG_MATERIAL_PATH + "_commomn_flag_all_01_01_.mat";

    // フラグのマテリアルオーバー時
    private static readonly string FLAG_MATERIAL_OVER =
                                    ShipMaterialSwitcher.FLAG_MATERIAL_PATH + "_commomn_flag_all_01_01_over_.mat";

    // バフエフェクトのマテリアルパス
    private static readonly string[] BUFF_EFFECT_MATERIAL_PATH =
    {
        // 塗りつぶし
        ShipMaterialSwitcher.FLAG_MATERIAL_PATH + "eff_stg_buff_up_white.mat",
        ShipMaterialSwitcher.FLAG_MATERIAL_PATH + "eff_stg_buff_up_red.mat",
        ShipMaterialSwitcher.FLAG_MATERIAL_PATH + "eff_stg_buff_up_green.mat",
        ShipMaterialSwitcher.FLAG_MATERIAL_PATH + "eff_stg_buff_up_blue.mat",
        // 枠
        ShipMaterialSwitcher.FLAG_MATERIAL_PATH + "eff_stg_buff_down_white.mat",
        ShipMaterialSwitcher.FLAG_MATERIAL_PATH + "eff_stg_buff_down_red.mat",
        ShipMaterialSwitcher.FLAG_MATERIAL_PATH + "eff_stg_buff_down_green.mat",
        ShipMaterialSwitcher.FLAG_MATERIAL_PATH + "eff_stg_buff_down_blue.mat",
        // none
        string.Empty,
    };

    // バフエフェクトのマテリアル(登録用)
    [SerializeField]
    protected Material[] m_eff_buff = new Material[8];

	/// <summary>
	/// セットアップ
	/// </summary>
    public virtual void Load( string mdl, PLAYER_TYPE pl_type )
	{
        // The model name is kept so that error messages can name the model.
        m_mdl = mdl;

		List<string> paths = GetMaterialPath( m_mdl, pl_type );

        // Paths 0 to 3 follow the MATERIAL_SUFFIX order: normal, over, mast, mast over.
        m_normal	= ResourceLoader.Load( paths[0] ) as Material;
        m_over		= ResourceLoader.Load( paths[1] ) as Material;
        m_mast_normal = ResourceLoader.Load( paths[2] ) as Material;
        m_mast_over = ResourceLoader.Load( paths[3] ) as Material;

        m_flag_normal = ResourceLoader.Load( FLAG_MATERIAL_NORMAL ) as Material;
        m_flag_over   = ResourceLoader.Load( FLAG_MATERIAL_OVER ) as Material;

        // Only buff slots that are still empty are loaded, so materials assigned in the inspector
        // are kept. The ninth entry of the path table, an empty string, is never loaded here.
        for (int i = 0; i < 8; i++ )
        {
            if (this.m_eff_buff[i] == null)
            {
            this.m_eff_buff[i] = ResourceLoader.Load( BUFF_EFFECT_MATERIAL_PATH[i] ) as Material;
            }
        }
	}

    public virtual void ChangeMaterial( bool is_over,
                                Transform[] ship_nodes,
                                Transform[] mast_nodes,
                                Transform flag_node )
	{
        // 艦本体のマテリアルを切り替える ----------------------
        if ( m_normal != null && m_over != null ) {
            foreach ( Transform node in ship_nodes ) {
                if ( node != null ) {
                    Renderer renderer = GetRenderer( node );
                    if ( renderer ) {
                        renderer.material = (is_over) ? m_over : m_normal;
                    }
                }
            }
        } else {
            ErrorMaterialNone( "船本体" );
        }

		// マストのマテリアルを切り替える ---------------------
		if(mast_nodes != null)
		{
			if( m_mast_normal != null && m_mast_over != null)
			{
				foreach( Transform node in mast_nodes )
				{
					if( node != null )
					{
						Renderer renderer = GetRenderer( node );
						if( renderer )
						{
							renderer.material = (is_over) ? m_mast_over : m_mast_normal;
						}
					}
				}
			}
			else
			{
				ErrorMaterialNone( "マスト" );
			}
		}

		// 旗のマテリアルを切り替える ---------------------	
		if( flag_node != null )
		{
			if( m_flag_normal != null && m_flag_over != null )
			{
				Renderer renderer = GetRenderer( flag_node );
				if( renderer )
				{
					renderer.material = (is_over) ? m_flag_over : m_flag_normal;
				}
			}	
			else
			{
				ErrorMaterialNone( "旗" );
			}
		}
	}

    public virtual void SetBuffEffectMaterial(BTL_SHIP_BUFF_EFFECT_TYPE type, Transform[] nodes)
    {
        // The buff type is cast to an index into the eight-entry buff array.
        this.AddMaterial(this.m_eff_buff[(int)type], nodes);
    }

    public virtual void RemoveBuffEffectMaterial(BTL_SHIP_BUFF_EFFECT_TYPE type, Transform[] nodes)
    {
        this.RemoveMaterial(this.m_eff_buff[(int)type], nodes);
    }

    public virtual void AddMaterial(Material material, Transform[] nodes)
    {
        if (material == null)
            return;

        foreach (Transform node in nodes)
        {
            if (node != null)
            {
                Renderer renderer = GetRenderer(node);
                if (renderer)
                {
                    List<Material> materials = new List<Material>();
                    bool isExist = false;
                    // Materials are matched by name. If a match is found, the loop stops and the
                    // renderer is left as it was, so adding the same buff twice has no effect.
                    for (int i = 0; i < renderer.sharedMaterials.Length; i++)
                    {
                        if (renderer.sharedMaterials[i].name == material.name)
                        {
                            isExist = true;
                            break;
                        }
                        materials.Add(renderer.sharedMaterials[i]);
                    }
                    if (!isExist)
                    {
                        materials.Add(material);
                        // The new material is appended after the existing ones, which is how the
                        // buff is drawn as an extra material on the renderer.
                        renderer.sharedMaterials = materials.ToArray();
                    }
                }
            }
        }
    }

    public virtual void RemoveMaterial(Material material, Transform[] nodes)
    {
        if (material == null)
            return;

        foreach (Transform node in nodes)
        {
            if (node != null)
            {
                Renderer renderer = GetRenderer(node);
                if (renderer && renderer.sharedMaterials.Length > 0)
                {
                    List<Material> materials = new List<Material>();
                    bool isExist = false;
                    if (renderer)
                    {
                        // Every entry whose name matches is dropped. The renderer is only
                        // reassigned when at least one match was found.
                        for (int i = 0; i < renderer.sharedMaterials.Length; i++)
                        {
                            if (renderer.sharedMaterials[i].name == material.name)
                            {
                                isExist = true;
                            }
                            else
                            {
                                materials.Add(renderer.sharedMaterials[i]);
                            }
                        }
                        if (isExist)
                        {
                            renderer.sharedMaterials = materials.ToArray();
                        }
                    }
                }
            }
        }
    }

    //-----------------------------------------------
    //
    //-----------------------------------------------

    protected Renderer GetRenderer( Transform node)
    {
        // A MeshRenderer is preferred, then a SkinnedMeshRenderer. Returns null when the node has
        // neither.
        MeshRenderer mesh_renderer = node.GetComponent<MeshRenderer>();
        if ( mesh_renderer ) {
            return mesh_renderer;
        }

        SkinnedMeshRenderer skinned_mesh_renderer =
        node.GetComponent<SkinnedMeshRenderer>();

        return skinned_mesh_renderer;
    }

    protected void ErrorMaterialNone( string part_name )
    {
        Debug.LogError( string.Format( "エラー:マテリアルがありません。船モデル={0} パーツ:{1} ",
                                       m_mdl,
                                       part_name ) );
    }

    //--------------------

    /// <summary>
    /// マテリアル切り替えの種別に応じた艦機能クラスを生成する
    /// </summary>
    /// <param name="obj">コンポーネントを生成するオブジェクト</param>
    /// <param name="material_switch_type">マテリアル切り替えの種別</param>
    /// <returns>生成した艦機能クラスのインスタンス</returns>
    public static ShipMaterialSwitcher AddComponent( GameObject obj, int material_switch_type )
    {
        switch ( material_switch_type )
        {
            case MaterialSwitchType.NORMAL:    return obj.AddComponent<ShipMaterialSwitcher>();
            case MaterialSwitchType.MOTHER:    return obj.AddComponent<ShipMaterialSwitcherForMother>();
            case MaterialSwitchType.GHOST:      return obj.AddComponent<ShipMaterialSwitcherForGhost>();
        }
        // An unknown switch type falls back to the base switcher.
        return obj.AddComponent<ShipMaterialSwitcher>();
    }

    public static List<string> GetMaterialPath( SvShipAllData ship_all_data, PLAYER_TYPE pl_type)
    {
        int ship_id = ship_all_data.ship_id;
        // A level of 0 is treated as level 1 for the level table lookup.
        int level   = ( ship_all_data.level == 0 ) ? 1 : ship_all_data.level;

        ClShipData      cl_data  = DataTableManager.GetData<ClShipData>( ship_id );
        ClShipLevelData cl_level = DataTableManager.GetLevelData<ClShipLevelData>( ship_id, level );

        // The list order is: 4 model paths, then 1 variant path for mother or ghost ships, then 2
        // flag paths, then 8 buff paths, so 14 or 15 entries in all.
        List<string> paths = GetMaterialPath( cl_level.base_mdl, pl_type);

        switch ( cl_data.material_switch_type )
        {
            case MaterialSwitchType.NORMAL:   // 通常艦
                break;

            case MaterialSwitchType.MOTHER:   // マザー系艦
                paths.Add( ShipMaterialSwitcherForMother.GetAdditionalMaterialPath() );
				break;

            case MaterialSwitchType.GHOST:     // ゴースト艦
                paths.Add( ShipMaterialSwitcherForGhost.GetAdditionalMaterialPath() );
				break;
        }

        // 旗
        paths.Add( FLAG_MATERIAL_NORMAL );
        // The flag and buff paths are shared by every ship, so they are identical in each list.
        paths.Add( FLAG_MATERIAL_OVER );

        // バフエフェクト
        for (int i = 0; i < 8; i++)
        {
            paths.Add( BUFF_EFFECT_MATERIAL_PATH[i] );
        }
        return paths;
    }

    public static List<string> GetMaterialPath( string mdl_name, PLAYER_TYPE pl_type)
    {
        List<string> paths = new List<string>();

        // ディレクトリパス
        string path_root = GetMaterialRootPath( mdl_name );

        // 使用するマテリアルのパターン
        string number = MATERIAL_NUM[0];

        // One path per suffix, all using number "01". For example, "_ship_abc_01" gives
        // "Assets/Download/Models/ship/abc/Materials/_ship_abc_0101_.mat" for the first suffix.
        foreach ( string suffix in MATERIAL_SUFFIX )
        {
            // マテリアルのパスを作成する
            string path = path_root + mdl_name + number + suffix + ".mat";
            paths.Add( path );
        }

        return paths;
    }

    // マテリアルのパスを切り取る
    private static string GetMaterialRootPath( string base_name )
    {
        // Strips the fixed prefix from the start of the name. The length of BASE_PREFIX is assumed
        // to be present at the start and is not checked.
        string mdl_name = base_name.Substring( BASE_PREFIX.Length ,
                                               base_name.Length - BASE_PREFIX.Length);

        // The folder name is the text up to the next underscore. For example, "_ship_abc_01"
        // becomes "abc_01" and then "abc". A name with no underscore after the prefix gives -1
        // here, and the Substring call below throws.
        int index = mdl_name.IndexOf( "_" );

        mdl_name = mdl_name.Substring( 0, index );

        mdl_name = MATERIAL_PATH + mdl_name + "/Materials/";
    
        return mdl_name;
    }
}
