/*
 * Fills a UIGrid with one icon per ship of a deck. It first destroys every existing child of the
 * grid, then flags the grid to reposition. The SvDeckData overload builds sortie icons. The
 * SvShipAllData array overload builds ship icons with a hero icon, or invisible placeholders when
 * a define flag is positive and the user's GA league is the top league. Null or empty input leaves
 * the grid untouched.
 */
using UnityEngine;
using System.Collections.Generic;

public class GrandAreanaDeck : MonoBehaviour
{
	[SerializeField]
	protected UIGrid m_list_deck;

	[SerializeField]
	protected UILabel m_button_text;

	[SerializeField]
	protected GameObject m_invisible_icon;

	public void SetData(SvDeckData deck)
	{
		if (deck == null || deck.deck == null || deck.deck.Length == 0) {
			return;
		}
		
		//既存shipRootObj下にあるship_iconを削除
		var parentTransform = m_list_deck.transform;
		// Collects the children first, so destroying them does not disturb the loop over
		// childCount.
		var list = new List<Transform>();
		for(var i = 0; i < parentTransform.childCount; i++)
			list.Add(parentTransform.GetChild(i));
		foreach(var child in list)
			GameObject.Destroy(child.gameObject);
		
		foreach (var data in deck.deck) {
			//ship_iconオブジェクト作成 set_ship
			var icon = ShipIcon.Create();
			icon.SetSortieShip(data, false);
			var iconTransform = icon.transform;
			// Resets the local transform so each icon starts at the grid origin until the grid
			// repositions it.
			iconTransform.parent   = parentTransform;
			iconTransform.localPosition   = Vector3.zero;
			iconTransform.localRotation   = Quaternion.identity;
			iconTransform.localScale      = Vector3.one;
		}
		// Asks UIGrid to lay out the new children on its next update.
		m_list_deck.repositionNow = true;
	}

	public void SetData(SvShipAllData[] deck)
	{
		if (deck == null || deck.Length == 0) {
			return;
		}
		
		//既存shipRootObj下にあるship_iconを削除
		var parentTransform = m_list_deck.transform;
		var list = new List<Transform>();
		for(var i = 0; i < parentTransform.childCount; i++)
			list.Add(parentTransform.GetChild(i));
		foreach(var child in list)
			GameObject.Destroy(child.gameObject);
		
		foreach (var data in deck) {
			//ship_iconオブジェクト作成 set_ship
			Transform iconTransform;
			// The condition does not depend on the ship, so either every icon in the deck is a
			// placeholder or none is.
			if (BaseDataManager.GetDefineData(DefineDataType.MASTER_LEAGUE_ENEMY_HIDDEN) > 0 &&
				LeagueUtil.IsTopLeague(League.Type.GA, UserDataManager.LeagueGA.league_id))
			{
				var obj = SceneManager.Instantiate(m_invisible_icon) as GameObject;
				iconTransform = obj.transform;
			}
			else
			{
				var icon = ShipIcon.Create();
				icon.SetShip(data, false);
				icon.SetHeroIcon();
				iconTransform = icon.transform;
			}
			iconTransform.parent   = parentTransform;
			iconTransform.localPosition   = Vector3.zero;
			iconTransform.localRotation   = Quaternion.identity;
			iconTransform.localScale      = Vector3.one;
		}
		m_list_deck.repositionNow = true;
	}

	public void SetButtonText(string str)
	{
		m_button_text.text = str;
	}
}
