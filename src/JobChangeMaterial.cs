/*
 * Lists the items needed for a hero's next job level as non-button item icons in a grid, each
 * showing the amount owned against the amount required. Base mode clears the grid and shows the
 * cursor; the other modes only hide the cursor. SetMaterial adds icons on top of whatever the grid
 * already holds.
 */
using UnityEngine;
using Compose;

public class JobChangeMaterial : MonoBehaviour
{
	[SerializeField]
	private GameObject m_cursor;

	[SerializeField]
	private UIGrid m_icon_root;

	public void SetMode(ComposeSelectType type, ComposeSelectMode mode)
	{
		switch (mode)
		{
			case ComposeSelectMode.Base:
				Reset();
				m_cursor.gameObject.SetActive(true);
				break;
			case ComposeSelectMode.Material:
				m_cursor.gameObject.SetActive(false);
				break;

			case ComposeSelectMode.HeroInfo:
				m_cursor.gameObject.SetActive(false);
				break;
		}
	}

	public void SetMaterial(SvUserHeroData hero)
	{
		// Reads the data for job_level + 1, the level the hero would move to next.
		SvHeroJobChangeData job_change = BaseDataManager.GetSvHeroJobChangeData(hero.hero_id, hero.job_level + 1);
		Transform parent = m_icon_root.transform;
		foreach (SvItemData item in job_change.materials)
		{
			ItemIcon icon = IconBase.Create<ItemIcon>(IconType.Item);
			icon.SetItem(item);
			icon.SetButtonStyle(false);
			icon.SetNoneNumFlag(false);
			// An item the user does not have counts as 0 owned.
			int has_num = 0;
			var userItem = UserDataManager.GetItemData(item.category, item.id);
			if (userItem != null)
			{
				has_num = userItem.num;
			}
			icon.SetJobChangeRequireNumber(has_num, item.num);
			Transform item_transform = icon.transform;
			item_transform.parent = parent;
			item_transform.localPosition = Vector3.zero;
			item_transform.localScale = Vector3.one;
		}
		// The grid lays out its new children again.
		m_icon_root.repositionNow = true;
	}

	public void Reset()
	{
		Transform parent = m_icon_root.transform;

		// All children are gathered into an array before any is destroyed.
		Transform[] children = new Transform[parent.childCount];
		for (int i = 0; i < children.Length; ++i)
		{
			children[i] = parent.GetChild(i);
		}

		foreach (Transform tr in children)
		{
			Destroy(tr.gameObject);
		}
	}
}
