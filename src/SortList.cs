/*
 * Comparers that order icon rows in grid lists: ships by their icon's data, heroes by user hero
 * records. SortListBase installs its CompareFunc as the grid's custom sort and asks for a
 * reposition; SortListShip stores the chosen condition first. The hero sorters are plain
 * comparers: set the condition and optional callbacks, then call CompareFunc. Most paths end with
 * a color rank from a six-entry order table and then key or user hero id. Acquisition order is the
 * exception and returns at once.
 */
using System;

public class SortColor
{
    /// <summary>
    /// Indexed by a master color value, which must be 0 to 5. A lower entry sorts earlier, so color
    /// 4 (entry 1) comes before color 0 (entry 6).
    /// </summary>
    public static int[] COLOR_TYPE_ORDER = new int[] { 6, 5, 4, 2, 1, 3 }; 
}

public abstract class SortListBase
{
    public UIGrid m_grid;

    protected abstract int CompareFunc(UnityEngine.Transform a, UnityEngine.Transform b );

    /// <summary>
    /// Same values as SortColor.COLOR_TYPE_ORDER but held per instance, and used by the ship
    /// comparer.
    /// </summary>
    public int[] COLOR_TYPE_ORDER = new int[] { 6, 5, 4, 2, 1, 3 }; 

    public SortListBase( UIGrid grid )
    {
        m_grid = grid;
    }

    /// <summary>
    /// condition is not used here; subclasses store it before calling this so the comparer sees it
    /// on the next reposition.
    /// </summary>
    public virtual void Sort( int condition )
    {
        m_grid.onCustomSort = new BetterList<UnityEngine.Transform>.CompareFunc( CompareFunc );
        m_grid.repositionNow = true;
    }
}

/**
 * 船一覧のソート
********************************************************************/
public class SortListShip : SortListBase
{
    public ShipSortCondition m_ship_sort_condition;

    public SortListShip( UIGrid grid )
        : base( grid )
    {
    }

    public override void Sort( int condition )
    {
        m_ship_sort_condition = ( ShipSortCondition )condition;

        base.Sort( condition );
    }

    protected override int CompareFunc(UnityEngine.Transform a, UnityEngine.Transform b)
    {
        SvShipAllData user_ship_a = GetUserShipData( a );
        SvShipAllData user_ship_b = GetUserShipData( b );

        //---------------------------------------------------------------------------------------------------------
        // ソート条件が増えたらここに追加していく
        // 特別、ユーザデータIDで最終ソートする
        //---------------------------------------------------------------------------------------------------------
        switch( m_ship_sort_condition )
        {
            case ShipSortCondition.SORT_CONDITION_SHIP_LEVEL:
	            // Level and HP orders are descending and, on a tie, fall through to color rank and
	            // then key. For example, levels 20 and 35 give 35 - 20 = 15, so the level 35 ship
	            // is placed first.
	            if(user_ship_b.level != user_ship_a.level)
            		return user_ship_b.level - user_ship_a.level;
	            break;

	        case ShipSortCondition.SORT_CONDITION_SHIP_HP:
	            int hp_1 = SimFunc.GetShipHP( user_ship_a );
	            int hp_2 = SimFunc.GetShipHP( user_ship_b );
	            if (hp_1 != hp_2)
	            	return hp_2 - hp_1;
                break;

            case ShipSortCondition.SORT_CONDITION_SHIP_GOT:
				// Acquisition order is ascending key and returns directly, with no color tie
				// break.
				if( user_ship_a.key > user_ship_b.key )
				{
					return 1;
				}
				else if( user_ship_a.key == user_ship_b.key )
				{
					return 0;
				}
				else
				{
					return -1;
				}
        }

		// SORT_CONDITION_SHIP_TYPE has no case above, so it goes straight to this color rank and
		// then ascending key.
		int type_a = COLOR_TYPE_ORDER[BaseDataManager.GetBaseData().shipList[user_ship_a.ship_id].color];
		int type_b = COLOR_TYPE_ORDER[BaseDataManager.GetBaseData().shipList[user_ship_b.ship_id].color];
		if(type_a == type_b)
        {
			if( user_ship_a.key > user_ship_b.key )
			{
				return 1;
			}
			else if( user_ship_a.key == user_ship_b.key )
			{
				return 0;
			}
			else
			{
				return -1;
			}
		}

	// Lower rank comes first: rank 1 against rank 6 gives -5, placing the rank 1 ship before the
	// other.
	return type_a - type_b;
    }

    private SvShipAllData GetUserShipData( UnityEngine.Transform t )
    {
        ShipIcon icon = t.GetComponent<ShipIcon>();
        if( icon != null )
        {
            return icon.m_sv_ship_all_data;
        }

        return null;
    }

    /// <summary>
    /// Cast from the int passed to Sort, so the int values follow this member order starting at 0.
    /// </summary>
    public enum ShipSortCondition
    {
        SORT_CONDITION_SHIP_GOT,
        SORT_CONDITION_SHIP_TYPE,
        SORT_CONDITION_SHIP_LEVEL,
        SORT_CONDITION_SHIP_HP,
    }
}



