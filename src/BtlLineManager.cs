/*
 * Computes starting positions for ships sortied in up to three lines: front, middle and back.
 * CreateSortieLine counts the ships of each line type. For every line that has ships, it builds a
 * queue of positions from a formation template chosen by ship count, shifted along x by a running
 * line offset. GetLinePos then hands out one queued position per call, mirrors x by the facing
 * direction and adds the initial position. CreateSortieLine must therefore run before GetLinePos.
 */
using UnityEngine;
using System.Collections.Generic;

public class BtlLineManager
{
	/// <summary>
	/// Equals the number of rows in FORMATION_TEMPLATE.
	/// </summary>
	public const int MAX_SHIP_PER_LINE = 6;
	
	/// <summary>
	/// Holds only the line types that have ships. GetLinePos consumes the queues.
	/// </summary>
	protected Dictionary<BTL_SORTIE_LINE_TYPE, Queue<Vector3>> m_sortie_line;
	protected Vector3 m_init_pos;

	public BtlLineManager(Vector3 init_pos)
	{
		m_init_pos = init_pos;
	}
	
	protected static readonly float HRIZN_LINE_START     = 60f;
	/// <summary>
	/// Indexed by line type as an integer. Entry 0 is unused, since the first placed line gets no
	/// interval.
	/// </summary>
	protected static readonly float[] HRIZN_LINE_INTERVAL = { 0, -37f, -37f };	// 一隊目はオフセット使用してないので0を入れておく
	protected static readonly float IN_LINE_BEHIND_OFFSET_SMALL = -10f;
	protected static readonly float IN_LINE_BEHIND_OFFSET_LARGE = -37f;

	protected static readonly float VERT_BOTTOM          = -45f;
	protected static readonly float VERT_INTERVAL        = 23f;
	/// <summary>
	/// Rows run from z 47 down to z -45 in steps of 23: LINE_1 47, LINE_2 24, LINE_3 1, LINE_4 -22,
	/// LINE_5 -45.
	/// </summary>
	protected static readonly float VERT_LINE_1          = VERT_BOTTOM + (VERT_INTERVAL*4);
	protected static readonly float VERT_LINE_2          = VERT_BOTTOM + (VERT_INTERVAL*3);
	protected static readonly float VERT_LINE_3          = VERT_BOTTOM + (VERT_INTERVAL*2);
	protected static readonly float VERT_LINE_4          = VERT_BOTTOM + (VERT_INTERVAL*1);
	protected static readonly float VERT_LINE_5          = VERT_BOTTOM;

	/// <summary>
	/// The row index is ship count minus one, and positions are listed in dequeue order. A negative
	/// x places a ship behind its line. The four-ship row puts two ships at z 18.25 and -16.25.
	/// </summary>
	protected static readonly Vector3[][] FORMATION_TEMPLATE = new Vector3[][]
	{
		new Vector3[] // 1列
		{
			new Vector3(0, 0, VERT_LINE_3), // 中
		},
		new Vector3[] // 2列
		{
			new Vector3(0, 0, VERT_LINE_2), // 2
			new Vector3(0, 0, VERT_LINE_4), // 4
		},
		new Vector3[] // 3列
		{
			new Vector3(0, 0, VERT_LINE_3), // 中
			new Vector3(0, 0, VERT_LINE_1), // 上
			new Vector3(0, 0, VERT_LINE_5), // 下
		},
		new Vector3[] // 4列
		{
			new Vector3(0, 0, VERT_LINE_3 + (VERT_INTERVAL * 0.75f)), // 上
			new Vector3(0, 0, VERT_LINE_3 - (VERT_INTERVAL * 0.75f)), // 下
			new Vector3(0, 0, VERT_LINE_1), // 上 後
			new Vector3(0, 0, VERT_LINE_5), // 下 後
		},
		new Vector3[] // 5列
		{
			new Vector3(0, 0, VERT_LINE_3), // 中
			new Vector3(0, 0, VERT_LINE_1), // 上
			new Vector3(0, 0, VERT_LINE_5), // 下
			new Vector3(IN_LINE_BEHIND_OFFSET_SMALL, 0, VERT_LINE_2), // 2 後
			new Vector3(IN_LINE_BEHIND_OFFSET_SMALL, 0, VERT_LINE_4), // 4 後
		},
		new Vector3[] // 6列
		{
			new Vector3(0, 0, VERT_LINE_3), // 中
			new Vector3(0, 0, VERT_LINE_1), // 上
			new Vector3(0, 0, VERT_LINE_5), // 下
			new Vector3(IN_LINE_BEHIND_OFFSET_LARGE, 0, VERT_LINE_3), // 中 後
			new Vector3(IN_LINE_BEHIND_OFFSET_LARGE, 0, VERT_LINE_1), // 上 後
			new Vector3(IN_LINE_BEHIND_OFFSET_LARGE, 0, VERT_LINE_5), // 下 後
		},
	};

