using System.Collections.Generic;

/// <summary>
/// 乗組員に関するユーティリティ
/// </summary>
public static class CrewUtil  {

	/// <summary>
	/// Colour tags in bracket form, each closed with "[-]" when applied.
	/// </summary>
	private const string SKILL_COLOR_CODE = "[006aff]";
	private const string SKILL_INVALID_COLOR_CODE = "[808080]";
	private const string SKILL_LIMIT_COLOR_CODE = "[aa00aa]";
		
	/// <summary>
	/// 乗組員の最大レベルを取得
	/// </summary>
	/// <returns>The crew max level.</returns>
	/// <param name="growth_type">Growth type.</param>
	public static int GetCrewMaxLevel(int growth_type = 1 ) {
	
		Dictionary<int, SvCrewLevelData> crew_level_list = BaseDataManager.GetCrewLevelDataList(growth_type);
		int max_level = 0;
		// レベル最大値
		if (crew_level_list != null) {
			// The maximum level is the number of level rows for the growth type, so levels are
			// assumed to be consecutive from 1. A missing table gives 0.
			max_level = crew_level_list.Values.Count;
		}
		return max_level;
	}
		
	/// <summary>
	/// HP+xxx 文言を取得
	/// </summary>
	/// <returns>The hp string.</returns>
	/// <param name="hp">Hp.</param>
	public static	string	GetHpString( int hp ) {
		
		string text		= Localization.Get( "CREW_SET_HP" );
		string value	= string.Empty;
		// Zero uses the minus text, as does any negative value.
		if( hp > 0 ) {
			value = Localization.Get( "CREW_SET_PLUS_VALUE" );
		} else {
			value = Localization.Get( "CREW_SET_MINUS_VALUE" );
		}
		
		return text + string.Format( value, hp );
		
	}
	
	/// <summary>
	/// ATK+xxx 文言を取得
	/// </summary>
	/// <returns>The atk string.</returns>
	/// <param name="atk">Atk.</param>
	public static	string	GetAtkString( int atk ) {
		
		string text	= Localization.Get( "CREW_SET_ATK" );
		string value	= string.Empty;
		if( atk > 0 ) {
			value = Localization.Get( "CREW_SET_PLUS_VALUE" );
		} else {
			value = Localization.Get( "CREW_SET_MINUS_VALUE" );
		}
		
		return text + string.Format( value, atk );
		
	}
	
	/// <summary>
	/// 大砲熟練度+xxx 文言を取得
	/// </summary>
	/// <returns>The cannon skill string.</returns>
	/// <param name="cannon_skill">Cannon skill.</param>
	public static	string	GetCannonSkillPlusString( int cannon_skill ) {
		
		string text	= Localization.Get( "CREW_SET_CANNON_SKILL" );
		string value	= string.Empty;
		if( cannon_skill > 0 ) {
			value = Localization.Get( "CREW_SET_PLUS_VALUE" );
		} else {
			value = Localization.Get( "CREW_SET_MINUS_VALUE" );
		}
		
		return text + string.Format( value, cannon_skill );
		
	}
	
	/// <summary>
	/// 大砲再装填+xxx 文言を取得
	/// </summary>
	/// <returns>The cannon interval string.</returns>
	/// <param name="cannon_interval">Cannon interval.</param>
	public static	string	GetCannonIntervalPlusString( int cannon_interval ) {
		
		string text	= Localization.Get( "CREW_SET_CANNON_INTERVAL" );
		string value	= string.Empty;
		if( cannon_interval > 0 ) {
			value = Localization.Get( "CREW_SET_PLUS_VALUE" );
		} else {
			value = Localization.Get( "CREW_SET_MINUS_VALUE" );
		}
		
		return text + string.Format( value, cannon_interval );
		
	}
	
	
	/// <summary>
	/// 乗組員のTLV最大値からHP値をもとめる
	/// </summary>
	/// <param name="user_crew_data"></param>
	/// <returns></returns>
	public static int GetHpPlus( SvUserCrewData user_crew_data, int level ) {
		
		int hp_plus = PlusParam( user_crew_data.base_hp, level );
		
		return hp_plus;
	}
	