/**
 * ヒーロー一覧のソート
********************************************************************/
public class SortListHero
{
    //---------------------------------------------------------------------------------------------------------
    // ソートパターン
    //---------------------------------------------------------------------------------------------------------
    public enum HeroSortCondition
    {
        SORT_CONDITION_HERO_RARITY,     // レアリティ順（デフォルト）
        SORT_CONDITION_HERO_GOT,        // 所持順
        SORT_CONDITION_HERO_ID,         // ID順
        SORT_CONDITION_HERO_TYPE,       // タイプ順
        SORT_CONDITION_HERO_LEVEL,      // レベル順
        SORT_CONDITION_HERO_HP,         // HP順
        SORT_CONDITION_HERO_ATTACK,     // 攻撃力順（砲撃力を加味した母艦のステータス）
        SORT_CONDITION_HERO_FIRE_SKILL, // 砲撃力順
        SORT_CONDITION_HERO_FIRE_INTERVAL, // 砲撃間隔順
    }

    /// <summary>
    /// Holds the enum's first member, rarity order, until SortContidition is called.
    /// </summary>
    protected HeroSortCondition m_hero_sort_condition;

    /// <summary>
    /// Both callbacks are optional; without the select callback, no hero is treated as unable.
    /// </summary>
    private Func<SvUserHeroData, bool> m_unable_select_callback;
    private Func<SvUserHeroData, SvUserHeroData, int> m_unable_sort_callback;

    //------------------------------------------------------------------------------
    //　<param unable_select_callback>	選択状態がどうかの判定用関数ポインタ、Nullでよい
    //　<param unable_sort_callback>> 	選択状態がどうかの判定時の優先度判定用関数ポインタ、Nullでよい
    //------------------------------------------------------------------------------	
    public void SortContidition( int condition )
    {
        m_hero_sort_condition = ( HeroSortCondition )condition;
    }
    public void UnableSelectCallback( Func<SvUserHeroData, bool> unable_select_callback )
    {
        m_unable_select_callback = unable_select_callback;
    }
    public void UnableSortCallback( Func<SvUserHeroData, SvUserHeroData, int> unable_sort_callback )
    {
        m_unable_sort_callback = unable_sort_callback;
    }

    public virtual int CompareFunc(SvUserHeroData hero_a, SvUserHeroData hero_b)
    {
        // 比較対象にできないヒーローを最下のソートの最下部に移動
        bool is_unable_a = GetUnableSelect( hero_a );
        bool is_unable_b = GetUnableSelect( hero_b );
        // Unable heroes go after all others. Between two unable heroes the sort callback decides
        // first, and a 0 or missing result falls through to the normal condition.
        if( is_unable_a && is_unable_b )
        {
            if( m_unable_sort_callback != null )
            {
                int compare = m_unable_sort_callback.Invoke( hero_a, hero_b );
                if( compare != 0 )
                {
                    return compare;
                }
            }
        }
        else
        {
            if( is_unable_a && !is_unable_b ) return 1;
            if( !is_unable_a && is_unable_b ) return -1;
        }

        //---------------------------------------------------------------------------------------------------------
        // ソート条件が増えたらここに追加していく
        // 特別、ユーザデータIDで最終ソートする
        //---------------------------------------------------------------------------------------------------------
        switch( m_hero_sort_condition )
        {
            // Each stat condition sorts descending and falls through to color rank on a tie; ID
            // order is the only ascending one.
            case HeroSortCondition.SORT_CONDITION_HERO_LEVEL:
                if( hero_a.level != hero_b.level )
			        return (hero_b.level - hero_a.level);
		        break;

	        case HeroSortCondition.SORT_CONDITION_HERO_ID:
	            if( hero_a.hero_id != hero_b.hero_id )
			        return (hero_a.hero_id - hero_b.hero_id);
		        break;

	        case HeroSortCondition.SORT_CONDITION_HERO_RARITY:
	            // Rarity ties are broken by higher level before color rank.
	            if( hero_a.rarity != hero_b.rarity )
			        return (hero_b.rarity - hero_a.rarity);
	            else
	            {
	                if( hero_a.level != hero_b.level )
			            return (hero_b.level - hero_a.level);
	            }
		        break;

	        case HeroSortCondition.SORT_CONDITION_HERO_HP:
	            if( hero_a.hp != hero_b.hp )
			        return (hero_b.hp - hero_a.hp);
		        break;

	        case HeroSortCondition.SORT_CONDITION_HERO_ATTACK:
	            if( hero_a.atk != hero_b.atk )
			        return (hero_b.atk - hero_a.atk);
		        break;

	        case HeroSortCondition.SORT_CONDITION_HERO_FIRE_SKILL:
	            if( hero_a.cannon_skill != hero_b.cannon_skill )
			        return (hero_b.cannon_skill - hero_a.cannon_skill);
		        break;

	        case HeroSortCondition.SORT_CONDITION_HERO_FIRE_INTERVAL:
	            if( hero_a.cannon_interval != hero_b.cannon_interval )
			        return (hero_b.cannon_interval - hero_a.cannon_interval);
		        break;

	        // Acquisition order is ascending user_hero_id and skips the color tie break. TYPE has
	        // no case, so it sorts by color rank alone.
	        case HeroSortCondition.SORT_CONDITION_HERO_GOT:
		        if( hero_a.user_hero_id > hero_b.user_hero_id )
		        {
			        return 1;
		        }
		        else if( hero_a.user_hero_id == hero_b.user_hero_id )
		        {
			        return 0;
		        }
		        else 
		        {
			        return -1;
		        }
        }
        
        // The hero's master color indexes the shared order table; equal ranks fall back to
        // ascending user_hero_id.
        int type_a = SortColor.COLOR_TYPE_ORDER[BaseDataManager.GetBaseData().heroList[hero_a.hero_id].color];
        int type_b = SortColor.COLOR_TYPE_ORDER[BaseDataManager.GetBaseData().heroList[hero_b.hero_id].color];

		if( type_a == type_b )
		{
	        if(hero_a.user_hero_id > hero_b.user_hero_id)
	        {
		        return 1;
	        }
	        else if(hero_a.user_hero_id == hero_b.user_hero_id)
        	{
		        return 0;
	        }
	        else 
	        {
		        return -1;
	        }
        }
        
        return type_a - type_b;
    }
    protected bool GetUnableSelect( SvUserHeroData data )
    {
        if( m_unable_select_callback != null )
        {
            return m_unable_select_callback( data );
        }
        return false;
    }
}



