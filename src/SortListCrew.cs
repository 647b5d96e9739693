//ソートを利用しといて
public class SortListCrew
{
	//クルーデッキでのソートの種類
	public enum CrewSortCondition
	{
		/// <summary>
		/// Values arrive as plain ints through Sort and are cast without a check. CREW_TYPE, and
		/// any number without a case in Compare, fall through to the crew-type comparison at the
		/// end of Compare.
		/// </summary>
		SORT_CONDITTON_CREW_GOT			= 1,	//入手順
		SORT_CONDITION_CREW_TYPE		= 2,	//タイプ順
		SORT_CONDITION_CREW_LEVEL		= 3,	//レベル順
		SORT_CONDITION_CREW_RARITY		= 4,	//レアリティ順
		SORT_CONDITION_CREW_HP			= 5,	//耐久
		SORT_CONDITION_CREW_ATTACK		= 6,	//攻撃力
		SORT_CONDITION_CREW_FIRE_SKILL	= 7,	//砲撃力
		SORT_CONDITION_CREW_FIRE_INTERVAL = 8,	//砲撃間隔

		SORT_CONDITION_CREW_HP_UP		    = 9,	//耐久UP
		SORT_CONDITION_CREW_ATTACK_UP		= 10,	//攻撃力UP
		SORT_CONDITION_CREW_ATK_SPEED_UP	= 11,	//通常時攻撃速度UP
		SORT_CONDITION_CREW_HEALED_RATE_UP	= 12,	//修復時間UP
		SORT_CONDITION_CREW_CANNON_SKILL_UP	= 13,	//砲撃力UP
		SORT_CONDITION_CREW_CANNON_INTERVAL_UP = 14, //砲撃間隔UP

		SORT_CONDITION_CREW_SHIP_ATTACK_UP	= 15,	//対艦隊戦力UP
		SORT_CONDITION_CREW_SOLDIER_ATTACK_UP	= 16,	//対陸隊戦力UP
		SORT_CONDITION_CREW_SHIP_DEFENSE_UP	= 17,	//対艦隊防御UP
		SORT_CONDITION_CREW_SOLDIER_DEFENSE_UP	= 18,	//対陸隊防御UP

		SORT_CONDITION_CREW_SKILL_INTERVAL_UP	= 19,	//通常時攻撃速度UP
		SORT_CONDITION_CREW_ALL_SPPED		= 20,		//行動速度UP（出撃時の射撃間隔、移動速度）
		SORT_CONDITION_CREW_CRITICAL_UP		= 21,		//クリティカル
		SORT_CONDITION_CREW_EXP_UP			= 22,		//獲得経験値
		SORT_CONDITION_CREW_PARALYSIS_RESIST	= 23,	//麻痺耐性
		SORT_CONDITION_CREW_POISON_RESIST		= 24,	//毒耐性
		SORT_CONDITION_CREW_BURN_RESIST			= 25,	//炎上耐性
		SORT_CONDITION_CREW_CHAIN_HEAL			= 26,	//連鎖回復
		SORT_CONDITION_CREW_LIFE_DRAIN			= 27,	//吸収
		SORT_CONDITION_CREW_PERCENT_DAMAGE_CUT	= 28,	//ダメカット
		SORT_CONDITION_CREW_PERCENT_DAMAGE_ADD	= 29,
		SORT_CONDITION_CREW_AUTO_HEAL			= 30,	//（戦闘中の）自動回復
		SORT_CONDITION_CREW_CRITICAL_DAMAGE		= 31,	//クリティカル威力
		SORT_CONDITION_CREW_CRITICAL_DAMAGE_CUT	= 32,	//被クリティカル威力減少
		SORT_CONDITION_CREW_HP_BARRIER_UP			= 33,	//シールド

