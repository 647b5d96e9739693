// Stands in for the NGUI toolkit: BetterList<T>, NGUI's list with a public size and a compare delegate.
using System.Collections.Generic;
using System.Linq;

public class BetterList<T> : IEnumerable<T>
{
	public delegate int CompareFunc(T left, T right);

	List<T> mList = new List<T>();

	public int size { get { return mList.Count; } }

	public T this[int i]
	{
		get { return mList[i]; }
		set { mList[i] = value; }
	}

	public void Add(T item) { mList.Add(item); }

	public bool Remove(T item) { return mList.Remove(item); }

	public void Clear() { mList.Clear(); }

	public T[] ToArray() { return mList.ToArray(); }

	public void Sort(CompareFunc comparer) { mList = mList.OrderBy(x => x, Comparer<T>.Create((a, b) => comparer(a, b))).ToList(); }

	public IEnumerator<T> GetEnumerator() { return mList.GetEnumerator(); }

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return mList.GetEnumerator(); }
}
