/*
 * Loads a model prefab, places a single clone of it under a parent transform, and caches the
 * transforms of its named nodes so callers can read node positions, rotations and matrices. Load
 * either fetches the prefab by path through ResourceLoadOnly or takes one directly, and both then
 * call CreateInstance. CreateInstance clones the prefab once, fills m_node_trans with the nodes
 * whose names match BtlFunc.s_btl_node_name, and drops the prefab reference. Node queries need
 * that clone to exist, and Release destroys it and clears m_mdl.
 */
using UnityEngine;

// モデルを読み込む共通クラス
public class CModelBase
{
	// メンバ変数
	public	GameObject	m_mdl;										// 読み込んだプレハブのインスタンス
	/// <summary>
	/// Indexed by the BTL_NODE value cast to int. CreateInstance creates it with four slots, and a
	/// slot stays null when no child carries that node name.
	/// </summary>
	public	Transform[] m_node_trans;								// ノードを格納する配列
	
	private Transform[]	m_all_node_trans;							// 全ノード情報
	private GameObject	m_prefab;
	
	private void Start()
	{
	}
	
	// @brief 全ノード情報
	private void SetNodeList( GameObject mdl )
	{
		// Passing true includes inactive children, so nodes under disabled objects are still
		// found; the array also contains the model's root transform itself.
		m_all_node_trans = mdl.GetComponentsInChildren<Transform>(true);

		foreach( var trans in m_all_node_trans )
		{
			for( int loop = 0; loop < 4; loop++ )
			{
				if( trans.name == BtlFunc.s_btl_node_name[ loop ] )
				{
					// If several children share a node name, the last one in hierarchy order wins.
					m_node_trans[loop] = trans;
				}
			}
		}
	}
	
	// @brief モデル読み込み
	public void Load( string mdl_path, Transform parent )
	{
		ResourceLoadOnly( mdl_path );
		CreateInstance( parent );
	}

	// @brief モデル読み込み
	public void Load( GameObject mdl_prefab, Transform parent )
	{
		m_prefab = mdl_prefab;
		CreateInstance( parent );
	}
	
	// @brief モデルだけ読み込み
	public void ResourceLoadOnly( string mdl_path )
	{
		m_prefab = ResourceLoader.Load( mdl_path ) as GameObject;

		if( m_prefab == null )
		{
			BtlFunc.DEBUG_WARNING( "モデルが読み込めませんでした : " + mdl_path );
			BtlFunc.DEBUG_BREAK();
		}
	}
	
	public void CreateInstance( Transform parent )
	{
		// An existing instance ends the call early, so a second Load keeps the first model and
		// leaves the newly loaded prefab stored.
		if( m_mdl != null )
		{
			return;
		}

		if( m_prefab != null )
		{
			m_mdl = SceneManager.Instantiate( m_prefab ) as GameObject;
			m_mdl.transform.parent = parent;
			m_node_trans = new Transform[4];
			SetNodeList( m_mdl );
			// Because the prefab is cleared, a CreateInstance after Release reaches the
			// DEBUG_BREAK branch unless Load or ResourceLoadOnly supplies a prefab again.
			m_prefab = null;
		}
		else
		{
			BtlFunc.DEBUG_BREAK();
		}
	}
	
	// @brief 解放
	public void Release()
	{
		// インスタンス開放
		if( m_mdl != null ) {
			// DestroyImmediate removes the object at once, while Destroy defers removal until the
			// end of the frame; m_mdl is cleared in both cases.
			if( TestDefine.TEST_MODE )
			{
				GameObject.DestroyImmediate( m_mdl );
			}
			else
			{
				GameObject.Destroy( m_mdl );
			}
		}

		m_mdl = null;
	}
	
	// @brief アクティブ化
	// @param flag : true:アクティブ | false:フリーズ
	public void SetActive( bool flag )
	{
		if( m_mdl == null )
		{
			BtlFunc.DEBUG_WARNING( "モデルをまだ読み込んでいません : SetActive" );
			BtlFunc.DEBUG_BREAK();
			return;
		}
		
		// The state is only changed when it differs from the request; for example, flag true on an
		// inactive model gives activeSelf false == !true, so SetActive(true) is called.
		if( m_mdl.activeSelf == !flag )
		{
			m_mdl.SetActive( flag );
		}
	}
	
	// @brief ノード行列を返す
	// @param node : ノード
	public Matrix4x4 GetNodeMtx( BTL_NODE node )
	{
		// Unity objects convert to bool, so an unfilled slot fails this test and the method logs a
		// warning and returns identity instead of throwing.
		if( node != BTL_NODE.NONE && m_node_trans[ (int)node ] )
		{
			return m_node_trans[ (int)node ].worldToLocalMatrix;
		}

		BtlFunc.DEBUG_WARNING( "ERROR : GetNodeMtx : " + node.ToString() );
		return Matrix4x4.identity;
	}
	
	// @brief ノードの絶対座標を求める
	// @param node : ノード
	public Vector3 GetNodePos( BTL_NODE node )
	{
		if( node != BTL_NODE.NONE && m_node_trans[ (int)node ] )
		{
			return m_node_trans[ (int)node ].position;
		}

		BtlFunc.DEBUG_WARNING( "ERROR : GetNodePos : " + node.ToString() );
		return Vector3.zero;
	}
	
	// @brief ローカルのノードの相対座標を求める
	public Vector3 GetNodeLocalPos( BTL_NODE node )
	{
		if( node != BTL_NODE.NONE && m_node_trans[ (int)node ] )
		{
			return m_node_trans[ (int)node ].localPosition;
		}

		BtlFunc.DEBUG_WARNING( "ERROR : GetNodeLocalPos : " + node.ToString() );
		return Vector3.zero;
	}

	public Quaternion GetNodeRotation( BTL_NODE node )
	{
		if( node != BTL_NODE.NONE && m_node_trans[ (int)node ] )
		{
			return m_node_trans[ (int)node ].rotation;
		}

		BtlFunc.DEBUG_WARNING( "ERROR : GetNodeRotation : " + node.ToString() );
		return Quaternion.identity;
	}

	// @brief ノードに対応したTransformを取得
	public Transform GetNodeTransform( BTL_NODE node )
	{
		// NONE or an unfilled slot falls back to the model root transform, which requires m_mdl to
		// be set.
		if( node != BTL_NODE.NONE && m_node_trans[ (int)node ] )
		{
			return m_node_trans[ (int)node ];
		}
		// ノードが存在しない場合は, 自分のTransformを返す
		return m_mdl.transform;
	}

	// @brief ノードに対応したTransformを取得
	public Transform GetNodeTransform( string node_name )
	{
		// Scans every transform gathered by SetNodeList, including the root and inactive ones, and
		// returns the first exact name match; the literal "none" skips the search.
		if( node_name != "none" )
		{
			foreach( var trans in m_all_node_trans )
			{
				if( trans.name == node_name )
				{
					return trans;
				}
			}
		}
		// ノードが存在しない場合は, 自分のTransformを返す
		return m_mdl.transform;
	}
}