	/// <summary>
	/// 乗組員のTLV最大値からATK値をもとめる
	/// </summary>
	/// <param name="user_crew_data"></param>
	/// <returns></returns>
	public static int GetAtkPlus( SvUserCrewData user_crew_data, int level ) {

		int atk_plus = PlusParam( user_crew_data.base_atk, level );
		
		return atk_plus;
	}
	
	/// <summary>
	/// 乗組員のTLV最大値から大砲スキルの値をもとめる
	/// </summary>
	/// <param name="user_crew_data"></param>
	/// <returns></returns>
	public static int GetCannonSkillPlus( SvUserCrewData user_crew_data, int level ) {
		
		int cannon_skill_plus = PlusParam( user_crew_data.base_cannon_skill, level );
		
		return cannon_skill_plus;
	}
	
	/// <summary>
	/// 乗組員のTLV最大値から大砲再装填の値をもとめる
	/// </summary>
	/// <param name="user_crew_data"></param>
	/// <returns></returns>
	public static int GetCannonIntervalPlus( SvUserCrewData user_crew_data, int level ) {
		
		int cannon_interval_plus = PlusParam( user_crew_data.base_cannon_interval, level );
		
		return cannon_interval_plus;
	}
	
	/// <summary>
	/// 増加量を計算する処理
	/// </summary>
	/// <returns>The param.</returns>
	/// <param name="val">Value.</param>
	/// <param name="level">Level.</param>
	private static int PlusParam( int val, int level ) {
		
		float max_coefficient = BaseDataManager.GetDefineData( DefineDataType.CREW_PLUS_PARAM_COEFFICIENT );
		float max_level = BaseDataManager.GetDefineData( DefineDataType.CREW_MAX_LEVEL );

		// Linear growth from val at level 1 to val*coefficient at the maximum level, truncated
		// toward zero. For example val 100, coefficient 1.5, max 50 and level 25 give 100 +
		// (int)(50/49*24) = 124. A maximum level of 1 divides by zero.
		return val + (int)(((val*max_coefficient - val)/(max_level - 1)) * (level - 1));

	}
	
	/// <summary>
	/// 乗組員アップグレードに必要な情報反映に必要な料理Qty取得
	/// 
	/// </summary>
	/// <returns>The upgrade cost.</returns>
	/// <param name="next_level">Next level.</param>
	/// <param name="user_crew_data">User crew data.</param>
	public static int GetUpgradeCost( int crew_id, int next_level, int rarity ) {

		// The dictionary indexer throws for an unknown crew id before the null check below is
		// reached.
		SvCrewData crew_data = BaseDataManager.GetBaseData().crewList[crew_id];
		
		// -1 means the upgrade is not possible: past the level cap, or master data is missing.
		if( next_level > (int)BaseDataManager.GetDefineData( DefineDataType.CREW_MAX_LEVEL ) ) {
			return -1;
		}
		
		if( crew_data == null ) {
			return -1;
		}

		SvCrewLevelData level_data = BaseDataManager.GetCrewLevelData(crew_data.growth_type, next_level);
		SvCrewRarityData rarity_data = BaseDataManager.GetSvCrewRarityData( crew_data.crew_type_id, rarity );

		if( level_data == null || rarity_data == null ) {
			return -1;
		}
		
		// The product is truncated, for example 150 food at coefficient 1.25 gives 187.
		return (int)(level_data.req_food_lv * rarity_data.level_up_coefficient);
	}

	/// <summary>
	/// 乗組員アップグレードに必要な情報反映に必要な料理Qty取得
	/// </summary>
	/// <returns>The upgrade cost.</returns>
	/// <param name="user_crew_data">User crew data.</param>
	public static int GetUpgradeCost( SvUserCrewData user_crew_data ) {
		// The cost is for reaching the level after the current one.
		return GetUpgradeCost( user_crew_data.crew_id, user_crew_data.level + 1, user_crew_data.rarity );
	}
	
