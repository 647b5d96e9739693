/*
 * Opens the hero detail window for the icon's UserData, on long press or on click depending on
 * openByLongPush. Awake binds both handlers to the HeroIcon on the same object. Each handler
 * returns early unless its mode is the active one, or when the icon has no UserData.
 * enableLockButton picks between opening the window by user_hero_id and opening it from hero_id,
 * awakening state, job level, level and rarity. onCloseHeroWindow is passed through to either
 * call.
 */
using UnityEngine;
using System;

[RequireComponent (typeof(HeroIcon))]
public class HeroIconExtend_HeroInfo
	: HeroIconExtend
{
	/***********************************************************/
	/* プロパティ                                              */
	/***********************************************************/
	HeroIcon target;
	public Action onCloseHeroWindow;


	// 長押しで開くかどうか
	// true...長押しで詳細
	// false..長押しで詳細画面の時有効だったボタンの機能を実行
	public bool openByLongPush = true;
	// 詳細を開く時ロックや強化等のボタンを有効にするかどうか
	public bool enableLockButton = true;

	/***********************************************************/
	/* メソッド                                                */
	/***********************************************************/
	void Awake ()
	{
		target = GetComponent<HeroIcon>();
		// Plain assignment replaces any long-press handler already set on the icon, while the
		// click handler is added alongside others.
		target.eventLongPush = OnLongPush;
		target.m_touch_listenter.onClick += OnClickButton;
	}

	void OnDestroy()
	{
		if (target != null && target.m_touch_listenter != null)
		{
			target.m_touch_listenter.onClick -= OnClickButton;
			target.eventLongPush -= OnLongPush;
		}
	}


	void OnClickButton(GameObject go)
	{
		if (this.openByLongPush)
			return;

		if (target.UserData == null)
			return;

		this.OpenHeroInfoWindow();
	}


	void OnLongPush(IconBase icon)
	{
		if (this.openByLongPush == false)
			return;

		if (target.UserData == null)
			return;

		this.OpenHeroInfoWindow();
	}


	void OpenHeroInfoWindow()
	{
		if (HeroInfoWindow.Instance == null)
		{
			HeroInfoWindow.Create();
		}

		if (enableLockButton)
		{
			HeroInfoWindow.Instance.OpenWindow(target.UserData.user_hero_id, onCloseHeroWindow);
		}
		else
		{
			HeroInfoWindow.Instance.OpenWindow(target.UserData.hero_id,
				target.UserData.awakening_type == (int)HeroAwakeningTypeDef.Awakening,
				target.UserData.job_level,
				target.UserData.level,
				target.UserData.rarity,
				onCloseHeroWindow,
				true
			);
		}
	}
}
