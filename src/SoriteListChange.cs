/*
 * Switches the sortie pool list type with a single button and stores the choice in PlayerPrefs
 * under SORTIE_LIST_TYPE, so Activate restores it, or 0 when nothing is stored. Each press
 * advances the type, wraps to SHIP_HERO on reaching MAX, applies it to the window and saves it.
 */
using UnityEngine;

/// <summary>
/// リスト切替
/// </summary>
public class SoriteListChange : SortieSelectAddOnBase
{
	public UISprite[] m_selected_item;

	public UIEventListener m_change_button;

	private SortieSelectWindow.POOL_LIST_TYPE m_list_type;

	/// <summary>
	/// 初期化処理
	/// </summary>
	/// <param name="sortie_select"></param>
	/// <param name="situation"></param>
	/// <returns></returns>
	public override bool Init(SortieSelectWindow sortie_select, SITUATION situation)
	{
		return base.Init(sortie_select, situation);
	}

	/// <summary>
	/// 活動
	/// </summary>
	/// <param name="sortie_select"></param>
	public override void Activate(SortieSelectWindow sortie_select)
	{
		m_list_type = (SortieSelectWindow.POOL_LIST_TYPE)PlayerPrefs.GetInt("SORTIE_LIST_TYPE", 0);
		this.SetSelectItem(m_list_type);

		m_change_button.onClick = (GameObject go) =>
		{
			m_list_type++;
			if (m_list_type == SortieSelectWindow.POOL_LIST_TYPE.MAX)
			{
				m_list_type = SortieSelectWindow.POOL_LIST_TYPE.SHIP_HERO;
			}

			this.SetSelectItem(m_list_type);

			PlayerPrefs.SetInt("SORTIE_LIST_TYPE", (int)m_list_type);
		};

		base.Activate(sortie_select);
	}

	private void SetSelectItem(SortieSelectWindow.POOL_LIST_TYPE list_type)
	{
		m_sortie_select.ChangePoolListType(list_type);

		// Exactly three markers are updated: the one whose index equals the list type gets
		// common_frame_63 and the others get common_frame_62, so m_selected_item needs at least
		// three entries.
		for (int i = 0; i < 3; i++)
		{
			if (i == (int)list_type)
			{
				m_selected_item[i].spriteName = "common_frame_63";
			}
			else
			{
				m_selected_item[i].spriteName = "common_frame_62";
			}
		}
	}
}
