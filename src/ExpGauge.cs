/*
 * Shows a hero's experience toward the next level as a label and a fill gauge, and can animate a
 * level-up. SetExp fills the gauge with the share of the current level's experience already
 * gained. LevelUpDirection records the start fill, the target fill and the number of levels
 * gained. Update then fills the bar repeatedly, calling the level-up callback after each full bar,
 * and stops at the target fill with the finish callback. LevelUpSkip jumps straight to the target.
 */
using System;
using UnityEngine;

public class ExpGauge : MonoBehaviour
{
	[SerializeField]
	private UILabel m_exp_remain_label;

	[SerializeField]
	private UILabel m_exp_value;

	[SerializeField]
	private UISprite m_exp_gauge;

	private Action m_levelup_callback;

	private Action m_finish_callback;

	private int m_levelup_count;

	private float m_remain_rate;

	private bool m_levelup_direction;

	private float m_levelup_timer;

	private void Awake()
	{
		if (m_exp_remain_label != null)
		{
			m_exp_remain_label.text = string.Empty;
		}
		if (m_exp_value != null)
		{
			m_exp_value.text = string.Empty;
		}
	}

	public void DisableExp()
	{
		m_exp_remain_label.gameObject.SetActive(value: false);
		m_exp_value.gameObject.SetActive(value: false);
		m_exp_gauge.gameObject.SetActive(value: false);
	}

	public void SetExp(int hero_id, int level, int rariry, int now_exp)
	{
		m_exp_remain_label.gameObject.SetActive(value: true);
		m_exp_value.gameObject.SetActive(value: true);
		m_exp_gauge.gameObject.SetActive(value: true);
		if (m_exp_remain_label != null)
		{
			m_exp_remain_label.text = Localization.Get("HERO_INFO_REMAIN_NEXT_LEVEL");
		}
		SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[rariry];
		int remain_exp = 0;
		// At the level cap remain_exp stays 0, so any gained experience fills the gauge
		// completely.
		if (level < rarity_data.levelcap)
		{
			remain_exp = HeroUtil.GetNextLevelRequierExp(hero_id, level, rariry, now_exp);
		}
		int level_exp = BeforeExp(hero_id, level);
		int gained_exp = now_exp - level_exp;
		// Fill is gained over gained plus remaining. For example, a level starting at 100 with 130
		// now and 70 to go gives 30/100 = 0.3.
		m_exp_gauge.fillAmount = (float)gained_exp / (float)(gained_exp + remain_exp);
		string text = Localization.Get("HERO_INFO_EXP");
		if (m_exp_value != null)
		{
			m_exp_value.text = string.Format(text, remain_exp);
		}
	}

	private int BeforeExp(int hero_id, int level)
	{
		return HeroUtil.GetLevelRequireTotalExp(hero_id, level);
	}

	public void LevelUpDirection(int hero_id, int before_level, int after_level, int rariry, int before_exp, int after_exp, Action levelup_callback, Action finish_callback)
	{
		m_exp_remain_label.gameObject.SetActive(value: false);
		m_exp_value.gameObject.SetActive(value: false);
		m_exp_gauge.gameObject.SetActive(value: true);
		SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[rariry];
		int remain_exp = 0;
		if (after_level < rarity_data.levelcap)
		{
			remain_exp = HeroUtil.GetNextLevelRequierExp(hero_id, after_level, rariry, after_exp);
			int after_gained_exp = after_exp - BeforeExp(hero_id, after_level);
			m_remain_rate = (float)after_gained_exp / (float)(after_gained_exp + remain_exp);
		}
		else
		{
			// When the hero is at the cap after leveling, the animation ends on an empty gauge.
			m_remain_rate = 0f;
		}
		remain_exp = HeroUtil.GetNextLevelRequierExp(hero_id, before_level, rariry, before_exp);
		int before_gained_exp = before_exp - BeforeExp(hero_id, before_level);
		// m_levelup_timer doubles as the current fill and starts at the before-level ratio.
		m_levelup_timer = (float)before_gained_exp / (float)(before_gained_exp + remain_exp);
		m_exp_gauge.fillAmount = m_levelup_timer;
		m_levelup_count = after_level - before_level;
		m_levelup_callback = levelup_callback;
		m_finish_callback = finish_callback;
		m_levelup_direction = true;
	}

	public void LevelUpSkip()
	{
		// Jumps to the target fill; level-up callbacks not yet fired are never called.
		m_exp_gauge.fillAmount = m_remain_rate;
		m_levelup_direction = false;
		if (m_finish_callback != null)
		{
			m_finish_callback();
			m_finish_callback = null;
		}
	}

	private void Update()
	{
		if (!m_levelup_direction)
		{
			return;
		}
		// The fill advances 3 per second, so an empty-to-full pass takes a third of a second.
		m_levelup_timer += Time.deltaTime * 3f;
		if (m_levelup_count > 0)
		{
			// Each full bar resets to 0 and fires the level-up callback once. For example,
			// starting at 0.5 with two levels gained, the callback fires twice before the last
			// pass up to m_remain_rate.
			if (m_levelup_timer >= 1f)
			{
				m_exp_gauge.fillAmount = 1f;
				m_levelup_timer = 0f;
				m_levelup_count--;
				if (m_levelup_callback != null)
				{
					m_levelup_callback();
				}
			}
			else
			{
				m_exp_gauge.fillAmount = m_levelup_timer;
			}
		}
		else if (m_levelup_timer >= m_remain_rate)
		{
			m_exp_gauge.fillAmount = m_remain_rate;
			m_levelup_direction = false;
			if (m_finish_callback != null)
			{
				m_finish_callback();
				m_finish_callback = null;
			}
		}
		else
		{
			m_exp_gauge.fillAmount = m_levelup_timer;
		}
	}
}
