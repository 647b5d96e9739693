/*
 * Lists one row per distinct ship ID among the user's ships in a dynamic scroll content; the list
 * is built on the first SetList call and reused on later ones. Rows are set up through
 * ShipListCell as they scroll in, and their cell references are cleared as they scroll out.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipListWindow_Ship : MonoBehaviour
{
	[SerializeField] UIDynamicContent	m_content=null;
	[SerializeField] UILabel			m_none_label=null;

	public class ShipCell
	{
		public int ship_id;
		public ShipListCell cell;
	}

	private List<ShipCell> m_ship_list;

	/// <summary>
	/// セットアップ
	/// </summary>
	public void SetList()
	{
		if (this.m_ship_list == null)
		{
			List<int> add_list = new List<int>();
			this.m_ship_list	= new List<ShipCell>();

			// add_list keeps only the first ship seen for each ship_id, so rows follow the
			// dictionary's enumeration order.
			foreach(SvShipAllData ship_all_data in UserDataManager.Ships.Values)
			{
				if (add_list.Contains(ship_all_data.ship_id)) continue;

				ShipCell cell = new ShipCell();
				cell.ship_id = ship_all_data.ship_id;

				add_list.Add(ship_all_data.ship_id);
				this.m_ship_list.Add(cell);
			}
		}

		if (this.m_ship_list.Count == 0)
		{
			this.m_none_label.text = Localization.Get("DOCKYARD_NO_DRAWING");
		}

		this.m_content.Initialize(this.m_ship_list.Count, ScrollInEvent, ScrollOutEvent, 0, null);
	}

	/// <summary>指定されたスクロールイベント.</summary>
	private void ScrollInEvent(int index, Transform parent)
	{
		// Cleared first so that a row whose parent has no ShipListCell holds no earlier cell.
		this.m_ship_list[index].cell = null;

		if (parent.childCount > 0)
		{
			ShipListCell cell = parent.GetComponent<ShipListCell>();
			if (cell != null)
			{
				cell.Setup(this.m_ship_list[index].ship_id);
				this.m_ship_list[index].cell = cell;
			}
		}
	}

	/// <summary>指定されたスクロールイベント.</summary>
	private void ScrollOutEvent(int index, Transform parent)
	{
		this.m_ship_list[index].cell = null;
	}
}
