/*
 * Plays scripted dramas during quest battles. Load reads the drama list from the battle start data
 * and keeps a done flag for each entry. Exec checks the not-yet-done entries in order on each call
 * and starts at most one per call. A satisfied condition marks its entry done whether or not the
 * drama plays. When it plays, EventDramaEnd keeps battle time stopped until the drama manager
 * reports it has finished.
 */
using UnityEngine;
using System.Collections;

public class BtlEventDrama : MonoBehaviour
{
	/// <summary>
	/// Parallel to m_event_data. Init clears it, so every entry can fire again.
	/// </summary>
	private bool[] m_is_done;
	private SvBattleEventDramaData[] m_event_data;
	private bool m_is_drama_skip;

	/// <summary>
	/// データロード
	/// </summary>
	public void Load()
	{
		if( !BtlMain.GetBtlMain().IsQuestBattle() ) return;
		SvQuestData svQuestData = QuestUtil.GetLastBaseQuest();
		SvQuestAllData currentUserQuest = QuestUtil.GetLastUserQuest();
		if( svQuestData == null || currentUserQuest == null ) return;
		m_event_data = BtlMain.GetBtlMain().m_start_data.drama;
		
		if (m_event_data == null) return;
		
		m_is_done = new bool[m_event_data.Length];
		// Dramas are skipped only when the skip setting is on and this quest has already been
		// cleared.
		m_is_drama_skip = GameFunction.IsSkipDrama() && currentUserQuest.is_cleared==1;
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		if (m_event_data == null) return;
		for (int i = 0; i < m_is_done.Length; i++)
		{
			m_is_done[i] = false;
		}
	}
	
	/// <summary>
	/// 実行
	/// </summary>
	public void Exec()
	{
		if (m_event_data == null) return;
		CheckCondition();
	}

	/// <summary>
	/// 条件検査
	/// </summary>
	private void CheckCondition()
	{
		bool ret = false;
		for( int i=0; i<m_is_done.Length; ++i ) {
			if( m_is_done[i] == false ) {
				ret = this.CheckConditionOne( ref m_is_done[i], m_event_data[i] );
				// Stopping after the first trigger means two entries met on the same frame fire on
				// consecutive calls.
				if( ret ) {
					break;
				}
			}
		}
	}

	/// <summary>
	/// 個別条件検査
	/// </summary>
	private bool CheckConditionOne( ref bool is_done, SvBattleEventDramaData event_data )
	{
		if( event_data.condition_type == 0 ) return false;	// 使用しない
		
		bool ret = false;
		
		// Types outside 1-4 leave ret false, so, like type 0, they never fire and are checked
		// again on each call.
		switch( event_data.condition_type ) {
		case 1:	// タイマー
			ret = CheckConditionOne_TIME( event_data );
			break;
		case 2:	// キャラHP
			ret = CheckConditionOne_CHARA_HP( event_data );
			break;
		case 3:	// 自分ダメージ
			ret = CheckConditionOne_DAMAGE( event_data, 1 );
			break;
		case 4:	// 敵ダメージ
			ret = CheckConditionOne_DAMAGE( event_data, 0 );
			break;
		}
		
		if( ret )
		{
			is_done = true;

			if (m_is_drama_skip == false) {
				SingletonBase<DramaDataManager>.Instance.Load (event_data.drama_name, true);
				StartCoroutine (EventDramaEnd ());
			}

			return true;
		}
		return false;
	}
	/// <summary>
	/// タイマー condition_type="1"
	/// </summary>
	/// <param name="event_data"></param>
	/// <returns></returns>
	private bool CheckConditionOne_TIME( SvBattleEventDramaData event_data )
	{
		float timer;
		timer = BtlMain.GetBtlMain().m_game_param.m_timer;
		
		// The timer is truncated before the comparison. For example, 29.7 becomes 29, which fires
		// when val1 is 30.
		if( (int)timer < event_data.val1 )
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// キャラHP condition_type="2"
	/// </summary>
	/// <param name="event_data"></param>
	/// <returns></returns>
	private bool CheckConditionOne_CHARA_HP( SvBattleEventDramaData event_data )
	{
		CharaHero hero = null;
		// Looks for the hero on player index 1 whose id equals val1. If none is found, the
		// condition is false.
		for (int i = 0; i < BtlMain.GetBtlMain().m_player[1].m_hero.Length; i++)
		{
			CharaHero item = BtlMain.GetBtlMain().m_player[1].m_hero[i];
			if( item == null ) continue;
			if (item.m_hero_id == event_data.val1)
			{
				hero = item;
				break;
			}
		}
		if( hero != null )
		{
			// HP is compared as a percentage. For example, a remaining rate of 0.25 gives 25,
			// which fires when val2 is 30.
			float rate = hero.GetRemainHPRate() * 100.0f;
			if (rate < event_data.val2)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// ダメージ condition_type="3" val1:自分 condition_type="4" val1:敵
	/// </summary>
	/// <param name="event_data"></param>
	/// <param name="player_type"></param>
	/// <returns></returns>
	private bool CheckConditionOne_DAMAGE( SvBattleEventDramaData event_data, int player_type )
	{
		float rate = BtlMain.GetBtlMain().m_game_param.m_ship_hps[player_type].GetRatio();
		rate *= 100.0f;
		if( rate < (float)event_data.val1 )
		{
			return true;
		}
		
		return false;
	}

	private IEnumerator EventDramaEnd()
	{
		// Battle time stays stopped until IsFinished turns true. Meanwhile, CalcAnimationList
		// advances the UI animations once per frame.
		BtlMain.GetBtlMain().SetDramaTimeStop();
		yield return null;
		
		while (!DramaDataManager.IsFinished)
		{
			BtlMain.GetBtlMain().m_ui_anim_time_scale.CalcAnimationList();
			yield return null;
		}

		BtlMain.GetBtlMain().SetDramaTimeStart();
	}
}
