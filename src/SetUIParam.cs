/*
 * Fills a level, max level and name panel from ship or landmark data. SetShip clamps the shown
 * level and takes the deco sprite from the ship's color, while SetLandmark shows the level
 * unclamped and uses color 0. Set activates the object and writes only the labels that are
 * assigned.
 */
using UnityEngine;

public class SetUIParam : MonoBehaviour
{
	[SerializeField]
	public UILabel m_level;

	[SerializeField]
	public UILabel m_level_value;

	[SerializeField]
	public UILabel m_max_level_value;

	[SerializeField]
	public UILabel m_name;

	[SerializeField]
	public UISprite m_level_deco;

	public void SetShip(int ship_id, int now_level)
	{
		// Clamps the shown level between 1 and the ship's maximum, for example with a maximum of
		// 10, 0 becomes 1 and 12 becomes 10. The max label instead uses the length of the ship's
		// level array.
		int shown_level = Mathf.Clamp(now_level, 1, ShipUtil.GetShipLevelMax(ship_id));
		SvShipData ship_data = BaseDataManager.GetSvShipData(ship_id);
		int max_level = ship_data.level.Length;
		this.Set(shown_level, max_level, ship_data.ship_name);
		this.SetDeco(ship_data.color);
	}

	public void SetLandmark(int landmark_id, int now_level)
	{
		SvLandmarkData landmark_data = BaseDataManager.GetBaseData().landmarkList[landmark_id];
		int max_level = landmark_data.level.Length;
		this.Set(now_level, max_level, landmark_data.landmark_name);
		this.SetDeco(0);
	}

	public void Set(int now_level, int max_level, string name)
	{
		base.gameObject.SetActive(true);
		if (this.m_level != null)
		{
			this.m_level.text = Localization.Get("SHIP_SET_UI_LEVEL");
		}
		if (this.m_level_value != null)
		{
			this.m_level_value.text = now_level.ToString();
		}
		if (this.m_max_level_value != null)
		{
			string format = Localization.Get("SHIP_SET_UI_MAX_LEVEL");
			this.m_max_level_value.text = string.Format(format, max_level);
		}
		if (this.m_name != null)
		{
			this.m_name.text = name;
		}
	}

	/// <summary>
	/// The color table is only read when a deco sprite is assigned.
	/// </summary>
	private void SetDeco(int color_id)
	{
		if (this.m_level_deco != null)
		{
			ColorTypeData data = DataTableManager.GetData<ColorTypeData>(color_id);
			this.m_level_deco.spriteName = data.level_deco_tex_name;
		}
	}
}
