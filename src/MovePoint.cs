/*
 * Holds serializable move-target records for battle movement. MovePoint names a destination either
 * as a player, ship and cell index triple or as a BtlObject to follow, plus radius, timer and
 * status flags. ShipCellPoint carries just the triple. In both, -1 marks an index unset; Init sets
 * that state and the validity checks test it.
 */
using UnityEngine;

/*-----------------------------------------------------------------------------------------------*/
/*-----------------------------------------------------------------------------------------------*/
/*-----------------------------------------------------------------------------------------------*/
[System.Serializable]
public class MovePoint
{
	public int		m_ship_pl_idx;
	public int		m_ship_idx;
	public int		m_cell_idx;
	public float	m_radius;
	public float	m_calc_timer;

	public bool		m_jump;

	public bool		m_tgt_ok;
	public bool		m_mid_ok;
	public bool		m_mast; // 子分に追従する場合にture

	public BtlObject m_tgt_obj;	// 子分なら対象のBtlObject

	/*-------------------------------------------------------------------------------------------*/
	public MovePoint()
	{
		// A new point starts unset through Init.
		Init();
	}

	/*-------------------------------------------------------------------------------------------*/
	public void Init()
	{
		// Init is also how a used point is cleared; m_radius goes back to 2.0, not 0.
		m_ship_pl_idx	= -1;
		m_ship_idx		= -1;
		m_cell_idx		= -1;
		m_radius		= 2.0f;
		m_calc_timer	= 0.0f;

		m_jump			= false;

		m_tgt_ok		= false;
		m_mid_ok		= false;
		m_mast			= false;

		m_tgt_obj		= null;
	}

	/*-------------------------------------------------------------------------------------------*/
	public bool IsValid()
	{
		// Usable if the whole triple is set, or failing that if a follow target is set; e.g.
		// indices (0, 1, -1) with no target give false.
		if (m_ship_pl_idx != -1 && m_ship_idx != -1 && m_cell_idx != -1)
		{
			return true;
		}

		if (m_tgt_obj != null)
		{
			return true;
		}

		return false;
	}

	/*-------------------------------------------------------------------------------------------*/
	public bool IsValidShipCell()
	{
		// Unlike IsValid, a set m_tgt_obj does not count here.
		if (m_ship_pl_idx != -1 && m_ship_idx != -1 && m_cell_idx != -1)
		{
			return true;
		}

		return false;
	}

	/*-------------------------------------------------------------------------------------------*/
	public bool IsShipOK()
	{
		// Only player and ship indices are tested, so m_cell_idx -1 still passes.
		if (m_ship_pl_idx != -1 && m_ship_idx != -1)
		{
			return true;
		}

		return false;
	}

	/*-------------------------------------------------------------------------------------------*/
	public void Copy(MovePoint move_point)
	{
		// Overwrites this instance field by field; move_point must not be null.
		m_ship_pl_idx	= move_point.m_ship_pl_idx;
		m_ship_idx		= move_point.m_ship_idx;
		m_cell_idx		= move_point.m_cell_idx;
		m_radius		= move_point.m_radius;
		m_calc_timer	= move_point.m_calc_timer;

		m_jump			= move_point.m_jump;

		m_tgt_ok		= move_point.m_tgt_ok;
		m_mid_ok		= move_point.m_mid_ok;
		m_mast			= move_point.m_mast;

		m_tgt_obj		= move_point.m_tgt_obj;
	}
};





/*-----------------------------------------------------------------------------------------------*/
/*-----------------------------------------------------------------------------------------------*/
/*-----------------------------------------------------------------------------------------------*/
[System.Serializable]
public class ShipCellPoint
{
	public int		m_ship_pl_idx;
	public int		m_ship_idx;
	public int		m_cell_idx;

	/*-------------------------------------------------------------------------------------------*/
	public ShipCellPoint()
	{
		Init();
	}
	
	/*-------------------------------------------------------------------------------------------*/
	public void Init()
	{
		m_ship_pl_idx	= -1;
		m_ship_idx		= -1;
		m_cell_idx		= -1;
	}

	/*-------------------------------------------------------------------------------------------*/
	public bool IsValid()
	{
		// Same all-three-set rule as MovePoint.IsValidShipCell.
		if (m_ship_pl_idx != -1 && m_ship_idx != -1 && m_cell_idx != -1)
		{
			return true;
		}

		return false;
	}
};
