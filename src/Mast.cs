/*
 * Represents one mast of a ship and owns its yards. Load collects every transform under a node
 * object, records the flag node, and creates a MastYard for each child whose name matches a branch
 * node name, placing it at that name's index. Init and Exec then forward to each yard that was
 * created. IssueNumberedTicket hands out climbing ticket numbers per yard.
 */
using UnityEngine;

public class Mast : MonoBehaviour
{
	//--------------------------------------------
	// 変数
	//--------------------------------------------

	public int					m_pl_idx;										// 自分がいるプレイヤのインデックス(BtlDef.PL_TYPE_XXX)
	public int					m_ship_idx;										// 自分がいる船のインデックス
	public int					m_index;										// 自分のインデックス
	
	public Transform			m_start_trans;									// マストの開始Transform
	public Transform			m_flag_trans;									// マストフラグのTransform
	public MastYard[]			m_yard;											// ヤードクラス


	//--------------------------------------------
	// 定数
	//--------------------------------------------

	private int					branch_node_max			= (int)MastNodeConst.MAST_BRANCH_NODE.MAX;					// ブランチノードの最大数

	//--------------------------------------------
	// 関数
	//--------------------------------------------

	//-------------------------------------
	// @brief 生成
	// @param node_top_obj : Transformを取るオブジェクト名
	//-------------------------------------
	public void Load(int pl_idx, int ship_idx, int index, GameObject node_top_obj)
	{
		m_pl_idx					= pl_idx;
		m_ship_idx					= ship_idx;
		m_index						= index;

		// ヤードの生成
		Transform[] trans			= node_top_obj.gameObject.GetComponentsInChildren<Transform>(true);
		branch_node_max				= (int)MastNodeConst.MAST_BRANCH_NODE.MAX;
		// There is one slot per branch name, and a slot stays null when the model lacks that
		// branch; Init, Exec and GetStartYardIdx therefore skip nulls.
		m_yard						= new MastYard[branch_node_max];
		m_start_trans				= transform;
		
		// トランスフォーム取得
		foreach( var t in trans )
		{
			// 旗
			if( t.name == MastNodeConst.s_mast_node_name )
			{
				m_flag_trans		= t;
			}
			// ヤード
			else
			{
				// ヤードのセット
				for( int i = 0; i < branch_node_max; i++ )
				{
					if( t.name == MastNodeConst.s_mast_branch_node_name[ i ] )
					{
						m_yard[ i ]	= new MastYard();
						// The yard receives this mast's index and its own slot index i, so yards
						// are identified by the order of the branch names.
						m_yard[ i ].Load( pl_idx, ship_idx, m_index, i, t, gameObject );
					}
				}
			}
		}
	}

	public void Init()
	{
		for( int i = 0; i < branch_node_max; i++ )
		{
			if( m_yard[ i ] != null )
			{
				m_yard[ i ].Init();
			}
		}
	}

	public void Exec()
	{
		for( int i = 0; i < branch_node_max; i++ )
		{
			if( m_yard[ i ] != null )
			{
				m_yard[ i ].Exec();
			}
		}
	}

	public int IssueNumberedTicket( int yard_idx )
	{
		// yard_idx must refer to a yard that was created, because a null slot is not checked here.
		return m_yard[ yard_idx ].IssueNumberedTicket();
	}

	public int GetStartYardIdx()
	{
		// Keeps the last non-null index, so with yards in slots 0, 2 and 5 the result is 5; -1
		// means the mast has no yards.
		int yard_idx						= -1;

		// 一番高いヤードを見つける
		for( int i = 0; i < branch_node_max; i++ )
		{
			if( m_yard[ i ] != null )
			{
				yard_idx					= i;
			}
		}
		
		return yard_idx;
	}
}