	/// <summary>
	/// 乗組員アップグレードに必要な情報反映に必要な料理Qty取得
	/// </summary>
	/// <returns>The upgrade cost.</returns>
	/// <param name="user_crew_id">User crew identifier.</param>
	public static int GetUpgradeCost( long user_crew_id ) {
		
		// -1 for an unknown user crew, matching the other failure returns.
		if( UserDataManager.Crews.ContainsKey( user_crew_id ) == false ) {
			return -1;
		}
		
		return GetUpgradeCost( UserDataManager.Crews[user_crew_id] );
	}
	
	
	
	/// <summary>
	/// 乗組員解雇に必要なFire料理Qty取得
	/// </summary>
	/// <returns>The release cost.</returns>
	/// <param name="user_crew_data">User crew data.</param>
	public static int GetReleaseCost( int crew_id, int now_level, int rarity ) {
		
		// As in GetUpgradeCost, an unknown crew id throws here instead of returning -1.
		SvCrewData crew_data = BaseDataManager.GetBaseData().crewList[crew_id];
		if( crew_data == null ) {
			return -1;
		}

		SvCrewLevelData level_data	= BaseDataManager.GetCrewLevelData(crew_data.growth_type, now_level);

		SvCrewRarityData rarity_data = BaseDataManager.GetSvCrewRarityData( crew_data.crew_type_id, rarity );
		if( level_data == null || rarity_data == null ) {
			return -1;
		}
		
		// Unlike the upgrade cost, this uses the current level.
		int fire_cost = (int)(level_data.req_food_fire * rarity_data.fire_coefficient);
		SvCampaignData camp_data;
		//リムーブキャンペーン（発生値が正の数なら消費、負なら獲得）
		if(CampaignUtil.IsCampaignValid(CampaignTypeDef.CREW_REMOVE_FREE) && CampaignUtil.HasCampaign(out camp_data, CampaignTypeDef.CREW_REMOVE_FREE)){
			fire_cost = fire_cost*camp_data.param1 / 100;
		}
		return fire_cost;
	}

	/// <summary>
	/// 乗組員解雇に必要なFire料理Qty取得
	/// </summary>
	/// <returns>The release cost.</returns>
	/// <param name="user_crew_data">User crew data.</param>
	public static int GetReleaseCost( SvUserCrewData user_crew_data ) {
		return GetReleaseCost( user_crew_data.crew_id, user_crew_data.level, user_crew_data.rarity );
	}
	
	/// <summary>
	/// 乗組員解雇に必要なFire料理Qty取得
	/// </summary>
	/// <returns>The release cost.</returns>
	/// <param name="user_crew_id">User crew identifier.</param>
	public static int GetReleaseCost( long user_crew_id ) {
		if( UserDataManager.Crews.ContainsKey( user_crew_id ) == false ) {
			return -1;
		}
		
		return GetReleaseCost( UserDataManager.Crews[user_crew_id] );
	}
	
	/// <summary>
	/// 乗組員のスキル名を取得
	/// </summary>
	/// <returns>The skill text.</returns>
	/// <param name="skill_id">Skill identifier.</param>
	public static	string			GetCrewSkillName( int skill_id )
	{
		
		string text	= string.Empty;
		SvCrewSkillData skill_data	= BaseDataManager.GetCrewSkillData( skill_id );
		if( skill_data!= null ) {
			// 名前記述
			text = DataTableManager.GetText(skill_data.skill_text_id);
		}
		
		return text;
	}
	
