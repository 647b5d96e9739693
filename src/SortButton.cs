/*
 * Builds a toggle list of sort options, stores the current sort index, reports changes through
 * onSortChange and puts the option name in the title label. The first CreateSortList call makes
 * one button per value; later calls reuse those buttons and only apply the selection again. Clear
 * destroys the buttons, so the next CreateSortList builds them anew.
 */
using UnityEngine;

public class SortButton : MonoBehaviour
{
	public System.Action<int> onSortChange;

	[SerializeField]
	protected GameObject m_filter_type_prefab;

	[SerializeField]
	protected UILabel m_sort_title;

	[SerializeField]
	protected UIGrid m_sort_grid;

	[SerializeField]
	protected UIEventListener m_sort_close_button;

	[SerializeField]
	protected UIButton m_sort_button;

	public UILabel Sort_title
	{
		get { return m_sort_title; }
		set { m_sort_title = value; }
	}

	protected FilterTypeButton[] m_filter_button_list;

	/// <summary>
	/// Stays -1 until the first SortChange, so the first option click is never ignored as a repeat.
	/// </summary>
	protected int m_sort_count = -1;

	#region unity event function

	private void Awake()
	{
		if (m_sort_close_button)
		{
			// OnSortChangeButton calls this handler directly, so the close button must be assigned
			// whenever options can be clicked, even though Awake allows it to be missing.
			m_sort_close_button.onClick = (GameObject go) =>
			{
				m_sort_button.gameObject.SendMessage("OnClick");
			};
		}
	}

	private void Start()
	{

	}

	private void Update()
	{

	}

	#endregion

	/// <summary>
	/// ソートリストを生成する.
	/// </summary>
	public void CreateSortList(System.Action<int> sort_change, string[] sort_value, int default_sort_count = -1)
	{
		onSortChange = sort_change;

		//同じToggleで値が変わらないようにグループ設定
		var toggle_group = GetUnusedToggleGroup();

		if (m_filter_button_list == null)
		{
			// The array size comes from the first sort_value; on later calls sort_value is not
			// read again.
			m_filter_button_list = new FilterTypeButton[sort_value.Length];

			//初めて生成する処理
			int count = 0;
			foreach (string value in sort_value)
			{
				var tmp_obj = SceneManager.Instantiate(m_filter_type_prefab) as GameObject;
				var transform = tmp_obj.transform;
				transform.parent = m_sort_grid.transform;
				transform.localPosition = Vector3.zero;
				transform.localRotation = Quaternion.identity;
				transform.localScale = Vector3.one;

				var sort_button = tmp_obj.GetComponent<FilterTypeButton>();
				// count == 0 turns the first option on when it is created.
				sort_button.Set(
					GetFilterTypeButtonName(value),
					toggle_group,
					count,
					count == 0,
					OnSortChangeButton);

				m_filter_button_list[count] = sort_button;

				count++;
			}

			m_sort_grid.repositionNow = true;
		}

		// Out-of-range defaults become -1: with 3 buttons, 5 becomes -1 and 2 stays 2.
		default_sort_count = m_filter_button_list.Length > default_sort_count ?
			default_sort_count :
			-1;

		int init_sort_index = 0;
		// With a default, the toggles are set and that index is used. Without one, the index of
		// the first option that is on is used; if none is on, the index equals Length. For
		// example, with 3 buttons and the second on, the index is 1.
		for (int i = 0; i < m_filter_button_list.Length; i++)
		{
			if (default_sort_count >= 0)
			{
				//ボタンの設定のみ　強制的にonSortChangeを呼ばない
				m_filter_button_list[i].m_toggle.value = (i == default_sort_count);
				init_sort_index = default_sort_count;
			}
			else
			{
				if (m_filter_button_list[i].m_toggle.value)
				{
					break;
				}
				init_sort_index++;
			}
		}

		// Always called, so onSortChange fires on every CreateSortList, even if the index is
		// unchanged.
		SortChange(init_sort_index);
	}

	protected virtual void SortChange(int sort_count)
	{
		m_sort_count = sort_count;
		if (null != onSortChange)
		{
			onSortChange(sort_count);
		}
		SetTitle(sort_count);
	}

	protected virtual void SetTitle(int sort_count)
	{
		string sort_title = string.Empty;
		// An index equal to Length, which happens when no toggle is on, leaves the option name
		// empty in the title.
		if (sort_count < m_filter_button_list.Length)
		{
			sort_title = m_filter_button_list[sort_count].m_name.text;
		}
		m_sort_title.text = Localization.Get("HERO_LIST_SORT_BUTTON") + "\n" + sort_title;
	}

	protected virtual string GetFilterTypeButtonName(string value)
	{
		return Localization.Get(value);
	}

	protected virtual void OnSortChangeButton(int sort_count)
	{
		// A click on the current option is ignored; any other option closes the list first, then
		// applies the sort.
		if (m_sort_count != sort_count)
		{
			m_sort_close_button.onClick(m_sort_close_button.gameObject);
			SortChange(sort_count);
		}
	}

	private int GetUnusedToggleGroup()
	{
		// Counts up from 1 to the first group that no toggle in UIToggle.list uses: with groups 1
		// and 2 taken, the result is 3.
		int toggle_group = 1;
		while (true)
		{
			bool existToggle = false;
			foreach (UIToggle toggle in UIToggle.list)
			{
				if (toggle.group == toggle_group)
				{
					existToggle = true;
					break;
				}
			}

			if (existToggle)
			{
				toggle_group++;
			}
			else
			{
				break;
			}
		}

		return toggle_group;
	}

	public void Close()
	{
	}

	public void Clear()
	{
		if (m_sort_grid)
		{
			foreach (Transform t in m_sort_grid.transform)
			{
				if (t == m_sort_grid) { continue; }
				Destroy(t.gameObject);
			}

			// Reset so the next CreateSortList builds new buttons. Destroy takes effect at the end
			// of the frame, so the old children stay in the grid until then.
			m_filter_button_list = null;
			onSortChange = null;
		}
	}
}