/**
 * ヒーロー一覧のソート 出撃ヒーロー選択用
********************************************************************/
public class SortListHeroSortieSelect : SortListHero
{
    /// <summary>
    /// Repeats the base members in the same order and adds EVENT as 9, so a value set through
    /// SortContidition can be cast between the two enums.
    /// </summary>
    public new enum HeroSortCondition
    {
        SORT_CONDITION_HERO_RARITY,     // レアリティ順（デフォルト）
        SORT_CONDITION_HERO_GOT,        // 所持順
        SORT_CONDITION_HERO_ID,         // ID順
        SORT_CONDITION_HERO_TYPE,       // タイプ順
        SORT_CONDITION_HERO_LEVEL,      // レベル順
        SORT_CONDITION_HERO_HP,         // HP順
        SORT_CONDITION_HERO_ATTACK,     // 攻撃力順（砲撃力を加味した母艦のステータス）
        SORT_CONDITION_HERO_FIRE_SKILL, // 砲撃力順
        SORT_CONDITION_HERO_FIRE_INTERVAL, // 砲撃間隔順
        SORT_CONDITION_HERO_EVENT, // イベント効果順
    }

    // 有利属性で優先的にソートするための船の属性
    private int m_ship_color;

    // 船の属性をソートの最優先順位に設定する
    public void SetShipColor( SvShipAllData ship )
    {
        // The stored master color is read by CompareFunc; m_ship_color stays 0 until this is
        // called.
        m_ship_color = BaseDataManager.GetBaseData().shipList[ship.ship_id].color;
    }

    public override int CompareFunc(SvUserHeroData hero_a, SvUserHeroData hero_b)
    {
        // イベント効果を持つ場合
    	if( m_hero_sort_condition == (SortListHero.HeroSortCondition)HeroSortCondition.SORT_CONDITION_HERO_EVENT )
    	{
	    	// With EVENT selected, higher item drop event values come first. Ties fall through to
	    	// the color checks and then the base comparer, where EVENT has no case and sorts by
	    	// color rank.
	    	int a_event_value = HeroUtil.GetEventEffectValue_ItemDrop( hero_a.hero_id, false );
	    	int b_event_value = HeroUtil.GetEventEffectValue_ItemDrop( hero_b.hero_id, false );
	    	if( a_event_value != b_event_value )
	    	{
	    		// 値が大きいほうが先に来る
	    		return b_event_value - a_event_value;
	    	}
    	}

        // 有利属性ならヒーローを優先度高くソート
        if( m_ship_color != (int)ColorTypeDef.WHITE )
        {
            // Unless the ship color is WHITE, heroes whose color matches the ship sort ahead: 1
            // against 0 gives -1, placing the matching hero first.
            int a_effectiveness = BaseDataManager.GetBaseData().heroList[hero_a.hero_id].color == m_ship_color ? 1 : 0;
            int b_effectiveness = BaseDataManager.GetBaseData().heroList[hero_b.hero_id].color == m_ship_color ? 1 : 0;
            if( a_effectiveness != b_effectiveness )
            {
                return b_effectiveness - a_effectiveness;
            }
        }

        // All other ordering, including moving unable heroes last, comes from the base comparer,
        // so event value and color match rank above the unable split.
        return base.CompareFunc(hero_a, hero_b);
    }
}
