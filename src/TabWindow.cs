using System;
using UnityEngine;

/// <summary>
/// The sort button of a full window frame made for tab lists (the frame prefab carries both a
/// FullWindow and this component).
/// </summary>
public class TabWindow : MonoBehaviour
{
	[SerializeField]
	private RankingSortButton m_sort_button = null;

	public RankingSortButton SortButton { get { return m_sort_button; } }

	public static FullWindow CreateTabWindow()
	{
		string path = "Assets/Resources/Prefabs/Interfaces/Common/common_tab_window.prefab";
		UnityEngine.Object original = ResourceLoader.Load(path);
		GameObject window_object = (GameObject)UnityEngine.Object.Instantiate(original);
		return window_object.GetComponent<FullWindow>();
	}

	/// <summary>
	/// A sort change is asked of can_sort_change first; a refused one calls sort_change_error.
	/// </summary>
	public void CreateSortList(Func<int, bool> can_sort_change, Action sort_change_error, Action<int> sort_change, string[] sort_value, int default_sort_count)
	{
		m_sort_button.CanSortChange = can_sort_change;
		m_sort_button.SortChangeError = sort_change_error;
		m_sort_button.CreateSortList(sort_change, sort_value, default_sort_count);
	}

	public void SetButtonTitle(string text)
	{
		m_sort_button.SetButtonTitle(text);
	}
}
