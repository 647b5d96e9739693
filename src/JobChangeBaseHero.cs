/*
 * Shows the hero chosen as the job-change base: an icon copy under a root, the name, type tags
 * before and after the change, and the next level's description. SetHero takes a list icon, or
 * null to reload the same hero from UserDataManager. SetMode stores the click callback and, in
 * Base mode, clears everything through Reset. A click runs that callback; a long press wraps the
 * hero in a new ComposeHeroIcon and passes it to the list callback. SetButtonEnable turns both
 * handlers on or off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Compose;

public class JobChangeBaseHero : MonoBehaviour
{
	[SerializeField]
	private Transform m_hero_icon_root;

	[SerializeField]
	private UILabel m_hero_name;

	[SerializeField]
	private GameObject m_cursor;

	[SerializeField]
	private UICustomLabel m_type_before;

	[SerializeField]
	private UICustomLabel m_type_after;

	[SerializeField]
	private UICustomLabel m_status_label;

	private ComposeSelectType m_type;
	private HeroIcon m_icon;
	public ComposeHeroIcon m_list_icon;
	private SvUserHeroData m_sv_user_hero;
	private Action m_callback;
	private Action<IconBase> m_hero_list_callback;

	private void OnClickedHeroIcon(IconBase icon)
	{
		// The long-press handler is cleared before the callback runs.
		m_icon.eventLongPush = null;
		if (m_callback != null)
		{
			m_callback();
		}
	}

	public void SetHero(ComposeHeroIcon hero_icon, Action<ComposeIconBase> hero_list_callback, bool immediate = false)
	{
		if (hero_icon != null)
		{
			// The previous list icon is unselected, and the new one is put in single mode with a
			// selected count of 1.
			if (m_list_icon != null)
			{
				m_list_icon.SelectedNum = 0;
			}
			hero_icon.SelectMode = HeroIcon.Marker.Single;
			hero_icon.SelectedNum = 1;
			m_list_icon = hero_icon;
			m_sv_user_hero = hero_icon.UserData;
		}
		else
		{
			m_list_icon = null;
			// The null path needs m_sv_user_hero to be set already; it reloads the latest data for
			// the same user_hero_id and leaves m_list_icon null.
			m_sv_user_hero = UserDataManager.Heroes[m_sv_user_hero.user_hero_id];
		}

		// Any previous icon is destroyed, and a new one is always created.
		if (m_icon != null)
		{
			Destroy(m_icon.gameObject);
		}

		m_icon = HeroIcon.Create();
		m_icon.SetHero(m_sv_user_hero, HeroUtil.IsAwoken(m_sv_user_hero.hero_id), HeroUtil.GetEventEffectValue_ItemDrop(m_sv_user_hero.hero_id, false), 0.0f, 0.0f, true);

		Transform my_trans = m_icon.transform;
		my_trans.parent = m_hero_icon_root;
		my_trans.localScale = Vector3.one;

		// The animated path starts from the list icon's position, so a call with a null hero_icon,
		// which leaves m_list_icon null, needs immediate set to true.
		if (immediate)
		{
			my_trans.localPosition = Vector3.zero;
		}
		else
		{
			my_trans.position = m_list_icon.icon.transform.position;
			ComposeSelect.AutoMoveIcon(m_icon, m_hero_icon_root.transform.position);
		}

		m_icon.eventClicked = OnClickedHeroIcon;
		m_icon.eventLongPush = (IconBase icon) =>
		{
			ComposeHeroIcon hero = new ComposeHeroIcon();
			hero.UserData = m_sv_user_hero;
			if (hero_list_callback != null)
			{
				hero_list_callback(hero);
			}
		};
		m_icon.SetDepth(5);

		m_hero_name.text = HeroUtil.GetName(m_sv_user_hero.hero_id);

		// Color と unit_type による色付け
		SvHeroData heroData = BaseDataManager.GetBaseData().heroList[m_sv_user_hero.hero_id];
		SvUnitTypeData unitTypeData = BaseDataManager.GetBaseData().unitTypeList[heroData.unit_type];

		ClUnitTypeData clUnitTypeData = DataTableManager.GetData<ClUnitTypeData>(heroData.unit_type);
		List<SvHeroJobChangeData> jobdata = BaseDataManager.GetSvHeroJobChangeDatas(m_sv_user_hero.hero_id);

		// Example: job_level 2 adds "+2" to the tag; job_level 0 adds nothing.
		string tag_before = IconTagDef.Get_24(clUnitTypeData.unit_type, (ColorTypeDef)heroData.color, HeroUtil.IsAwoken(m_sv_user_hero.hero_id))+(m_sv_user_hero.job_level == 0 ? string.Empty : "+" + m_sv_user_hero.job_level);
		m_type_before.SetTagText(tag_before);

		// is_last is true when the next level is the final entry: with 3 entries, job_level 2
		// gives 3 == 3, so there is no suffix; job_level 1 gives "+2".
		bool is_last = m_sv_user_hero.job_level + 1 == jobdata.Count;
		string tag_after = IconTagDef.Get_24(clUnitTypeData.unit_type, (ColorTypeDef)heroData.color, HeroUtil.IsAwoken(m_sv_user_hero.hero_id), is_last) + (is_last ? string.Empty : "+" + (m_sv_user_hero.job_level + 1));
		m_type_after.SetTagText(tag_after);

		// Takes the description for the next job level, strips its line breaks, and adds it after
		// two blank lines under the formatted spec line.
		string t3 = HeroUtil.GetUnitTypeDescription(m_sv_user_hero.hero_id, m_sv_user_hero.job_level + 1);
		m_status_label.SetTagText (string.Format(Localization.Get("JOB_CHANGE_SPEC"), tag_after) + "\n\n" + t3.Replace("\n",string.Empty));
	}

	/// <summary>
	/// Hero選択の受付を制御する
	/// </summary>
	/// <param name="b">true:HeroSelect選択可能 / false:HeroSelectの選択無効</param>
	public void SetButtonEnable(bool b, Action<ComposeIconBase> hero_list_callback = null)
	{
		// Needs an icon, so SetHero must have run since the last Reset.
		m_icon.SetButtonStyle(b);
		if (b == true)
		{
			m_icon.eventClicked = OnClickedHeroIcon;

			// IconがnullでなければHeroList遷移に戻れる
			m_icon.eventLongPush = (IconBase icon) =>
			{
				ComposeHeroIcon hero = new ComposeHeroIcon();
				hero.UserData = m_sv_user_hero;
				if (hero_list_callback != null)
				{
					hero_list_callback(hero);
				}
			};
		}
		else
		{
			m_icon.eventClicked = null;
			m_icon.eventLongPush = null;
		}
	}

	/// <summary>
	///  Icon等のReset処理
	/// </summary>
	public void Reset(bool immediate = false)
	{
		// Without immediate and with a list icon, the copy moves back to the list icon's position,
		// or to the origin if that icon has no icon object, and is destroyed when the move ends.
		if (m_icon != null)
		{
			m_icon.eventClicked = null;
			m_icon.eventLongPush = null;

			GameObject go = m_icon.gameObject;
			if (m_list_icon != null)
			{
				Vector3 pos = Vector3.zero;
				if (m_list_icon.icon != null)
				{
					pos = m_list_icon.icon.transform.position;
				}
				if (immediate)
				{
					Destroy(go);
				}
				else
				{
					ComposeSelect.AutoMoveIcon(m_icon, pos, false, () =>
					{
						Destroy(go);
					});
				}
			}
			else
			{
				Destroy(go);
			}
			m_icon = null;
		}

		if (m_list_icon != null)
		{
			m_list_icon.SelectedNum = 0;
			m_list_icon = null;
		}

		// After this, SetHero(null) has no hero left to reload.
		m_sv_user_hero = null;

		// label reset
		m_type_before.SetTagText(string.Empty);
		m_type_after.SetTagText(string.Empty);
		m_status_label.SetTagText(string.Empty);
		m_hero_name.text = string.Empty;
	}

	public void SetMode(ComposeSelectType type, ComposeSelectMode mode, Action callback, bool immediate = false)
	{
		m_type = type;
		m_callback = callback;

		switch (mode)
		{
			// Base mode clears the current hero and shows both the cursor and the status label;
			// Material hides only the cursor; HeroInfo hides both.
			case ComposeSelectMode.Base:
				Reset(immediate);
				m_cursor.gameObject.SetActive(true);
				m_status_label.gameObject.SetActive(true);
				break;

			case ComposeSelectMode.Material:
				m_cursor.gameObject.SetActive(false);
				m_status_label.gameObject.SetActive(true);
				break;

			case ComposeSelectMode.HeroInfo:
				m_cursor.gameObject.SetActive(false);
				m_status_label.gameObject.SetActive(false);
				break;
		}
	}

	public Vector3 GetIconPos()
	{
		return m_hero_icon_root.position;
	}
}
