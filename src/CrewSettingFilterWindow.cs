/*
 * Supplies the crew sort-and-filter window with its choices. Load turns every name of the crew
 * filter and sort enums into a condition key, registers them, then passes the resulting filter,
 * sort and order arrays to the caller.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrewSettingFilterWindow : SortFilterWindow
{
	protected override string KeyName
	{
		get { return "CREW_SORT_FILTER"; }
	}

	public void Load (System.Action<int[], int[], int[]> comp_load)
	{
		List<string> filter_list = new List<string>();
		foreach (var name in System.Enum.GetNames(typeof(SortieFilterCrew.FilterCategoryCrewType))) {
			filter_list.Add(name.ToString());
		}

		List<string> sort_list = new List<string>();
		foreach (var name in System.Enum.GetNames(typeof(SortListCrew.CrewSortCondition))) {
			sort_list.Add(name.ToString());
		}

		SetConditions(filter_list.ToArray(), sort_list.ToArray());
		comp_load(FilterConditionList, SortConditionList, SortOrderList);
	}

	/// <summary>
	/// The keys are the enum names, used directly as localization keys.
	/// </summary>
	protected override string GetFilterText(string key)
	{
		return Localization.Get(key);
	}

	protected override string GetSortText(string key)
	{
		return Localization.Get(key);
	}
}
