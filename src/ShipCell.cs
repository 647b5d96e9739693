/*
 * One grid cell of a ship, stored as seven values in a fixed order. TextWrite and TextRead must
 * keep that order and those types, or every later field reads shifted.
 */
using System;

/// <summary>
/// 船のグリッドの1マス (ShipGridData に保存される)
/// </summary>
[Serializable]
public class ShipCell
{
	public ShipCellType	m_cell_type		= ShipCellType.Ship;	// 船の上か海か
	public bool			m_pass_flg		= true;					// 歩けるか
	public bool			m_landing		= true;					// 着地できるか
	public int			m_height_level	= 0;					// 高さの段
	public float		m_height		= 0f;					// 高さ
	public bool			m_jump_up		= false;				// ここから上の段に登れる
	public bool			m_jump_down		= false;				// 下の段からここに登ってこれる

	public bool IsShip	{ get { return m_cell_type == ShipCellType.Ship; } }
	public bool IsOcean	{ get { return m_cell_type == ShipCellType.Ocean; } }

	// テキスト書き込み (TextRead と同じ順番)
	public void TextWrite(TextWriter tw)
	{
		// The cell type is written as its enum's int.
		tw.WriteInt32((int)m_cell_type);
		// Booleans are written as 1 or 0.
		tw.WriteInt32(Convert.ToInt32(m_pass_flg));
		tw.WriteInt32(Convert.ToInt32(m_landing));
		tw.WriteInt32(m_height_level);
		tw.WriteFloat(m_height);
		tw.WriteInt32(Convert.ToInt32(m_jump_up));
		tw.WriteInt32(Convert.ToInt32(m_jump_down));
	}

	// テキスト読み込み
	public void TextRead(TextReader tr)
	{
		m_cell_type		= (ShipCellType)tr.ReadInt32();
		// Any nonzero int reads back as true.
		m_pass_flg		= tr.ReadInt32() != 0;
		m_landing		= tr.ReadInt32() != 0;
		m_height_level	= tr.ReadInt32();
		// Height is the only float in the sequence.
		m_height		= tr.ReadFloat();
		m_jump_up		= tr.ReadInt32() != 0;
		m_jump_down		= tr.ReadInt32() != 0;
	}
}
