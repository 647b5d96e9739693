/*
 * A GA variant of the deck list. It keeps the same slots and previews and adds left and right
 * buttons that cycle the window's GaDeckIndex and re-snapshot slot 0. It also refuses heroes and
 * ships already set in another GA deck.
 */
using UnityEngine;

public class SortieDeckGA : SortieDeck
{
	public UIEventListener m_ga_select_left;
	public UIEventListener m_ga_select_right;
	public UILabel m_ga_deck_name;

	/// <summary>
	/// The static Instance is set before the base Init. Returns true only for the four GA
	/// situations, the reverse of the base class.
	/// </summary>
	public override bool Init(SortieSelectWindow sortie_select, SITUATION situation)
	{
		Instance = this;

		base.Init(sortie_select, situation);
		if (situation == SITUATION.GA
			|| situation == SITUATION.GA_SIMULATION
			|| situation == SITUATION.GA_REVENGE
			|| situation == SITUATION.GA_DEFENCE)
		{
			return true;
		}
		return false;
	}

	public override void Activate(SortieSelectWindow sortie_select)
	{
		base.Activate(sortie_select);

		m_ga_deck_name.text						= string.Format(Localization.Get("SORTIE_SELECT_CAPTION_GA_DECK"), m_sortie_select.GaDeckIndex + 1);
		m_ga_select_left.onClick				= OnClickLeft;
		m_ga_select_right.onClick				= OnClickRight;
	}

	private void OnClickLeft(GameObject go)
	{
		int index								= m_sortie_select.GaDeckIndex;
		// Steps back with wraparound: with a DeckMax.Length of 3, index 0 gives (-1 + 3) % 3 = 2.
		// The caption shows the index plus one.
		m_sortie_select.GaDeckIndex				= ((index - 1) + GrandArenaSelect.DeckMax.Length)  % GrandArenaSelect.DeckMax.Length;
		
		m_ga_deck_name.text						= string.Format(Localization.Get("SORTIE_SELECT_CAPTION_GA_DECK"), m_sortie_select.GaDeckIndex + 1);

		// Slot 0 is re-read from the current formation and selected again.
		this.UpdateOrgDeck();
	}

	private void OnClickRight(GameObject go)
	{
		int index								= m_sortie_select.GaDeckIndex;
		m_sortie_select.GaDeckIndex				= (index + 1) % GrandArenaSelect.DeckMax.Length;
		
		m_ga_deck_name.text						= string.Format(Localization.Get("SORTIE_SELECT_CAPTION_GA_DECK"), m_sortie_select.GaDeckIndex + 1);

		this.UpdateOrgDeck();
	}

	protected override bool IsUnableSelectHero(SvUserHeroData hero)
	{
		// Passes 4 for GA_DEFENCE and 3 otherwise, together with the current GA deck, and then
		// falls back to the base checks.
		if (HeroUtil.IsSetAnotherDeck(m_situation == SITUATION.GA_DEFENCE ? 4 : 3, m_sortie_select.GaDeckIndex, hero.user_hero_id))
		{
			return true;
		}
		return base.IsUnableSelectHero(hero);
	}

	protected override bool IsUnableSelectShip(SvShipAllData ship)
	{
		if (ShipUtil.IsSetAnotherDeck(m_situation == SITUATION.GA_DEFENCE ? 4 : 3,m_sortie_select.GaDeckIndex, ship.key))
		{
			return true;
		}
		return base.IsUnableSelectShip(ship);
	}

	public static SortieDeckGA Instance;
}
