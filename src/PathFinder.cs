/*
 * Configures one finder's navigation grid from a ShipGrid. Setup copies the ship grid's rows,
 * columns and cell size into the path grid component and rebuilds the grid at its existing origin.
 * It then marks each cell solid or walkable and hands the grid back to the ShipGrid, addressing
 * cells by the same flat index i in both grids.
 */
using UnityEngine;
using SimpleAI.Navigation;
/*
 *  @brief  経路探索エージェント.
 */
public class PathFinder : MonoBehaviour
{
    // その船の情報
    public int m_pl_idx;
    public int m_ship_idx;
    public PathManagerComponent m_path_manager;
    public PathGridComponent m_path_grid_comp;
    public ObstacleGridComponent m_obstacle_grid_comp;
    private ShipGrid m_ship_grid;


    /*!
     *  @brief  設定処理.
     *  @param[in] ship_grid    船グリッド.
     */
    public void Setup(ShipGrid ship_grid)
    {
        m_ship_grid = ship_grid;
        int numberOfRows = m_ship_grid.RowCount;
        int numberOfColumns = m_ship_grid.ColumnCount;
        float cellSize = m_ship_grid.CellSize;

        // 経路グリッドの設定.
        m_path_grid_comp.m_numberOfRows = numberOfRows;
        m_path_grid_comp.m_numberOfColumns = numberOfColumns;
        m_path_grid_comp.m_cellSize = cellSize;

        // 経路グリッドの初期化.
        SimpleAI.Navigation.PathGrid grid = m_path_grid_comp.PathGrid;
        // The grid is rebuilt with the ship grid's dimensions but keeps its current origin.
        grid.Awake(m_path_grid_comp.PathGrid.Origin, numberOfRows, numberOfColumns, cellSize, false);

        // 経路グリッドのソリディティを設定する.
        SetSolidityToPathGrid(grid);

        // 経路グリッドを船のグリッド管理クラスに持たせる.
        m_ship_grid.SetPathGrid(grid);
    }

    // 経路グリッドのソリディティを設定する.
    //---------------------------------------------
    private void SetSolidityToPathGrid(SimpleAI.Navigation.PathGrid path_grid)
    {
        // A cell is solid exactly when the ship grid reports that it cannot be passed through.
        for (int i = 0; i < m_ship_grid.ShipCells.Length; ++i)
        {
            if (m_ship_grid.CanPassThrough(i))
            {
                path_grid.SetSolidity(i, false);
            }
            else
            {
                path_grid.SetSolidity(i, true);
            }
        }
    }
}
