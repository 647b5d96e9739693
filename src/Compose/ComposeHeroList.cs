/*
 * Builds and drives the compose screen's scrolling pick list, with material items first and owned
 * heroes after them, both reached through one combined index. CreateList gathers items for the
 * select type and the heroes that pass the filter, sizes the dynamic scroll to the combined count,
 * and sorts. SetMode then gives each entry click and long-push handlers and an unable-select
 * situation, and Refresh pushes these into the visible icons. The scroll callbacks bind, reuse or
 * create HeroIcon and ItemIcon objects under each slot and drop the cached icon reference when a
 * slot leaves view. Clicks on a view icon are routed back to the matching list entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Compose;

/// <summary>
/// Init must run before CreateList, because SetList and Sort read m_filter, m_sort_hero and
/// m_sorthero_condition, which only Init creates.
/// </summary>
public class ComposeHeroList : MonoBehaviour
{
  	///////////////////////////////////////////////////////////////////////////
  	// メンバー変数
  	///////////////////////////////////////////////////////////////////////////
	private const int SORT_CONDITION_NUM = 3;

	[SerializeField] UIScrollBar m_scroll_bar;
	[SerializeField] GameObject m_cursor;
	[SerializeField] SortButton m_sort_button;
	[SerializeField] UILabel m_hero_count;	//!< 所持武将数の表示ラベル
	[SerializeField] UIDynamicContent m_dynamic_scroll;
	[SerializeField] UIEventListener	m_transit_button;
	/// <summary>
	/// Key under which saved sort and filter conditions are loaded in Init outside the tutorial.
	/// </summary>
	[SerializeField] public string	m_key;

	public SortieFilterHero	m_filter;
	public SortHero m_sort_hero;

	/// <summary>
	/// Callback given to CreateList. SetMode reuses it as the long-push handler, and ResetList
	/// passes it again when rebuilding.
	/// </summary>
	private Action<ComposeIconBase> m_hero_list_callback = null;
	private SortListHero m_sort_list;
	/// <summary>
	/// Items and heroes form one virtual list. Indices below m_items.Count are items, and the rest
	/// map to m_heroes at index minus m_items.Count. With 3 items, scroll index 5 is hero 2.
	/// </summary>
	private List<ComposeItemIcon> m_items = null;
	private List<ComposeHeroIcon> m_heroes = null;
	/// <summary>
	/// Mode and type are stored only by SetMode, so Sort and ResetList use whatever type the last
	/// SetMode call set.
	/// </summary>
	private ComposeSelectMode m_mode;
	private ComposeSelectType m_type;
	/// <summary>
	/// Set by FillterEvolve. While set, IsEvolveUnableSelect marks no hero as unable, and entering
	/// Base mode rebuilds the full list and clears the flag.
	/// </summary>
	private bool m_filltered = false;

	private bool		m_initializing;							//!< 初期化中はソートしない
		

	//! ソート条件
	public SortHero.SortHeroCondition[]	m_sorthero_condition;

	/// <summary>
	/// Compose window that Material mode reads and writes as the base hero holder.
	/// </summary>
	private	ComposeSelect	m_select_window;

  	///////////////////////////////////////////////////////////////////////////
  	// プロパティ
  	///////////////////////////////////////////////////////////////////////////
  	public List<ComposeHeroIcon> HeroesList { get { return m_heroes; } set { m_heroes = value; } }

  	///////////////////////////////////////////////////////////////////////////
  	// メンバー関数
  	///////////////////////////////////////////////////////////////////////////

	//-----------------------------------------------------------
	//! @brief	初期化
	//-----------------------------------------------------------
	public void	Init( ComposeSelect select_window )
	{
		// Defaults are built first and then may be overwritten by saved conditions below, so every
		// slot of m_sorthero_condition is non-null before LoadConditionList receives it by ref.
		m_sort_hero = new SortHero();

		//
		// ソート条件の初期化
		//
		m_sorthero_condition = new SortHero.SortHeroCondition[SORT_CONDITION_NUM];

		//
		// フィルターの初期化
		//
		m_filter = new SortieFilterHero();
		m_filter.Init();

		// ソート条件
		m_sorthero_condition[0] = new SortHero.SortHeroCondition( SortHero.SortHeroCategory.GET, SortOrder.ASCEND );
		m_sorthero_condition[1] = new SortHero.SortHeroCondition( SortHero.SortHeroCategory.NONE, SortOrder.DESCEND );
		m_sorthero_condition[2] = new SortHero.SortHeroCondition( SortHero.SortHeroCategory.NONE, SortOrder.DESCEND );

		// Enables color filter entries 1 to 4, type entries 1 to 11 and rarity entries 0 to 6.
		// Color and type entry 0 keep whatever state m_filter.Init left.
		for( int i = 1;i < 5; i++ )
		{
			m_filter.m_filter_color[i].set_enable(true);
		}
		
		for( int i = 1;i < 12; i++ )
		{
			m_filter.m_filter_type[i].set_enable(true);
		}
		
		for( int i = 0 ;i < 7 ; i++ )
		{
			m_filter.m_filter_rarity[i].set_enable(true);
		}

		// During the tutorial the saved conditions are ignored and the defaults set above stay in
		// force.
		if( !TutorialManager.IsTutorial )
		{
			SortHero.LoadConditionList( m_key, ref m_sorthero_condition );		
			m_filter.LoadConditionList( m_key );
		}

		m_select_window = select_window;
	}	
	
	//-----------------------------------------------------------
	//! @brief	所持されている武将数を設定する
	//-----------------------------------------------------------
	private void SetHeroCount()
	{
		// The localized format gets the owned hero count as its first argument and hero_max as its
		// second. It counts every owned hero, not only those left after filtering.
		string text_format = Localization.Get("HERO_LIST_HERO_COUNT");
		m_hero_count.text = string.Format(text_format, 
			UserDataManager.Heroes.Count,
			UserDataManager.Param.hero_max); 		
	}

	private void CreateItemList( ComposeSelectType type )
	{
		// Rebuilt from scratch on each CreateList. A type other than Training or Evolve, such as
		// JobChange, yields an empty item list, so heroes start at scroll index 0.
		m_items = new List<Compose.ComposeItemIcon>();

		foreach( Dictionary<int, SvItemData> item_data_list in UserDataManager.Items.Values )
		{
			foreach( SvItemData item_data in item_data_list.Values )
			{
				// Items with no stock are never listed.
				if( item_data.num == 0 )
				{
					continue;
				}

				// Training keeps MONKEY and MONKEY_LADY items, and Evolve keeps PARROT items.
				if( type == ComposeSelectType.Training )
				{
					if( item_data.category == ItemDef.MONKEY || item_data.category == ItemDef.MONKEY_LADY )
					{
						Compose.ComposeItemIcon item = new Compose.ComposeItemIcon();
						item.SvData = item_data;
						m_items.Add( item );
					}	
				}
				else if( type == ComposeSelectType.Evolve )
				{
					if( item_data.category == ItemDef.PARROT )
					{
						Compose.ComposeItemIcon item = new Compose.ComposeItemIcon();
						item.SvData = item_data;
						m_items.Add( item );
					}
				}
			}
		}

		// 可変長なので先にリストを作る必要がある
		m_items.Sort(
			(ComposeItemIcon a, ComposeItemIcon b) =>
			{
				// The first key would put zero-stock items last, but those were skipped above, so
				// it ties here and order falls to category, then id, both ascending. For category
				// 2 id 5 against category 2 id 3 the comparer returns 2, so id 3 comes first.
				int no_have_sort1 = (a.SvData.num == 0) ? 1 : 0;
				int no_have_sort2 = (b.SvData.num == 0) ? 1 : 0;
				if( no_have_sort1 == no_have_sort2 )
				{
					if( a.SvData.category == b.SvData.category )
					{
						return (a.SvData.id - b.SvData.id);
					}
					else
					{
						return (a.SvData.category - b.SvData.category);
					}
				}
				return no_have_sort1 - no_have_sort2;
			}
		);
	}

	//-----------------------------------------------------------
	//! @brief	ソートの値が変更された
	//-----------------------------------------------------------
    private void onSortChange(int i)
    {
		// ソート
		m_sort_list.SortContidition( i );
        // Applies condition i to m_sort_list and reorders heroes by its compare function. The
        // scroll is reset to the combined count, without keeping position, only outside
        // CreateList.
        m_heroes.Sort(
        	(ComposeHeroIcon a, ComposeHeroIcon b) =>
        	{
				return m_sort_list.CompareFunc( a.UserData, b.UserData );
			}
		);

		if( !m_initializing )
		{
			m_dynamic_scroll.Reset( m_items.Count + m_heroes.Count, resumePosition: false );
		}
    }
	
	public void CreateList( ComposeSelectType type, Action<ComposeIconBase> hero_list_callback, bool refresh = false )
	{
		// Marks the rebuild so onSortChange skips its scroll reset until the list is complete.
		m_initializing = true;
		
		// Reassigning onClick replaces the previous handler, so repeated CreateList calls do not
		// stack handlers.
		SetTransitButton();	// 任務からの今すぐ受け取り遷移対策
		m_hero_list_callback = hero_list_callback;

		CreateItemList( type );

		// A fresh list drops the icon references held by the old entries.
		m_heroes = new List<ComposeHeroIcon>();
		SetList();
		
		// ソートを作る
		m_sort_list = new SortListHero();
		m_sort_list.UnableSortCallback(null);
       
		// Sized from both lists, so items and heroes must be built before this call.
		m_dynamic_scroll.Initialize(m_items.Count + m_heroes.Count,
										ScrollInEvent, ScrollOutEvent, 
										refresh_event: RefreshEvent);	
		// Sort chooses its comparator from m_type, which CreateList does not set. The type
		// argument here changes which items are listed, not the hero sort.
		Sort();

		m_initializing = false;
	}

	public void	ResetList()
	{
		// Rebuilds with the type from the last SetMode and the callback from the last CreateList.
		CreateList( m_type, m_hero_list_callback, refresh: true );
	}

	//-----------------------------------------------------------
	//! @brief	男性主君リスト作成
	//-----------------------------------------------------------
	private void SetList()
	{
		
		// Every owned hero is wrapped, but only those accepted by m_filter.ScreeningHero are kept.
		m_heroes.Clear();
		foreach ( SvUserHeroData udata in UserDataManager.Heroes.Values )
		{
			ComposeHeroIcon icon = new Compose.ComposeHeroIcon();
			icon.UserData = udata;
			if( m_filter.ScreeningHero( udata ) )
			{
				m_heroes.Add( icon );
			}
		}
		
		SetHeroCount();
		Sort();
	}

	private bool IsTrainingUnableSelect( SvUserHeroData hero )
	{
		// A hero is unusable as a training base when its level equals the cap of its current
		// rarity and its slot_num equals the max slot count of its starting rarity, rarity minus
		// evolve_count. A rarity 4 hero with evolve_count 1 has its slots checked against the
		// rarity 3 entry.
		SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[ hero.rarity ];
		SvHeroRarityData init_rarity_data = BaseDataManager.GetBaseData().heroRarityList[ hero.rarity - hero.evolve_count ];
		if( hero.level == rarity_data.levelcap &&
			hero.slot_num == init_rarity_data.max_slot_num )
		{
			return true;
		}
		return false;
	}

	private bool IsEvolveUnableSelect( SvUserHeroData hero )
	{
		// While the list is filtered by FillterEvolve, every hero is treated as selectable.
		if( m_filltered ) 
		{
			return false;
		}
	
		SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[ hero.rarity ];
		// Heroes at or above the max rarity cannot evolve, and neither can heroes below their
		// level cap. Only capped heroes under max rarity pass.
		if( hero.rarity >= BaseDataManager.GetDefineData( DefineDataType.HERO_MAX_RARITY ) )
		{
			return true;
		}
		else if( hero.level < rarity_data.levelcap )
		{
			return true;
		}
		return false;
	}

    // 転生に使用できないか
	private bool IsJobChangeUnableSelect( SvUserHeroData hero )
	{
        // 転生できない
        if( !HeroUtil.IsAwoken( hero.hero_id ) )
        {
            return true;
        }
        
        // 転生なし
		List<SvHeroJobChangeData> job_change_datas = BaseDataManager.GetSvHeroJobChangeDatas( hero.hero_id );
        if( job_change_datas == null )
        {
            // A hero with no job change data has no stage to move to.
            return true;
        }
        
        // もう転生できない
        if( hero.job_level >= job_change_datas.Count )
        {
            // job_level counts completed stages. With 2 stages defined, job_level 2 has none left.
            return true;
        }
        
		return false;
	}
	
	// 転生に使用できないもの同士のソート
	private int JobChangeUnableSelectSortFunc( SvUserHeroData hero_a, SvUserHeroData hero_b )
	{
        // 転生できるか
        bool is_awoken_a = HeroUtil.IsAwoken( hero_a.hero_id );
        // Orders heroes by reason for being unable. Returning 0 leaves them to the other sort
        // conditions.
        bool is_awoken_b = HeroUtil.IsAwoken( hero_b.hero_id );
        
        // 上限を超えているか
		List<SvHeroJobChangeData> job_change_datas_a = BaseDataManager.GetSvHeroJobChangeDatas( hero_a.hero_id );
		List<SvHeroJobChangeData> job_change_datas_b = BaseDataManager.GetSvHeroJobChangeDatas( hero_b.hero_id );
        
        // True only when data exists and job_level has reached its count. Missing data counts as
        // not at maximum.
        bool is_maximum_a = ( job_change_datas_a == null ) ? false : ( hero_a.job_level < job_change_datas_a.Count ) ? false : true;
        bool is_maximum_b = ( job_change_datas_b == null ) ? false : ( hero_b.job_level < job_change_datas_b.Count ) ? false : true;

        // 上限を超えているか
        if( is_maximum_a != is_maximum_b )
        {
            // Heroes that have used every stage go after the rest.
            return is_maximum_a ? 1 : -1;
        }

        // 転生データがあるか
        if( ( job_change_datas_a == null ) != ( job_change_datas_b == null ) )
        {
            // Among the rest, heroes with job change data come before heroes without it.
            return ( job_change_datas_b == null ) ? -1 : 1;
        }

        // 転生できるか
        if( is_awoken_a != is_awoken_b )
        {
            // Awoken heroes come before heroes that are not awoken.
            return is_awoken_a ? -1 : 1;
        }
        
        return 0;
    }

	//-----------------------------------------------------------
	//! @brief	リストを更新
	//-----------------------------------------------------------
	private void RefreshEvent( int index, Transform parent )
	{
		if( parent == null )
		{	// アイコンの親要素が無い。コルーチン中に画面が終了した
			return;
		}

		Transform item = null; //アイコンのトランスフォーム

		// Scroll index below the item count addresses an item, otherwise a hero.
		if( index < m_items.Count )
		{
			// An icon is created only when the entry has none, and only a new icon's transform is
			// reparented at the end. Existing icons stay where they are.
			if( m_items[ index ].icon == null )
			{
				m_items[ index ].icon = IconBase.Create<ItemIcon>( IconType.Item );
				item = m_items[ index ].icon.transform;
			}
			
			m_items[ index ].icon.SetItem( m_items[ index ].SvData );
			m_items[ index ].icon.eventClicked = EventClicked;
			m_items[ index ].icon.eventLongPush = EventLongPush;
			m_items[ index ].icon.Extend_UnableSelect( m_items[ index ].situation ); // エクステンドのOnEnableで見た目を更新したいので、SetMode()の直後にこれを
		}
		else
		{
			// Converts the combined index to a hero index, e.g. 7 with 3 items becomes 3.
			index -= m_items.Count;
			// SetHero runs only for a newly created icon. A bound icon keeps its hero data and
			// only refreshes lock, selection and handlers below.
			if( m_heroes[ index ].icon == null )
			{
				m_heroes[ index ].icon = IconBase.Create<HeroIcon>( IconType.Hero );
				m_heroes[ index ].icon.SetHero(
					m_heroes[ index ].UserData,
					HeroUtil.IsAwoken( m_heroes[ index ].UserData.hero_id ),
					HeroUtil.GetEventEffectValue_ItemDrop( m_heroes[ index ].UserData.hero_id, false ),
					0f, 0f,
					true );
				item = m_heroes[ index ].icon.transform;
			}

			// Shows the lock marker only when is_locked equals 1.
			m_heroes[ index ].icon.m_lock.gameObject.SetActive( m_heroes[ index ].UserData.is_locked == 1 );
			m_heroes[ index ].icon.SelectMode = m_heroes[ index ].SelectMode;
			m_heroes[ index ].icon.SelectedNum = m_heroes[ index ].SelectedNum;
			m_heroes[ index ].icon.eventClicked = EventClicked;
			m_heroes[ index ].icon.eventLongPush = EventLongPush;
			m_heroes[ index ].icon.Extend_UnableSelect( m_heroes[ index ].situation ); // エクステンドのOnEnableで見た目を更新したいので、SetMode()の直後にこれを
		}

		// 追加された場合、更新しない場合があるのでここに配置
		if( item != null )
		{
			item.parent        = parent;
			item.localPosition = Vector3.zero;
			item.localScale    = Vector3.one;
		}
	}

	/// <summary>
	/// Called when a slot scrolls into view. It reuses an icon already under the slot if it has the
	/// right type, or else creates one, then applies the entry's data, handlers and situation.
	/// </summary>
	private void ScrollInEvent( int index, Transform parent )
	{
		if( parent == null )
		{	// アイコンの親要素が無い。コルーチン中に画面が終了した
			return;
		}

		Transform item; //アイコンのトランスフォーム

		//============================================================
		// 道具アイコン
		//============================================================
		if( index < m_items.Count )
		{
			// スクロール内となったら再度参照しなくてはならず、
			// それが面倒なため、ここで参照を殺しておく
			m_items[ index ].icon = null;

			// Child 0 of the slot is reused when it is an ItemIcon. Toggling it inactive and
			// active re-runs OnEnable on its components. A child of the wrong kind is destroyed.
			if( parent.childCount > 0 )
			{
				Transform icon = parent.GetChild(0);
				if( icon.GetComponent<ItemIcon>() != null )
				{
					icon.GetComponent<ItemIcon>().gameObject.SetActive(false);
					icon.GetComponent<ItemIcon>().gameObject.SetActive(true);
					m_items[ index ].icon = icon.GetComponent<ItemIcon>();
				}
				else
				{
					GameObject.Destroy( icon.gameObject );
				}
			}
			if( m_items[ index ].icon == null )
			{
				m_items[ index ].icon = IconBase.Create<ItemIcon>( IconType.Item );
			}

			// SetItem runs only when the icon holds no data or a different category or id, so a
			// reused icon showing the same item is not rebuilt.
			if( m_items[ index ].icon.SvData == null ||
				m_items[ index ].icon.SvData.category != m_items[ index ].SvData.category ||
				m_items[ index ].icon.SvData.id != m_items[ index ].SvData.id )
			{
				m_items[ index ].icon.SetItem( m_items[ index ].SvData );
			}
			m_items[ index ].icon.eventClicked = EventClicked;
			m_items[ index ].icon.eventLongPush = EventLongPush;
			m_items[ index ].icon.Extend_UnableSelect( m_items[ index ].situation ); // エクステンドのOnEnableで見た目を更新したいので、SetMode()の直後にこれを
			item = m_items[ index ].icon.transform;
		}
		//============================================================
		// 武将主君アイコン
		//============================================================
		else
		{
			index -= m_items.Count;
			// スクロール内となったら再度参照しなくてはならず、
			// それが面倒なため、ここで参照を殺しておく
			m_heroes[ index ].icon = null;

			if( parent.childCount > 0 )
			{
				Transform icon = parent.GetChild(0);
				if( icon.GetComponent<HeroIcon>() != null )
				{
					icon.GetComponent<HeroIcon>().gameObject.SetActive(false);
					icon.GetComponent<HeroIcon>().gameObject.SetActive(true);
					m_heroes[ index ].icon = icon.GetComponent<HeroIcon>();
				}
				else
				{
					GameObject.Destroy( icon.gameObject );
				}
			}
			if( m_heroes[ index ].icon == null )
			{
				m_heroes[ index ].icon = IconBase.Create<HeroIcon>( IconType.Hero );
				// RentalVisible is set only on newly created hero icons.
				m_heroes[ index ].icon.RentalVisible = true;
			}
			// SetHero runs only when the icon shows no hero or a different user_hero_id.
			if( m_heroes[ index ].icon.UserData == null ||
				m_heroes[ index ].icon.UserData.user_hero_id != m_heroes[ index ].UserData.user_hero_id )
			{
				m_heroes[ index ].icon.SetHero(
					m_heroes[ index ].UserData,
					HeroUtil.IsAwoken( m_heroes[ index ].UserData.hero_id ),
					HeroUtil.GetEventEffectValue_ItemDrop( m_heroes[ index ].UserData.hero_id, false ),
					0f, 0f,
					true );
			}

			m_heroes[ index ].icon.SelectMode = m_heroes[ index ].SelectMode;
			m_heroes[ index ].icon.SelectedNum = m_heroes[ index ].SelectedNum;
			m_heroes[ index ].icon.eventClicked = EventClicked;
			m_heroes[ index ].icon.eventLongPush = EventLongPush;
			m_heroes[ index ].icon.Extend_UnableSelect( m_heroes[ index ].situation ); // エクステンドのOnEnableで見た目を更新したいので、SetMode()の直後にこれを
			item = m_heroes[ index ].icon.transform;
		}
		
		// Places the icon at the slot origin at unit scale.
		item.parent        = parent;
		item.localPosition = Vector3.zero;
		item.localScale    = Vector3.one;
	}

	/// <summary>
	/// Drops the entry's icon reference when its slot leaves view. ScrollInEvent later rebinds
	/// whatever icon sits under the slot.
	/// </summary>
	private void ScrollOutEvent( int index, Transform parent )
	{
		if( index < m_items.Count )
		{
			m_items[ index ].icon = null;
		}
		else
		{
			index -= m_items.Count;
			m_heroes[ index ].icon = null;
		}

		//============================================================
		// アイコン以外は削除しなければならない
		//============================================================
		if( parent.childCount > 1 )
		{
			// Child 0, the icon kept for reuse, is left. Every later child is destroyed.
			for( int i = 1; i < parent.childCount; i++ )
			{
				Transform other = parent.GetChild(i);
				GameObject.Destroy( other.gameObject );
			}
		}
	}

	//-----------------------------------------------------------
	//! @brief	武将アイコンがクリックされた
	//-----------------------------------------------------------
	private void EventClicked( IconBase icon )
	{
		// An exact type test. Anything that is not exactly HeroIcon is cast to ItemIcon.
		if( icon.GetType() == typeof(HeroIcon) )
		{
			HeroIcon hero = (HeroIcon)icon;
			// リストから探す
			ComposeHeroIcon compose_hero = m_heroes.Find(
				(ComposeHeroIcon a) =>
				{
					// The entry is found by user_hero_id, and the list entry, not the view icon,
					// is passed to its handler. A missing entry or handler does nothing.
					return a.UserData.user_hero_id == hero.UserData.user_hero_id;
				} 
			);
			if( compose_hero != null &&
				compose_hero.eventClicked != null )
			{
				compose_hero.eventClicked( compose_hero );
			}
		}
		else
		{
			ItemIcon item = (ItemIcon)icon;
			// リストから探す
			ComposeItemIcon compose_item = m_items.Find(
				(ComposeItemIcon a) =>
				{
					// Items are matched on category and id together, and the first match is used.
					return ( a.SvData.category == item.SvData.category && a.SvData.id == item.SvData.id );
				} 
			);
			if( compose_item != null &&
				compose_item.eventClicked != null )
			{
				compose_item.eventClicked( compose_item );
			}
		}
	}

	private void EventLongPush( IconBase icon )
	{
		// Same routing as EventClicked, but through each entry's eventLongPush.
		if( icon.GetType() == typeof(HeroIcon) )
		{
			HeroIcon hero = (HeroIcon)icon;
			// リストから探す
			ComposeHeroIcon compose_hero = m_heroes.Find(
				(ComposeHeroIcon a) =>
				{
					return a.UserData.user_hero_id == hero.UserData.user_hero_id;
				} 
			);
			if( compose_hero != null &&
				compose_hero.eventLongPush != null )
			{
				compose_hero.eventLongPush( compose_hero );
			}
		}
		else
		{
			ItemIcon item = (ItemIcon)icon;
			// リストから探す
			ComposeItemIcon compose_item = m_items.Find(
				(ComposeItemIcon a) =>
				{
					return ( a.SvData.category == item.SvData.category && a.SvData.id == item.SvData.id );
				} 
			);
			if( compose_item != null &&
				compose_item.eventLongPush != null )
			{
				compose_item.eventLongPush( compose_item );
			}
		}
	}

	/// <summary>
	/// Keeps only items whose training data rarity equals the argument and heroes whose rarity
	/// equals it. For rarity 3, a rarity 4 hero is dropped. Dropped entries come back only when
	/// CreateList rebuilds the lists.
	/// </summary>
	public void FillterEvolve( int rarity )
	{
		List<ComposeItemIcon> item_list = new List<ComposeItemIcon>();
		for( int index = 0; index < m_items.Count; index++ )
		{
			SvItemTrainingData item_iaining_data = BaseDataManager.GetItemTraningData( m_items[ index ].SvData.category, m_items[ index ].SvData.id );
			if( item_iaining_data.rarity == rarity )
			{
				item_list.Add( m_items[ index ] );
			}
		}
		m_items = item_list;

		List<ComposeHeroIcon> hero_list = new List<ComposeHeroIcon>();
		for( int index = 0; index < m_heroes.Count; index++ )
		{
			if( m_heroes[ index ].UserData.rarity == rarity )
			{
				hero_list.Add( m_heroes[ index ] );
			}
		}
		m_heroes = hero_list;
		
		// Set before Sort so the evolve comparator already treats every remaining hero as
		// selectable.
		m_filltered = true;

		Sort();
		m_dynamic_scroll.Reset( m_items.Count + m_heroes.Count, resumePosition: false );
	}

	public void SetMode( ComposeSelectType type, ComposeSelectMode mode, Action<ComposeIconBase> callback )
	{
		ComposeSelectMode prev_mode = m_mode;

		//------------------------------------------------------------
		// 転生素材選択のモードが、転生ベース選択と混じっていて分かりにくい
		// ため、転生ベースなら転生素材選択にならないようにしてしまう
		//------------------------------------------------------------
		if (m_type == ComposeSelectType.JobChange &&
            prev_mode == ComposeSelectMode.HeroInfo &&
            mode == ComposeSelectMode.Material)
        {
            mode = ComposeSelectMode.Base;
        }
        
		m_mode = mode;
		m_type = type;
		SetMode( callback );
	}

	/// <summary>
	/// Assigns handlers and situations for the current m_mode, then Refresh pushes them into the
	/// icons on screen.
	/// </summary>
	public void SetMode( Action<ComposeIconBase> callback )
	{
        switch( m_mode )
        {
            case ComposeSelectMode.Base:
            	m_cursor.SetActive(true);
                
                // Leaving the filtered state rebuilds the full lists first, so the loops below run
                // on the new entries.
                if( m_filltered )
				{
					m_filltered = false;
					CreateList( m_type, m_hero_list_callback, refresh: true );
				}
                
                // 道具は素材として使用できない
                for( int i = 0; i < m_items.Count; i++ )
                {
					// In Base mode items cannot be clicked, but long-push still reaches the list
					// callback.
					m_items[ i ].eventClicked = null;
					m_items[ i ].eventLongPush = m_hero_list_callback;
					m_items[ i ].situation = ItemIconExtend_UnableSelect.Situation.CantCompose;
                }
                
				for( int i = 0; i < m_heroes.Count; i++ )
                {
					m_heroes[ i ].eventClicked   = callback;
                    m_heroes[ i ].eventLongPush  = m_hero_list_callback;

					switch (m_type)
					{
						case ComposeSelectType.Training:
							m_heroes[i].situation = HeroIconExtend_UnableSelect.Situation.TrainingBaseSelect;
							break;

						case ComposeSelectType.Evolve:
							m_heroes[i].situation = HeroIconExtend_UnableSelect.Situation.EvolutionBaseSelect;
							break;

						case ComposeSelectType.JobChange:
							m_heroes[i].situation = HeroIconExtend_UnableSelect.Situation.JobChangeBaseSelect;
							// The JobChange base select clears every SelectedNum, not only
							// multi-select ones.
							m_heroes[i].SelectedNum = 0;
							break;
					}

					// 連続選択のモードからシングル選択になったのだから
					if( m_heroes[ i ].SelectMode == HeroIcon.Marker.Multi )
					{
						m_heroes[ i ].SelectedNum = 0;
					}
                }
                
                break;
            
            case ComposeSelectMode.Material:

				switch( m_type )
				{
					//============================================================
					// 転生の素材
					//============================================================
					case ComposeSelectType.JobChange:
						
						// eventClicked is replaced only by a non-null callback, so
						// SetNoMoreMaterial(false), which passes null, keeps existing click
						// handlers in this mode.
						for( int i = 0; i < m_heroes.Count; i++ )
						{
							if( callback != null )
							{
								m_heroes[i].eventClicked = callback;
							}
							m_heroes[i].eventLongPush = m_hero_list_callback;
							m_heroes[i].situation = HeroIconExtend_UnableSelect.Situation.JobChangeBaseSelect;

							// A Single-marked entry with SelectedNum 1 is taken as the base hero
							// and pushed into the select window.
							if( m_heroes[ i ].SelectMode == HeroIcon.Marker.Single &&
								m_heroes[ i ].SelectedNum == 1 )
							{
								// ベースの主君の表示を変える必要があるときは HeroとItemについで表示を変えるメソッドを呼ぶ必要があるためHeroについてだけは他のモードの挙動を借りている
								m_select_window.m_base_hero_window.ListIcon = m_heroes[ i ];
								m_select_window.BaseHero = m_heroes[ i ].UserData;
							}
						}
						break;
					
					//============================================================
					// 練度・進化の素材
					//============================================================
					case ComposeSelectType.Training:
					case ComposeSelectType.Evolve:
					default:

						m_cursor.SetActive(true);

						// -1 means no base was found in the list. If several entries match, the
						// last one wins.
						int select_index = -1;
						// ベースの主君を探す
						for( int i = 0; i < m_heroes.Count; i++ )
		                {
		                	if( m_heroes[ i ].SelectMode == HeroIcon.Marker.Single &&
								m_heroes[ i ].SelectedNum == 1 )
							{
								select_index = i;
							}
						}
						
						SvUserHeroData base_data = null;
						if( select_index != -1 )
						{
							base_data = m_heroes[ select_index ].UserData;
						}
						else if( m_select_window )
						{
							//NOTE: 	スクロールで見えなくなっていると selected_num が更新されてefeにまま。後片付けができるように。
							base_data = m_select_window.BaseHero;
						}

	                    // When the base comes from the select window, select_index stays -1 and no
	                    // list entry is excluded from the check below.
	                    for( int i = 0; i < m_heroes.Count; i++ )
	                    {
							if( callback != null )
							{
								m_heroes[ i ].eventClicked			= callback;
							}
	                        m_heroes[ i ].eventLongPush		= m_hero_list_callback;

							// Every material starts with the consume-select flag for its type; more
							// flags are ORed in below.
							HeroIconExtend_UnableSelect.Situation situation =
								( m_type == ComposeSelectType.Training ? HeroIconExtend_UnableSelect.Situation.TrainingConsumeSelect : HeroIconExtend_UnableSelect.Situation.EvolutionConsumeSelect );
								
							// 素材選択時だけ成立する別の選択不可状態を付与している
							if( base_data != null && i != select_index && m_type == ComposeSelectType.Training )
							{
								// A capped base with open slots marks every other hero as no more
								// material unless both share a personal_id. A base at slot_num 1
								// of 3 flags a selectee with a different personal_id.
								SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[ base_data.rarity ];
								SvHeroRarityData init_rarity_data = BaseDataManager.GetBaseData().heroRarityList[ base_data.rarity - base_data.evolve_count ];
								if( base_data.level == rarity_data.levelcap &&
									base_data.slot_num < init_rarity_data.max_slot_num )
								{
									// 武将同士の場合。「御国」と「漏炉華」は同じ人物ではないから成長しあえたりはできない
									int base_personal_id = BaseDataManager.GetBaseData().heroList[ base_data.hero_id ].personal_id;
									int selectee_personal_id = BaseDataManager.GetBaseData().heroList[ m_heroes[ i ].UserData.hero_id ].personal_id;
									if( base_personal_id != selectee_personal_id )
									{
										situation |= HeroIconExtend_UnableSelect.Situation.ComposeNoMoreMaterial;
									}
								}
							}

							m_heroes[ i ].situation = situation;
	                    }
	
	                    for( int i = 0; i < m_items.Count; i++ )
	                    {
							if( callback != null )
							{
								m_items[ i ].eventClicked			= callback;
							}
	                        m_items[ i ].eventLongPush		= m_hero_list_callback;

							// Item flags are ORed together, so one item can carry more than one
							// unable reason.
							ItemIconExtend_UnableSelect.Situation situation = ItemIconExtend_UnableSelect.Situation.ComposeConsumeSelect;
							// 素材選択時だけ成立する別の選択不可状態を付与している
							if( m_items[ i ].SvData.category == ItemDef.MONKEY_LADY &&
								base_data != null )
							{
								// 設定していらないはずだが、一応
								SvItemTrainingData item_traning_data = BaseDataManager.GetItemTraningData( m_items[ i ].SvData.category, m_items[ i ].SvData.id );
								SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[ base_data.hero_id ];
								// MONKEY_LADY items below the base hero's initial rarity get the
								// rarity-too-low flag.
								if( item_traning_data.rarity < hero_data.init_rarity )
								{
									situation |= ItemIconExtend_UnableSelect.Situation.ComposeMonkeyLadyRarityLow;
								}
							}
							if( base_data != null && m_type == ComposeSelectType.Training )
							{
								SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[ base_data.rarity ];
								SvHeroRarityData init_rarity_data = BaseDataManager.GetBaseData().heroRarityList[ base_data.rarity - base_data.evolve_count ];
								// At the level cap with slots still open, only MONKEY_LADY items
								// stay usable. Once the slots are full, MONKEY_LADY items are
								// blocked too.
								if( base_data.level == rarity_data.levelcap &&
									base_data.slot_num < init_rarity_data.max_slot_num &&
									m_items[ i ].SvData.category != ItemDef.MONKEY_LADY )
								{
									situation |= ItemIconExtend_UnableSelect.Situation.ComposeNoMoreMaterial;
								}
								if( m_items[ i ].SvData.category == ItemDef.MONKEY_LADY &&
									base_data.slot_num >= init_rarity_data.max_slot_num )
								{
									// 練度アイテムでスロット数を満たした。アイテムは素材に選べない
									situation |= ItemIconExtend_UnableSelect.Situation.ComposeNoMoreMaterial;
								}
							}

							m_items[ i ].situation = situation;
	                    }

						break;
				}

                break;
            
            case ComposeSelectMode.HeroInfo:
            	// HeroInfo hides the cursor and clears long-push and every unable situation, so
            	// all entries open details on click.
            	m_cursor.SetActive(false);
            	
                // 道具は詳細表示からも　開けるようにしておく
                for( int i = 0; i < m_items.Count; i++ )
                {
					m_items[ i ].eventClicked = callback;
					m_items[ i ].eventLongPush = null;
					m_items[ i ].situation = ItemIconExtend_UnableSelect.Situation.None;
                }
                
                for( int i = 0; i < m_heroes.Count; i++ )
                {
					m_heroes[ i ].eventClicked   = callback;
                    m_heroes[ i ].eventLongPush  = null;
					m_heroes[ i ].situation = HeroIconExtend_UnableSelect.Situation.None;
                }

                break;
        }
        
		Refresh();
	}

	public void Refresh()
	{
		m_dynamic_scroll.RefreshItem();
	}

	public void Reset()
	{
		// No scroll reset happens until both lists have been built.
		if( m_items != null && m_heroes != null )
		{
			m_dynamic_scroll.Reset( m_items.Count + m_heroes.Count, resumePosition: false );
		}
	}
	
	/// <summary>
	/// true overwrites every situation with ComposeNoMoreMaterial instead of ORing it in. false
	/// reapplies the current mode with a null callback; Base and HeroInfo assign that null as the
	/// click handler, while Material keeps existing ones.
	/// </summary>
	public void SetNoMoreMaterial( bool nomore )
	{
		if( nomore )
		{
			m_cursor.SetActive(false);
			for( int i = 0; i < m_items.Count; i++ )
			{
				m_items[ i ].situation = ItemIconExtend_UnableSelect.Situation.ComposeNoMoreMaterial;
			}

			for( int i = 0; i < m_heroes.Count; i++ )
			{
				m_heroes[ i ].situation = HeroIconExtend_UnableSelect.Situation.ComposeNoMoreMaterial;
			}
		}
		else
		{
			SetMode( m_type, m_mode, null );
		}
	}

	//-----------------------------------------------------------
	//! @brief viewにあるリストの主君アイコンを取得する
	//-----------------------------------------------------------
	public ComposeHeroIcon GetHeroIcon( SvUserHeroData hero)
	{
		// A linear search by user_hero_id over the current list, which may be filtered. Returns
		// null when the hero is not in it.
		for( int i = 0; i < m_heroes.Count; i++ )
		{
			if( m_heroes[ i ].UserData.user_hero_id == hero.user_hero_id )
			{
				return m_heroes[ i ];
			}
		}
		return null;
	}

	public ComposeHeroIcon[] GetHeroIcons()
	{
		// Returns an array snapshot. Sorting or rebuilding the list later does not change it.
		return m_heroes.ToArray();
	}

	public ComposeItemIcon[] GetItemIcons() 
	{
		return m_items.ToArray();
	}
	
	public List<ComposeHeroIcon> GetHeroList()
	{
		// Returns the live list, so callers see later sorts and filters.
		return m_heroes;
	}
        
	public void Close()
    {
    }
    
    #region 取得遷移用
    /// <summary>
    /// 取得遷移ボタン
    /// </summary>
    private void SetTransitButton()
    {
        m_transit_button.onClick = (GameObject go)=>
                 {
                 	
					// Registers the hero list window to open, then changes to the sim scene.
					HeroListEvent.Event.Regist_OpenHeroListWindow();
					SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.sim));
					return;
                 };;
    }
    #endregion
    
    #region ソート
	/// <summary>
	/// Training and Evolve pass one unable-select comparator and JobChange passes two. Any other
	/// m_type leaves the heroes unsorted, but Reset still re-counts the scroll.
	/// </summary>
	public void Sort()
	{
		if( m_type == ComposeSelectType.Training )
		{
			m_sort_hero.SortInAddon(
				HeroesList,
				new Func<SvUserHeroData, SvUserHeroData, int>[]{
					TrainingSortFunc
				},
				m_sorthero_condition
			);
		}
		else if( m_type == ComposeSelectType.Evolve )
		{
			m_sort_hero.SortInAddon(
				HeroesList,
				new Func<SvUserHeroData, SvUserHeroData, int>[]{
					EvolveSortFunc
				},
				m_sorthero_condition
			);
		}
		else if( m_type == ComposeSelectType.JobChange )
		{
			m_sort_hero.SortInAddon(
				HeroesList,
				new Func<SvUserHeroData, SvUserHeroData, int>[]{
					JobChangeSortFunc,
                    JobChangeUnableSelectSortFunc
				},
				m_sorthero_condition
			);
		}
        Reset();
	}
	
	private int TrainingSortFunc( SvUserHeroData hero_a, SvUserHeroData hero_b )
		{
			// Unable heroes compare greater and sort after selectable ones. Two of the same kind
			// return 0.
			bool a = IsTrainingUnableSelect( hero_a );
			bool b = IsTrainingUnableSelect( hero_b );

		if( a && !b )
		{
			return 1;
		}
		else if( !a && b )
		{
			return -1;
		}
		return 0;
	}
	
	private int EvolveSortFunc( SvUserHeroData hero_a, SvUserHeroData hero_b )
	{
		// Same ordering as TrainingSortFunc using the evolve rule.
		bool a = IsEvolveUnableSelect( hero_a );
		bool b = IsEvolveUnableSelect( hero_b );
		if( a && !b )
		{
			return 1;
		}
		else if( !a && b )
		{
			return -1;
		}
		return 0;
	}
	
	private int JobChangeSortFunc( SvUserHeroData hero_a, SvUserHeroData hero_b )
	{
		// Same ordering using the job change rule.
		bool a = IsJobChangeUnableSelect( hero_a );
		bool b = IsJobChangeUnableSelect( hero_b );
		if( a && !b )
		{
			return 1;
		}
		else if( !a && b )
		{
			return -1;
		}
		return 0;
	}
    #endregion

	#region チュートリアル用
	// チュートリアルでの遷移ボタンの有効無効切り替えメソッド
	public void TutorialTransitButtonEnable(bool enable)
	{
		// The UIButton is looked up on the transit button each call.
		var button = m_transit_button.gameObject.GetComponent<UIButton>();
		button.isEnabled = enable;
	}
	#endregion
}

namespace Compose
{
	//-----------------------------------------------------------
	//! @brief	アイコンの基本
	//-----------------------------------------------------------
	public class ComposeIconBase
	{
		/// <summary>
		/// Set by SetMode and invoked by EventClicked and EventLongPush with the entry itself as
		/// argument.
		/// </summary>
		public Action<ComposeIconBase>	eventClicked;
		public Action<ComposeIconBase>	eventLongPush;
	}

	//-----------------------------------------------------------
	//! @brief	合成リストのヒーローアイコン管理クラス
	//-----------------------------------------------------------
	public class ComposeHeroIcon : ComposeIconBase
	{
		/// <summary>
		/// Copied into the view icon through Extend_UnableSelect when its slot is bound or
		/// refreshed.
		/// </summary>
		public HeroIconExtend_UnableSelect.Situation	situation;
		public SvUserHeroData	UserData;
		/// <summary>
		/// A Single marker with SelectedNum 1 marks the base hero in Material mode.
		/// </summary>
		public HeroIcon.Marker	SelectMode;
		public int  SelectedNum;
		public HeroIcon icon;	// アイコン本体
	}

	//-----------------------------------------------------------
	//! @brief	合成リストのアイテムアイコン管理クラス
	//-----------------------------------------------------------
	public class ComposeItemIcon : ComposeIconBase
	{
		public ItemIconExtend_UnableSelect.Situation	situation;
		/// <summary>
		/// Category and id identify the entry when clicks are routed back from the view.
		/// </summary>
		public SvItemData SvData;
		public ItemIcon icon;	// アイコン本体
	}
}
