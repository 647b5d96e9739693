// Stand-in for the SimpleAI path-finding asset's PathGridComponent: the component holding a
// PathGrid laid out from its rows, columns and cell size at the object's position.
using UnityEngine;

namespace SimpleAI.Navigation
{
	public class PathGridComponent : MonoBehaviour
	{
		public int m_numberOfRows;
		public int m_numberOfColumns;
		public float m_cellSize;
		PathGrid m_grid;

		public PathGrid PathGrid { get { return m_grid; } }

		void Awake()
		{
			m_grid = new PathGrid();
			m_grid.Awake(transform.position, m_numberOfRows, m_numberOfColumns, m_cellSize, false);
		}
	}
}
