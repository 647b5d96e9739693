/*
 * Hands this add-on's grid, wall listener and animator to the owning SortieSelectWindow in Init,
 * before the base Init runs. Tapping the wall sends OnClick to the window's enemy wave list
 * button, but only while that button exists and is active in the hierarchy, so the wall acts like
 * a press of the button.
 */
using UnityEngine;

/// <summary>
/// 敵ウェーブ
/// </summary>
public class SoriteEnemyWave : SortieSelectAddOnBase
{
	public UIGrid m_grid;

	public UIEventListener m_wall;

	public Animator m_anime;

	/// <summary>
	/// 初期化処理
	/// </summary>
	/// <param name="sortie_select"></param>
	/// <param name="situation"></param>
	/// <returns></returns>
	public override bool Init(SortieSelectWindow sortie_select, SITUATION situation)
	{
		sortie_select.m_enemy_wave_list_root = m_grid.transform;

		sortie_select.m_enemy_wave_close_button = m_wall;

		sortie_select.m_enemy_wave_animation_trigger.animator = m_anime;

		m_wall.onClick = (GameObject go) =>
		{
			if (sortie_select.m_enemy_wave_list_button != null && sortie_select.m_enemy_wave_list_button.gameObject.activeInHierarchy)
			{
				sortie_select.m_enemy_wave_list_button.gameObject.SendMessage("OnClick");
			}
		};

		return base.Init(sortie_select, situation);
	}

	/// <summary>
	/// 活動
	/// </summary>
	/// <param name="sortie_select"></param>
	public override void Activate(SortieSelectWindow sortie_select)
	{
		base.Activate(sortie_select);
	}
}