	// 出撃隊列設定（１〜３隊）
	public virtual void CreateSortieLine(Ship[] ships)
	{
		m_sortie_line = new Dictionary<BTL_SORTIE_LINE_TYPE, Queue<Vector3>>();

		// 隊列ごとの船の数を確認
		int[] num_ship_per_line = new int[3];
		for (int i = 0; i < num_ship_per_line.Length; i++)
		{
			num_ship_per_line[i] = 0;
		}
		
		foreach( Ship ship in ships )
		{
			// Ships with any other line type are not counted and get no slot.
			switch(ship.m_cl_ship_data.sortie_line_type)
			{
			case BTL_SORTIE_LINE_TYPE.FRONT:
				num_ship_per_line[0]++;
				break;
			case BTL_SORTIE_LINE_TYPE.MIDDLE:
				num_ship_per_line[1]++;
				break;
			case BTL_SORTIE_LINE_TYPE.BACK:
				num_ship_per_line[2]++;
				break;
			}
		}//foreach
		
		Vector3 unit_offset = Vector3.zero;
		unit_offset.x += HRIZN_LINE_START; // 横に動かす
		// Trace for front 3, middle 5, back 2: front sits at x 60; middle at 60-37=23; after five
		// ships it adds -10 to reach 13; back then adds -37 and sits at -24.
		bool hasShip = false; // 船がない場合前の隊と密着してしまうバグがあったので以下修正
		// 出撃ラインごとのキューを生成する
		for(int i = 0; i < num_ship_per_line.Length; i++)
		{
			int num_ship = num_ship_per_line[i];
			
			// 誰もいない出撃ラインは作らない
			if(num_ship <= 0)
				continue;
			
			// 船があったら密着しないように動かす
			if (hasShip)
				unit_offset.x += HRIZN_LINE_INTERVAL[i];
			
			// 出撃ラインの初期位置はすべてを基準にして配置する
			BTL_SORTIE_LINE_TYPE line_type = (BTL_SORTIE_LINE_TYPE)i;
			m_sortie_line.Add(line_type, CreateQueue(line_type, num_ship, unit_offset));
			hasShip = true;
			
			// 5隻の時は１隊分後ろに下げる
			if (num_ship == MAX_SHIP_PER_LINE - 1)
			{
				unit_offset.x += IN_LINE_BEHIND_OFFSET_SMALL;
			}
			// 6隻の時は2隊分後ろに下げる
			else if (num_ship == MAX_SHIP_PER_LINE)
			{
				unit_offset.x += IN_LINE_BEHIND_OFFSET_LARGE;
			}
		}//for
	}
	
	// 出撃ラインIDから位置を取得する
	public virtual Vector3 GetLinePos(BTL_SORTIE_LINE_TYPE line_type, Vector3 forward)
	{
		// A line type that had no ships is not in the dictionary, so the indexer throws.
		Queue<Vector3> queue = m_sortie_line[line_type];
		
		Vector3 offset = Vector3.zero;
		if (queue.Count > 0)
		{
			offset = queue.Dequeue();
		}
		else
		{
			// When the queue is used up, the offset stays zero and the ship lands on m_init_pos.
			BtlFunc.DEBUG_BREAK();
			BtlFunc.DEBUG_WARNING( string.Format("出撃ライン上の船配置数が上限を超えてます。出撃ライン:{0}",line_type.ToString()));
		}

		// Only x is mirrored: a forward.x of -1 flips the line to the other side, while z rows
		// stay put.
		offset.x *= forward.x;
		
		return m_init_pos + offset;
	}
	
	// ２隊以上あるかどうか調べる
	public bool HasMultiLine()
	{
		return m_sortie_line.Count > 1;
	}
	
	// 配置順番をキューに登録する
	protected virtual Queue<Vector3> CreateQueue(BTL_SORTIE_LINE_TYPE line_type, int ship_cnt, Vector3 offset)
	{
		var positions = new Queue<Vector3>();

		if (ship_cnt > 0)
		{
			// For example, three ships use template row 2: middle, top and bottom.
			int formation = ship_cnt - 1;
		
			if( FORMATION_TEMPLATE.Length <= formation )
			{
				Debug.LogError( string.Format("出撃ライン上の船配置数が上限を超えてます。出撃ライン:{0} 船数:{1}",line_type.ToString(), ship_cnt) );
				Debug.Break();
			}

			foreach (Vector3 pos in FORMATION_TEMPLATE[formation])
			{
				Vector3 actual_pos = Vector3.zero;
				actual_pos.x = pos.x;
				actual_pos.y = pos.y;
				actual_pos.z = pos.z;
				// Template values are copied and then shifted, so the static template is never
				// modified.
				actual_pos += offset;
				positions.Enqueue(actual_pos);
			}
		}

		return positions;
	}
	
	// ラインの後方距離を算出
	public static Vector3 GetBehindLineDistance(BTL_SORTIE_LINE_TYPE line_type)
	{
		Vector3 line_dist = Vector3.zero;
		// Gives the negated interval: +37 on x for MIDDLE or BACK, and 0 for FRONT.
		line_dist.x -= HRIZN_LINE_INTERVAL[(int)line_type];

		return line_dist;
	}
}
