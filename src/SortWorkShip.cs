/*
 * Orders ship icons in a UIGrid. Level and HP, the latter computed by SimFunc.GetShipHP, sort the
 * higher value first; getting order sorts by ascending key and returns at once. TYPE, unmatched
 * values and ties fall to color rank from COLOR_TYPE_ORDER and then to ascending key.
 */
using UnityEngine;

public class SortWorkShip : SortWorkBase
{
	//艦リストでのソートの種類
	public enum ShipSortCondition
	{
		SORT_CONDITION_SHIP_GOT        	     	= 0,   // 入手順
		SORT_CONDITION_SHIP_TYPE           	    = 1, 	// タイプ順
		SORT_CONDITION_SHIP_LEVEL        	    = 2, 	// レベル順
		SORT_CONDITION_SHIP_HP			        = 3,	// HP
	};

	public ShipSortCondition m_ship_sort_condition;
	
	public SortWorkShip(UIGrid grid) : base(grid)
	{

	}
	
	public override void Sort(int condition)
	{

		m_ship_sort_condition = (ShipSortCondition)condition;
		base.Sort(condition);
	}


	//ソート関数	
	protected override int CompareFunc(Transform a, Transform b)
	{		
		// GetUserShipData gives null for a transform without a ShipIcon, so each grid child must
		// carry one.
		SvShipAllData a_ship = GetUserShipData(a);
		SvShipAllData b_ship = GetUserShipData(b);
		
		switch(m_ship_sort_condition)
		{
		case ShipSortCondition.SORT_CONDITION_SHIP_LEVEL:
			if(a_ship.level != b_ship.level)
			{
				return b_ship.level - a_ship.level;
			}
			break;
		
		case ShipSortCondition.SORT_CONDITION_SHIP_HP:
			int a_hp = SimFunc.GetShipHP(a_ship);
			int b_hp = SimFunc.GetShipHP(b_ship);
			if(a_hp != b_hp)
			{
				return b_hp - a_hp;
			}
			break;
		case ShipSortCondition.SORT_CONDITION_SHIP_GOT:


			if(a_ship.key > b_ship.key)
			{
				return 1;
			}
			else if(a_ship.key == b_ship.key)
			{
				return 0;
			}
			else
			{
				return -1;
			}
		}
		
		// Ship color indexes COLOR_TYPE_ORDER, so it must be 0 to 5. The lower mapped rank comes
		// first: color 3 maps to 2 and sorts before color 5, which maps to 3.
		int a_color = COLOR_TYPE_ORDER[BaseDataManager.GetBaseData().shipList[a_ship.ship_id].color];
		int b_color = COLOR_TYPE_ORDER[BaseDataManager.GetBaseData().shipList[b_ship.ship_id].color];
		
		// 色が異なる場合は色でソート
		if( a_color != b_color)	{	return a_color - b_color;				}
		
		// 色が同じ場合はデフォルト順(入手順)でソート
		if(a_ship.key > b_ship.key)
		{
			return 1;
		}
		else if(a_ship.key == b_ship.key)
		{
			return 0;
		}
		else
		{
			return -1;
		}
		
	}
	
	
	SvShipAllData GetUserShipData(Transform t)
	{
		ShipIcon icon = t.GetComponent<ShipIcon>();
		if(icon != null)
		{
			return icon.m_sv_ship_all_data;
			
			
		}
		return null;
	}
}
