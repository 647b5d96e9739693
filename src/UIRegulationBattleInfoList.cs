/*
 * Builds the scrolling list of regulation conditions and shows it only after its textures load.
 * SetInfo clones either an icon table (rows with images) or the title label template (text-only
 * rows) under the table, starts loading every image path, and points the per-frame Procedure at
 * WaitForLoad. When loading ends, WaitForLoad fills the icon tables and starts ResetPosition,
 * which sizes the background, lays out the table and reveals it. OnDestroy unloads the same paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIRegulationBattleInfoList : MonoBehaviour
{
	[SerializeField]
	UITable m_table;

	[SerializeField]
	UIScrollView m_scroll_view;

	[SerializeField]
	UISprite m_title;

	[SerializeField]
	UIRegulationBattleWindowIconTable m_icon_table;

	[SerializeField]
	UIEventListener[] m_back_btn;

	[SerializeField]
	UITexture m_banner;

	[SerializeField]
	UILabel m_banner_title;

	[SerializeField]
	UISprite m_bg;

	private System.Action m_on_close;

	/// <summary>
	/// Stays null when there are no image paths, which WaitForLoad treats as already loaded.
	/// </summary>
	private IEnumerator m_wait_for_load = null;

	private string[] m_tex_pathes;

	private Procedure m_proc = new Procedure();

	private SvGachaLineup[] m_lineup;

	private List<UIRegulationBattleWindow.ConditionData> m_condition_data_list;
	private int m_regulation_id;

	/// <summary>
	/// Table, background and scroll bar stay hidden until ResetPosition reveals them.
	/// </summary>
	void Awake()
	{
		m_banner_title.text = string.Empty;
		SetActiveStatus(false);

		foreach (var back in m_back_btn) {
			back.onClick = OnClick_Close;
		}

		m_title.GetComponent<UILabel>().text = string.Empty;
	}

	public void SetInfo(List<UIRegulationBattleWindow.ConditionData> condition_data_list, int regulation_id)
	{
		// A null or empty list never schedules WaitForLoad, so the list stays hidden.
		if (condition_data_list == null || condition_data_list.Count < 1) {
			return;
		}

		m_condition_data_list = condition_data_list;
		m_regulation_id = regulation_id;
		for (int i = 0; i < m_condition_data_list.Count; i++) {
			if (m_condition_data_list[i].image_path_list != null
				&& 0 < m_condition_data_list[i].image_path_list.Count) {
				// Icon tables start inactive and are only shown by ResetPosition, after their grid
				// is repositioned.
				m_condition_data_list[i].icon_table = GameObject.Instantiate(m_icon_table);
				m_condition_data_list[i].icon_table.name = i.ToString("000") + "_images";
				m_condition_data_list[i].icon_table.transform.SetParent(m_table.transform, false);
				m_condition_data_list[i].icon_table.transform.Translate(Vector3.zero);
				m_condition_data_list[i].icon_table.transform.localScale = Vector3.one;

				m_condition_data_list[i].icon_table.SetText(m_condition_data_list[i].title);

				m_condition_data_list[i].icon_table.gameObject.SetActive(false);
			} else {
				UISprite sprite = new UISprite();
				sprite = GameObject.Instantiate(m_title);
				sprite.name = i.ToString("000") + "_text";
				sprite.transform.SetParent(m_table.transform, false);
				sprite.transform.Translate(Vector3.zero);
				sprite.transform.localScale = Vector3.one;

				sprite.GetComponent<UILabel>().text = m_condition_data_list[i].title;
			}
		}

		// Templates are hidden only after all clones exist, so text clones stay active;
		// ResetPosition still reads m_title.height.
		m_title.gameObject.SetActive(false);
		m_icon_table.gameObject.SetActive(false);

		m_tex_pathes = CreateTexturePathList(m_condition_data_list);
		if (0 < m_tex_pathes.Length) {
			m_wait_for_load = AssetBundleManager.WaitForLoad(m_tex_pathes);
		}

		// Update now runs WaitForLoad each frame through m_proc.
		m_proc.Func = WaitForLoad;
	}

	public string GetShipImagePath(int ship_id)
	{
		ClShipLevelData ship_level_data = DataTableManager.GetLevelData<ClShipLevelData>(ship_id, 1);
		if (ship_level_data == null) {
			return string.Empty;
		}

		return BtlDef.SHIP_TEX_PATH + ship_level_data.texture_name + ".png";
	}
	private string[] CreateTexturePathList(List<UIRegulationBattleWindow.ConditionData> m_condition_data_list)
	{
		List<string> paths = new List<string>();
		for (int i = 0; i < m_condition_data_list.Count; i++) {
			if (m_condition_data_list[i].image_path_list == null) {
				continue;
			}

			for (int j = 0; j < m_condition_data_list[i].image_path_list.Count; j++) {
				paths.Add(m_condition_data_list[i].image_path_list[j]);
			}
		}

		return paths.ToArray();
	}

	private void WaitForLoad()
	{
		// Advances the load iterator one step per frame and returns while it still has steps.
		if (m_wait_for_load != null && m_wait_for_load.MoveNext()) {
			return;
		}

		// Only rows with an icon table get items, each added with the row's type, the regulation
		// id and the ship flag, and then the background is resized to fit.
		for (int i = 0; i < m_condition_data_list.Count; i++) {
			if (m_condition_data_list[i].icon_table == null) {
				continue;
			}

			for (int j = 0; j < m_condition_data_list[i].image_id_list.Count; j++) {
				m_condition_data_list[i].icon_table.AddItem(m_condition_data_list[i].image_id_list[j], m_condition_data_list[i].type, m_regulation_id, m_condition_data_list[i].is_ship);
			}
			m_condition_data_list[i].icon_table.AdjustBgSize();
		}
		// Clearing Func stops Update from calling WaitForLoad again, so ResetPosition starts once.
		m_proc.Func = null;
		StartCoroutine(ResetPosition());
	}

	IEnumerator ResetPosition()
	{
		// Base height is the banner plus two title rows, each with padding; for example, banner
		// 100, title 30 and padding 10 give 180.
		float bg_height = m_banner.height + m_title.height + m_table.padding.y +		//	バナー＋秘匿条件テキストの高さ＋
						m_title.height + m_table.padding.y;

		for (int i = 0; i < m_condition_data_list.Count; i++) {
			// A text-only row adds one title height plus padding.
			if (m_condition_data_list[i].icon_table == null) {
				bg_height += m_title.height + m_table.padding.y;
				continue;
			}

			m_condition_data_list[i].icon_table.m_grid.GetComponent<UIGrid>().Reposition();
			m_condition_data_list[i].icon_table.gameObject.SetActive(true);

			bg_height += m_condition_data_list[i].icon_table.m_bg.GetComponent<UISprite>().height + m_table.padding.y;
		}
		// Padding is added once more per row; with 3 rows and padding 10, that adds 30.
		m_bg.height = (int)bg_height + (m_condition_data_list.Count * (int)m_table.padding.y);

		m_table.Reposition();

		m_banner_title.text = Localization.Get("REGULATION_BATTLE_BANNER_TITLE"); 
		SetActiveStatus(true);

		m_scroll_view.ResetPosition();

		yield return null;
	}

	private void SetActiveStatus(bool is_active)
	{
		m_table.gameObject.SetActive(is_active);
		m_bg.gameObject.SetActive(is_active);
		gameObject.GetComponent<UIDragScrollView>().scrollView.verticalScrollBar.gameObject.SetActive(is_active);
	}

	void OnClick_Close(GameObject go)
	{
		if (m_on_close != null) {
			m_on_close();
		}
	}

	void Update()
	{
		m_proc.Execute();
	}


	/// <summary>
	/// Releases the paths SetInfo asked to load. This is skipped when SetInfo never built the list.
	/// </summary>
	void OnDestroy()
	{
		if (m_tex_pathes != null) {
			AssetBundleManager.UnloadFile(m_tex_pathes);
		}
	}


}
