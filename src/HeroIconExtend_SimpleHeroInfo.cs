/*
 * Opens a small hero window for the icon's SvData id, rarity, level and awakening, on long press
 * or on click depending on openByLongPush, which Start reads once. windowWithConfirmButton chooses
 * between SimpleHeroInfoWindow.Create and ChatHeroWindow.CreateAndOpen. When onClosed is set, it
 * is added to the resulting window's ClosedDelegate.
 */
using UnityEngine;
using System;

[RequireComponent (typeof(HeroIcon))]
public class HeroIconExtend_SimpleHeroInfo
	: HeroIconExtend
{
	/***********************************************************/
	/* プロパティ                                              */
	/***********************************************************/
	HeroIcon target;
	public Action onClosed;


	// 長押しで開くかどうか
	// true...長押しで詳細
	// false..長押しで詳細画面の時有効だったボタンの機能を実行
	public bool openByLongPush = true;

	public bool windowWithConfirmButton;
	/***********************************************************/
	/* メソッド                                                */
	/***********************************************************/
	void Start ()
	{
		target = GetComponent<HeroIcon>();

		if (openByLongPush)
		{
			// Assigning replaces any handler already on the icon rather than adding to it.
			target.eventLongPush = (icon) =>
			{
				OpenHeroInfo();
			};
		}
		else
		{
			target.eventClicked = (icon) =>
			{
				OpenHeroInfo();
			};
		}
	}


	void OpenHeroInfo()
	{
		DataContainerWindowBase window = null;

		if (windowWithConfirmButton)
		{
			window = SimpleHeroInfoWindow.Create(target.SvData.id, target.Rarity, target.Level, target.Awoken, true);
		}
		else
		{
			// Two parameters of CreateAndOpen get 0 here, since the icon supplies no value for
			// them.
			window = ChatHeroWindow.CreateAndOpen(target.SvData.id, target.Rarity, target.Level, 0, target.Awoken, 0, true);
		}

		if (onClosed != null)
		{
			window.m_window.ClosedDelegate += onClosed;
		}
	}
}
