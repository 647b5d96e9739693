/// <summary>
/// Tab listing job change materials with a count of at least one.
/// </summary>
public class ItemBoxTabJobChange : ItemBoxTab
{
	/// <summary>
	/// Collects owned job change materials with a non-zero count; base.LoadItemData runs after
	/// m_items is filled.
	/// </summary>
	public override void LoadItemData()
	{
		m_items = new System.Collections.Generic.List<SvItemData>();
		if (UserDataManager.Items.ContainsKey(ItemDef.JOB_CHANGE_MATERIAL))
		{
			foreach (SvItemData item in UserDataManager.Items[ItemDef.JOB_CHANGE_MATERIAL].Values)
			{
				if (item.num != 0)
				{
					m_items.Add(item);
				}
			}
		}
		base.LoadItemData();
	}

	public override bool CreateCell(UnityEngine.Object prefab, UnityEngine.Transform parent)
	{
		if (m_items == null)
		{
			return false;
		}
		if (!base.CreateCell(prefab, parent))
		{
			return false;
		}
		UIDynamicContent content = parent.GetComponent<UIDynamicContent>();
		content.Initialize(m_items.Count, ScrollInCallBack, null, 0, null);
		return m_items.Count > 0;
	}

	private void ScrollInCallBack(int index, UnityEngine.Transform t)
	{
		SvItemData item = m_items[index];
		ItemBoxCell cell = t.GetComponent<ItemBoxCell>();
		CreateCellOne(cell, item);
		cell.SetButtonText(Localization.Get("ITEM_BOX_BUTTON_JOB_CHANGE_ITEM"));
		// The click handler is set only when the user has area 101; otherwise the button keeps its
		// caption without a handler from here.
		if (UserDataManager.Areas.ContainsKey(101))
		{
			cell.SetButtonDelegate(OnClickButtonDelegate);
		}
		cell.SetNumMultiply(item.num);
	}

	/// <summary>
	/// A click uses no item: it sets the dialog context string and switches to the vortex map
	/// scene.
	/// </summary>
	public override void OnClickButtonDelegate(UnityEngine.GameObject go)
	{
		ItemBoxCell cell = go.transform.parent.parent.GetComponent<ItemBoxCell>();
		SvItemData item = cell.GetItem();
		ClItemData itemData = DataTableManager.GetData<ClItemData>(item.category);
		DialogBase.SetContextFormatStrings(new string[] { IconTagDef.Get_24(itemData.item_def_id, 0) + "x1" });
		SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.vortex_map));
	}
}
