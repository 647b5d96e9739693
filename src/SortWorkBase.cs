/// <summary>
/// Base for grid sorters: Sort installs the subclass CompareFunc as the UIGrid custom sort and
/// flags the grid to reposition.
/// </summary>
public abstract class SortWorkBase {

	public UIGrid m_grid;

	public int[] COLOR_TYPE_ORDER = {
		6,
		5,
		4,
		2,
		1,
		3,
	};
	protected abstract int CompareFunc(UnityEngine.Transform a, UnityEngine.Transform b);
	
	public SortWorkBase(UIGrid grid)
	{
		m_grid = grid;
	}
	
	public virtual void Sort(int condition)
	{
		m_grid.onCustomSort = CompareFunc;
		m_grid.repositionNow = true;
	}
}
