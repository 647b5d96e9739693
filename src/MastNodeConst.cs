/*
 * Holds the node names that Mast and MastYard search for in a mast model: the flag node, ten
 * branch node names, and the prefix that marks set nodes under a branch.
 */
using UnityEngine;

/// <summary>
/// マストに使用するデータ
/// </summary>
public class MastNodeConst 
{
	//--------------------------------------------
	// 定数
	//--------------------------------------------

	// マスト用定数
	// ブランチノード
	public static string	s_mast_node_name		= "_mast_flag_";				// マスト御旗ノード名
	public static string[]	s_mast_branch_node_name	= { "_mast_branch_01_",			// マストブランチノード名
														"_mast_branch_02_",
														"_mast_branch_03_",
														"_mast_branch_04_",
														"_mast_branch_05_",
														"_mast_branch_06_",
														"_mast_branch_07_",
														"_mast_branch_08_",
														"_mast_branch_09_",
														"_mast_branch_10_" };
	
	/// <summary>
	/// Only MAX is read in this code. Its value of 10 sizes the yard array and matches the ten
	/// entries of s_mast_branch_node_name, so the enum and the array must grow together.
	/// </summary>
	public enum MAST_BRANCH_NODE
	{
		BRANNCH_NULL1,									// ダミー
		BRANNCH_NULL2,									// ダミー
		BRANNCH_NULL3,									// ダミー
		BRANNCH_NULL4,									// ダミー
		BRANNCH_NULL5,									// ダミー
		BRANNCH_NULL6,									// ダミー
		BRANNCH_NULL7,									// ダミー
		BRANNCH_NULL8,									// ダミー
		BRANNCH_NULL9,									// ダミー
		BRANNCH_NULL10,									// ダミー
		
		MAX,
	};
	
	// セットノード
	public static string s_mast_yard_set_node_name = "_mast_set_";						// マストヤードセットノード名
}
