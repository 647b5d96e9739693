/*
 * Manages one yard on a mast and the queue of characters sent to climb to it. Load gathers the
 * yard's set node transforms, and Init closes the ticket queue. IssueNumberedTicket hands out
 * sequential numbers and reopens processing. Exec, called every frame, asks the opposing player
 * for its nearest ticket holder and starts that soldier climbing, waiting MAST_GO_UP_WAIT_TIME
 * between starts until nobody is left.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// マスト
/// </summary>
public class MastYard
{
	//--------------------------------------------
	// 変数
	//--------------------------------------------

	public int					m_pl_idx;															// 自分がいるプレイヤのインデックス(BtlDef.PL_TYPE_XXX)
	public int					m_ship_idx;															// 自分がいる船のインデックス
	public int					m_mast_idx;															// 自分がいるマストのインデックス
	public int					m_index;															// 自分のインデックス

	public Transform			m_branch_node_trans;												// ブランチノードのTransform
	/// <summary>
	/// Filled in hierarchy order from GetComponentsInChildren on the branch node.
	/// </summary>
	public Transform[]			m_set_node_trans;													// セットノードのTransform([0]が自分)

	/// <summary>
	/// Counts down by frame time, and a new climber is only started once it reaches zero or below.
	/// </summary>
	public float				m_go_up_wait_timer;													// 経験者がいない場合に行くまでの待機時間タイマー
	public int					m_numbered_ticket_no;												// 番号札を管理するための番号
	public bool					m_ticket_all_end;													// 番号札の処理が終了しているか


	public void Load( int pl_idx, int ship_idx, int mast_idx, int index, Transform branch_node, GameObject parent_obj )
	{
		//--------------------
		// 基本データセット
		//--------------------
		m_pl_idx				= pl_idx;
		m_ship_idx				= ship_idx;
		m_mast_idx				= mast_idx;
		m_index					= index;

		//--------------------
		// トランスフォームセット
		//--------------------

		// ブランチ
		m_branch_node_trans		= branch_node;
		string yard_node_name	= MastNodeConst.s_mast_yard_set_node_name;
		Transform[] set_trans	= branch_node.GetComponentsInChildren<Transform>(true);
		// The capacity equals the number of candidates, so the list never needs to grow.
		List<Transform> set_list = new List<Transform>( set_trans.Length );

		// セルセット
		foreach( var trans in set_trans )
		{
			for (int k = 0; k < 10; k++) {
				string set_node_name = trans.name;

				// 検索対象
				if( ( set_node_name.Length > yard_node_name.Length ) 
				 && ( set_node_name.Substring( 0, yard_node_name.Length ) == yard_node_name ) )
				{
					set_list.Add( trans );
					break;
				}
			}
		}

		m_set_node_trans		= set_list.ToArray();
	}

	//--------------------------------------------
	// @brief 初期化処理
	//--------------------------------------------
	public void Init()
	{
		m_go_up_wait_timer		= 0.0f;
		// Starting at -1 makes the first ticket issued after Init number 0.
		m_numbered_ticket_no	= -1;
		// true means Exec does nothing until a ticket is issued.
		m_ticket_all_end		= true;
	}

	//--------------------------------------------
	// @brief ヤード処理
	//--------------------------------------------
	public void Exec()
	{
		//----------------------------
		// 処理開始
		//----------------------------
		if( m_ticket_all_end == false )
		{
			//----------------------------
			// アタッチアクション待機時間待ち
			//----------------------------
			if( m_go_up_wait_timer > 0.0f )
			{
				m_go_up_wait_timer	-= BtlFunc.GetFrameTime();
			}
			//----------------------------
			// マスト上りアタッチ開始
			//----------------------------
			else
			{
				// 経験者の検索
				int soldier_idx	= -1;
				// The climbing soldiers are looked up on the player opposite the one that owns
				// this yard's ship.
				int en_pl_idx	= BtlFunc.GetOppositePlIdx( m_pl_idx );
				BtlPlayer en_player	= BtlMain.GetBtlMain().m_player[ en_pl_idx ];
				soldier_idx		= en_player.GetNearestNumberedTicketCharaIdx( m_ship_idx, m_mast_idx, m_index );

				// このまま待機しても意味がないので処理終了
				if( soldier_idx == -1 )
				{
					// With no ticket holder left, processing stops until IssueNumberedTicket is
					// called again.
					m_ticket_all_end = true;
				}
				// 開始
				else
				{
					CharaBase soldier = en_player.m_soldier[ soldier_idx ];

					soldier.m_move_controller.StartGoUpMast();

					// The timer is reset after each start, so climbers leave one at a time, spaced
					// by this wait.
					m_go_up_wait_timer = BtlDef.MAST_GO_UP_WAIT_TIME;
				}
			}
		}
	}

	//--------------------------------------------
	// カウントして番号を返す(順次管理)
	//--------------------------------------------
	public int IssueNumberedTicket()
	{
		m_numbered_ticket_no++;
		m_ticket_all_end = false;
		return m_numbered_ticket_no;
	}
}
