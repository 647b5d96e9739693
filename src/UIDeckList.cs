/*
 * Fills a UIGrid with non-interactive icons for an array of decks, showing either the hero, the
 * ship, or the ship with its hero, as chosen by the serialized type. Set picks one per-deck
 * builder through SelectDelegate and then asks the grid to reposition. Clear destroys the grid's
 * children.
 */
using UnityEngine;
using System;

public class UIDeckList : MonoBehaviour
{
	private const int ICON_DEPTH = 5;

	private enum Type
	{
		HERO,
		SHIP,
		BOTH,
	}

	[SerializeField]
	private Type		m_type = default(Type);
	[SerializeField]
	private UIGrid		m_grid = null;
	[SerializeField]
	private bool		m_ignore_resouce_ship = false;

	#region Set

	public void Set( SvShipAllData[] decks )
	{
		Action<SvShipAllData> act = SelectDelegate();
		for (int i = 0 ; i < decks.Length ; ++i) act( decks[i] );
		// Makes the grid lay out the newly added icons.
		m_grid.repositionNow = true;
	}

	public void Clear()
	{
		foreach(Transform t in m_grid.transform)
		{
			if(t == m_grid.transform)
			{
				// anchorなので…
			}
			else
			{
				Destroy(t.gameObject);
			}
		}
	}

	Action<SvShipAllData> SelectDelegate()
	{
		switch ( m_type )
		{
		case Type.HERO:
			return SetHero;
		case Type.SHIP:
			return SetShip;
		case Type.BOTH:
			return SetHeroAndShip;
		}

		return null;
	}
	
	void SetHero( SvShipAllData deck )
	{
		// Only the hero of the deck's first soldier is shown.
		SvUserHeroData	uhd = deck.soldiers[0].hero;

		HeroIcon	ic	= HeroIcon.Create();
		ic.SetHero	( uhd,
		          		HeroUtil.IsAwoken( (HeroAwakeningTypeDef)uhd.awakening_type ),
		          		HeroUtil.GetEventEffectValue_ItemDrop( uhd.hero_id, true ),
		          		HeroUtil.GetEventEffectValue_Exp( uhd.hero_id, true ), 
		          		0f,
		          		false );
		// The button, the collider and the fixed depth make each icon display-only.
		ic.GetButton	().enabled	= false;
		ic.SetDepth		(ICON_DEPTH);
		ic.SetActiveCollider ( false );
		SetParent		( ic.transform );
	}
	
	void SetShip( SvShipAllData deck )
	{
		// When the flag is set, resource ships are skipped, so the grid can hold fewer icons than
		// there are decks.
		if( m_ignore_resouce_ship && ShipUtil.IsResouce( deck.ship_id ) ) return;

		ShipIcon	ic	= ShipIcon.Create();
		ic.SetShip		(deck, false);
		ic.GetButton	().enabled	= false;
		ic.SetDepth		(ICON_DEPTH);
		ic.SetActiveCollider ( false );
		SetParent		( ic.transform );
	}

	void SetHeroAndShip( SvShipAllData deck )
	{
		if( m_ignore_resouce_ship && ShipUtil.IsResouce( deck.ship_id ) ) return;

		ShipIcon	ic	= ShipIcon.Create();
		ic.SetShip		( deck, false );
		ic.SetHeroIcon	();
		ic.GetButton	().enabled	= false;
		ic.SetDepth		(ICON_DEPTH);
		ic.SetActiveCollider ( false );
		SetParent		( ic.transform );
	}

	/// <summary>
	/// Reparents the icon under the grid and resets its scale and position so that the grid
	/// controls the layout.
	/// </summary>
	void SetParent( Transform t )
	{
		t.parent		= m_grid.transform;
		t.localScale	= Vector3.one;
		t.localPosition	= Vector3.zero;
	}

	#endregion
}
