/*
 * Map cell for a regular event area. It writes the title into both title labels, picks a
 * background sprite, forwards area ids to the optional raid info and stores the event id. It also
 * switches between the plain title layout and a layout with a time label, depending on the event
 * term.
 */
using System;
using UnityEngine;

public class MapRegularEventAreaCell : MonoBehaviour{

	public UILabel m_title;
	public UISprite m_area_bg;
	public UIButtonLock_Tutorial m_tutorial_lock;
	public UIButtonLock_Tutorial2 m_tutorial_lock2;
	public UIButtonLock_ServerLock m_server_lock;
	public MapEventAreaCellBadge m_badge;
	public RaidBossAreaInfo m_raid;
	//レイド以外の時の表示
	public Transform root_title;
	public Transform root_title2;
	public UILabel m_title2;
	public UILabel m_time_limit;
	public UISprite m_bg;

	private int m_event_id;

	public void SetTitle(string title) {
		m_title.text = title;
		m_title2.text = title;
	}

	/// <summary>
	/// index must be 0 to 7 and picks event_bg_01 to event_bg_08, so index 2 gives event_bg_03.
	/// </summary>
	public void SetBG(int index) {
		string[] BG_LIST = new string[]{
			"event_bg_01","event_bg_02","event_bg_03","event_bg_04",
			"event_bg_05","event_bg_06","event_bg_07","event_bg_08",
		};
		m_area_bg.spriteName = BG_LIST[index];
	}

	public void SetAreaID(int area_id) {
		if(m_raid != null){
			m_raid.SetAreaID(area_id);
		}
	}

	public void SetAreaIDs(int[] area_ids) {
		if(m_raid != null){
			m_raid.SetAreaIDs(area_ids);
		}
	}

	public void SetEventID(int event_id) {
		m_event_id = event_id;
	}

	public int GetEventID() {
		return m_event_id;
	}

	/// <summary>
	/// A positive end time shows the second layout, with the end date formatted by the localized
	/// pattern. Zero or a negative value shows the plain title with empty time text.
	/// </summary>
	public void SetTermEndTime(long term_end) {
		if(0 < term_end) {
			root_title.gameObject.SetActive(false);
			root_title2.gameObject.SetActive(true);
			m_time_limit.text = TimeUtil.GetDateTime(term_end).ToString(Localization.Get("MAP_UI_SPECIAL_EVENT_EXPIRE"));
		}
		else{
			root_title.gameObject.SetActive(true);
			root_title2.gameObject.SetActive(false);
			m_time_limit.text = string.Empty;
		}
	}

	/// <summary>
	/// Before the start it shows the start date, and between start and end it shows the end date.
	/// After the end it falls back to the plain title with empty time text.
	/// </summary>
	public void SetTerm(long term_start, long term_end) {
		if(TimeManager.CurrentTime < term_start) {
			root_title.gameObject.SetActive(false);
			root_title2.gameObject.SetActive(true);
			DateTime date = TimeUtil.GetDateTime(term_start);
			m_time_limit.text = string.Format(Localization.Get("REGULATION_BATTLE_START_TERM_TEXT"), date);
		} else if(TimeManager.CurrentTime < term_end) {
			root_title.gameObject.SetActive(false);
			root_title2.gameObject.SetActive(true);
			DateTime date = TimeUtil.GetDateTime(term_end);
			m_time_limit.text = string.Format(Localization.Get("REGULATION_BATTLE_END_TERM_TEXT"), date);
		} else {
			root_title.gameObject.SetActive(true);
			root_title2.gameObject.SetActive(false);
			m_time_limit.text = string.Empty;
		}
	}

}