		SORT_CONDITION_CREW_CREW_STATUS_UP = 34,	//船員効果UP
		SORT_CONDITION_CREW_CONVERT_FROM_ATK_TO_CANNONEER_ATK = 35,	//	攻撃力砲撃力に変換
		SORT_CONDITION_CREW_CONVERT_FROM_CANNONEER_ATK_TO_ATK = 36,	//	砲撃力攻撃力に変換
		SORT_CONDITION_CREW_HP_CHANGE_SHIP = 37,	//耐久変換
	}
	

	/// <summary>
	/// Parallel to m_crew_sort_order: entry i is the i-th sort key and is paired with order i.
	/// Earlier keys take priority; later ones only break ties.
	/// </summary>
	CrewSortCondition[] m_crew_sort_condition;
	int[] m_crew_sort_order;

    public SortListCrew()
    {
    }


	/// <summary>
	/// Only stores the sort keys; the sorting itself happens when a caller passes CompareFunc to a
	/// sort routine. Both arrays are allocated on the first call and reused afterwards, so every
	/// later call copies exactly as many entries as the first call had. Shorter inputs throw
	/// IndexOutOfRangeException, and extra entries are ignored. orders must be at least as long as
	/// conditions, because CompareFunc indexes both with the same i.
	/// </summary>
	public void Sort(int[] conditions, int[] orders)
    {
		if( m_crew_sort_condition == null) m_crew_sort_condition = new CrewSortCondition[ conditions.Length ];

		for( int i = 0; i < m_crew_sort_condition.Length; ++i)
    	{
			m_crew_sort_condition[i] = (CrewSortCondition)conditions[i];
    	}

		if( m_crew_sort_order == null) m_crew_sort_order = new int[ orders.Length ];

		for( int i = 0; i < m_crew_sort_order.Length; ++i)
    	{
			m_crew_sort_order[i] = orders[i];
    	}
	}



    //ソート関数	
	public int CompareFunc(SvUserCrewData a, SvUserCrewData b)
	{
		//ソート条件に応じて比較 
		for(int i = 0; i < m_crew_sort_condition.Length; ++i)
        {
			// Sort must have run first, since the condition array is null until then. Keys are
			// tried in order and the first non-zero result decides; Compare returns negative to
			// put a first, with stats in descending order.
			int val = Compare(a, b, m_crew_sort_condition[i]);

			//同値でなければ
			if(val != 0)
			{
            	// An order of 0 flips the key to ascending; any other value keeps Compare's
            	// direction. Example: a.level 10 and b.level 7 make Compare return -3, so a comes
            	// first; with order 0 it becomes 3 and b comes first.
            	if (m_crew_sort_order[i] == 0)
				{
					return 0 - val;
				}

        	    return val;
			}
        }

        // When every key ties, the crews are reported as equal. There is no built-in fallback such
        // as the crew id, so the final order of such crews depends on the sort routine used.
        return 0;
	}

