/*
 * Spreads a ship's clash points across the enemies it meets. AddEnemy collects enemy positions by
 * index, Calc ranks them by descending z, and GetClashPostion turns a rank into hull parts from a
 * table chosen by enemy count and by whether the owner is a mother ship. Calls go Clear, then
 * AddEnemy for each enemy, then Calc, then GetClashPostion; both dictionaries keep their entries
 * until Clear.
 */
using System;
using System.Collections.Generic;
using LinqWrapper;
using UnityEngine;

//! 盾パターン
public class ShipClashPattern
{
	//------------------------------------------------------
	/* member
	 *------------------------------------------------------	*/
	private Ship					m_owner;
	/// <summary>
	/// Maps an enemy index to its rank by z, with 0 for the largest z; filled by Calc.
	/// </summary>
	private Dictionary<int, int>		m_pattern_dict;
	private Dictionary<int, Vector3>	m_enemy_dict;

	//------------------------------------------------------
	/*!
	    @brief  船艦盾パターンクラスコンストラクタ
        @param  owner 船艦.
	*/
	//------------------------------------------------------
	public ShipClashPattern( Ship owner )
	{
		m_owner = owner;
		// A capacity of 6 matches the six rows of the pattern tables, one row per enemy count.
		m_enemy_dict = new Dictionary<int, Vector3>(6);	// 敵は最大3*2
		m_pattern_dict = new Dictionary<int, int>(6);
	}

	/// <summary>
	/// Row n-1 holds the part sets for n enemies, one set per rank; e.g. with three enemies, rank 0
	/// uses Right and Tail, rank 1 Middle, and rank 2 Left and Tail.
	/// </summary>
	static readonly List<SHIP_PART_TYPE[][]> CLASH_PATTERN = new List<SHIP_PART_TYPE[][]>(
		new SHIP_PART_TYPE[][][]
		{
			// 対一用.
			new SHIP_PART_TYPE[][]
			{
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Middle },
			},
			// 対二用.
			new SHIP_PART_TYPE[][]
			{
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right },
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left },
			},
			// 対三用
			new SHIP_PART_TYPE[][]
			{
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right, SHIP_PART_TYPE.Tail },
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Middle },
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left, SHIP_PART_TYPE.Tail },
			},
			// 対四用
			new SHIP_PART_TYPE[][]
			{
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right, SHIP_PART_TYPE.Tail },
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right },
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left },
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left, SHIP_PART_TYPE.Tail },
			},
			// 対五用
			new SHIP_PART_TYPE[][]
			{
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right, SHIP_PART_TYPE.Tail },
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right },
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Middle },
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left },
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left, SHIP_PART_TYPE.Tail },
			},
			// 対六用
			new SHIP_PART_TYPE[][]
			{
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right, SHIP_PART_TYPE.Tail },
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right },
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Middle },
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Middle },
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left },
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left, SHIP_PART_TYPE.Tail },
			},
		}
	);

	/// <summary>
	/// Same layout for mother ships, except that the rows for three and four enemies leave out
	/// Tail.
	/// </summary>
	static readonly List<SHIP_PART_TYPE[][]> CLASH_PATTERN_MOTHER = new List<SHIP_PART_TYPE[][]>(
		new SHIP_PART_TYPE[][][]
		{
			// 対一用.
			new SHIP_PART_TYPE[][]
			{
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Middle },
			},
			// 対二用.
			new SHIP_PART_TYPE[][]
			{
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right },
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left },
			},
			// 対三用
			new SHIP_PART_TYPE[][]
			{
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right },
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Middle },
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left },
			},
			// 対四用
			new SHIP_PART_TYPE[][]
			{
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right },
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right },
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left },
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left },
			},
			// 対五用
			new SHIP_PART_TYPE[][]
			{
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right, SHIP_PART_TYPE.Tail },
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right },
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Middle },
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left },
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left, SHIP_PART_TYPE.Tail },
			},
			// 対六用
			new SHIP_PART_TYPE[][]
			{
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right, SHIP_PART_TYPE.Tail },
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Right },
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Middle },
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Middle },
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left },
				new SHIP_PART_TYPE[] { SHIP_PART_TYPE.Left, SHIP_PART_TYPE.Tail },
			},
		}
	);

	//------------------------------------------------------
	/*!
	    @brief  クリア
	*/
	//------------------------------------------------------
	public void Clear()
	{
		m_enemy_dict.Clear();
		m_pattern_dict.Clear();
	}

	//------------------------------------------------------
	/*!
	    @brief  エネミー追加
        @param  en_ship_index 敵艦隊index
        @param  en_ship_pos   敵艦隊位置
	*/
	//------------------------------------------------------
	public void AddEnemy( int en_ship_index, Vector3 en_ship_pos )
	{
		// Dictionary.Add throws on an index that is already present, so Clear is needed before a
		// new round.
		m_enemy_dict.Add( en_ship_index, en_ship_pos );
	}

	//------------------------------------------------------
	/*!
	    @brief  盾パターンを算出する
	*/
	//------------------------------------------------------
	public void Calc()
	{
		if(m_enemy_dict.Count < 1)
		{
			return;
		}

		// Non-ship owners get no ranks, so GetClashPostion falls back to the ship's own position.
		if(m_owner.IsShip() == false)
		{
			return;
		}

		int pattern_idx = 0;

		// For example, enemies 4 (z 8), 1 (z 5) and 2 (z 2) get ranks 0, 1 and 2; ToList fixes
		// that order before inserting, and Add throws if Calc runs twice without Clear.
		foreach(var kv in m_enemy_dict.OrderByDescending(n => n.Value.z).ToList())
		{
			m_pattern_dict.Add( kv.Key, pattern_idx );
			pattern_idx++;
		}
	}

	//------------------------------------------------------
	/*!
	    @brief  盾場所取得
        @param  en_ship_index 敵艦隊index
        @return 盾場所
	*/
	//------------------------------------------------------
	public Vector3 GetClashPostion( int en_ship_index )
	{
		// Without ranks, because there were no enemies or Calc returned early, the clash point is
		// the owner's own position.
		if(m_pattern_dict.Count < 1) { return m_owner.GetShipPosition(); }

		// The row index is the ranked count minus one, so the tables cover one to six enemies.
		int pattern_max	= m_pattern_dict.Count - 1;
		// An index that was not passed to AddEnemy before Calc throws KeyNotFoundException.
		int pattern_idx	= m_pattern_dict[en_ship_index];
		var pattern = CLASH_PATTERN;

		if( m_owner.GetShipType() == BTL_SHIP_TYPE.MOTHER )
			pattern = CLASH_PATTERN_MOTHER;

		SHIP_PART_TYPE[] part_type = pattern[pattern_max][pattern_idx];

		// Continuing the example, enemy 4 gets the position of Right and Tail on a normal ship,
		// and of Right alone on a mother ship.
		return m_owner.GetPartPosition( part_type );
	}
}
