/*
 * Label showing which raid bosses appear in one or more map areas, with its background width
 * computed from the icon count and the format length. The object starts hidden and is shown only
 * when at least one icon is found during the raid period; otherwise it is left as it was.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// レイドボスエリア情報表示
/// </summary>
public class RaidBossAreaInfo : MonoBehaviour {
	private const int IconWidth = 32;
	private const int IconSpaceWidth = 4;
	private const int CharaWidth = 16;

	[SerializeField] private UICustomLabel m_info = null;
	[SerializeField] private UISprite m_bg = null;

	/// <summary>
	///	タグを空にしてアクティブをoff
	/// </summary>
	private void Awake() {
		m_info.SetTagText(string.Empty);
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// 指定したエリアIDのボスアイコンを表示
	/// </summary>
	/// <param name="area_id">エリアID</param>
	public void SetAreaID(int area_id) {
		if (!Raid.Util.IsRaidPeriod()) { return; }
		if (Raid.Util.IsRaidArea(area_id)) {
			// Unlike SetAreaIDs, duplicate icons are kept.
			var icons = Raid.Util.GetBossIconNamesByAreaID(area_id, IconWidth);
			if (icons != null) {
				int spWidth = 0;
				string text = string.Empty;
				foreach (var icon in icons) {
					text += icon;
					spWidth += IconWidth;
				}
				if (!string.IsNullOrEmpty(text)) {
					string fmt = Localization.Get("RAID_AREA_INFO");
					m_info.SetTagText(string.Format(fmt, text));
					// Width example: for a format of 8 characters after removing {0}, charLen is
					// 9; with two icons the width is 2*32 + 9*16 + 2*4 = 216.
					int charLen = fmt.Replace("{0}",string.Empty).Length + 1;
					m_bg.width = spWidth + charLen * CharaWidth + icons.Length * IconSpaceWidth;
					this.gameObject.SetActive(true);
				}
			}
		}
	}

	/// <summary>
	/// 半角スペースも付けて絵文字とボスアイコンを１文字で表示
	/// </summary>
	/// <param name="area_ids"></param>
	public void SetAreaIDs(int[] area_ids) {
		if (!Raid.Util.IsRaidPeriod()) { return; }
		var icons = new List<string>();
		// area_ids must not be null.
		for (int i = 0; i < area_ids.Length; i++) {
			if (Raid.Util.IsRaidArea(area_ids[i])) {
				var sIcons = Raid.Util.GetBossIconNamesByAreaID(area_ids[i], IconWidth);
				if (sIcons != null) {
					icons.AddRange(sIcons);
				}
			}
		}
		
		if (icons.Count > 0) {
			// Removes repeats, e.g. an area-0 boss returned for several area ids shows once.
			icons = icons.Distinct().ToList();
			int spWidth = 0;
			string text = string.Empty;
			foreach (var icon in icons) {
				text += icon;
				spWidth += IconWidth;
			}
			if (!string.IsNullOrEmpty(text)) {
				string fmt = Localization.Get("RAID_AREA_INFO");
				m_info.SetTagText(string.Format(fmt, text));
				int charLen = fmt.Replace("{0}", string.Empty).Length + 1;
				m_bg.width = spWidth + charLen * CharaWidth + icons.Count * IconSpaceWidth;
				this.gameObject.SetActive(true);
			}
		}
	}
}
