/*
 * Crew character that follows a hero. Load reads the client and server crew data by crew_id and
 * passes the server unit type to CharaBase.Load, and the model it uses depends on the player
 * index.
 */
using UnityEngine;

/// <summary>
/// 艇員キャラ: ヒーローのチームに付き従う兵士
/// </summary>
public class CharaCrew : CharaBase
{
	public CharaHero	m_hero;				// 付き従うヒーロー
	public ClCrewData	m_cl_crew_data;

	public void Load(BtlPlayer my_player, BtlPlayer en_player, int crew_id, int pl_idx, int ship_idx, int idx)
	{
		m_cl_crew_data = DataTableManager.GetData<ClCrewData>(crew_id);
		// The server crew list is indexed by the same crew_id as the client table.
		SvCrewData sv_crew_data = BaseDataManager.GetBaseData().crewList[crew_id];

		base.Load(my_player, en_player, crew_id, sv_crew_data.unit_type_id, pl_idx, ship_idx, idx);
	}

	public void SetHero(CharaHero hero)
	{
		m_hero = hero;
	}

	public override string GetMdlName(int pl_idx)
	{
		return GetMdlName(m_cl_crew_data, pl_idx);
	}

	// 攻撃側(プレイヤー:0)と防衛側でモデルが違う
	static public string GetMdlName(ClCrewData cl_data, int pl_idx)
	{
		// Player index 0 uses at_mdl_id; any other index uses df_mdl_id.
		return (pl_idx == 0) ? cl_data.at_mdl_id : cl_data.df_mdl_id;
	}

	static public string GetMdlPath(ClCrewData cl_data, int pl_idx)
	{
		return BtlDef.CHARA_MDL_PATH + GetMdlName(cl_data, pl_idx) + ".prefab";
	}
}
