/*
 * Shows a dialog with the heroes that have a special battle effect in the player's current
 * conquest term, and that term's schedule. CreateAndOpen builds the dialog from its prefab and
 * fills it at once. OpenWindow reads the term id a single time, and both the hero list and the
 * schedule use it.
 */
using System;
using UnityEngine;

public class ConquestHeroSpecialEffectInfoWindow : WindowContentBase
{
	[SerializeField]
	UIScrollView	m_scroll_view;
	[SerializeField]
	UIGrid			m_grid;
	[SerializeField]
	UILabel			m_explanation_txt;
	[SerializeField]
	UILabel			m_schedule_title_txt;
	[SerializeField]
	UILabel			m_schedule_txt;

	int				m_term_id;

	protected override void OnClosed()
	{
		base.OnClosed();
		// The window is destroyed once it closes, so each CreateAndOpen makes a new instance.
		DestroyWindow();
	}

	// インスタンスの作成と,ウィンドウのOpen(Setup関数の後に呼ぶ)
	public static ConquestHeroSpecialEffectInfoWindow CreateAndOpen()
	{
		string window_prefab = "Assets/Resources/Prefabs/Interfaces/Sim/conquest_hero_special_effect_info_window.prefab";
		var window = WindowBase.Create<ConquestHeroSpecialEffectInfoWindow>(window_prefab, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
		window.OpenWindow();
		return window;
	}
	
	private void OpenWindow()
	{
		SetTitle( Localization.Get("CONQUEST_HERO_SPECIAL_EFFECT_INFO_WINDOW_TITLE") );
		m_explanation_txt.text	= Localization.Get("CONQUEST_HERO_SPECIAL_EFFECT_INFO_WINDOW_EXPLANATION");

		m_term_id = UserDataManager.Conquest.term_id;

		SetHeroEffectList();

		SetSchedule();
	}

	private void SetHeroEffectList()
	{
		// 通常データからデータ搾取
		var list = BaseDataManager.GetConquestBattleHeroEffect(m_term_id);
		// A missing list leaves the grid empty, and null entries are skipped.
		if ( list == null ){
			return;
		}
		for ( int i = 0 ; i < list.Count ; ++i ){
			var result = list[i];
			if ( result == null ){
				continue;
			}
			HeroIcon icon = HeroIcon.Create();
			// Every icon shows its hero at level 1 with the normal awakening state, and the level
			// label is hidden.
			icon.SetHero(result.hero_id, 1, HeroUtil.IsAwoken(HeroAwakeningTypeDef.Normal), 0, 0,0, false);	// 表示項目数が多いと邪魔に感じるのでレベルを非表示
			icon.SetActiveHeroLevel(false);
			icon.SetConquestBattleSpecialEffectText();	// アイコンに合わせて、特殊効果テキストを表示する
			m_grid.AddChild(icon.transform);
			icon.SetDepth(3);
			// The scale is set back to one after the icon is placed under the grid.
			icon.transform.localScale = Vector3.one;
		}
		// Layout and scrollbars are refreshed once, after all the icons are added.
		m_grid.repositionNow = true;
		m_scroll_view.UpdateScrollbars();
		// 一旦一番左に持って行く
		m_scroll_view.ResetPosition();
	}

	private void SetSchedule()
	{
		m_schedule_title_txt.text	= Localization.Get("CONQUEST_HERO_SPECIAL_EFFECT_INFO_WINDOW_SCHEDULE_TITLE");
		// Cleared first, so an unknown term leaves the schedule blank.
		m_schedule_txt.text			= string.Empty;

		SvConquestTermBase term = BaseDataManager.GetConquestTerm( m_term_id );
		if ( term == null ){
			return;
		}

		// provision_start_time and last_sally_time are passed as the two arguments of the
		// localized term text.
		DateTime start_time		= TimeUtil.GetDateTime(term.provision_start_time, true);
		DateTime end_time 		= TimeUtil.GetDateTime(term.last_sally_time, true);
		m_schedule_txt.text 	= String.Format(Localization.Get("REGULATION_BATTLE_TERM_TEXT"), start_time, end_time);
	}
}
