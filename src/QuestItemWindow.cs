/*
 * Lists quest rewards in a dialog. Open creates the window, SetupInfo adds one cell per shown
 * reward, and then the window is opened. Close runs the stored callback before closing, and once
 * the window is closed it is destroyed and the callback reference is released.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestItemWindow : WindowContentBase
{
	public event System.Action eventWindowResponce;

	[SerializeField] protected Transform m_list_root;
	[SerializeField] protected UIScrollView m_scroll_view;

	protected override void Awake()
	{
		base.Awake();
	}

	protected override void OnOpend()
	{
		base.OnOpend();
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		this.DestroyWindow();
	}

	public override void DestroyWindow()
	{
		base.DestroyWindow();

		// The callback reference is released together with the window.
		eventWindowResponce = null;
	}

	/// <summary>
	/// Opens the reward list; the closed callback is stored only when non-null.
	/// </summary>
	public static QuestItemWindow Open(List<SvItemData> items, List<SvFixedItemData> fixed_items, System.Action closed)
	{
		string path = "Assets/Resources/Prefabs/Interfaces/Map/quest_item_window.prefab";
		QuestItemWindow instance = WindowBase.Create<QuestItemWindow>(path, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
		instance.SetupInfo(items,fixed_items);

		if (closed != null)
		{
			instance.eventWindowResponce = closed;
		}
		instance.Open();
		return instance;
	}

	/// <summary>
	/// Tells the callback, when one was supplied, and closes the window.
	/// </summary>
	public override void Close()
	{
		if (eventWindowResponce != null)
		{
			eventWindowResponce();
		}
		m_window.Close();
	}

	private void SetupCell(GameObject prefab, UIGrid grid, SvItemData item, bool fixed_item)
	{
		// Crew rewards are listed only once quest 108 exists in the user's data and is
		// cleared.
		if (item.category == ItemDef.CREW)
		{
			if (UserDataManager.Quests.ContainsKey(108))
			{
				if (UserDataManager.Quests[108].is_cleared == 0)
				{
					return;
				}
			}
			else
			{
				return;
			}
		}

		// A hero-exchangeable item is skipped when the user already owns at least the hero's
		// wanted_poster count and the hero is a story character.
		if (ItemUtil.IsHeroExchangeableItem(item.category))
		{
			var userItem = UserDataManager.GetItemData(item.category, item.id);
			var heroData = CharaHero.GetSvHeroData(item.id);
			var heroPersonal = BaseDataManager.GetHeroPersonalData(heroData.personal_id);
			if (userItem != null &&
				userItem.total_num >= heroData.wanted_poster &&
				heroPersonal.m_personal_data.is_story_chara == 1)
			{
				return;
			}
		}

		// Each cell is added to the grid and reset to the grid origin, identity rotation and unit
		// scale.
		var obj = (GameObject)SceneManager.Instantiate(prefab);
		var cell = obj.GetComponent<QuestItemCell>();
		cell.SetData(item, fixed_item);

		Transform t = obj.transform;
		grid.AddChild(t);
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
	}

	public void SetupInfo(List<SvItemData> items, List<SvFixedItemData> fixed_item)
	{
		m_window.TitleText = Localization.Get ("QUEST_ITEM_DETAIL_TITLE");

		var prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Map/quest_item_cell.prefab") as GameObject;
		var grid = m_list_root.GetComponent<UIGrid> ();

		// Fixed rewards are added before plain items, so they come first in the grid. Only
		// is_fixed equal to 1 marks a cell as fixed, and plain items never are.
		foreach(var item in fixed_item)
		{
			SetupCell(prefab, grid, item.reward, item.is_fixed == 1);
		}

		foreach(var item in items)
		{
			SetupCell(prefab, grid, item, false);
		}

		// After the scroll view is reset, repositionNow asks the grid to lay out the new cells on
		// its next update.
		m_scroll_view.ResetPosition ();
		grid.repositionNow = true;
	}
}
