/*
 * Drives a popup window with a sort tab and a filter tab over a hero list. Init builds one
 * category button per sort category from a template, wires the three condition slots, the two
 * order buttons and the close controls, then initialises the embedded HeroSortFilter. OpenWindow
 * binds the caller's condition array, filter and callbacks, refreshes labels and button states and
 * plays the open tween. Each change writes straight into the caller's array and calls the sorted
 * callback; closing saves sort and filter conditions under the given key and plays the tween
 * backwards before hiding.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ヒーロー絞込設定.
/// </summary>
public class HeroSortSetting : MonoBehaviour 
{
	//--------------------------------------------------------------------
	// 内部列挙型.
	public enum Position
	{
		LEFT,
		RIGHT,
	}

	//--------------------------------------------------------------------
	// 定数
	private const int SORT_CONDITION_NUM = 3;   // ソート条件の最大数
	
	// Inspecter設定項目.
	[SerializeField]
	public  TweenAlpha m_tween_alpha;
	[SerializeField]
	public  TweenScale m_tween_scale;

	[SerializeField]
	public 	UIEventListener		m_btn_close;				// ウインドウ閉じる.
	[SerializeField]
	public 	UIEventListener		m_wall;						// 背景
	[SerializeField]
	public 	UIEventListener[] 	m_btn_sort_condition;		// ソートするための条件ボタン	
	[SerializeField]
	public 	UILabel[] 			m_txt_sort_condition;		// ソートするための条件ボタン表示	
	[SerializeField]
	public 	UIEventListener[]	m_btn_sort_order;			// ソートの順序	
	[SerializeField]
	public 	UIEventListener		m_btn_filter_condition;		// 絞込ボタン	
	[SerializeField]
	public 	UILabel		 		m_txt_filter_condition;		// 絞込ボタン	
	[SerializeField]
	public 	GameObject			m_tab;						// タブ	
	[SerializeField]
	public 	GameObject			m_window;					// ウインドウ	
	[SerializeField]
	public	GameObject			m_filter_window;			// フィルタウインドウ	
	[SerializeField]
	public	GameObject			m_sort_window;				// ソートウインドウ	
	[SerializeField]
	private GameObject			m_sort_condition_tmp;		// タブ複製用

	//--------------------------------------------------------------------
	// Class内変数.
    public SortHero.SortHeroCondition[] m_sorthero_condition;	// ソート条件
	/// <summary>
	/// Index 0 to 2 of the condition slot being edited; category and order buttons act on this
	/// slot.
	/// </summary>
	public int m_position;										// ソート条件操作位置

	public List<HeroCategoryButton>	m_btn_list;					// カテゴリボタンリスト
	/// <summary>
	/// Remembers the tab shown last; Init starts on the filter tab and OpenWindow reopens whichever
	/// was used.
	/// </summary>
	SortOrFILTER		            m_sortorfilter;				// ソート、絞込タブ判定

	HeroSortFilter		m_filter;			// 絞込
	
	/// <summary>
	/// Save key given by OpenWindow and used on close for both sort and filter conditions.
	/// </summary>
	private string				 m_key;
	private System.Action 		 m_sorted_act = null;
	private System.Action		 m_closed_act = null;
	/// <summary>
	/// 選択完了時に呼ばれるコールバックをセットする.
	/// </summary>		
	public System.Action SortedAct
	{
		set { m_sorted_act = value; }
	}
	/// <summary>
	/// ClosedActの設定
	/// </summary>		
	public System.Action ClosedAct
	{
		set { m_closed_act = value; }
	}
	/// <summary>
	/// FilteredActの設定
	/// </summary>		
	public System.Action FilteredAct
	{
		// Forwards to the embedded filter, which is only found in Init, so Init has to run before
		// this is set.
		set { m_filter.FilteredAct = value; }
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Init() 
	{

	    // 絞込リストの取得
        m_filter = m_filter_window.transform.GetComponent<HeroSortFilter>();

		m_tab.GetComponent<UIGrid>().sorting = UIGrid.Sorting.Alphabetic;

        // The template itself becomes the button for category 0 and the clones take 1 up to NUM-1,
        // giving one button per category.
        m_sort_condition_tmp.GetComponent<HeroCategoryButton>().Initialize(0, OnClickedSetCondition);
        
		m_position = 0;
		m_sortorfilter = SortOrFILTER.FILTER;       // 絞込、ソート初期化

		// カテゴリボタンリスト初期化
		m_btn_list = new List<HeroCategoryButton>();
		m_btn_list.Add(m_sort_condition_tmp.GetComponent<HeroCategoryButton>());
		for (int i=1, j = (int)SortHero.SortHeroCategory.NUM; i<j; ++i)
		{
			var _btn_cond = GameObject.Instantiate(m_sort_condition_tmp);
			_btn_cond.transform.SetParent(m_tab.transform, false);
			
			_btn_cond.GetComponent<HeroCategoryButton>().Initialize(i,OnClickedSetCondition);
			
			m_btn_list.Add(_btn_cond.GetComponent<HeroCategoryButton>());
		}
		// Orders the list by category value, whatever order the buttons were created in.
		m_btn_list.Sort((a, b) => { return a.m_category - b.m_category; });

		// ソート条件ボタン設定
        m_btn_sort_condition[0].onClick = (go) => { OnClickedSwichSF(SortOrFILTER.SORT); OnClickedSwichPosition(0); };
        // Each slot button switches to the sort tab first, then selects its slot, which redraws
        // the category buttons for it.
        m_btn_sort_condition[1].onClick = (go) => { OnClickedSwichSF(SortOrFILTER.SORT); OnClickedSwichPosition(1); };
        m_btn_sort_condition[2].onClick = (go) => { OnClickedSwichSF(SortOrFILTER.SORT); OnClickedSwichPosition(2); };

		// ソート順ボタン設定
        m_btn_sort_order[0].onClick = (go) => OnClickedSwithOrder(SortOrder.DESCEND, m_position);
        // m_position is read when an order button is clicked, not when the lambda is made, so both
        // act on the current slot; button 0 is descending and button 1 ascending.
        m_btn_sort_order[1].onClick = (go) => OnClickedSwithOrder(SortOrder.ASCEND, m_position);

		// 閉じるボタン.
		m_btn_close.onClick = OnClicked_Close;
		// 背景ボタン.
		m_wall.onClick = OnClicked_Close;

		// 絞込みボタン設定
		m_btn_filter_condition.onClick = (go) => { OnClickedSwichSF(SortOrFILTER.FILTER);};
		// The filter toggle starts on; OpenWindow then shows whichever tab was last used.
		m_btn_filter_condition.gameObject.GetComponent<UIToggle>().value = true;

		// 絞込Init
        m_filter.Init();
	}

	/// <summary>
	/// ウインドウセッティング.
	/// </summary>
	public void SetPosition(Position pos)
	{
		if(pos == Position.LEFT)
		{
			// The window sits 220 units left or right of its parent's centre.
			m_window.transform.localPosition = new Vector3( -220f, 0f, 0f );
		}
		else
		{
			m_window.transform.localPosition = new Vector3( +220f, 0f, 0f );
		}
	}

	/// <summary>
	/// ソート画面表示
	/// </summary>	
	public void OpenWindow(string key, ref SortHero.SortHeroCondition[] cond, SortieFilterHero filter, System.Action sorted, System.Action filtered, System.Action closed = null)
	{
		// セーブデータのキー
		m_key = key;

		// ソート条件
		m_sorthero_condition = cond;
		
		// 絞込鳥データセット
        m_filter.Setup(filter);

		// コールバック
		SortedAct = sorted;
		// A null close callback keeps the one from an earlier OpenWindow, while the sorted and
		// filtered callbacks are always replaced.
		if(closed != null) ClosedAct = closed;

		FilteredAct = filtered;

		// ボタン情報セット
		SetSortCategoryButton();

		// テキスト定義
		for (int i=0; i<SORT_CONDITION_NUM; ++i)
		{
			// Labels are rebuilt for all three slots, since the bound array may differ from the
			// one shown last time.
			OnClickedSetText(i);
		}

		// ソート項目を実際に表示
		ResetSortCategory();

		// Activated before the tweens play, as components on an inactive object do not run.
		gameObject.SetActive(true);
		// トゥイーンアニメーション.
		m_tween_scale.tweenFactor = 0.0f;
		m_tween_alpha.tweenFactor = 0.0f;
		// Removes the hide handler left by a previous close, which would otherwise deactivate the
		// window when this open tween ends.
		m_tween_alpha.onFinished.Clear();
		m_tween_scale.Play(true);
		m_tween_alpha.Play(true);

		// 前回の絞込、ソート画面を表示
		OnClickedSwichSF(m_sortorfilter);
	}

	/// <summary>
	/// ボタン押下らへん.
	/// </summary>	
	void OnClicked_Close(GameObject btn)
	{
		// Closing starts from fully shown and plays backwards; the handler set here hides the
		// object when the alpha tween ends.
		m_tween_scale.tweenFactor = 1.0f;
		m_tween_alpha.tweenFactor = 1.0f;
		EventDelegate.Set(m_tween_alpha.onFinished, delegate(){
			gameObject.SetActive(false);});

		m_tween_scale.Play(false);
		m_tween_alpha.Play(false);

		// ソート条件をセーブする
		SortHero.SaveConditionList(m_key, m_sorthero_condition);

		// 絞込条件をセーブする
		m_filter.m_filter_hero.SaveConditionList(m_key);

		// Conditions are saved and the close callback runs at once, before the closing tween has
		// finished.
		if(m_closed_act != null)
		   m_closed_act();
	}

	/// <summary>
	/// ボタンセッティング.
	/// カテゴリーボタン設定
	/// </summary>	
	public void SetSortCategoryButton()
	{
		int _max = 0;
		_max = (int)SortHero.SortHeroCategory.NUM;

		for(int i=0; i<m_btn_list.Count; ++i)
		{
			HeroCategoryButton _cbtn = m_btn_list[i];
			// After Init the list holds exactly NUM buttons, so each one is shown and relabelled
			// for heroes; repositionNow asks the grid to lay them out again.
			if(i < _max)
			{
				_cbtn.gameObject.SetActive(true);
				_cbtn.SetText(SortObject.HERO);
			}
			else
			{
				_cbtn.gameObject.SetActive(false);
			}
		}
		m_tab.GetComponent<UIGrid>().repositionNow = true;
	}

	/// <summary>
	/// m_positionの変更
	/// ActiveSortを再定義する
	/// </summary>	
	void OnClickedSwichPosition(int pos)
	{
		m_position = pos;
		ResetSortCategory();
	}


	/// <summary>
	/// 絞込み、ソート操作画面切替
	/// </summary>	
	void OnClickedSwichSF(SortOrFILTER value)
	{
		if(value == SortOrFILTER.SORT)
		{
			// 絞込
			m_filter_window.SetActive(false);

			// ソート
			m_sort_window.SetActive(true);

			m_sortorfilter = SortOrFILTER.SORT;
		}
		else
		{
			// 絞込
			m_filter_window.SetActive(true);

			// ソート
			m_sort_window.SetActive(false);

			m_sortorfilter = SortOrFILTER.FILTER;
		}
	}

	/// <summary>
	/// ソートウインドウの初期化
	/// </summary>	
	void ResetSortCategory()
	{
		foreach(HeroCategoryButton btn in m_btn_list)
		{
			btn.Button_Enable(true);
			btn.SetTextColor(Color.white);
			
			// Worked case: slots hold A, B and C with slot 1 selected; B is highlighted, A and C
			// are disabled when their values are above zero, and every other button stays enabled
			// and unhighlighted.
			if(m_sorthero_condition[m_position].category == (SortHero.SortHeroCategory)btn.m_category)//現在指定されているソート条件なら反転
			{
				btn.Button_Active(true);
			}
			else//そうでなければ正転
			{
				if(m_sorthero_condition[0].category == (SortHero.SortHeroCategory)btn.m_category)
				{
					// Category value 0 is exempt from the duplicate check and may sit in several
					// slots; any other category used by another slot is disabled.
					if(btn.m_category > 0)
					{
						btn.Button_Enable(false);
						continue;
					}
				}
				
				if(m_sorthero_condition[1].category == (SortHero.SortHeroCategory)btn.m_category)
				{
					if(btn.m_category > 0)
					{
						btn.Button_Enable(false);
						continue;
					}
				}
				
				if(m_sorthero_condition[2].category == (SortHero.SortHeroCategory)btn.m_category)
				{
					if(btn.m_category > 0)
					{
						btn.Button_Enable(false);
						continue;
					}
				}
				
				// Slot 0 cannot be set to NONE, so that button is greyed out while the first slot
				// is edited.
				if(m_position == 0 && btn.m_category == (int)SortHero.SortHeroCategory.NONE)
				{
					btn.Button_Enable(false);
					btn.SetTextColor(Color.gray);
				}
				else
				{
					btn.Button_Active(false);
				}
			}
		}

		SortOrder _order = SortOrder.ASCEND;
		_order = m_sorthero_condition[m_position].order;
		// The two toggles mirror the selected slot's order: ascending lights button 1, descending
		// button 0.
		if(_order == SortOrder.ASCEND)
		{
			m_btn_sort_order[0].gameObject.GetComponent<UIToggle>().value = false;
            m_btn_sort_order[1].gameObject.GetComponent<UIToggle>().value = true;
		}
		else
		{
			m_btn_sort_order[0].gameObject.GetComponent<UIToggle>().value = true;
            m_btn_sort_order[1].gameObject.GetComponent<UIToggle>().value = false;
		}
	}

	/// <summary>
	/// ソート項目登録
    /// 現在1ページ最大SORT_CONDITION_NUMのソート条件登録
    /// ソート条件変更時には、テキストもセット
	/// </summary>
	public void OnClickedSetCondition(int cond, int pos = -1)
	{
		int _position = 0;
		// pos -1 means the slot being edited; any other value picks that slot directly.
		if(pos == -1)
			_position = m_position;
		else
			_position = pos;

		// Writes into the caller's array, since OpenWindow stored that array and not a copy.
		m_sorthero_condition[_position].category = (SortHero.SortHeroCategory)cond;
		// テキスト再定義
		OnClickedSetText(_position);
		ResetSortCategory();
	
		// 実際にソートする
		m_sorted_act();
	}

	/// <summary>
	/// テキスト再定義
	/// 実際にユーザーが操作している項目のテキストを切り替える
	/// </summary>	
	void OnClickedSetText(int pos)
	{
	
		m_txt_sort_condition[pos].text = SortHero.SortCategoryToKey(m_sorthero_condition[pos].category);

		if(m_sorthero_condition[pos].category != SortHero.SortHeroCategory.NONE)
		{
			// The order suffix follows a colon only for a real category, e.g. the category key and
			// the localized up text for ascending; NONE shows the key alone.
			m_txt_sort_condition[pos].text += ":" + Localization.Get(m_sorthero_condition[pos].order == SortOrder.ASCEND ? "SORT_SETTING_ORDER_UP" : "SORT_SETTING_ORDER_DOWN");
		}
	}

	/// <summary>
    /// 昇順、降順の反転
    /// </summary>		
	void OnClickedSwithOrder(SortOrder order, int pos)
	{
		// オーダーの反転
		m_sorthero_condition[pos].order = order;

		// テキスト再定義
		OnClickedSetText(pos);
		// ボタン再定義
		ResetSortCategory();
			
		// 実際にソートする
		m_sorted_act();
	}

}
