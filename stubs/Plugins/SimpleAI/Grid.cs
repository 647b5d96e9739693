// Stand-in for the SimpleAI path-finding asset's SimpleAI.Grid: a flat grid of square cells on the
// XZ plane, numberOfRows x numberOfColumns, cell 0 at Origin, index = row * columns + column.
using UnityEngine;

namespace SimpleAI
{
	public class Grid
	{
		public int m_numberOfRows;
		public int m_numberOfColumns;
		public float m_cellSize;
		Vector3 m_origin;

		public virtual Vector3 Origin { get { return m_origin; } }
		public float CellSize { get { return m_cellSize; } }
		public float Width { get { return m_numberOfColumns * m_cellSize; } }
		public float Height { get { return m_numberOfRows * m_cellSize; } }

		// ----------------------------------------------------------------
		public virtual void Awake(Vector3 origin, int numRows, int numCols, float cellSize, bool show)
		{
			m_origin = origin;
			m_numberOfRows = numRows;
			m_numberOfColumns = numCols;
			m_cellSize = cellSize;
		}

		public int GetRow(int index)
		{
			return index / m_numberOfColumns;
		}

		public int GetColumn(int index)
		{
			return index % m_numberOfColumns;
		}

		/// <summary>Corner of the cell nearest Origin.</summary>
		public virtual Vector3 GetCellPosition(int index)
		{
			return Origin + new Vector3(GetColumn(index) * m_cellSize, 0.0f, GetRow(index) * m_cellSize);
		}

		public virtual Vector3 GetCellCenter(int index)
		{
			return GetCellPosition(index) + new Vector3(m_cellSize * 0.5f, 0.0f, m_cellSize * 0.5f);
		}

		/// <summary>Centre of the cell holding pos, or Origin when pos is off the grid.</summary>
		public virtual Vector3 GetNearestCellCenter(Vector3 pos)
		{
			int index = GetCellIndex(pos);
			return index < 0 ? Origin : GetCellCenter(index);
		}

		/// <summary>Cell holding pos, or -1 when pos is off the grid.</summary>
		public virtual int GetCellIndex(Vector3 pos)
		{
			if (!IsInBounds(pos)) return -1;
			Vector3 local = pos - Origin;
			int col = Mathf.Min((int)(local.x / m_cellSize), m_numberOfColumns - 1);
			int row = Mathf.Min((int)(local.z / m_cellSize), m_numberOfRows - 1);
			return row * m_numberOfColumns + col;
		}

		public virtual bool IsInBounds(Vector3 pos)
		{
			Vector3 local = pos - Origin;
			return local.x >= 0.0f && local.x <= Width && local.z >= 0.0f && local.z <= Height;
		}

		/// <summary>Nothing is drawn without the editor.</summary>
		public virtual void OnDrawGizmos()
		{
		}
	}
}
