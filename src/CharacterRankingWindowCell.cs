/*
 * One list row for ranks 3 and below, created and reused by the window's SetChara. Setup places a
 * single HeroIcon under m_icon_node, writes the name, rank and change text, and rebinds the click
 * so it opens the hero detail window.
 */
using UnityEngine;

public class CharacterRankingWindowCell : MonoBehaviour
{
	[SerializeField] GameObject m_new_icon;
	[SerializeField] UILabel m_rank_label;
	[SerializeField] UICustomLabel m_rank_info;
	[SerializeField] UILabel m_hero_name;
	[SerializeField] Transform m_icon_node;
	[SerializeField] UISprite m_bg;
	[SerializeField] UIButton m_button;

	/// <summary>
	/// Created on the first Setup and reused afterwards, reparented and reset each time.
	/// </summary>
	private HeroIcon m_hero_icon;
	private int m_hero_id;
	/// <summary>
	/// The icon's depth is set relative to m_bg only once, on the first Setup.
	/// </summary>
	private bool m_initialized_depth;

	public void Setup(CharacterRankingData character)
	{
		m_hero_id = character.hero_id;
		SetHeroIcon(character.hero_id);
		SetName(character.hero_id);
		SetRank(character.rank);
		SetRankInfo(character.diff, character.is_new == 1);

		// Clearing first keeps a reused cell from stacking click handlers.
		m_button.onClick.Clear();
		EventDelegate.Add(m_button.onClick, OnCharacter);
	}

	private void SetHeroIcon(int hero_id)
	{
		if (m_hero_icon == null)
		{
			m_hero_icon = HeroIcon.Create();
		}
		m_hero_icon.SetHeroMax(hero_id, false);
		m_hero_icon.transform.parent = m_icon_node;
		m_hero_icon.transform.localPosition = Vector3.zero;
		m_hero_icon.transform.localScale = Vector3.one;
		if (!m_initialized_depth)
		{
			m_initialized_depth = true;
			m_hero_icon.SetDepth(m_bg);
		}
	}
	private void SetName(int hero_id)
	{
		m_hero_name.text = HeroUtil.GetName(hero_id);
	}

	private void SetRank(int ranking)
	{
		m_rank_label.text = string.Format(Localization.Get("CHARA_RANKING_WINDOW_RANKING"), ranking);
	}

	/// <summary>
	/// 0 同列
	/// 1 ↑
	/// -1 ↓
	/// new
	/// </summary>
	private void SetRankInfo(int change_rank, bool is_new)
	{
		string text = string.Empty;
		// The new flag overrides the rank difference and shows the new icon.
		if (is_new)
		{
			text = Localization.Get("CHARA_RANKING_WINDOW_NEW");
		}
		else
		{
			text = CharacterRankingWindow.RankInfoText.GetText(change_rank);
		}
		m_rank_info.SetTagText(text);
		m_new_icon.SetActive(is_new);
	}

	/// <summary>
	/// Opens the hero detail at initial rarity and its level cap, or 0 without a rarity entry, and
	/// destroys it on close.
	/// </summary>
	private void OnCharacter()
	{
		int init_rarity = HeroUtil.GetInitRarity(m_hero_id);
		SvHeroRarityData rarityData = BaseDataManager.GetBaseData().heroRarityList[init_rarity];
		int maxLevel = 0;
		if (rarityData != null)
		{
			maxLevel = rarityData.levelcap;
		}
		int icon_add = HeroUtil.CanJobChange(m_hero_id) ? (int)BaseDataManager.GetDefineData(DefineDataType.JOB_CHANGE_HIGH_GRADE_LEVEL) : 0;
		ChatHeroWindow window = ChatHeroWindow.CreateAndOpen(m_hero_id, init_rarity, maxLevel, 0, true, icon_add, true);
		window.m_window.ClosedDelegate += () =>
		{
			window.DestroyWindow();
		};
	}
}
