/*
 * Writes an area name to the name and shadow labels, and "海域" plus the area id to the number
 * label.
 */
using UnityEngine;

public class MapOpenAnimation : MonoBehaviour
{
	public UILabel m_area_name;
	public UILabel m_area_name_shadow;
	public UILabel m_area_number;

	public void SetAreaName(string name, int area_id)
	{
		m_area_name.text = name;
		m_area_name_shadow.text = name;
		m_area_number.text = "海域" + area_id;
	}
}
