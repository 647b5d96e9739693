// Stand-in for the SimpleAI path-finding asset's SimpleAI.Navigation.PathGrid: the grid with a
// solid flag per cell and an A* search over its cells.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SimpleAI.Navigation
{
	public class PathGrid : Grid
	{
		bool[] m_solid;

		public override void Awake(Vector3 origin, int numRows, int numCols, float cellSize, bool show)
		{
			base.Awake(origin, numRows, numCols, cellSize, show);
			m_solid = new bool[numRows * numCols];
		}

		public void SetSolidity(int index, bool solid)
		{
			m_solid[index] = solid;
		}

		public bool IsBlocked(int index)
		{
			return m_solid[index];
		}

		// ----------------------------------------------------------------
		/// <summary>
		/// A* over the cells, eight ways, never through a solid cell nor across the corner of one.
		/// Returns the cells from start to goal (both included), or null when the goal cannot be
		/// reached. The start cell itself may be solid.
		/// </summary>
		public int[] FindPath(int startIndex, int goalIndex)
		{
			int count = m_numberOfRows * m_numberOfColumns;
			if (startIndex < 0 || startIndex >= count || goalIndex < 0 || goalIndex >= count || m_solid[goalIndex])
			{
				return null;
			}
			float[] cost = new float[count];
			int[] from = new int[count];
			bool[] closed = new bool[count];
			for (int i = 0; i < count; ++i)
			{
				cost[i] = float.MaxValue;
				from[i] = -1;
			}
			PriorityQueue<int, float> open = new PriorityQueue<int, float>();
			cost[startIndex] = 0.0f;
			open.Enqueue(startIndex, Estimate(startIndex, goalIndex));

			int current;
			float ignored;
			while (open.TryDequeue(out current, out ignored))
			{
				if (current == goalIndex)
				{
					List<int> path = new List<int>();
					for (int cell = goalIndex; cell != -1; cell = from[cell]) path.Add(cell);
					path.Reverse();
					return path.ToArray();
				}
				if (closed[current]) continue;
				closed[current] = true;

				int row = GetRow(current);
				int col = GetColumn(current);
				for (int dr = -1; dr <= 1; ++dr)
				{
					for (int dc = -1; dc <= 1; ++dc)
					{
						if (dr == 0 && dc == 0) continue;
						int r = row + dr;
						int c = col + dc;
						if (!IsOpen(r, c)) continue;
						if (dr != 0 && dc != 0 && (!IsOpen(row + dr, col) || !IsOpen(row, col + dc))) continue;
						int next = r * m_numberOfColumns + c;
						float step = (dr != 0 && dc != 0) ? 1.41421356f : 1.0f;
						float nextCost = cost[current] + step;
						if (nextCost < cost[next])
						{
							cost[next] = nextCost;
							from[next] = current;
							open.Enqueue(next, nextCost + Estimate(next, goalIndex));
						}
					}
				}
			}
			return null;
		}

		bool IsOpen(int row, int col)
		{
			return row >= 0 && row < m_numberOfRows && col >= 0 && col < m_numberOfColumns && !m_solid[row * m_numberOfColumns + col];
		}

		/// <summary>Octile distance in cells: the length of the free eight-way path.</summary>
		float Estimate(int from, int to)
		{
			int dr = Math.Abs(GetRow(from) - GetRow(to));
			int dc = Math.Abs(GetColumn(from) - GetColumn(to));
			return Math.Max(dr, dc) + 0.41421356f * Math.Min(dr, dc);
		}
	}
}
