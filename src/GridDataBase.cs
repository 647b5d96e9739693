
/// <summary>
/// グリッドデータの基本 (行数・列数・マスの大きさとマス)
/// </summary>
public abstract class GridDataBase : BinaryData
{
	public int			m_numberOfRows		= 0;
	public int			m_numberOfColumns	= 0;
	public float		m_cellSize			= 0f;
	protected ShipCell[]	m_cells			= null;

	/// <summary>
	/// Computed from the two counts, not from m_cells: 4 rows by 5 columns gives 20.
	/// </summary>
	public int CellCount { get { return m_numberOfRows * m_numberOfColumns; } }

	public GridDataBase()
	{
	}

	public GridDataBase(int numberOfRows, int numberOfColumns, float cellSize, ShipCell[] cells)
	{
		m_numberOfRows		= numberOfRows;
		m_numberOfColumns	= numberOfColumns;
		m_cellSize			= cellSize;
		// Keeps the caller's array itself, not a copy, so later changes to that array show through
		// GetCells.
		m_cells				= cells;
	}

	public ShipCell[] GetCells()
	{
		// Returns the stored array itself, so a caller that changes it changes this grid.
		return m_cells;
	}

	// マスの作り直し(派生クラスがマスを作る)
	public virtual void CreateCell(int numberOfRows, int numberOfColumns, float cell_size)
	{
		// Only the size fields are set here; m_cells stays as it was, so an override has to build
		// the cells.
		m_numberOfRows		= numberOfRows;
		m_numberOfColumns	= numberOfColumns;
		m_cellSize			= cell_size;
	}

	// テキスト書き込み (TextRead と同じ順番)
	public override void TextWrite(TextWriter tw)
	{
		// Only the two counts and the cell size are written; the cells themselves are not.
		tw.WriteInt32(m_numberOfRows);
		tw.WriteInt32(m_numberOfColumns);
		tw.WriteFloat(m_cellSize);
	}

	// テキスト読み込み
	public override void TextRead(TextReader tr)
	{
		// m_cells is left untouched here; only the size values are restored.
		m_numberOfRows		= tr.ReadInt32();
		m_numberOfColumns	= tr.ReadInt32();
		m_cellSize			= tr.ReadFloat();
	}
}
