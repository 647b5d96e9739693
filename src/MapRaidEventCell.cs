/*
 * Map cell for a raid event that shows a title, a background texture and a remaining-time label.
 * On Start it clears the time text and sets up the optional raid boss info.
 */
using System.Collections;
using UnityEngine;

public class MapRaidEventCell : MonoBehaviour {
	[SerializeField] UILabel m_title;
	[SerializeField] UILabel m_remain_time;
	[SerializeField] AsyncTexture m_texture;
	[SerializeField] RaidHeroBossAreaInfo m_raid;

	void Start() {
		m_remain_time.text = string.Empty;

		if( m_raid != null ) {
			m_raid.Setup();
		}
	}
	
	public void SetTitle(string text) {
		// The given title shows during the raid period or once the user's level reaches the
		// required level. Otherwise a no-enemy text replaces it.
		if(Raid.Util.IsRaidPeriod() || UserDataManager.Param.level >= Raid.Util.GetRaidHeroRequireLevel()) {
			m_title.text = text;
		} else {
			m_title.text = Localization.Get("MAP_UI_EVENT_AREA_UI2_RAID_NO_ENEMY");
		}
	}

	public void SetBG(string filename) {
		m_texture.SetTexture("Assets/Download/Textures/EventBg/" + filename + ".png");
	}

	/// <summary>
	/// Each tick converts the milliseconds left into a remaining-time label. Once the end passes it
	/// shows the time-up text and stops. A nonpositive end does nothing.
	/// </summary>
	private IEnumerator UpdateRemainTime(long end, WaitForSeconds wait_sec) {
		if(end > 0) {
			while(true) {
				long now = TimeManager.CurrentTime;
				if(end > now) {
					string remain_time = Raid.Text.RemainTime((long)TimeUtil.MillisecToSecond(end - now));
					if(string.IsNullOrEmpty(remain_time)) {
						// An empty remaining-time string waits for the next tick before
						// trying again.
						yield return wait_sec;
						continue;
					}
					m_remain_time.text = remain_time;
				} else {
					m_remain_time.text = Raid.Text.TimeUp();
					break;
				}
				yield return wait_sec;
			}
		}
	}
}
