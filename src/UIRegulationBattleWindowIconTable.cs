/*
 * Builds a grid of hero or ship icons on a background sprite and opens a detail window when an
 * icon is clicked. AddItem records each id. Once all items are added, AdjustBgSize uses that count
 * to grow the background to fit the rows. Awake must run before any resize, because it stores the
 * starting height that every resize builds on.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIRegulationBattleWindowIconTable : MonoBehaviour
{
	private const int ADJUST_POS_Y = 80;

	[SerializeField]
	public UIGrid m_grid;

	[SerializeField]
	public UISprite m_bg;

	[SerializeField]
	public UILabel m_title;

	private List<int> m_ids = new List<int>();

	/// <summary>
	/// Height from the prefab, so repeated AdjustBgSize calls do not pile up growth.
	/// </summary>
	private int default_bg_height;

	private void Awake()
	{
		default_bg_height = m_bg.height;
	}

	public void AddItem(int id, int type, int regulation_id, bool is_ship = false)
	{
		m_ids.Add(id);
		IconBase iconBase = null;
		if (is_ship)
		{
			ShipIcon shipIcon = ShipIcon.Create();
			shipIcon.SetShip(id, 1, true);
			shipIcon.DisableLevel();
			iconBase = shipIcon;
		}
		else
		{
			HeroIcon heroIcon = HeroIcon.Create();
			heroIcon.SetHero(id, 1, HeroUtil.IsAwoken(id), 0, 0f, 0f, false);
			// For heroes, type -1 adds the hero's special effect for this regulation as extra icon
			// text.
			if (type == -1)
			{
				heroIcon.SetTravelPointText(RegulationBattleUtil.GetRegulationBattleSpacialEffect(regulation_id, id));
			}
			heroIcon.LevelVisible = false;
			iconBase = heroIcon;
		}
		// The icon is reparented before the grid takes it. It is then layered against the
		// background and its scale reset to one after the move.
		iconBase.transform.parent = base.transform.parent;
		iconBase.SetActiveCollider(true);
		iconBase.eventClicked = OnClick_Icon;
		m_grid.AddChild(iconBase.transform);
		iconBase.SetDepth(m_bg);
		iconBase.transform.localScale = Vector3.one;
	}

	public void AdjustBgSize()
	{
		// Uses integer division: with maxPerLine 5, seven ids give (7-1)/5 = 1 extra row, and five
		// ids give 0. The 80 margin is added even with no extra rows.
		int extra_rows = (m_ids.Count - 1) / m_grid.maxPerLine;
		int extra_height = (int)m_grid.cellHeight * extra_rows + ADJUST_POS_Y;
		m_bg.height = default_bg_height + extra_height;
	}

	private void OnClick_Icon(IconBase icon)
	{
		// Hero icons open the picture book as a dialog. Wanted-poster items open the hero chat
		// window, training items open the compose window, and other items show simple info.
		if (icon.IconType == IconType.Hero)
		{
			HeroIcon heroIcon = (HeroIcon)icon;
			bool isAwake = HeroUtil.IsAwoken(heroIcon.SvData.id);
			SeManager.PlayOpenWindow();
			UIManager.BeginGroup("hero_picture_book");
			GameObject picture_book_object = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Sim/hero_picturebook.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
			UIManager.EndGroup();
			HeroPictureBookWebview webview = picture_book_object.GetComponent<HeroPictureBookWebview>();
			webview.Open(heroIcon.SvData.id);
			// Clears the group begun above when the dialog closes.
			webview.eventClose = delegate
			{
				UIManager.ClearGroup("hero_picture_book");
			};
		}
		else if (icon.IconType == IconType.Item)
		{
			ItemIcon itemIcon = (ItemIcon)icon;
			SvItemData svData = itemIcon.SvData;
			if (svData.category == ItemDef.HERO_WANTED_POSTER || svData.category == ItemDef.HERO_WANTED_POSTER_LEGEND)
			{
				int itemRarity = ItemUtil.GetItemRarity(svData.category, svData.id);
				bool isAwaken = HeroUtil.IsAwoken(svData.id);
				ChatHeroWindow.CreateAndOpen(svData.id, itemRarity, 1, 0, isAwaken, 0, true);
			}
			else if (ItemUtil.IsTrainingItem(svData.category))
			{
				ComposeItemWindow.Open(svData.category, svData.id, null);
			}
			else
			{
				itemIcon.Extend_SimpleItemInfoNoButton(false, true);
			}
		}
	}

	public void SetText(string text)
	{
		m_title.text = text;
	}
}
