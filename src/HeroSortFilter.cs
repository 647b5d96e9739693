/*
 * Binds the colour, hero type and rarity filter toggles to a shared SortieFilterHero and reports
 * every change through one callback. Init wires click handlers once; Setup attaches the filter
 * object and syncs each toggle to its state. A single toggle click flips one flag in the filter
 * and calls the callback, while the select-all and clear-all buttons rewrite every flag and resync
 * the toggles first.
 */
using System; 
using UnityEngine;

/// <summary>
/// ヒーロー絞込設定.
/// </summary>
public class HeroSortFilter : MonoBehaviour 
{
	// Inspecter設定項目.

	[SerializeField]
	public UIEventListener[]		m_btn_filter_color;		// フィルター色.
	[SerializeField]
	public UIEventListener[]		m_btn_filter_herotype;	// フィルタータイプ.
	[SerializeField]
	public UIEventListener[]		m_btn_filter_rarity;	// フィルターレア度.
	[SerializeField]
	public UIEventListener			m_btn_filter_AllSelect;	// 全部選択.
	[SerializeField]
	public UIEventListener			m_btn_filter_AllCancel;	// 全部キャンセル.

	/// <summary>
	/// Assigned by Setup; every click handler uses it, so Setup has to run before any button is
	/// pressed.
	/// </summary>
	public  SortieFilterHero 		m_filter_hero;			// 絞込設定

	//--------------------------------------------------------------------
	// Class内変数.
	System.Action	m_filtered_act = null;
	
	/// <summary>
	/// 絞込条件から呼ばれるコールバックをセットする.
	/// </summary>		
	public System.Action FilteredAct
	{
		// Write-only; every click handler calls it, so it is needed before the toggles are used.
		set { m_filtered_act = value; }
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Init() 
	{
		// フィルター色初期化.
		for (int i = (int)FilterCategoryColor.RED; i < (int)FilterCategoryColor.MAX; ++i)
		{
			FilterCategoryColor _color = (FilterCategoryColor)i;
			// The loop value is copied into a local so each lambda keeps its own colour; button
			// slot i-1 holds colour value i.
			m_btn_filter_color[i-1].onClick = (go) => OnClickedFilterColor(_color);
		}

		// フィルタータイプ初期化.
		for (int i = (int)SortieFilterHero.FilterCategoryHeroType.SWORD; i < (int)SortieFilterHero.FilterCategoryHeroType.MAX; ++i) 
		{
			SortieFilterHero.FilterCategoryHeroType _type = (SortieFilterHero.FilterCategoryHeroType)i;
			// Same offset as the colours: slot 0 holds the SWORD type.
			m_btn_filter_herotype[i-1].onClick = (go) => OnClickedFilterType(_type);
		}

		// フィルターレア度初期化.
		for (int i=0; i<7; ++i)
		{
			int _rare=i;
			// Rarity buttons use slots 0 to 6 directly, and the slot index itself is the rarity
			// number handed to the filter.
			m_btn_filter_rarity[i].onClick = (go) => OnClickedFilterRarity(_rare);
		}

		// ALLボタン
		m_btn_filter_AllSelect.onClick = (go) => OnClickedSetAll(true);

		// ALLキャンセルボタン
		m_btn_filter_AllCancel.onClick = (go) => OnClickedSetAll(false);
	}
		
	/// <summary>
	/// Setup
	/// </summary>	
	 public void Setup(SortieFilterHero filter_hero) 
	 {
		// 絞込save用
		m_filter_hero = filter_hero;

		UpdateButton();
	 }

	//--------------------------------------------------------------------
	/**
	 *	ボタン押下らへん.
	 */
	void OnClickedFilterColor(FilterCategoryColor color)
	{
		// UpdateButton is not called after a single toggle, so the toggle's shown state is left to
		// the UIToggle itself.
		m_filter_hero.ToggleFilterColor(color);
		m_filtered_act();
	}
	
	void OnClickedFilterType(SortieFilterHero.FilterCategoryHeroType type)
    {
		m_filter_hero.ToggleFilterType(type);
		m_filtered_act();
    }
	
	void OnClickedFilterRarity(int num)
    {
		m_filter_hero.ToggleFilterRarity(num);
		m_filtered_act();
    }
	
	void OnClickedSetAll(bool value)
	{
		// 全ての絞込条件セット
		m_filter_hero.SetAllFilter(value);
		// Select-all and clear-all change flags of toggles that were not clicked, so all toggles
		// are resynced before the callback runs.
		UpdateButton();

		m_filtered_act(); 
	}
	
	/// <summary>
	/// Pushes each filter flag into its UIToggle with the same slot mapping as Init: value minus
	/// one for colours and types, the index itself for rarities 0 to 6.
	/// </summary>
	void UpdateButton()
	{
		for (int i=(int)FilterCategoryColor.RED;i<(int)FilterCategoryColor.MAX; ++i)
		{
			if(m_filter_hero.GetFilterColor((FilterCategoryColor)i))
			{
				m_btn_filter_color[i-1].gameObject.GetComponent<UIToggle>().value = true;
			}
			else
			{
				m_btn_filter_color[i-1].gameObject.GetComponent<UIToggle>().value = false;
			}
		}

		for (int i=(int)SortieFilterHero.FilterCategoryHeroType.SWORD;i<(int)SortieFilterHero.FilterCategoryHeroType.MAX; ++i)
        {
            if(m_filter_hero.GetFilterType((SortieFilterHero.FilterCategoryHeroType)i))
            {
				m_btn_filter_herotype[i-1].gameObject.GetComponent<UIToggle>().value = true;
            }
            else
            {
				m_btn_filter_herotype[i-1].gameObject.GetComponent<UIToggle>().value = false;
            }
        }

		for (int i=0; i<7; ++i)
        {
            if(m_filter_hero.GetFilterRarity(i))
            {
				m_btn_filter_rarity[i].gameObject.GetComponent<UIToggle>().value = true;
            }
            else
            {
                m_btn_filter_rarity[i].gameObject.GetComponent<UIToggle>().value = false;
            }
        }
	}
}
