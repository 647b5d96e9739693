/*
 * Shows a skill's name, caption and interval next to a pressed list cell, and hides itself by
 * moving far up rather than being disabled.
 */
using UnityEngine;

public class HeroInfoSkillMiniWindow : MonoBehaviour
{
	[SerializeField]
	private UILabel m_name;
	[SerializeField]
	private UILabel m_interval;
	[SerializeField]
	private UICustomLabel m_caption;
	[SerializeField]
	private UISprite m_bg;

	public void SetSkillInfo(HeroInfoSkillCell cell)
	{
		base.transform.position = cell.transform.position;
		// Places the window to the cell's left and up by half the background height. For example,
		// Width 100 and a 300x200 background give a local offset of (-200, 100).
		base.transform.localPosition += Vector3.left * cell.Width / 2f + Vector3.left * (float)this.m_bg.width / 2f + Vector3.up * (float)this.m_bg.height / 2f;
		// worldCorners[1] is the background's top-left corner; if it lands left of the screen, the
		// window is mirrored to the cell's right.
		if (UIManager.MainCamera.WorldToScreenPoint(this.m_bg.worldCorners[1]).x < 0f)
		{
			base.transform.position = cell.transform.position;
			base.transform.localPosition += Vector3.right * cell.Width / 2f + Vector3.right * (float)this.m_bg.width / 2f + Vector3.up * (float)this.m_bg.height / 2f;
		}
		this.m_name.text = cell.Data.SkillName;
		this.m_caption.SetTagText(cell.Data.Context);
		this.SetInterval(cell.Data.IntervalTime);
	}

	public void SetOffScreen()
	{
		base.transform.localPosition = Vector3.up * 1000f;
	}

	private void SetInterval(float time)
	{
		string label_format = Localization.Get("HERO_INFO_SKILL_INTERVAL");
		string interval_text = string.Empty;
		// Positive times are truncated to whole units, so 12.7 shows as 12; zero or less uses the
		// HERO_INFO_USUALLY text.
		if (time > 0f)
		{
			string format = Localization.Get("HERO_INFO_INTERVAL_TIME");
			interval_text = string.Format(format, (int)time);
		}
		else
		{
			interval_text = Localization.Get("HERO_INFO_USUALLY");
		}
		this.m_interval.text = string.Format(label_format, interval_text);
	}

	private void OnClickCloseButton(GameObject go)
	{
		UIManager.DestroyUIObject(base.gameObject);
	}
}
