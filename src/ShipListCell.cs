/*
 * Shows one row of the owned-ship list for a master ship ID: the name from master data, how many
 * owned ships share that ID, and an icon of the highest-level one. The icon is created on the
 * first Setup and reused when the cell is set up again.
 */
using UnityEngine;

public class ShipListCell : MonoBehaviour
{
	[SerializeField] private UILabel m_name;
	[SerializeField] private UILabel m_num;
	[SerializeField] private Transform m_icon_root;

	private ShipIcon m_icon;

	/// <summary>
	/// セットアップ
	/// </summary>
	public void Setup(int ship_id)
	{
		SvShipData ship_data = BaseDataManager.GetSvShipData(ship_id);

		SetName(ship_data.ship_name);
		SetNum(ship_id);
		SetIcon(ship_id);
	}

	/// <summary>
	/// 名前を表示
	/// </summary>
	private void SetName(string ship_name)
	{
		this.m_name.text = ship_name;
	}

	/// <summary>
	/// 所有数表示
	/// </summary>
	/// <param name="ship_id"></param>
	private void SetNum(int ship_id)
	{
		int num = 0;
		foreach (SvShipAllData ship_data in UserDataManager.Ships.Values)
		{
			if ( ship_id == ship_data.ship_id )
			{
				++num;
			}
		}
		// The count is appended directly to the localized prefix; it is 0 when no owned ship
		// matches.
		this.m_num.text = Localization.Get("ITEM_BOX_BUTTON_NUM") + num;
	}

	/// <summary>
	/// アイコン表示
	/// </summary>
	/// <param name="ship_id"></param>
	private void SetIcon(int ship_id)
	{
		// Starts at -1 so that any matching ship, even at level 0, replaces it; a later ship with
		// an equal level does not replace an earlier one. With no match, SetShip receives null.
		int level = -1;
		SvShipAllData ship_all_data = null;
		foreach (SvShipAllData ship_data in UserDataManager.Ships.Values)
		{
			if (ship_id != ship_data.ship_id)
				continue;

			if (ship_data.level <= level )
				continue;

			level = ship_data.level;
			ship_all_data = ship_data;
		}

		if( m_icon == null )
		{
			m_icon = ShipIcon.Create();
			m_icon.transform.parent = m_icon_root;
			m_icon.transform.localPosition = Vector3.zero;
			m_icon.transform.localScale = Vector3.one;
		}

		m_icon.SetShip(ship_all_data, false);
	}
}
