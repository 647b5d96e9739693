/*
 * Shows a location's treasure points as a row of icons, one per point, with the robbed ones
 * dimmed, or hides the row when the location data says points are hidden. Setup decides hiding
 * once, and later SetIcons calls redraw the row unless it is hidden.
 */
using System.Collections.Generic;
using UnityEngine;


public class GvgTresureIconLineUp: MonoBehaviour {

	[SerializeField] UIGrid m_grid;
	[SerializeField] UISprite m_icon;
	[SerializeField] UILabel m_label;
	[SerializeField] GameObject m_list_root;
	[SerializeField] UIButton m_button;

	private List<UISprite> m_icon_list;

	const string SYMBOL_ICON_BG = "map_symbol_icon_gvg_02";
	const string SYMBOL_ICON_BG_ENEMY = "map_symbol_icon_gvg";
	private bool hide_point;

	public bool IsHide {
		get {
			return hide_point;
		}
	}

	//========================
	// MonoBehaviour methods
	//========================

	private void Awake() {
		// m_icon is only a template: it is moved under this object and deactivated, and CreateIcon
		// clones it.
		m_icon_list = new List<UISprite>();
		m_icon.transform.parent = this.transform;
		m_icon.gameObject.SetActive(false);

	}

	//=========================
	// public methods
	//=========================

	public void Setup(SvGvGLocation location_data) {

        // When hidden, every later SetIcons call returns early, so the counts passed in are
        // ignored.
        hide_point = location_data.hide_point == 1;

        if (!hide_point) {
            m_list_root.SetActive(true);
            m_button.normalSprite = SYMBOL_ICON_BG;
            SetIcons(location_data.point_max, location_data.point_robbed);
        } else {
            m_list_root.SetActive(false);
            m_button.normalSprite = SYMBOL_ICON_BG_ENEMY;
        }
	}

	public void SetIcons(int point_max, int point_robbed) {

		if (hide_point) {
			return;
		}

		if (m_icon_list != null) {
			m_icon_list.Clear();
		}

		// Example: point_max 5 and point_robbed 2 give base_point 3, so icons 0 to 2 are white and
		// icons 3 and 4 are dimmed.
		int base_point = point_max - point_robbed;

		for (int i = 0; i < point_max; i++) {

			// Existing grid children are reused by index; only missing ones are cloned from the
			// template.
			Transform icon_trans = m_grid.GetChild(i);
			UISprite icon = null;

			if (icon_trans != null) {
				icon = icon_trans.GetComponent<UISprite>();
			} else {
				icon = CreateIcon();
				m_grid.AddChild(icon.transform);
				icon.transform.localScale = Vector3.one;
				icon.transform.localPosition = Vector3.zero;
				icon.transform.localRotation = Quaternion.identity;
			}

			// Color.gray / 2 halves every channel, alpha included, so robbed icons are darker and
			// half transparent.
			Color color = ( i < base_point ) ? Color.white : Color.gray / 2;
			icon.color = color;
			m_icon_list.Add(icon);
		}

		m_grid.enabled = true;
		m_grid.repositionNow = true;
	}


	private void RemoveIcons() {
		if (m_icon_list != null) {
			foreach (var icon in m_icon_list) {
				Destroy(icon.gameObject);
			}
			m_icon_list.Clear();
		}
	}

	private UISprite CreateIcon() {
		// The clone is activated because the template it copies was deactivated in Awake.
		GameObject go = GameObject.Instantiate(m_icon.gameObject);
		go.SetActive(true);
		UISprite us = go.GetComponent<UISprite>();
		return us;
	}
}
