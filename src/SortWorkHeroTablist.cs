/*
 * Sorts tab-list entries: the hero is looked up in UserDataManager.Heroes by the
 * SelectTabItemPart's personal_id, and entries without that component yield null.
 */
using UnityEngine;

public class SortWorkHeroTablist : SortWorkHero
{
	public SortWorkHeroTablist(UIGrid grid) : base(grid)
	{
	}

	protected override SvUserHeroData GetUserHeroData(UnityEngine.Transform t)
    {
        SelectTabItemPart icon = t.GetComponent<SelectTabItemPart>();
        if(icon != null)
        {
            return UserDataManager.Heroes[icon.m_tab_item_data.personal_id];
        }

        return null;
	}	
}
