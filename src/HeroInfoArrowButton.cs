/*
 * Lets left and right arrows step through the icons of a HeroList. Setup shows the object, points
 * both buttons at one handler and stores the list and the change callback. A click is ignored
 * while the preview fades and handed off when mOnArrowDelegate is set. Otherwise the handler moves
 * one icon from the selected one, wrapping at both ends.
 */
using UnityEngine;
using System;
using System.Linq;

public class HeroInfoArrowButton : MonoBehaviour {

	[SerializeField]
	private GameObject
	m_right_button;
	[SerializeField]
	private GameObject
	m_left_button;


	HeroList m_list;
	HeroInfoParameterPart m_param_part;
	Action<HeroList.HeroListIcon> mChangedHeroDelegate;
	public Action<bool> mOnArrowDelegate;

	// 初期化
	public void Setup(
		HeroInfoParameterPart param, HeroList list, 
		Action< HeroList.HeroListIcon > changed_hero)
	{
		this.gameObject.SetActive (true);
		UIEventListener.Get (m_right_button).onClick =
			new UIEventListener.VoidDelegate(OnArrowButton);
		UIEventListener.Get (m_left_button).onClick =
			new UIEventListener.VoidDelegate(OnArrowButton);

		m_param_part = param;
		m_list = list;

		// A null callback keeps any callback set by an earlier call.
		if(changed_hero != null)
		{
			mChangedHeroDelegate = changed_hero;
		}

	}

	//ボタンを押した時
	void OnArrowButton(GameObject go) 
	{
		// 情報更新中は押さない
		if(m_param_part.IsPreviewFading == true)
			return;

		if (mOnArrowDelegate != null) {
			mOnArrowDelegate(IsRight(go));
			return;
		}

		SeManager.PlaySelect();

		// 表示中のアイコンを取得
		HeroList.HeroListIcon[] hero_list = m_list.ListingIcons.ToArray();
		int current_index = 0;
		// The first icon with a nonzero SelectedNum counts as current, and index 0 is used when
		// none is selected.
		for(int i = 0; i < hero_list.Length; i++)
		{
			// 選択中のアイコン
			if(hero_list[i].SelectedNum != 0)
			{
				current_index = i;
				break;
			}
		}

		// 限界値
		int max_num = hero_list.Length -1;

		if (IsRight(go))
		{
			current_index++;
		}
		else
		{
			current_index--;
		}
		
		// 限界値のチェック
		if(current_index < 0)
		{
			current_index = max_num;
		}
		else if(current_index > max_num)
		{
			current_index = 0;
		}
		
		//情報更新
		if(mChangedHeroDelegate != null)
		{
			mChangedHeroDelegate(hero_list[current_index]);
		}
	}

	private bool	IsRight(GameObject go)
	{
		return go == m_right_button;
	}


}