	/// <summary>
	/// 乗組員のスキル名と、説明文を取得
	/// </summary>
	/// <returns>The crew skill and explain text.</returns>
	/// <param name="skill_id">Skill identifier.</param>
	/// <param name="coloring">If set to <c>true</c> coloring.</param>
	public static string GetCrewSkillAndExplainText( int skill_id, bool coloring, int selected_personal_id = 0, bool islimit = false)
	{
		
		SvCrewSkillData skill_data	= BaseDataManager.GetCrewSkillData( skill_id );
		if( skill_data!= null ) {
			// 名前記述
			string crew_skill_name = DataTableManager.GetText(skill_data.skill_text_id);
			
			// 説明
			string crew_skill_explain = DataTableManager.GetText(skill_data.explain_text_id);
			// The table's effect_param fills placeholder {0} of the explain text.
			string text = string.Format(crew_skill_explain, skill_data.effect_param);
			
			string commit = crew_skill_name + "[" + text + "]";
			if(coloring){
				// A skill with legend_param set shows grey unless it matches the chosen personal
				// id.
				if(skill_data.legend_param != 0){
					if(skill_data.legend_param != selected_personal_id){
						ColoringInvalid(ref commit);
					}else{
						ColoringSkillName(ref commit, islimit);
					}
				}else{
					ColoringSkillName(ref commit, islimit);
				}
			}
			return commit;
		}
		
		return "";
	}
	
	/// <summary>
	/// 乗組員のスキル名と、説明文を取得
	/// (値設定あり）
	/// </summary>
	/// <returns>The crew skill and explain text.</returns>
	/// <param name="skill_id">Skill identifier.</param>
	public static string GetCrewSkillAndExplainText( int skill_id, float value )
	{
		
		SvCrewSkillData skill_data	= BaseDataManager.GetCrewSkillData( skill_id );
		if( skill_data!= null ) {
				// 名前記述
			string crew_skill_name = DataTableManager.GetText(skill_data.skill_text_id);
			
			// 説明
			string crew_skill_explain = DataTableManager.GetText(skill_data.explain_text_id);
			// The given value replaces the table's effect_param in the text.
			string text = string.Format(crew_skill_explain, value);
			
			return crew_skill_name + "[" + text + "]";
		}
		
		return "";
	}
	
	/// <summary>
	///スキル名を色付け
	/// </summary>
	/// <returns>The crew skill and explain text.</returns>
	/// <param name="skill_id">Skill identifier.</param>
	/// <param name="coloring">If set to <c>true</c> coloring.</param>
	public static void ColoringSkillName( ref string skill_name, bool islimit = false)
	{
		if(islimit){
			skill_name = SKILL_LIMIT_COLOR_CODE + skill_name + "[-]";
		}else{
			skill_name = SKILL_COLOR_CODE + skill_name + "[-]";
		}
	}
	
	/// <summary>
	/// 固有スキルで見た目たりないときに文字をグレーにする
	/// </summary>
	/// <returns>The crew skill and explain text.</returns>
	/// <param name="skill_id">Skill identifier.</param>
	/// <param name="coloring">If set to <c>true</c> coloring.</param>
	public static void ColoringInvalid( ref string skill_name )
	{
		skill_name = SKILL_INVALID_COLOR_CODE + skill_name + "[-]";
	}
	
	/// <summary>
	///スキル名を打ち消し線に
	/// </summary>
	/// <returns>The crew skill and explain text.</returns>
	/// <param name="skill_id">Skill identifier.</param>
	/// <param name="coloring">If set to <c>true</c> coloring.</param>
	public static void CancellationLine( ref string skill_name )
	{
		skill_name = "[s]" + skill_name + "[/s]";
	}
	
	/// <summary>
	/// 指定した乗組員が指定した効果IDを持つスキルを所持している場合、その時の効果値を取得する
	/// </summary>
	/// <returns>The crew skill effect parameter.</returns>
	/// <param name="user_crew_id">User crew identifier.</param>
	/// <param name="effect_id">Effect identifier.(GameDefine.EffectID)</param>
	public static float  GetCrewSkillEffectParam( long user_crew_id, int effect_id )
	{
		if( UserDataManager.Crews.ContainsKey( user_crew_id ) ) {
			SvUserCrewData user_crew_data = UserDataManager.Crews[user_crew_id];
			return GetCrewSkillEffectParam(user_crew_data, effect_id);
		}
		
		return 0;
	}
	
