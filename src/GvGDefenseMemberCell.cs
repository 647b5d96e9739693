/*
 * Fills one guild member's defense deck row. Each ship, up to the number of slot objects, gets a
 * ShipIcon placed in the matching slot, which is then activated, and the member name is written
 * last.
 */
using UnityEngine;

public class GvGDefenseMemberCell : MonoBehaviour
{
	[SerializeField]
	protected UILabel m_member_name;

	[SerializeField]
	protected GameObject[] m_ship_icons;

	public void SetUp(SvShipAllData[] member_deck, string member_name, GvGDefenseSettingWindow window)
	{
		if (member_deck != null)
		{
			for (int i = 0; i < member_deck.Length; i++)
			{
				// Ships beyond the available slots are dropped.
				if (i >= this.m_ship_icons.Length)
				{
					break;
				}
				SvShipAllData ship_data = member_deck[i];
				// A null ship leaves its slot inactive, and the ships after it keep their own slot
				// positions.
				if (ship_data == null)
				{
					continue;
				}
				ShipIcon ship_icon = ShipIcon.Create();
				ship_icon.SetShip(ship_data, false);
				ship_icon.SetHeroIcon(ship_data);
				Transform icon_transform = ship_icon.transform;
				Transform slot_transform = this.m_ship_icons[i].transform;
				this.m_ship_icons[i].SetActive(true);
				icon_transform.parent = slot_transform;
				icon_transform.localPosition = Vector3.zero;
				icon_transform.localRotation = Quaternion.identity;
				icon_transform.localScale = Vector3.one;
			}
		}
		this.m_member_name.text = member_name;
	}
}