	/// <summary>
	/// Returns negative when a should come before b. Plain stats are compared as b minus a, so the
	/// higher value sorts first; for example, rarity 5 against 3 gives -2 and a leads.
	/// </summary>
	public int Compare(SvUserCrewData a, SvUserCrewData b, CrewSortCondition sort_conditon)
    {
		switch(sort_conditon)
		{
		case CrewSortCondition.SORT_CONDITION_CREW_LEVEL:
		
			return b.level - a.level;
		case CrewSortCondition.SORT_CONDITION_CREW_RARITY:
			return b.rarity - a.rarity;
		case CrewSortCondition.SORT_CONDITION_CREW_HP:
			return b.hp - a.hp;
		case CrewSortCondition.SORT_CONDITION_CREW_ATTACK:
			return b.atk - a.atk;
		// Compared with relational tests instead of subtraction, so only -1, 0 or 1 comes back.
		// The larger user_crew_id sorts first: ids 12 and 30 return 1, so the crew with id 30
		// leads.
		case CrewSortCondition.SORT_CONDITTON_CREW_GOT:
			
			if (a.user_crew_id < b.user_crew_id)
			{
				return 1;
			}
			else if(a.user_crew_id == b.user_crew_id)
			{
				return 0;
			}
			else 
			{
				return -1;
			}
			
		case CrewSortCondition.SORT_CONDITION_CREW_FIRE_SKILL:
			return b.cannon_skill - a.cannon_skill;
		case CrewSortCondition.SORT_CONDITION_CREW_FIRE_INTERVAL:
			return b.cannon_interval - a.cannon_interval;

		// Every skill-based key from here on hands a fixed effect id to CompareSkillParam and
		// returns its -1/0/1 result unchanged, so the larger effect value sorts first.
		case CrewSortCondition.SORT_CONDITION_CREW_HP_UP:
			int buff_hp = CompareSkillParam(a, b, 1);
			return buff_hp;

		case CrewSortCondition.SORT_CONDITION_CREW_ATTACK_UP:
			int buff_attack = CompareSkillParam(a, b, 2);
			return buff_attack;

		case CrewSortCondition.SORT_CONDITION_CREW_ATK_SPEED_UP:
			int buff_attack_speed = CompareSkillParam(a, b, 40);
			return buff_attack_speed;
			
		case CrewSortCondition.SORT_CONDITION_CREW_HEALED_RATE_UP:
			int buff_healed_rate = CompareSkillParam(a, b, 42);
			return buff_healed_rate;
			
		case CrewSortCondition.SORT_CONDITION_CREW_CANNON_SKILL_UP:
			int buff_cannon_skill = CompareSkillParam(a, b, 3);
			return buff_cannon_skill;

		case CrewSortCondition.SORT_CONDITION_CREW_CANNON_INTERVAL_UP:
			int buff_cannon_interval = CompareSkillParam(a, b, 4);
			return buff_cannon_interval;


		case CrewSortCondition.SORT_CONDITION_CREW_SHIP_ATTACK_UP:
			int buff_ship_attack = CompareSkillParam(a, b, 5);
			return buff_ship_attack;

		case CrewSortCondition.SORT_CONDITION_CREW_SOLDIER_ATTACK_UP:
			int buff_soldier_attack = CompareSkillParam(a, b, 6);
			return buff_soldier_attack;

		case CrewSortCondition.SORT_CONDITION_CREW_SHIP_DEFENSE_UP:
			int buff_ship_defense = CompareSkillParam(a, b, 8);
			return buff_ship_defense;

		case CrewSortCondition.SORT_CONDITION_CREW_SOLDIER_DEFENSE_UP:
			int buff_soldier_defense = CompareSkillParam(a, b, 9);
			return buff_soldier_defense;

		case CrewSortCondition.SORT_CONDITION_CREW_SKILL_INTERVAL_UP:
			int buff_attack_interval = CompareSkillParam(a, b, 11);
			return buff_attack_interval;

		case CrewSortCondition.SORT_CONDITION_CREW_CRITICAL_UP:
			int buff_critical = CompareSkillParam(a, b, 14);
			return buff_critical;

		case CrewSortCondition.SORT_CONDITION_CREW_EXP_UP:
			int buff_exp = CompareSkillParam(a, b, 15);
			return buff_exp;

		case CrewSortCondition.SORT_CONDITION_CREW_PARALYSIS_RESIST:
			int buff_paralysis = CompareSkillParam(a, b, 16);
			return buff_paralysis;

		case CrewSortCondition.SORT_CONDITION_CREW_POISON_RESIST:
			int buff_poison = CompareSkillParam(a, b, 17);
			return buff_poison;

		case CrewSortCondition.SORT_CONDITION_CREW_BURN_RESIST:
			int buff_burn = CompareSkillParam(a, b, 41);
			return buff_burn;

		case CrewSortCondition.SORT_CONDITION_CREW_CHAIN_HEAL:
			int buff_chain_heal = CompareSkillParam(a, b, 19);
			return buff_chain_heal;

		case CrewSortCondition.SORT_CONDITION_CREW_LIFE_DRAIN:
			int buff_life_drain = CompareSkillParam(a, b, 27);
			return buff_life_drain;

		case CrewSortCondition.SORT_CONDITION_CREW_PERCENT_DAMAGE_CUT:
			int buff_persent_damage_cut = CompareSkillParam(a, b, 29);
			return buff_persent_damage_cut;

		case CrewSortCondition.SORT_CONDITION_CREW_PERCENT_DAMAGE_ADD:
			int buff_percent_damage_add = CompareSkillParam(a, b, 30);
			return buff_percent_damage_add;

		case CrewSortCondition.SORT_CONDITION_CREW_AUTO_HEAL:
			int buff_auto_heal = CompareSkillParam(a, b, 31);
			return buff_auto_heal;

		case CrewSortCondition.SORT_CONDITION_CREW_CRITICAL_DAMAGE:
			int buff_critical_damage = CompareSkillParam(a, b, 39);
			return buff_critical_damage;
	
		case CrewSortCondition.SORT_CONDITION_CREW_CRITICAL_DAMAGE_CUT:
			int buff_critical_damage_cut = CompareSkillParam(a, b, 32);
			return buff_critical_damage_cut;

		case CrewSortCondition.SORT_CONDITION_CREW_HP_BARRIER_UP:
			int buff_barrier_up = CompareSkillParam(a, b, 33);
			return buff_barrier_up;

		case CrewSortCondition.SORT_CONDITION_CREW_ALL_SPPED:
			int buff_all_speed = CompareSkillParam(a,b,34);
			return buff_all_speed;

		case CrewSortCondition.SORT_CONDITION_CREW_CREW_STATUS_UP:
			int status_up = CompareSkillParam(a, b, 35);
			return status_up;

		case CrewSortCondition.SORT_CONDITION_CREW_CONVERT_FROM_ATK_TO_CANNONEER_ATK:
			int CONVERT_FROM_ATK_TO_CANNONEER_ATK = CompareSkillParam(a, b, 36);
			return CONVERT_FROM_ATK_TO_CANNONEER_ATK;

		case CrewSortCondition.SORT_CONDITION_CREW_CONVERT_FROM_CANNONEER_ATK_TO_ATK:
			int CONVERT_FROM_CANNONEER_ATK_TO_ATK = CompareSkillParam(a, b, 37);
			return CONVERT_FROM_CANNONEER_ATK_TO_ATK;

		case CrewSortCondition.SORT_CONDITION_CREW_HP_CHANGE_SHIP:
			int HP_CHANGE_SHIP = CompareSkillParam(a, b, 38);
			return HP_CHANGE_SHIP;
		}

		//無効なソート条件の場合
		int a_type = BaseDataManager.GetBaseData().crewList[a.crew_id].crew_type_id;
		int b_type = BaseDataManager.GetBaseData().crewList[b.crew_id].crew_type_id;

		// Reached for CREW_TYPE, which has no case, and for any value outside the enum. The lower
		// crew_type_id, looked up through crew_id in the base crew list, sorts first. Unlike the
		// stat keys this is ascending, so order 0 in CompareFunc makes it descending.
		return a_type - b_type;


	}

	/// <summary>
	/// Reads the effect value for effect_id from each crew through CrewUtil and compares the floats
	/// directly rather than subtracting them, since casting a small difference such as 0.5 to int
	/// would give 0. For example, a 0.5 and b 1.2 return 1, putting b first.
	/// </summary>
	int CompareSkillParam(SvUserCrewData crew_a, SvUserCrewData crew_b, int effect_id)
	{
		float param_a = CrewUtil.GetCrewSkillEffectParam(crew_a, effect_id);
		float param_b = CrewUtil.GetCrewSkillEffectParam(crew_b, effect_id);

		if(param_b > param_a)
		{
			return 1;
		}
		else if(param_a > param_b)
		{
			return -1;
		}
		else
		{
			return 0;
		}
	}

}
