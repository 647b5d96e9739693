/*
 * Holds the UI parts of one area entry in the area-select list, sets its background from an atlas
 * either by sprite name or through an area-ID lookup table, and passes the area ID on to an
 * optional raid-info component.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapAreaJumpCell : MonoBehaviour 
{
	public UILabel m_title;
	public UICustomLabel m_product_gold;
	public UICustomLabel m_product_food;
	public UISprite m_complete_icon;
	public GameObject m_badge;
	public UISprite m_area_bg;
	public RaidBossAreaInfo m_raid;

	/// <summary>
	/// Only the IDs listed here change the sprite; for any other ID, SetBG(int) leaves whatever
	/// sprite was set before, such as the name-based one.
	/// </summary>
	Dictionary<int, string> sprite_name = new Dictionary<int, string>()
	{
		{1000001,"area_bg_01"},
		{1000002,"area_bg_02"},
		{1000003,"area_bg_03"},
		{1000004,"area_bg_04"},
		{1000005,"area_bg_05"},
		{1000006,"area_bg_06"},
		{1000007,"area_bg_07"},
		{1000010,"area_bg_08"},
		{1000011,"area_bg_09"},
		{1000012,"area_bg_10"},
		{1000013,"area_bg_11"},
		{1000014,"area_bg_12"},
		{1000015,"area_bg_13"},
		{1000016,"area_bg_14"},
		{100, "event_bg_01"},
	};

	public void SetUiAtlas(UIAtlas uiAtlas)
	{
		m_area_bg.atlas = uiAtlas;
	}

	public void SetBG(string spriteName)
	{
		m_area_bg.spriteName = spriteName;
	}

	public void SetBG(int area_id)
	{
		if(sprite_name.ContainsKey(area_id))
		{
			m_area_bg.spriteName = sprite_name[area_id];
		}
	}

	public void SetAreaID(int area_id)
	{
		// m_raid may be unassigned in the prefab; in that case the area ID is simply not passed
		// on.
		if (m_raid != null)
		{
			m_raid.SetAreaID(area_id);
		}
	}
}