	/// <summary>
	/// 指定した乗組員が指定した効果IDを持つスキルを所持している場合、その時の効果値を取得する
	/// </summary>
	/// <param name="effect_id"></param>
	/// <returns></returns>
	public static float GetCrewSkillEffectParam( SvUserCrewData crew, int effect_id )
	{
		float value = 0;

		// The four slots are summed, so one effect on several skills stacks.
		value += SkillEffectParam( crew.skill1_id, effect_id );
		value += SkillEffectParam( crew.skill2_id, effect_id );
		value += SkillEffectParam( crew.skill3_id, effect_id );
		value += SkillEffectParam( crew.skillex_id, effect_id );

		return value;
	}

	/// <summary>
	/// True if any owned crew has a skill with a positive value for this effect; negative effects
	/// do not count.
	/// </summary>
	public static bool IsValidSkillEffect(int effect_id)
	{
		foreach (SvUserCrewData user_crew_data in UserDataManager.Crews.Values)
		{
			if (SkillEffectParam(user_crew_data.skill1_id, effect_id) > 0)
			{
				return true;
			}
			if (SkillEffectParam(user_crew_data.skill2_id, effect_id) > 0)
			{
				return true;
			}
			if (SkillEffectParam(user_crew_data.skill3_id, effect_id) > 0)
			{
				return true;
			}
			if (SkillEffectParam(user_crew_data.skillex_id, effect_id) > 0)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// スキル効果の取得
	/// </summary>
	/// <returns>The effect parameter.</returns>
	/// <param name="skill_id">Skill identifier.</param>
	/// <param name="effect_id">Effect identifier.</param>
	private static float SkillEffectParam( int skill_id, int effect_id ) {
		
		float value = 0;
		
		SvCrewSkillData skill_data ;
		skill_data = BaseDataManager.GetCrewSkillData( skill_id );
		
		// Skills with another effect, or missing data, give 0, which leaves sums unchanged.
		if( skill_data != null &&
		   skill_data.effect_id == effect_id ) {
			value = skill_data.effect_param;
		}
		return value;
	}
	
	/// <summary>
	/// 売却時の値段の取得
	/// </summary>
	/// <returns>The sell price.</returns>
	/// <param name="user_crew_ids">User crew identifiers.</param>
	public static int GetSellPrice( long[] user_crew_ids ) {
		
		int sell_mare_point = 0;
		foreach( long user_crew_id in user_crew_ids ) {
			// Unknown ids add 0 through the single-crew overload.
			sell_mare_point += GetSellPrice( user_crew_id );
		}
		
		return sell_mare_point;
	}
	
	/// <summary>
	/// 売却取得値段の取得
	/// </summary>
	/// <returns>The sell price.</returns>
	/// <param name="user_crew_id">User crew identifier.</param>
	public static int GetSellPrice( long user_crew_id ) {
		int sell_mare_point = 0;
		
		if( UserDataManager.Crews.ContainsKey( user_crew_id ) ) {
			SvUserCrewData user_crew_data = UserDataManager.Crews[user_crew_id];
			
			SvUnitSellingData unit_sell_data = BaseDataManager.GetSvUnitSellingData( user_crew_data.rarity );
			// A missing selling row for the rarity causes a null dereference here.
			sell_mare_point = unit_sell_data.crew_price;
		}
		return sell_mare_point;
	}
	
	/// <summary>
	/// 未配置の乗組員の数を取得
	/// </summary>
	/// <returns>The unset crew count.</returns>
	public static	int	GetUnsetCrewCount() {
		
		int unset_crew_count = 0;
		
		foreach( SvUserCrewData user_crew_data in UserDataManager.Crews.Values ) {
			
			// 船乗りが設定されているかどうか
			if( UserDataManager.Heroes.ContainsKey( user_crew_data.user_hero_id ) == false ) {
				unset_crew_count ++;
			}
		}
		
		return unset_crew_count;
	}

	/// <summary>
	/// 伝説乗組員かどうか
	/// </summary>
	/// <returns><c>true</c>, if legend crew was ised, <c>false</c> otherwise.</returns>
	/// <param name="user_crew_id">User crew identifier.</param>
	public static bool IsLegendCrew(long user_crew_id){
		if( UserDataManager.Crews.ContainsKey( user_crew_id ) == true ) {
			
			SvUserCrewData user_crew_data = UserDataManager.Crews[user_crew_id];
			SvCrewSkillData skill_1_data	= BaseDataManager.GetCrewSkillData( user_crew_data.skill1_id );
			// The extra skill slot is not checked for legend status, unlike the effect sums.
			if( skill_1_data!= null && skill_1_data.legend_param != 0) {
				return true;
			}
			SvCrewSkillData skill_2_data	= BaseDataManager.GetCrewSkillData( user_crew_data.skill2_id );
			if( skill_2_data!= null && skill_2_data.legend_param != 0) {
				return true;
			}
			SvCrewSkillData skill_3_data	= BaseDataManager.GetCrewSkillData( user_crew_data.skill3_id );
			if( skill_3_data!= null && skill_3_data.legend_param != 0) {
				return true;
			}
			
		}
		return false;
	}

    /// <summary>
    /// 乗組員の取得
    /// </summary>
    /// <returns>The user crew data.</returns>
    /// <param name="user_crew_id">User crew identifier.</param>
    public static SvUserCrewData GetUserCrewData(long user_crew_id)
    {
        if (UserDataManager.Crews.ContainsKey(user_crew_id) == false)
        {
            return null;
        }

        return UserDataManager.Crews[user_crew_id];
    }

    /// <summary>
    /// 乗組員マスタの取得
    /// </summary>
    /// <param name="crew_id"></param>
    /// <returns></returns>
    public static SvCrewData GetCrewData(int crew_id)
    {
        if (BaseDataManager.GetBaseData().crewList.ContainsKey(crew_id) == false)
        {
            return null;
        }

        SvCrewData crew_data = BaseDataManager.GetBaseData().crewList[crew_id];
        return crew_data;
    }

    /// <summary>
    /// 乗組員マスタの取得
    /// </summary>
    /// <param name="user_crew_id"></param>
    /// <returns></returns>
    public static SvCrewData GetCrewData(long user_crew_id)
    {
        SvUserCrewData user_crew_data = GetUserCrewData(user_crew_id);
        if (user_crew_data != null)
        {
            return GetCrewData(user_crew_data.crew_id);
        }

        return null;
    }

    /// <summary>
    /// 乗組員レア度情報の取得
    /// </summary>
    /// <param name="crew_id"></param>
    /// <param name="rarity"></param>
    /// <returns></returns>
    public static SvCrewRarityData GetCrewRarityData(int crew_id, int rarity)
    {
        SvCrewData crew_data = GetCrewData(crew_id);

        if (crew_data == null)
        {
            return null;
        }

        SvCrewRarityData crew_rarity_data = BaseDataManager.GetSvCrewRarityData(crew_data.crew_type_id, rarity);

        return crew_rarity_data;
    }

    /// <summary>
    /// 乗組員レア度情報の取得
    /// </summary>
    /// <param name="user_crew_id"></param>
    /// <returns></returns>
    public static SvCrewRarityData GetCrewRarityData(long user_crew_id)
    {
        SvUserCrewData user_crew_data = GetUserCrewData(user_crew_id);
        if (user_crew_data != null)
        {
            return GetCrewRarityData(user_crew_data.crew_id, user_crew_data.rarity);
        }

        return null;
    }
}
