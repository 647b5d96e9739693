/*
 * Ship grid data that adds a ship id, level and XYZ block sizes to GridDataBase and holds ShipCell
 * cells. TextWrite and TextRead share one field order: base fields, the five ints, then one cell
 * per slot.
 */
using UnityEngine;
using System.IO;

public class ShipGridData : GridDataBase{
	// 船ID.
	// 完成したセーブデータのときは
	// → ユーザーがデータを指定して保存したい、という
	// 　ことがあるかもしれないので、船IDを保持しておく.
	public int m_ship_id = 0;

	// 船のレベル.
	public int m_level = 0;

	// XYZ軸のブロックサイズ.
	public int m_size_x = 0;
	public int m_size_y = 0;
	public int m_size_z = 0;
	
	/// <summary>
	/// Level starts at 1 here, while the other ship fields start at 0.
	/// </summary>
	public ShipGridData()
	{
		// LVは必ず1始まりの整数といった感じなので、
		// とりあえず値0を入れるのは防ぐ.
		m_level = 1;
	}

	public ShipGridData(int numberOfRows, int numberOfColumns, float cellSize, ShipCell[] cells) :
	base(numberOfRows, numberOfColumns, cellSize, cells)
	{
		m_level = 1;
	}

	public override void TextWrite(TextWriter tw)
	{
		base.TextWrite(tw);
		tw.WriteInt32(m_ship_id);
		tw.WriteInt32(m_level);
		tw.WriteInt32(m_size_x);
		tw.WriteInt32(m_size_y);
		tw.WriteInt32(m_size_z);

		if(m_cells != null)
		{
			foreach(ShipCell cell in m_cells)
			{
				if(cell == null)
				{
					Debug.LogWarning("Gridデータが作成されていません");
					// A null cell is written as a default cell so the file keeps the full cell count
					// that TextRead expects.
					new ShipCell().TextWrite(tw);
					continue;
				}
				cell.TextWrite(tw);
			}
		}
	}

	public override void TextRead(TextReader tr)
	{
		base.TextRead(tr);
		m_ship_id = tr.ReadInt32();
		m_level = tr.ReadInt32();		//レベル
		m_size_x = tr.ReadInt32();
		m_size_y = tr.ReadInt32();
		m_size_z = tr.ReadInt32();

		//番地の確保
		m_cells = new ShipCell[CellCount];
		for(int i = 0; i < m_cells.Length; i++)
		{
			m_cells[i] = new ShipCell();
			m_cells[i].TextRead(tr);
		}
	}

	public override void CreateCell(int numberOfRows, int numberOfColumns, float cell_size)
	{
		base.CreateCell(numberOfRows, numberOfColumns, cell_size);
		
		int cnt = m_numberOfRows * m_numberOfColumns;
		
		// Replaces whatever cells the base created with new default ShipCell objects, one per row
		// and column.
		m_cells = new ShipCell[cnt];
		for (int i = 0; i < m_cells.Length; ++i){
			m_cells[i] = new ShipCell();
		}
	}
}
