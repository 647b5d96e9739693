/*
 * Builds a grid of clickable hero or item icons from gacha lineup entries and stretches a
 * background sprite to fit the rows. Callers add entries one at a time with AddItem and then call
 * AdjustBgSize once all are in, because the height is worked out from the stored entry count.
 * Clicking an icon opens a hero window, a compose window or an inline item info panel, depending
 * on the icon type and item category.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaItemPreviewIconTable : MonoBehaviour
{
	[SerializeField]	private UIGrid m_grid;
	[SerializeField]	private UISprite m_bg;

	List<SvGachaLineup> m_lineup = new List<SvGachaLineup>();
	/// <summary>
	/// Height of the background as set in the prefab. Awake captures it before any resize, and it
	/// serves as the height for a single row.
	/// </summary>
	int default_bg_height;

	void Awake()
	{
		default_bg_height = m_bg.height;
	}

	public void AddItem(SvGachaLineup lineup)
	{
		m_lineup.Add(lineup);

		IconBase icon;
		if (lineup.hero_data != null)
		{
			int hero_id = lineup.hero_data.hero_id;
			icon = HeroIcon.Create();
			HeroIcon hero_icon = (HeroIcon)icon;
			hero_icon.SetHero(hero_id, lineup.hero_data.level, HeroUtil.IsAwoken(hero_id),
				HeroUtil.GetEventEffectValue_ItemDrop(hero_id), HeroUtil.GetEventEffectValue_Exp(hero_id),
				0, false);
		}
		else
		{
			icon = IconBase.Create<ItemIcon>(IconType.Item);
			ItemIcon ic = (ItemIcon)icon;
			ic.SetItem(lineup.item_data);
		}

		icon.transform.parent = transform.parent;
		icon.SetActiveCollider(true);
		icon.eventClicked = OnClick_Icon;
		m_grid.AddChild(icon.transform);
		icon.SetDepth(m_bg);
		icon.transform.localScale = Vector3.one;
	}

	public void AdjustBgSize()
	{
		// The row count is the ceiling of entries divided by maxPerLine. With maxPerLine 5 and 12
		// entries, 12/5 gives 2, and the remainder adds a partial row for 3, so the height grows
		// by two cell heights. Zero entries give zero rows and the default height.
		int line_count = m_lineup.Count / m_grid.maxPerLine;
		line_count += 0 < (m_lineup.Count % m_grid.maxPerLine) ? 1 : 0;
		if (1 < line_count)
		{
			int addition_height = (int)m_grid.cellHeight * (line_count-1);
			m_bg.height = default_bg_height + addition_height;
		}
		else
		{
			m_bg.height = default_bg_height;
		}
	}

	void OnClick_Icon(IconBase icon)
	{
		if (icon.IconType == IconType.Hero)
		{
			HeroIcon hero_icon = (HeroIcon)icon;
			bool enahnced = HeroUtil.IsAwoken(hero_icon.SvData.id);
			ChatHeroWindow.CreateAndOpen(
				hero_icon.SvData.id, hero_icon.Rarity, hero_icon.Level, 0, enahnced);
		}
		else if (icon.IconType == IconType.Item)
		{
			ItemIcon item_icon = (ItemIcon)icon;
			SvItemData item = item_icon.SvData;
			// Wanted posters open the character window, the same as hero icons do.
			if (item.category == ItemDef.HERO_WANTED_POSTER
				|| item.category == ItemDef.HERO_WANTED_POSTER_LEGEND)		// 召喚獣, 巫術
			{
				int rarity = ItemUtil.GetItemRarity(item.category, item.id);
				bool enahnced = HeroUtil.IsAwoken(item.id);
				ChatHeroWindow.CreateAndOpen(item.id, rarity, 1, 0, enahnced);
			}
			else if (ItemUtil.IsTrainingItem(item.category))
			{
				ComposeItemWindow.Open(item.category, item.id, null);
			}
			else	// 素材
			{
				item_icon.Extend_SimpleItemInfoNoButton(false, true);
			}
		}
	}
}
