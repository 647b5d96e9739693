/*
 * Static helpers that turn master tables from BaseDataManager and player state from
 * UserDataManager into hero stats, display strings, asset names, and deck or event checks. The
 * stat methods interpolate a hero's base HP, attack and cannon values linearly by level, then
 * scale them by rarity, evolution and job-change coefficients. The Min, Max and user-hero
 * overloads only choose those inputs and delegate to them. The crew methods gather the skills of
 * the crew riding a user hero into dictionaries keyed by effect id, and the percentage getters
 * read from them. The event methods filter the base event list by the current time, then by hero
 * id, quest area or series; nothing is cached, so every call rereads the managers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Drama;

/// <summary>
/// Most lookups index tables directly. Only the methods that test ContainsKey or null first fall
/// back to a default such as null, 0, -1 or false.
/// </summary>
public static class HeroUtil 
{
	/// <summary>
	/// Builds a detached hero record that is not bound to an owned hero: user_hero_id and exp are
	/// 0. HP, attack and both cannon values come from the same formulas used for owned heroes.
	/// job_level defaults to 0, which applies no job-change coefficient.
	/// </summary>
	public static SvUserHeroData Convert2UserData(int hero_id,int level,int rarity,int evo_num,int slot_num,bool is_awaoken, int job_level = 0)
	{
		SvUserHeroData svUserHeroData = new SvUserHeroData();
		
		svUserHeroData.user_hero_id = 0;
		svUserHeroData.hero_id = hero_id;
		svUserHeroData.rarity = rarity;
		svUserHeroData.level = level;
		svUserHeroData.hp = GetHP( hero_id , rarity , level, evo_num, job_level );
		svUserHeroData.atk = GetATK( hero_id , rarity , level, evo_num, job_level );
		svUserHeroData.cannon_interval = GetHeroCannonIntervalValue(hero_id,level,rarity,evo_num, job_level);
		svUserHeroData.cannon_skill = GetHeroCannonSkillValue(hero_id,level,rarity,evo_num, job_level);
		svUserHeroData.evolve_count = evo_num;
		// 2 is the lowest value that IsAwoken(HeroAwakeningTypeDef) treats as awoken, so true
		// marks the record awoken and false writes 0.
		svUserHeroData.awakening_type = is_awaoken ? 2 : 0;
		svUserHeroData.slot_num = slot_num;
		svUserHeroData.exp = 0;
		// Copied from the master hero row; legend-skill checks compare crew skills against an
		// owned hero's personal_id.
		svUserHeroData.personal_id = BaseDataManager.GetBaseData().heroList[hero_id].personal_id;
		svUserHeroData.job_level = job_level;

		return svUserHeroData;
	}

	static public int GetInitRarity( int hero_id ) {
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
		return hero_data.init_rarity;
	}

	/// <summary>
	/// Uses the slot count of the hero's initial rarity, not of any rarity it has reached since.
	/// </summary>
	static public int GetInitSlotNum( int hero_id ) {
		int rarity = GetInitRarity( hero_id );
		SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[rarity];
		return rarity_data.init_slot_num;
	}

	/// <summary>
	/// Interpolates HP linearly from init_hp at level 1 toward max_hp at HERO_MAX_LEVEL. It then
	/// multiplies in the rarity, evolution and job-change coefficients, each only when positive, so
	/// a zero in a table leaves HP unchanged. The float result is truncated to int on return.
	/// </summary>
	static public int GetHP( int hero_id ,int rarity ,int level, int evo_num, int jobchange_level) {
		float hp = 0;
		
		SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[rarity];
		SvHeroData hero = BaseDataManager.GetBaseData().heroList[hero_id];
		SvHeroEvolutionData evo_data = BaseDataManager.GetBaseData().heroEvolutionList[evo_num];
		int max_hp = hero.max_hp;
		int min_hp = hero.init_hp;
		int dif_hp = max_hp - min_hp;
		// dif_hp / (HERO_MAX_LEVEL - 1) is integer division done before the multiplication by
		// level - 1, so the per-level step is truncated. With init 100, max 1099 and a max level
		// of 100, the step is 999 / 99 = 10, and level 50 gives 100 + 10 × 49 = 590 rather than
		// about 594. HERO_MAX_LEVEL must be at least 2 for the divisor to be non-zero.
		hp = min_hp + ( dif_hp / ( (int)BaseDataManager.GetDefineData(DefineDataType.HERO_MAX_LEVEL) - 1)) * (level-1);
		
		if ( 0f < rarity_data.hp_coefficient ) {
			hp *= rarity_data.hp_coefficient;
		}
		
		if ( 0f < evo_data.hp_coefficient ) {
			hp *= evo_data.hp_coefficient;
		}

		#region job_change
		// Defaults to 1, so a hero without a job change, or without a coefficient array, keeps its
		// HP.
		float job_change_hp_coef = 1f;  // 係数
		if( jobchange_level > 0 &&
			hero.job_change_hp_coef != null &&
			hero.job_change_hp_coef.Length > 0 )
		{
			// jobchange_level is 1-based: level 1 reads element 0, so the array must hold at least
			// jobchange_level entries.
			job_change_hp_coef = hero.job_change_hp_coef[ jobchange_level - 1 ];
		}

		// A zero or negative table entry is ignored instead of reducing HP to nothing.
		if( job_change_hp_coef > 0 )
		{
			hp *= job_change_hp_coef;
		}
		#endregion
		
		return (int)hp;
	}
	
	/// <summary>
	/// Same interpolation, truncation and guarded coefficient chain as GetHP, applied to init_atk
	/// and max_atk.
	/// </summary>
	static public int GetATK( int hero_id ,int rarity ,int level, int evo_num, int jobchange_level) {
		float atk = 0;
		
		SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[rarity];
		SvHeroData hero = BaseDataManager.GetBaseData().heroList[hero_id];
		SvHeroEvolutionData evo_data = BaseDataManager.GetBaseData().heroEvolutionList[evo_num];
		int max_atk = hero.max_atk;
		int min_atk = hero.init_atk;
		int dif_atk = max_atk - min_atk;
		atk = min_atk + ( dif_atk / ( (int)BaseDataManager.GetDefineData(DefineDataType.HERO_MAX_LEVEL) - 1)) * (level-1);
		
		if ( 0f < rarity_data.atk_coefficient ) {
			atk *= rarity_data.atk_coefficient;
		}
		
		if ( 0f < evo_data.atk_coefficient ) {
			atk *= evo_data.atk_coefficient;
		}

		#region job_change
		float job_change_atk_coef = 1f;  // 係数
		if( jobchange_level > 0 &&
			hero.job_change_atk_coef != null &&
			hero.job_change_atk_coef.Length > 0 )
		{
			job_change_atk_coef = hero.job_change_atk_coef[ jobchange_level - 1 ];
		}

		if( job_change_atk_coef > 0 )
		{
			atk *= job_change_atk_coef;
		}
		#endregion
		
		return (int)atk;
	}
	
	/// <summary>
	/// Unlike GetHP and GetATK, the rarity and evolution coefficients are multiplied in without a
	/// positivity test, so a zero coefficient yields 0. Only the job-change coefficient is guarded:
	/// it falls back to 1 when it is absent or not positive.
	/// </summary>
	public static int GetHeroCannonSkillValue(int heroId, int level, int rarity, int evo_num, int jobchange_level = 0)
	{
		SvHeroData heroData = BaseDataManager.GetBaseData().heroList[heroId];
	    SvHeroRarityData heroRarityData = BaseDataManager.GetBaseData().heroRarityList[rarity];
		SvHeroEvolutionData evoData = BaseDataManager.GetBaseData().heroEvolutionList[evo_num];

		float job_change_c_skill_coef = 1f;  // 係数
		if( jobchange_level > 0 &&
			heroData.job_change_c_skill_coef != null &&
			heroData.job_change_c_skill_coef.Length > 0 )
		{
			job_change_c_skill_coef = heroData.job_change_c_skill_coef[ jobchange_level - 1 ];
		}

		if( job_change_c_skill_coef <= 0 )
		{
			job_change_c_skill_coef = 1f;
		}
		
		// The per-level step is taken before multiplying by level - 1, as in GetHP, and the whole
		// product is truncated to int once at the end.
		return (int)((heroData.init_cannon_skill + (((heroData.max_cannon_skill - heroData.init_cannon_skill) / ((int)BaseDataManager.GetDefineData(DefineDataType.HERO_MAX_LEVEL) - 1))) * (level - 1)) * heroRarityData.cannon_skill_coefficient * evoData.cannon_skill_coefficient
		             * job_change_c_skill_coef);
	}

	/// <summary>
	/// Mirrors GetHeroCannonSkillValue for the interval fields, with the same unguarded rarity and
	/// evolution coefficients.
	/// </summary>
	public static int GetHeroCannonIntervalValue(int heroId, int level, int rarity, int evo_num, int jobchange_level = 0)
	{
		SvHeroData heroData = BaseDataManager.GetBaseData().heroList[heroId];
		SvHeroRarityData heroRarityData = BaseDataManager.GetBaseData().heroRarityList[rarity ];
		SvHeroEvolutionData evoData = BaseDataManager.GetBaseData().heroEvolutionList[evo_num];

		float job_change_c_interval_coef = 1f;  // 係数
		if( jobchange_level > 0 &&
			heroData.job_change_c_interval_coef != null &&
			heroData.job_change_c_interval_coef.Length > 0 )
		{
			job_change_c_interval_coef = heroData.job_change_c_interval_coef[ jobchange_level - 1 ];
		}

		if( job_change_c_interval_coef <= 0 )
		{
			job_change_c_interval_coef = 1f;
		}
		
		return (int)((heroData.init_cannon_interval + (((heroData.max_cannon_interval - heroData.init_cannon_interval) / ((int)BaseDataManager.GetDefineData(DefineDataType.HERO_MAX_LEVEL) - 1))) * (level - 1)) * heroRarityData.cannon_interval_coefficient * evoData.cannon_interval_coefficient
		             * job_change_c_interval_coef);
	}

	/// <summary>
	/// Resolves the owned hero to its master hero_id and reuses the int overload. The user id must
	/// be present in UserDataManager.Heroes.
	/// </summary>
	static public string GetName( long user_hero_id ) {
		SvUserHeroData user_hero = UserDataManager.Heroes[user_hero_id];
		return GetName( user_hero.hero_id );
	}

	/// <summary>
	/// Returns null both for an unknown hero_id and for a null personal record. Otherwise the name
	/// text is fetched from DataTableManager by name_text_id.
	/// </summary>
	static public string GetName( int hero_id ) {

		if ( BaseDataManager.GetBaseData().heroList.ContainsKey( hero_id ) == false ) {
			return null;
		}

		SvHeroData hero = BaseDataManager.GetBaseData().heroList[hero_id];

		SvHeroPersonalData hero_personal = BaseDataManager.GetBaseData().heroPersonalList[hero.personal_id];
		if ( hero_personal == null ) {
			return null;
		}

		return DataTableManager.GetText( hero_personal.name_text_id );
	}

	/// <summary>
	/// Same as GetName(int), but starts from the personal id, so every hero variant sharing one
	/// personal record gets the same name.
	/// </summary>
	static public string GetNamePersonalID( int personal_id ) {
		if ( BaseDataManager.GetBaseData().heroPersonalList.ContainsKey( personal_id ) == false ) {
			return null;
		}

		SvHeroPersonalData hero_personal = BaseDataManager.GetBaseData().heroPersonalList[personal_id];
		if( hero_personal == null ){
			return null;
		}

		return DataTableManager.GetText( hero_personal.name_text_id );
	}

	/// <summary>
	/// Chooses the awakening nickname when IsAwoken reports any variant of this character awoken,
	/// not only this hero_id.
	/// </summary>
	static public string GetNickname( int hero_id ) {
		string nick = null;
		SvHeroData hero = BaseDataManager.GetBaseData().heroList[hero_id];
		SvHeroPersonalData personal = BaseDataManager.GetBaseData().heroPersonalList[hero.personal_id];

		if ( IsAwoken(hero_id) ) {
			nick = personal.nickname_awakening;
		} else {
			nick = personal.nickname;
		}

		return nick;
	}
	
	/// <summary>
	/// The description lives on the personal record, so it is shared by every variant of the
	/// character.
	/// </summary>
	static public string GetCaption( int hero_id ) {

		SvHeroData hero = BaseDataManager.GetBaseData().heroList[hero_id];
		SvHeroPersonalData hero_personal = BaseDataManager.GetBaseData().heroPersonalList[hero.personal_id];

		return hero_personal.description;
	}

	/// <summary>
	/// Returns the hero of this personal id whose unlock record is marked AwakeningQuest. If none is
	/// marked, it returns the first hero in the list, so m_heroes must not be empty.
	/// </summary>
	static public int GetUnderAwakeningQuestPlayingHeroId( int personal_id ){
		HeroPersonalData personal_data = BaseDataManager.GetHeroPersonalData(personal_id);

		foreach ( SvHeroData hero in personal_data.m_heroes ) {
			SvUnlockData unlock = UserDataManager.GetUnlockData(ItemDef.HERO, hero.id);

			if (unlock == null)
				continue;

			// param_0 is stored as text, so the enum's integer value is converted to a string and
			// compared exactly.
			if (unlock.param_0 != ((int)HeroAwakeningTypeDef.AwakeningQuest).ToString())
				continue;

			// クエスト中の覚醒仲間はこれだけ
			return hero.id;
		}
		return personal_data.m_heroes[0].id;
	}
	
	/////////////////////////////////////////////////////
	//
	// TEXURE パス指定
	//
	/////////////////////////////////////////////////////
	//! キャラテクスチャのパス
	public static string GetTexturePath( int hero_id, CharacterData.CHARA_TEX_SIZE size )
	{
		   // For LL_BG, the inner GetTextureName returns chara_bg_tex_path without its own empty
		   // or "-1" test, so this check is what rejects a missing background.
		   string tex_path = GetTextureName( hero_id, size );
		   if(string.IsNullOrEmpty(tex_path)||tex_path.Equals("-1"))
		   {
		       return null;
		   }
		// CHARA_TEX_PATH is indexed by the size enum's integer value, so every size needs an entry
		// there. The .png extension is appended here and is not part of the stored name.
		return LoadRequierment.CHARA_TEX_PATH[(int)size] + tex_path + ".png";
	}

	//! キャラテクスチャのパス
	public static string GetTexturePath( int chara_id, CharacterData.CHARA_TEX_SIZE size, HeroAwakeningTypeDef awakening )
	{
		// Same as the hero overload, except the caller picks the awakening variant directly
		// instead of it being read from unlock data.
		string tex_path = GetTextureName( chara_id, size, awakening );
		if(string.IsNullOrEmpty(tex_path)||tex_path.Equals("-1"))
		{
		    return null;
		}
		return LoadRequierment.CHARA_TEX_PATH[(int)size] + tex_path + ".png";
	}

	//! キャラテクスチャのパスを取得
	public static string GetTextureName( int hero_id, CharacterData.CHARA_TEX_SIZE size )
	{
		// Maps the hero to its chara_id and picks the awakened texture set when any variant of the
		// character is awoken, so all heroes of one character switch art together.
		SvHeroData hero = BaseDataManager.GetBaseData().heroList[hero_id];

		int chara_id = hero.chara_id;

		if (IsAwoken( hero_id )) {
			return GetTextureName( chara_id, size, HeroAwakeningTypeDef.Awakening );
		}

		return GetTextureName( chara_id, size, HeroAwakeningTypeDef.Normal );
	}

	//! キャラテクスチャのパスを取得(キャラID指定)
	public static string GetTextureName( int chara_id, CharacterData.CHARA_TEX_SIZE size, HeroAwakeningTypeDef awakening )
	{
		// A missing character row yields null. Otherwise tex_1 is used for awakening types that
		// IsAwoken(HeroAwakeningTypeDef) accepts (value 2 and up), and tex_0 for the rest.
		CharacterData chara_data = DataTableManager.GetData<CharacterData>( chara_id );

		if( chara_data == null ){
			return null;
		}

		// The background is a single path per character, independent of awakening, so it returns
		// before the tex_0/tex_1 choice.
		if (size == CharacterData.CHARA_TEX_SIZE.LL_BG) {
			return chara_data.chara_bg_tex_path;
		}

		string tex_path;
        if ( !IsAwoken( awakening ) ) {
			tex_path = chara_data.chara_tex_data[(int)size].tex_0;
		} else {
			tex_path = chara_data.chara_tex_data[(int)size].tex_1;
		}

		// Empty and "-1" both mean no texture for this size, and both are turned into null for
		// callers.
		if( string.IsNullOrEmpty( tex_path ) || tex_path.Equals( "-1" ) ){
			return null;
		}

		return tex_path;
	}
	
	/////////////////////////////////////////////////////
	//
	// キャラクター IS関数
	//
	/////////////////////////////////////////////////////
	//! Is もう覚醒してる？
	static public bool IsAwoken( int hero_id ) {
		
		SvHeroData hero = BaseDataManager.GetBaseData().heroList[hero_id];
		// The loop spans every hero variant of this character, so awakening one variant makes
		// IsAwoken true for all of them.
		HeroPersonalData personal_data = BaseDataManager.GetHeroPersonalData(hero.personal_id);

		foreach ( SvHeroData hero_data in personal_data.m_heroes ) { //全員分のUnlockDataを調べて
			SvUnlockData unlock_data = UserDataManager.GetUnlockData( ItemDef.HERO, hero_data.id );
			if ( unlock_data == null ) {
				continue;
			}
			
			int awaken_type;
			// int.TryParse leaves awaken_type at 0 when param_0 is null or not a number. 0 is
			// below the threshold, so such records never count as awoken.
			int.TryParse( unlock_data.param_0, out awaken_type );
			if ( 2 <= awaken_type ) { //一人でも覚醒してれば
				return true;
			}
		}
		return false;
	}

	static public bool IsAwoken(HeroAwakeningTypeDef type)
	{
		// The threshold matches the value 2 that Convert2UserData writes for awoken heroes.
		return (2 <= (int)type);
	}

	//! IS 新しい！
	static public bool IsNew( int hero_id ) {
		// A hero counts as new until any unlock record exists for it; the record's contents are
		// not examined.
		return ( UserDataManager.GetUnlockData( ItemDef.HERO, hero_id ) == null );
	}

	/// <summary>
	/// 次レベルへ必要な経験値
	/// </summary>
	/// <returns>次のレベルへ必要な経験値</returns>
	/// <param name="user_hero">ユーザデータ</param>
	/// <param name="level">レベル</param>
	static public int GetNextLevelRequierExp( SvUserHeroData user_hero, int level )
	{
		SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[user_hero.rarity];

		// レベルキャップで計算する
		int use_level = Mathf.Min( level + 1, rarity_data.levelcap );
		// The long overload looks the hero up again in UserDataManager.Heroes by user_hero_id, so
		// user_hero must be an owned hero. The current exp is still taken from the passed record.
		int next_level_total_exp = GetLevelRequireTotalExp( user_hero.user_hero_id, use_level );
		int next_level_require_expct = next_level_total_exp - user_hero.exp;

		return next_level_require_expct;
	}

	/// <summary>
	/// 次レベルへ必要な経験値
	/// </summary>
	/// <returns>次のレベルへ必要な経験値</returns>
	/// <param name="hero_id">英雄ID</param>
	/// <param name="level">レベル</param>
	/// <param name="rarity">レア度</param>
	/// <param name="now_exp">現在の経験値</param>
	static public int GetNextLevelRequierExp(int hero_id, int level, int rarity, int now_exp)
	{
        SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[rarity];

		// レベルキャップで計算する
		int use_level = Mathf.Min( level + 1, rarity_data.levelcap );
		// Works from a master hero_id, so no owned record is needed. If no level row exists, the
		// total is 0 and the result becomes -now_exp.
		int next_level_total_exp = GetLevelRequireTotalExp( hero_id, use_level );
		int next_level_require_expct = next_level_total_exp - now_exp;

		return next_level_require_expct;
	}



	static public int GetMinHP( int hero_id, int rarity ){
		// Level 1, evolution entry 0 and no job change: the initial HP scaled by the rarity
		// coefficient and by entry 0's evolution coefficient when that is positive.
		return GetHP( hero_id, rarity, 1, 0, 0);
	}

	static public int GetMaxHP( long user_hero_id ){
		SvUserHeroData user_hero = UserDataManager.Heroes[ user_hero_id ];

		// Chains to the (long, int) overload with the hero's current rarity.
		return GetMaxHP( user_hero_id, user_hero.rarity);
	}

	static public int GetMaxHP( long user_hero_id, int rarity ){
		SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[rarity];
	
		// The rarity argument only selects the levelcap. GetHP(long, int) then computes with the
		// stored hero's own rarity, evolve_count and job_level.
		return GetHP( user_hero_id, rarity_data.levelcap );
	}

	static public int GetMaxHP( int hero_id, int rarity, int jobchange_level ){
		SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[rarity];
		SvHeroData hero =  BaseDataManager.GetBaseData().heroList[hero_id];
		// The evolution count is inferred from how far rarity sits above the hero's initial
		// rarity. For example, init 3 and rarity 5 use evolution entry 2, while a rarity below
		// init_rarity gives a negative index.
		int evo_num = rarity - hero.init_rarity;

		return GetHP( hero_id, rarity, rarity_data.levelcap, evo_num, jobchange_level );
	}

	static public int GetMaxHpAtRareMax( int hero_id ){
		// Uses a fixed rarity of 6 with that rarity's levelcap and the matching evolution count,
		// and no job change.
		int rarity = 6;
		SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[rarity];

		SvHeroData hero =  BaseDataManager.GetBaseData().heroList[hero_id];
		int evo_num = rarity - hero.init_rarity;

		return GetHP( hero_id, rarity, rarity_data.levelcap, evo_num, 0 );
	}

	static public int GetHP( long user_hero_id, int level){
		SvUserHeroData user_hero = UserDataManager.Heroes[ user_hero_id ];

		// Rarity, evolution and job level come from the owned record; only the level comes from
		// the caller.
		return GetHP( user_hero.hero_id, user_hero.rarity, level, user_hero.evolve_count, user_hero.job_level );
	}

	static public int GetMinATK( int hero_id ,int rarity){
		// The attack helpers from here on mirror the HP helpers above, with the same inputs,
		// delegating to GetATK.
		return GetATK( hero_id, rarity, 1, 0, 0);
	}

	static public int GetMaxATK( long user_hero_id ){
		SvUserHeroData user_hero = UserDataManager.Heroes[ user_hero_id ];

		return GetMaxATK( user_hero_id, user_hero.rarity);
	}

	static public int GetMaxATK( long user_hero_id ,int rarity){
		SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[rarity];
		
		// As with GetMaxHP(long, int), rarity only selects the levelcap; the stored hero's own
		// rarity, evolution and job level drive the stats.
		return GetATK( user_hero_id, rarity_data.levelcap );
	}

	static public int GetMaxATK( int hero_id, int rarity, int jobchange_level ){
		SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[rarity];
		SvHeroData hero =  BaseDataManager.GetBaseData().heroList[hero_id];
		int evo_num = rarity - hero.init_rarity;

		// Same rarity-to-evolution inference as GetMaxHP(int, int, int): evo_num = rarity -
		// init_rarity.
		return GetATK( hero_id, rarity, rarity_data.levelcap, evo_num, jobchange_level );
	}

	static public int GetMaxAtkAtRareMax( int hero_id ){
		int rarity = 6;
		SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[rarity];

		SvHeroData hero =  BaseDataManager.GetBaseData().heroList[hero_id];
		int evo_num = rarity - hero.init_rarity;

		return GetATK( hero_id, rarity, rarity_data.levelcap, evo_num, 0 );
	}

	/// <summary>
	/// Attack at an arbitrary level, using the owned record's rarity, evolve_count and job_level.
	/// </summary>
	static public int GetATK( long user_hero_id, int level ){
		SvUserHeroData user_hero = UserDataManager.Heroes[ user_hero_id ];

		return GetATK( user_hero.hero_id, user_hero.rarity, level, user_hero.evolve_count, user_hero.job_level );
	}

	/// <summary>
	/// Cannon skill at rarity 6 and its levelcap. This goes through GetHeroCannonSkillValue, so the
	/// rarity and evolution coefficients are multiplied in unguarded.
	/// </summary>
	static public int GetMaxCannonSkillAtRareMax( int hero_id ){
		int rarity = 6;
		SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[rarity];

		SvHeroData hero =  BaseDataManager.GetBaseData().heroList[hero_id];
		int evo_num = rarity - hero.init_rarity;

		return GetHeroCannonSkillValue( hero_id, rarity_data.levelcap, rarity, evo_num, 0 );
	}

	/// <summary>
	/// Interval counterpart of GetMaxCannonSkillAtRareMax.
	/// </summary>
	static public int GetMaxCannonIntervalAtRareMax( int hero_id ){
		int rarity = 6;
		SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[rarity];

		SvHeroData hero =  BaseDataManager.GetBaseData().heroList[hero_id];
		int evo_num = rarity - hero.init_rarity;

		return GetHeroCannonIntervalValue( hero_id, rarity_data.levelcap, rarity, evo_num, 0 );
	}

	/// <summary>
	/// レベルになるために必要なトータル経験値
	/// </summary>
	/// <returns>レベルになるために必要なトータル経験値</returns>
	/// <param name="user_hero_id">ユーザーの英雄のID</param>
	/// <param name="level">レベル</param>
	static public int GetLevelRequireTotalExp( long user_hero_id, int level )
	{
		// The owned hero must exist in UserDataManager.Heroes; only its master hero_id is used, so
		// current level and exp play no part.
		SvUserHeroData user_hero = UserDataManager.Heroes[ user_hero_id ];
		return GetLevelRequireTotalExp( user_hero.hero_id, level );
	}

	static public int GetLevelRequireTotalExp(int hero_id, int level)
	{
		// Level rows are keyed by the hero's growth_type, so heroes sharing a growth type share an
		// exp curve.
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
		// レベルを取得
		SvHeroLevelData hero_level_data = BaseDataManager.GetHeroLevelData(hero_data.growth_type, level);
		if (hero_level_data == null)
		{
			// 取得できなかっら０にしておく
			return 0;
		}
		return hero_level_data.req_exp;
	}

	/// <summary>
	/// Capacity is the slot count stored on the owned hero. GetCrewNum counts the crew currently
	/// aboard in UserDataManager.Soldiers, so the two differ while slots are free.
	/// </summary>
	static public int GetCrewCapacity( long user_hero_id ){
		SvUserHeroData user_hero = UserDataManager.Heroes[ user_hero_id ];
		return user_hero.slot_num;
	}

	static public int GetCrewNum( long user_hero_id ){
		SvSoldierTeamObj heroteam = UserDataManager.Soldiers[user_hero_id];
		return heroteam.crew_list.Length;
	}

	/// <summary>
	/// Applies the crew's summed cannon-skill percentage to the stored cannon_skill. For example,
	/// 200 with a bonus of 25 gives 200 + floor(200 × 25 × 0.01) = 250. A negative stored value is
	/// returned untouched.
	/// </summary>
	static public int GetHeroCannonSkillCalcCrewSpecialist( long user_hero_id ){
		float value = 0;
		Dictionary<int,float> bonus_dic = GetCrewBonusDictinary( user_hero_id );
		if( bonus_dic.ContainsKey( GameDef.CREW_SPECIALIST_CANNONEER_ATK ) ){
			value = bonus_dic[GameDef.CREW_SPECIALIST_CANNONEER_ATK];
		}

		int cannon_skill = UserDataManager.Heroes[user_hero_id].cannon_skill;
		if( cannon_skill < 0 ){
			return cannon_skill;
		}

		return cannon_skill + Mathf.FloorToInt( cannon_skill * value * 0.01f );
	}

	/// <summary>
	/// Same calculation for cannon_interval, using the attack-speed percentage; the local named
	/// cannon_skill holds the interval here.
	/// </summary>
	static public int GetHeroCannonIntervalCalcCrewSpecialist( long user_hero_id ){
		float value = 0;
		Dictionary<int,float> bonus_dic = GetCrewBonusDictinary( user_hero_id );
		if( bonus_dic.ContainsKey( GameDef.CREW_SPECIALIST_CANNONEER_ATK_SPEED ) ){
			value = bonus_dic[GameDef.CREW_SPECIALIST_CANNONEER_ATK_SPEED];
		}

		int cannon_skill = UserDataManager.Heroes[user_hero_id].cannon_interval;
		if( cannon_skill < 0 ){
			return cannon_skill;
		}

		return cannon_skill + Mathf.FloorToInt( cannon_skill * value * 0.01f );
	}

	/// <summary>
	/// クルー搭乗したシップレベル情報の作成（KF）
	/// </summary>
	static public string GetHeroCannonSkillText(int cannon_skill_val, int crew_skill_val = 0 ){
		
		// Formats the base value into HERO_INFO_CANNON_SKILL and appends the crew value through
		// the plus or minus template. A negative base prints the none text only without a crew
		// value; with one, the base slot stays empty and only the bonus shows.
		string cannon = Localization.Get("HERO_INFO_CANNON_SKILL");
		string cannon_value = string.Empty;
		if( cannon_skill_val < 0 ){
			if( crew_skill_val == 0 ){
				cannon_value = Localization.Get("HERO_INFO_CANNON_NONE");
			}
		}else{
			cannon_value = cannon_skill_val.ToString();
		}

		string plus = string.Empty;
		// The minus template is also picked for 0, but a zero crew value is dropped when the
		// suffix is built, so it never shows.
		if ( crew_skill_val > 0 )
		{
			plus = Localization.Get("HERO_INFO_BONUS_VALUE");
		}
		else
		{
			plus = Localization.Get("HERO_INFO_BONUS_VALUE_M");
		}

		string crew_cannon = crew_skill_val!=0?string.Format( plus, crew_skill_val ):string.Empty;

		return string.Format( cannon, cannon_value ) + crew_cannon;
	}

	/// <summary>
	/// クルー搭乗したシップレベル情報の作成（KF）
	/// </summary>
	static public string GetHeroCannonIntervalText(int cannon_interval,int crew_interval_val = 0 ){

		// Same layout as GetHeroCannonSkillText, for the interval value and its crew bonus.
		string cannon_in = Localization.Get("HERO_INFO_CANNON_INTERVAL");
		string cannon_inter_value = string.Empty;
		if( cannon_interval < 0 ){
			if( crew_interval_val == 0 ){
				cannon_inter_value = Localization.Get("HERO_INFO_CANNON_NONE");
			}
		}else{
			cannon_inter_value = cannon_interval.ToString();
		}

		string plus = string.Empty;
		if ( crew_interval_val > 0 )
		{
			plus = Localization.Get("HERO_INFO_BONUS_VALUE");
		}
		else
		{
			plus = Localization.Get("HERO_INFO_BONUS_VALUE_M");
		}
		
		string crew_cannon_in = crew_interval_val!=0?string.Format( plus, crew_interval_val ):string.Empty;
		return string.Format( cannon_in, cannon_inter_value ) + crew_cannon_in;
	}

	static public string GetHeroAtkText( int atk ){
		return string.Format( Localization.Get("HERO_STATUS_ATK"), atk );
	}

	static public string GetHeroHpText( int hp ){
		return string.Format( Localization.Get("HERO_STATUS_HP"), hp );
	}

	static public string GetHeroLvText( int level ){
		return string.Format( Localization.Get("HERO_STATUS_LV"), level );
	}

	/// <summary>
	/// job_level 0 gives the base unit-type name. Values 1 to job_change_names.Length pick
	/// job_change_names[job_level - 1], and anything higher falls back to the base name.
	/// </summary>
	static public string GetUnitTypeName( int hero_id, int job_level = 0 ){
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
		SvUnitTypeData unittype_data = BaseDataManager.GetBaseData().unitTypeList[ hero_data.unit_type ];
		if( job_level == 0 )
		{
			return unittype_data.name;
		}
		else if( job_level <= unittype_data.job_change_names.Length )
		{
			return unittype_data.job_change_names[ job_level - 1 ];
		}
		return unittype_data.name;
	}

	static public string GetUnitTypeName( UNIT_TYPE type ){
		// Unit types without a case give an empty string.
		string str = string.Empty;
		switch( type ){
		case UNIT_TYPE.SWORD :		str = Localization.Get("UNIT_TYPE_NAME_SWORD");break;	
		case UNIT_TYPE.GUNNER :		str = Localization.Get("UNIT_TYPE_NAME_GUNNER");break;	
		case UNIT_TYPE.GIANT :		str = Localization.Get("UNIT_TYPE_NAME_GIANT");break;	
		case UNIT_TYPE.THIEF :		str = Localization.Get("UNIT_TYPE_NAME_THIEF");break;	
		case UNIT_TYPE.FLY :		str = Localization.Get("UNIT_TYPE_NAME_FLY");break;	
		case UNIT_TYPE.CASTER :		str = Localization.Get("UNIT_TYPE_NAME_CASTER");break;	
		case UNIT_TYPE.HEALER :		str = Localization.Get("UNIT_TYPE_NAME_HEALER");break;	
		case UNIT_TYPE.KNIGHT :		str = Localization.Get("UNIT_TYPE_NAME_KNIGHT");break;	
		case UNIT_TYPE.SHIELD :		str = Localization.Get("UNIT_TYPE_NAME_SHIELD");break;	
		case UNIT_TYPE.CANNONEER :	str = Localization.Get("UNIT_TYPE_NAME_CANNONNER");break;	
		case UNIT_TYPE.SUPPORT :	str = Localization.Get("UNIT_TYPE_NAME_SUPPORT");break;	
		}
		return str;
	}

	/// <summary>
	/// Red cannoneers read the RED_CANNONEER unit-type row instead of their own before the
	/// job-level choice. The bound is taken from job_change_names.Length but job_change_desc is
	/// indexed, so job_change_desc must be at least as long.
	/// </summary>
	static public string GetUnitTypeDescription( int hero_id, int job_level ){
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
		SvUnitTypeData unittype_data = BaseDataManager.GetBaseData().unitTypeList[ hero_data.unit_type ];
		
		ClUnitTypeData data = DataTableManager.GetData<ClUnitTypeData> (unittype_data.id);
		if (data != null && data.unit_type == UNIT_TYPE.CANNONEER && hero_data.color == (int)ColorTypeDef.RED) {
			   unittype_data = BaseDataManager.GetBaseData().unitTypeList[(int)UNIT_TYPE_ID.RED_CANNONEER];
		}

		if( job_level == 0 )
		{
			return unittype_data.desc;
		}
		else if( job_level <= unittype_data.job_change_names.Length )
		{
			return unittype_data.job_change_desc[ job_level - 1 ];
		}
		return unittype_data.desc;
	}

	////// CREW : 本人の体力に郡が乗って合算した数値を計算する ////////////

	/// <summary>
	/// 体力に対するクルーのボーナス量。
	/// </summary>
	/// <returns>The statu.</returns>
	/// <param name="user_hero_id">User hero identifier.</param>
	static public int GetCrewBonusHP(long user_hero_id){
		
		// Sums the raw hp of every crew aboard, scales it by 1 + CREW_STATUS_UP / 100 and floors
		// the result. Crews of 100 and 50 hp with a status value of 50 give floor(150 × 1.5) =
		// 225; an empty crew list gives 0.
		SvSoldierTeamObj soldier = UserDataManager.Soldiers[ user_hero_id ];
		int sum_status = 0;
		foreach( SvUserCrewData crew in soldier.crew_list ){
			sum_status += crew.hp;
		}
		
		float crew_sp = 1 + GetCrewSpecialistCrewStatus( user_hero_id ) * 0.01f;
		
		return Mathf.FloorToInt( sum_status * crew_sp );
	}

	static public float GetCrewSpecialistHP( long user_hero_id ){
		// The summed HP_CHANGE percentage from the crew bonus dictionary, or 0 when no valid crew
		// skill carries it.
		float result = 0f;
		Dictionary<int,float> bonus_dic = GetCrewBonusDictinary( user_hero_id );
		if( bonus_dic.ContainsKey( GameDef.CREW_SPECIALIST_HP_CHANGE ) ){
			result = bonus_dic[GameDef.CREW_SPECIALIST_HP_CHANGE];
		}
		return result;
	}

	/// <summary>
	/// クルー搭乗時に増えるHP量
	/// </summary>
	/// <returns>The increment hp calculated crew.</returns>
	/// <param name="user_hero_id">User hero identifier.</param>
	static public int GetIncrementHpCalculatedCrew(long user_hero_id){
		
		// Total HP added by crew is floor(hero hp × HP_CHANGE / 100) plus GetCrewBonusHP. For
		// example, hp 1000, HP_CHANGE 10 and a crew bonus of 225 give 100 + 225 = 325. An unknown
		// user_hero_id returns 0 before Soldiers is read.
		if( UserDataManager.Heroes.ContainsKey( user_hero_id ) ){
			int user_hp = UserDataManager.Heroes[ user_hero_id ].hp;
			float crew_sp = GetCrewSpecialistHP( user_hero_id );
			
			int crew_sp_val = Mathf.FloorToInt( user_hp * crew_sp * 0.01f );
			int crew_bns_val = GetCrewBonusHP( user_hero_id );

			return crew_sp_val + crew_bns_val;
		}
		return 0;
	}
	
	////// CREW : 本人の攻撃に対するクルーのボーナス  ////////////

	
	static public int GetCrewBonusATK(long user_hero_id){
		
		// Same sum-and-scale as GetCrewBonusHP, over each crew's atk.
		SvSoldierTeamObj soldier = UserDataManager.Soldiers[ user_hero_id ];
		int sum_status = 0;
		foreach( SvUserCrewData crew in soldier.crew_list ){
			sum_status += crew.atk;
		}
		
		float crew_sp = 1 + GetCrewSpecialistCrewStatus( user_hero_id ) * 0.01f;
		
		return Mathf.FloorToInt( sum_status * crew_sp );
	}

	static public float GetCrewSpecialistATK( long user_hero_id ){
		float result = 0f;
		Dictionary<int,float> bonus_dic = GetCrewBonusDictinary( user_hero_id );
		if( bonus_dic.ContainsKey( GameDef.CREW_SPECIALIST_ATK_CHANGE ) ){
			result = bonus_dic[GameDef.CREW_SPECIALIST_ATK_CHANGE];
		}
		return result;
	}

	static public int GetIncrementATKCalculatedCrew(long user_hero_id){	
		
		// Four terms are added: the ATK_CHANGE share of the hero's attack, the crew's scaled
		// attack sum, minus the share of attack converted to cannon skill, and plus the share of
		// cannon skill converted to attack. GetIncrementCannonSkillCalculatedCrew applies the same
		// two conversions with the signs swapped.
		if( UserDataManager.Heroes.ContainsKey( user_hero_id ) ){
			int user_atk = UserDataManager.Heroes[ user_hero_id ].atk;
			float crew_sp = GetCrewSpecialistATK( user_hero_id );
			
			int crew_sp_val = Mathf.FloorToInt( user_atk * crew_sp * 0.01f );
			int crew_bns_val = GetCrewBonusATK( user_hero_id );
			
			// クルー加算分と、クルーから放出分
			int crew_cannoneer = Mathf.FloorToInt( user_atk * ( -GetCrewSpecialistCONVERT_FROM_ATK_TO_CANNONEER_ATK( user_hero_id ) * 0.01f ) );
			int crew_cannon = Mathf.FloorToInt( UserDataManager.Heroes[ user_hero_id ].cannon_skill * ( GetCrewSpecialistCONVERT_FROM_CANNONEER_ATK_TO_ATK( user_hero_id ) * 0.01f ) );
			
			return crew_sp_val + crew_bns_val + crew_cannoneer + crew_cannon;
		}
		return 0;
	}
	
	
	////// CREW : 本人の大砲特技量に対するクルーのボーナス  ////////////
	
	static public int GetCrewBonusCannonSkill(long user_hero_id){
		
		// Same sum-and-scale as GetCrewBonusHP, over each crew's cannon_skill.
		SvSoldierTeamObj soldier = UserDataManager.Soldiers[ user_hero_id ];
		int sum_status = 0;
		foreach( SvUserCrewData crew in soldier.crew_list ){
			sum_status += crew.cannon_skill;
		}
		
		float crew_sp = 1 + GetCrewSpecialistCrewStatus( user_hero_id ) * 0.01f;
		
		return Mathf.FloorToInt( sum_status * crew_sp );
	}

	static public float GetCrewSpecialistCannonSkill( long user_hero_id ){
		float result = 0f;
		Dictionary<int,float> bonus_dic = GetCrewBonusDictinary( user_hero_id );
		// Reads the same effect id that GetHeroCannonSkillCalcCrewSpecialist uses.
		if( bonus_dic.ContainsKey( GameDef.CREW_SPECIALIST_CANNONEER_ATK ) ){
			result = bonus_dic[GameDef.CREW_SPECIALIST_CANNONEER_ATK];
		}
		return result;
	}
	
	static public int GetIncrementCannonSkillCalculatedCrew(long user_hero_id){
		
		if( UserDataManager.Heroes.ContainsKey( user_hero_id ) ){
			int cannon_skill = UserDataManager.Heroes[ user_hero_id ].cannon_skill;
			// A negative stored cannon skill is returned as is, so no crew or conversion term is
			// added to it.
			if( cannon_skill < 0 ){
				return cannon_skill;
			}

			float crew_sp = GetCrewSpecialistCannonSkill( user_hero_id );
			
			int crew_sp_val = Mathf.FloorToInt( cannon_skill * crew_sp * 0.01f );
			int crew_bns_val = GetCrewBonusCannonSkill( user_hero_id );
			
			// クルー加算分と、クルーから放出分
			int crew_cannoneer = Mathf.FloorToInt( UserDataManager.Heroes[ user_hero_id ].atk * ( GetCrewSpecialistCONVERT_FROM_ATK_TO_CANNONEER_ATK( user_hero_id ) * 0.01f ) );
			int crew_cannon = Mathf.FloorToInt( cannon_skill * ( -GetCrewSpecialistCONVERT_FROM_CANNONEER_ATK_TO_ATK( user_hero_id ) * 0.01f ) );
			
			return crew_sp_val + crew_bns_val + crew_cannoneer + crew_cannon;
		}
		return 0;
	}
	
	
	////// CREW : 本人の大砲インターバルに対するクルーのボーナス  ////////////

	
	static public int GetCrewBonusCannonInterval(long user_hero_id){
		
		// Same sum-and-scale as GetCrewBonusHP, over each crew's cannon_interval.
		SvSoldierTeamObj soldier = UserDataManager.Soldiers[ user_hero_id ];
		int sum_status = 0;
		foreach( SvUserCrewData crew in soldier.crew_list ){
			sum_status += crew.cannon_interval;
		}
		
		float crew_sp = 1 + GetCrewSpecialistCrewStatus( user_hero_id ) * 0.01f;
		
		return Mathf.FloorToInt( sum_status * crew_sp );
	}

	static public float GetCrewSpecialistCannonInterval( long user_hero_id ){
		float result = 0f;
		Dictionary<int,float> bonus_dic = GetCrewBonusDictinary( user_hero_id );
		if( bonus_dic.ContainsKey( GameDef.CREW_SPECIALIST_CANNONEER_ATK_SPEED ) ){
			result = bonus_dic[GameDef.CREW_SPECIALIST_CANNONEER_ATK_SPEED];
		}
		return result;
	}
	
	static public int GetIncrementCanonIntervalCalculatedCrew(long user_hero_id){
		
		// The interval increment has only the specialist percentage and the crew sum; no
		// conversion terms apply. A negative stored interval is returned unchanged.
		if( UserDataManager.Heroes.ContainsKey( user_hero_id ) ){
			int cannon_skill = UserDataManager.Heroes[ user_hero_id ].cannon_interval;
			if( cannon_skill < 0 ){
				return cannon_skill;
			}

			float crew_sp = GetCrewSpecialistCannonInterval( user_hero_id );
			
			int crew_sp_val = Mathf.FloorToInt( cannon_skill * crew_sp * 0.01f );
			int crew_bns_val = GetCrewBonusCannonInterval( user_hero_id );
			
			return crew_sp_val + crew_bns_val;
		}
		return 0;
	}

	static public float GetCrewSpecialistCrewStatus( long user_hero_id ){
		float result = 0f;
		// CREW_STATUS_UP scales the summed crew stats in every GetCrewBonus* method, not the
		// hero's own values.
		Dictionary<int,float> bonus_dic = GetCrewBonusDictinary( user_hero_id );
		if( bonus_dic.ContainsKey( GameDef.CREW_SPECIALIST_CREW_STATUS_UP ) ){
			result = bonus_dic[GameDef.CREW_SPECIALIST_CREW_STATUS_UP];
		}
		return result;
	}

	static public float GetCrewSpecialistCONVERT_FROM_ATK_TO_CANNONEER_ATK( long user_hero_id ){
		float result = 0f;
		// Percentage of attack moved into cannon skill, read by both increment methods with
		// opposite signs.
		Dictionary<int,float> bonus_dic = GetCrewBonusDictinary( user_hero_id );
		if( bonus_dic.ContainsKey( GameDef.CREW_SPECIALIST_CONVERT_FROM_ATK_TO_CANNONEER_ATK ) ){
			result = bonus_dic[GameDef.CREW_SPECIALIST_CONVERT_FROM_ATK_TO_CANNONEER_ATK];
		}
		return result;
	}

	static public float GetCrewSpecialistCONVERT_FROM_CANNONEER_ATK_TO_ATK( long user_hero_id ){
		float result = 0f;
		// Percentage of cannon skill moved into attack, the reverse conversion of the method
		// above.
		Dictionary<int,float> bonus_dic = GetCrewBonusDictinary( user_hero_id );
		if( bonus_dic.ContainsKey( GameDef.CREW_SPECIALIST_CONVERT_FROM_CANNONEER_ATK_TO_ATK ) ){
			result = bonus_dic[GameDef.CREW_SPECIALIST_CONVERT_FROM_CANNONEER_ATK_TO_ATK];
		}
		return result;
	}

	static public List<int> GetCrewSkillList( long user_hero_id ){
		SvSoldierTeamObj soldier = UserDataManager.Soldiers[ user_hero_id ];
		
		// Collects each distinct non-zero skill id across all crew slots in first-seen order. A
		// skill carried by several crew is listed once, whereas GetCrewSkillNameList stacks it.
		List<int> skills = new List<int>();
		
		foreach( SvUserCrewData crew in soldier.crew_list ){
			if( !skills.Contains( crew.skill1_id ) && crew.skill1_id != 0 ){
				skills.Add( crew.skill1_id );
			}
			if( !skills.Contains( crew.skill2_id ) && crew.skill2_id != 0 ){
				skills.Add( crew.skill2_id );
			}
			if( !skills.Contains( crew.skill3_id ) && crew.skill3_id != 0 ){
				skills.Add( crew.skill3_id );
			}
			if( !skills.Contains( crew.skillex_id ) && crew.skillex_id != 0 ){
				skills.Add( crew.skillex_id );
			}
		}
		
		return skills;
	}

	public static List<ClHeroSkillData> GetHeroSkillList( int hero_id, bool awoken ){
		List<ClHeroSkillData> check_data = new List<ClHeroSkillData>();
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
		// Returns client skill rows for the hero's non-empty skills in table order. Awaken-only
		// skills (awaken == 1) are left out unless awoken is true, and so are ids with no client
		// row.
		if ( hero_data == null )
		{
			return check_data;
		}

		foreach( var skill_data in hero_data.skill_data )
		{
			if ( skill_data.skill_id == 0 ) {
				continue;
			}

			if( skill_data.awaken == 1 && awoken == false )
			{
				continue;
			}

			ClHeroSkillData skillData = DataTableManager.GetData<ClHeroSkillData>( skill_data.skill_id );
			if( skillData != null )
			{
				check_data.Add( skillData );
			}
		}

		return check_data;
	}
	
	
	////// CREW : 乗っているクルーの重複スキルをすべて合計した、スキル効果説明文を取得する ////////////
	static public List<string> GetCrewSkillNameList( long user_hero_id ){
		SvSoldierTeamObj soldier = UserDataManager.Soldiers[ user_hero_id ];
		
		// Keyed by skill id rather than effect id, and without the legend check. Every skill with
		// a crew skill row is described with its stacked effect_param: two crew with the same
		// skill of param 5 produce one entry of 10.
		Dictionary<int,float> skills = new Dictionary<int, float>();
		
		foreach( SvUserCrewData crew in soldier.crew_list ){
			AddSkills( ref skills, crew.skill1_id );
			AddSkills( ref skills, crew.skill2_id );
			AddSkills( ref skills, crew.skill3_id );
			AddSkills( ref skills, crew.skillex_id );
		}
		
		List<string> ret_list = new List<string>();
		
		foreach( int key in skills.Keys ){
			ret_list.Add( CrewUtil.GetCrewSkillAndExplainText( key, skills[key] ) );
		}
		
		return ret_list;
		
	}
	
	private static void AddSkills( ref Dictionary<int,float> dic, int skill_id ){
		// Ids with no crew skill row are skipped.
		SvCrewSkillData svcs = BaseDataManager.GetCrewSkillData(skill_id);
		if( svcs != null ){
			if( dic.ContainsKey( skill_id ) ){
				dic[skill_id] += svcs.effect_param;
			}else{
				dic.Add( skill_id, svcs.effect_param );
			}
		}
	}
	
	static public Dictionary<int, float> GetCrewBonusDictinary(long user_hero_id) {
		SvSoldierTeamObj soldier = UserDataManager.Soldiers[user_hero_id];

		// Sums effect_param per effect_id over every crew slot, counting only skills that
		// IsValidLegendSkill accepts for this hero, so different skills sharing an effect id add
		// together. Each crew percentage getter in this file rebuilds this dictionary on every
		// call.
		Dictionary<int, float> ret_dic = new Dictionary<int, float>();

        foreach (SvUserCrewData crew in soldier.crew_list) {
            AddSkillEffect(ref ret_dic, crew.skill1_id, user_hero_id);
            AddSkillEffect(ref ret_dic, crew.skill2_id, user_hero_id);
            AddSkillEffect(ref ret_dic, crew.skill3_id, user_hero_id);
            AddSkillEffect(ref ret_dic, crew.skillex_id, user_hero_id);
        }

		return ret_dic;
	}

	private static void AddSkillEffect(ref Dictionary<int, float> dic, int skill_id, long user_hero_id) {
		// user_hero_id is a long here, which selects the IsValidLegendSkill overload that resolves
		// the hero's personal id. A hero missing from UserDataManager.Heroes makes every skill
		// invalid.
		if( IsValidLegendSkill( user_hero_id, skill_id ) ){
			SvCrewSkillData svcs = BaseDataManager.GetCrewSkillData(skill_id);
			if( svcs != null ){
				if( dic.ContainsKey( svcs.effect_id ) ){
					dic[svcs.effect_id] += svcs.effect_param;
				}else{
					dic.Add( svcs.effect_id, svcs.effect_param );
				}
			}
		}
	}
	


    ////// CREW : 乗っているクルーの無効スキル
    static public Dictionary<int, float> GetInvalidCrewBonusDictionary( long user_hero_id)
    {
        SvSoldierTeamObj soldier = UserDataManager.Soldiers[user_hero_id];

        // Complement of GetCrewBonusDictinary: the same per-effect sum, but over skills that fail
        // the legend check. Skills with no crew skill row land in neither dictionary.
        Dictionary<int, float> ret_dic = new Dictionary<int, float>();

        foreach (SvUserCrewData crew in soldier.crew_list) {
          	AddInvalidSkillEffect( ref ret_dic, crew.skill1_id, user_hero_id);
            AddInvalidSkillEffect( ref ret_dic, crew.skill2_id, user_hero_id);
            AddInvalidSkillEffect( ref ret_dic, crew.skill3_id, user_hero_id);
            AddInvalidSkillEffect( ref ret_dic, crew.skillex_id, user_hero_id);
        }

        return ret_dic;
    }

	private static void AddInvalidSkillEffect( ref Dictionary<int, float> dic, int skill_id, long uesr_hero_id)
    {
        if (!IsValidLegendSkill( uesr_hero_id, skill_id))
        {
            SvCrewSkillData svcs = BaseDataManager.GetCrewSkillData(skill_id);
            if (svcs != null)
            {
                if (dic.ContainsKey(svcs.effect_id))
                {
                    dic[svcs.effect_id] += svcs.effect_param;
                }
                else
                {
                    dic.Add(svcs.effect_id, svcs.effect_param);
                }
            }
        }
    }

	static public bool IsValidLegendSkill( int personal_id, int skill_id ){
		// legend_param 0 marks a skill any hero may use; otherwise it must equal the hero's
		// personal_id. Unknown skill ids are never valid.
		SvCrewSkillData svcs = BaseDataManager.GetCrewSkillData(skill_id);
		if( svcs == null ){
			return false;
		}
		if( svcs.legend_param == 0 ){
			return true;
		}

		return svcs.legend_param == personal_id;
	}

	static public bool IsValidLegendSkill( long user_hero_id, int skill_id ){
		// An unknown user_hero_id makes every skill invalid.
		if( UserDataManager.Heroes.ContainsKey( user_hero_id ) ){
			return IsValidLegendSkill( UserDataManager.Heroes[ user_hero_id ].personal_id, skill_id );
		}
		
		return false;
	}
	
	static public string GetCrewBonusStr(int skill_effect_id, float value){
		
		string ret = string.Empty;
		
		
		// Picks a label template for the effect, appends the plus-percent template for positive
		// values and the minus one for zero or negative, then formats value into the result. An
		// effect id with no case leaves the label empty, so only the percent suffix is formatted.
		switch( skill_effect_id ){
			// CREW_SPECIALIST_NONE means an empty slot and produces no text, not even the percent suffix.
			case GameDef.CREW_SPECIALIST_NONE:		return string.Empty;
			case GameDef.CREW_SPECIALIST_HP_CHANGE :				ret = Localization.Get("CREW_SET_HP_UP");break;						//体力アップ
			case GameDef.CREW_SPECIALIST_ATK_CHANGE:			ret = Localization.Get("CREW_SET_ATK_UP");break;					//攻撃力アップ
			case GameDef.CREW_SPECIALIST_CANNONEER_ATK:		ret = Localization.Get("CREW_SET_CANNON_SKILL_UP");break;			//大砲特技アップ
			case GameDef.CREW_SPECIALIST_CANNONEER_ATK_SPEED:		ret = Localization.Get("CREW_SET_CANNON_INTERVAL_UP");break;		//大砲クールタイム短縮
			case GameDef.CREW_SPECIALIST_DAMAGE_CHANGE_SHIP:		ret = Localization.Get("CREW_SET_SHIP_ATTACK_UP");break;					//シップに対して攻撃力アップ
			case GameDef.CREW_SPECIALIST_DAMAGE_CHANGE_HERO:		ret = Localization.Get("CREW_SET_SOLDIER_ATTACK_UP");break;					//兵士に対して攻撃力アップ
			case GameDef.CREW_SPECIALIST_DAMAGE_CHANGE_MONSTER:		ret = Localization.Get("CREW_SET_MONSTER_ATTACK_UP");break;					//モンスターに対して攻撃力アップ
			case GameDef.CREW_SPECIALIST_DAMAGE_CUT_SHIP:		ret = Localization.Get("CREW_SET_SHIP_DEFENSE_UP");break;					//シップから受けるダメージを下げる
			case GameDef.CREW_SPECIALIST_DAMAGE_CUT_HERO:		ret = Localization.Get("CREW_SET_SOLDIER_DEFENSE_UP");break;				//兵士から受けるダメージを下げる
			case GameDef.CREW_SPECIALIST_DAMAGE_CUT_MONSTER:	ret = Localization.Get("CREW_SET_MONSTER_DEFENSE_UP");break;				//モンスターから受けるダメージを下げる
			case GameDef.CREW_SPECIALIST_SKILL_RELOAD:	ret = Localization.Get("CREW_SET_SKILL_INTERVAL_UP");break;			//キャラスキルの発動回数が増える
			case GameDef.CREW_SPECIALIST_MOVE_SPEED:		ret = Localization.Get("CREW_SET_MOVE_SPEED_UP");break;				//移動速度上昇
			case GameDef.CREW_SPECIALIST_SWIM_SPEED:		ret = Localization.Get("CREW_SET_SWIM_SPEED_UP");break;				//泳ぐ速さをアップ
			case GameDef.CREW_SPECIALIST_CRITICAL:			ret = Localization.Get("CREW_SET_CRITICAL_UP");break;				//確率でダメージ１．５倍
			case GameDef.CREW_SPECIALIST_EXP_CHANGE:				ret = Localization.Get("CREW_SET_EXP_UP");break;					//取得経験値アップ
			case GameDef.CREW_SPECIALIST_PARALYSIS_RESIST:	ret = Localization.Get("CREW_SET_PARALYSIS_RESIST");break;					//しびれ異常にかからない
			case GameDef.CREW_SPECIALIST_POISON_RESIST:	ret = Localization.Get("CREW_SET_POISON_RESIST");break;						//毒
			case GameDef.CREW_SPECIALIST_DEBUFF_RESIST:	ret = Localization.Get("CREW_SET_DEBUFF_RESIST");break;						//狂い
			case GameDef.CREW_SPECIALIST_CHAIN_HEAL:	ret = Localization.Get("CREW_SET_CHAIN_HEAL");break;						//クリティカルで確率回復
			case GameDef.CREW_SPECIALIST_DAMAGE_CUT_HERO_IGNORE:	ret = Localization.Get("CREW_SET_DAMAGE_CUT_HERO_IGNORE");break;
			case GameDef.CREW_SPECIALIST_DAMAGE_CUT_HERO_HERO_IGNORE:	ret = Localization.Get("CREW_SET_DAMAGE_CUT_HERO_HERO_IGNORE");break;
			case GameDef.CREW_SPECIALIST_DAMAGE_CUT_HERO_SHIP_IGNORE:	ret = Localization.Get("CREW_SET_DAMAGE_CUT_HERO_SHIP_IGNORE");break;
			case GameDef.CREW_SPECIALIST_DAMAGE_CUT_SHIP_IGNORE:	ret = Localization.Get("CREW_SET_DAMAGE_CUT_SHIP_IGNORE");break;
			case GameDef.CREW_SPECIALIST_DAMAGE_CUT_SHIP_HERO_IGNORE:	ret = Localization.Get("CREW_SET_DAMAGE_CUT_SHIP_HERO_IGNORE");break;
			case GameDef.CREW_SPECIALIST_DAMAGE_CUT_SHIP_SHIP_IGNORE:	ret = Localization.Get("CREW_SET_DAMAGE_CUT_SHIP_SHIP_IGNORE");break;
			case GameDef.CREW_SPECIALIST_LIFE_DRAIN:	ret = Localization.Get("CREW_SET_LIFE_DRAIN");break;
			case GameDef.CREW_SPECIALIST_LIFE_DRAIN_HERO:	ret = Localization.Get("CREW_SET_LIFE_DRAIN_HERO");break;
			case GameDef.CREW_SPECIALIST_LIFE_DRAIN_SHIP:	ret = Localization.Get("CREW_SET_LIFE_DRAIN_SHIP");break;
			case GameDef.CREW_SPECIALIST_PERCENT_DAMAGE_CUT:	ret = Localization.Get("CREW_SET_PERCENT_DAMAGE_CUT");break;
			case GameDef.CREW_SPECIALIST_PERCENT_DAMAGE_ADD:	ret = Localization.Get("CREW_SET_PERCENT_DAMAGE_ADD");break;
			case GameDef.CREW_SPECIALIST_AUTO_HEAL:	ret = Localization.Get("CREW_SET_AUTO_HEAL");break;							//HP自動回復
			case GameDef.CREW_SPECIALIST_CRITICAL_DAMAGE_CUT:	ret = Localization.Get("CREW_SET_CRITICAL_DAMAGE_CUT");break;
			case GameDef.CREW_SPECIALIST_HP_BARRIER_UP:	ret = Localization.Get("CREW_SET_HP_BARRIER_UP");break;
			case GameDef.CREW_SPECIALIST_ALL_SPPED:	ret = Localization.Get("CREW_SET_ALL_SPPED_UP");break;
			case GameDef.CREW_SPECIALIST_CREW_STATUS_UP:		ret = Localization.Get("CREW_SET_CREW_STATUS_UP");break;			//クルー性能を変化させる。
			case GameDef.CREW_SPECIALIST_CONVERT_FROM_ATK_TO_CANNONEER_ATK:	ret = Localization.Get("CREW_SET_CONVERT_FROM_ATK_TO_CANNONEER_ATK");break;//戦闘ステータスとして使用する本体の攻撃値を特定ステータス分排出してその分を大砲特技値に上乗せ
			case GameDef.CREW_SPECIALIST_CONVERT_FROM_CANNONEER_ATK_TO_ATK:	ret = Localization.Get("CREW_SET_CONVERT_FROM_CANNONEER_ATK_TO_ATK");break;	//戦闘ステータスとして使用する本体の大砲特技値を特定ステータス分排出してその分を攻撃値に上乗せ
			case GameDef.CREW_SPECIALIST_HP_CHANGE_SHIP:	ret = Localization.Get("CREW_SET_HP_UP_SHIP");break;
			case GameDef.CREW_SPECIALIST_CRITICAL_DAMAGE:	ret = Localization.Get("CREW_SET_CRITICAL_DAMAGE");break;
			case GameDef.CREW_SPECIALIST_ATK_SPEED_CHANGE:	ret = Localization.Get("CREW_SET_ATK_SPEED_UP");break;
			case GameDef.CREW_SPECIALIST_BURN_RESIST:	ret = Localization.Get("CREW_SET_BURN_RESIST");break;
			case GameDef.CREW_SPECIALIST_HEALED_RATE_UP:	ret = Localization.Get("CREW_SET_HEALED_RATE_UP");break;
		}
		
		if( value > 0 ){
			ret += Localization.Get("CREW_SET_PLUS_PERCENT");
		}else{
			ret += Localization.Get("CREW_SET_MINUS_PERCENT");
		}
		
		return string.Format( ret, value );
		
	}
	
	static public bool PlayHeroVoice( int hero_id, HERO_VOICE_ID voice_id )
	{
		// NONE and hero_id 0 are rejected before any table is read.
		if (voice_id == HERO_VOICE_ID.NONE) { 
			return false;
		}
		
		if (hero_id == 0) {
			return false;
		}
		
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
		if (hero_data == null) {
			return false;
		}
		
		// ヒーローからキャラIDを取得
		// キャラからボイスセットIDを取得
		// ボイスセットからボイスファイル名を取得
		CharacterData chara_data = DataTableManager.GetData<CharacterData>(hero_data.chara_id);
		if (chara_data == null) {
			return false;
		}

		return PlayCharacterVoice( chara_data, voice_id );
	}
	
	
	static public bool PlayCharacterVoice( CharacterData chara_data, HERO_VOICE_ID voice_id )
	{
		// -1 marks a character with no voice set.
		if (chara_data.id_voice_set == -1)
		{
			return false;
		}
		
		// VoiceData is keyed by voice set and voice id together.
		VoiceData voice_data =
			DataTableManager.GetData<VoiceData>(chara_data.id_voice_set, (int)voice_id);
		if (voice_data == null) {
			return false;
		}
		
		SeManager.PlaySE(voice_data.sound_name);
		return true;
	}

	static public int GetSellPrice( long user_hero_id )
	{
		int sellPrice = 0;

		// The price depends only on rarity through SvUnitSellingData; level, evolution and crew do
		// not affect it. Unknown ids sell for 0.
		if ( UserDataManager.Heroes.ContainsKey( user_hero_id ) ) {
			SvUserHeroData user_hero = UserDataManager.Heroes[ user_hero_id ];

			SvUnitSellingData bddata = BaseDataManager.GetSvUnitSellingData(user_hero.rarity);
			sellPrice = bddata.hero_price;
		}
		

		return sellPrice;
	}

	/// <summary>
	/// ヒーローのレア度を見て高い物かを調べる
	/// </summary>
	/// <returns><c>true</c> ,レア度＋になったら <c>false</c>.</returns>
	static public bool IsHighRarity( int rarity ) {
		// Legend init rarities, which are above 100 (see IsLegend), also pass this test.
		return ( 4 <= rarity );
	}

	/// <summary>
	/// Builds the sprite name from the unit-type icon, then a colour suffix, then _s for awoken
	/// heroes, plus 2 once IsJobChanged holds. A red awoken hero past the high grade gets the icon
	/// name followed by _r_s2. Colours outside the four cases add no suffix, and job_level is
	/// ignored when not awoken.
	/// </summary>
	static public string GetHeroTypeIconName( int hero_id, bool awoken, int job_level = 0 ) {
		SvHeroData hero = BaseDataManager.GetBaseData().heroList[hero_id];

		ClUnitTypeData unittype = DataTableManager.GetData<ClUnitTypeData>( hero.unit_type );
		string icon_name = unittype.icon_name;

		switch( (ColorTypeDef)hero.color ){
		case ColorTypeDef.BLUE: 	icon_name += "_b"; break;
		case ColorTypeDef.GREEN:	icon_name += "_g"; break;
		case ColorTypeDef.RED:		icon_name += "_r"; break;
		case ColorTypeDef.WHITE:	icon_name += "_w"; break;
		default :																	break;	
		}

		if( awoken ){
			icon_name += "_s";

			if( IsJobChanged( job_level ) )
			{
				icon_name += "2";
			}
		}

		return icon_name;
	}
	
	static public string GetHeroIconFrameName( int hero_id, bool awoken ) {
		SvHeroData hero = BaseDataManager.GetBaseData().heroList[hero_id];
		
		ColorTypeData color_data = DataTableManager.GetData<ColorTypeData>( hero.color );
		// The frame name comes from the colour row; awoken heroes use the _s variant.
		string icon_name = color_data.hero_icon_frame_name;

		if( awoken ){
			icon_name += "_s";
		}
		
		return icon_name;
	}

	static public string GetHeroIconShipFrameName( int hero_id ) {
		SvHeroData hero = BaseDataManager.GetBaseData().heroList[hero_id];
		
		ColorTypeData color_data = DataTableManager.GetData<ColorTypeData>( hero.color );
		string icon_name = color_data.ship_icon_frame_name;
    
		return icon_name;
	}

	// ヒーローの属性取得
	static public ColorTypeDef GetHeroColorType( int hero_id ) {

		// Hero ids missing from the list return NONE instead of failing.
		if (BaseDataManager.GetBaseData().heroList.ContainsKey(hero_id))
		{
			SvHeroData hero = BaseDataManager.GetBaseData().heroList[hero_id];

			return (ColorTypeDef)hero.color;
		}

		return ColorTypeDef.NONE;
	}

	static public string GetHeroColorTypeText( ColorTypeDef color)
	{
		return GetHeroColorTypeText( (int)color );
	}

	static public string GetHeroColorTypeText( int color )
	{
		string res = string.Empty;
		// Colours without a case, NONE among them, give an empty string.
		switch( (ColorTypeDef)color ){
		case ColorTypeDef.GREEN:	res = Localization.Get("COLOR_TYPE_GREEN");	break;
		case ColorTypeDef.BLUE: 	res = Localization.Get("COLOR_TYPE_BLUE");	break;
		case ColorTypeDef.RED: 		res = Localization.Get("COLOR_TYPE_RED");	break;
		case ColorTypeDef.ALL: 		res = Localization.Get("COLOR_TYPE_ALL");	break;
		case ColorTypeDef.WHITE: 	res = Localization.Get("COLOR_TYPE_WHITE");	break;
		}

		return res;
	}

	static public string GetHeroJobLevelStr( int job_level )
	{
		// Shows a label only for job levels from 1 up to just below JOB_CHANGE_HIGH_GRADE_LEVEL:
		// if that value were 3, levels 1 and 2 are formatted. Level 0 and high-grade levels return
		// an empty string.
		if( IsJobChanged( job_level ) )
		{
			return string.Empty;
		}
		else if( job_level > 0 )
		{
			string str_job_change_level = Localization.Get("HERO_ICON_JOB_CHANGE_LEVEL");
			return string.Format( str_job_change_level, job_level );
		}

		return string.Empty;
	}

	static public bool IsSetAnotherDeck( int g_type, int current_index, long user_hero_id )
	{
		if( !UserDataManager.DeckList.ContainsKey( g_type ) )
		{
			return false;
		}

		// Searches every deck of this group type except current_index, skipping decks whose slot
		// array is null, and stops at the first slot holding the hero.
		for( int i = 0; i < UserDataManager.DeckList[ g_type].Count ; i++ )
		{
			if( i == current_index )
			{
				continue;
			}

			if( UserDataManager.DeckList[g_type][i].deck == null )
			{
				continue;
			}

			foreach( SvSortieShipData sssd in UserDataManager.DeckList[g_type][i].deck )
			{
				if( sssd.hero_id == user_hero_id )
				{
					return true;
				}
			}
		}
		return false;
	}

	static public int GetAnotherDeckIndex( int g_type, int current_index, long user_hero_id )
	{
		if( !UserDataManager.DeckList.ContainsKey( g_type ) )
		{
			return -1;
		}
		
		// Same search as IsSetAnotherDeck, but returns the index of the first other deck holding
		// the hero, or -1.
		for( int i = 0; i < UserDataManager.DeckList[ g_type].Count ; i++ )
		{
			if( i == current_index )
			{
				continue;
			}
			
			if( UserDataManager.DeckList[g_type][i].deck == null )
			{
				continue;
			}
			
			foreach( SvSortieShipData sssd in UserDataManager.DeckList[g_type][i].deck )
			{
				if( sssd.hero_id == user_hero_id )
				{
					return i;
				}
			}
		}
		return -1;
	}

	static public void DropDeck( int g_type, long user_hero_id )
	{
		if( !UserDataManager.DeckList.ContainsKey( g_type ) )
		{
			return;
		}
		
		// Clears the hero from the first slot found in any deck of the group type, the current one
		// included, by writing 0 into the shared deck data. Later occurrences stay in place.
		for( int i = 0; i < UserDataManager.DeckList[ g_type].Count ; i++ )
		{
			if( UserDataManager.DeckList[g_type][i].deck == null )
			{
				continue;
			}
			
			foreach( SvSortieShipData sssd in UserDataManager.DeckList[g_type][i].deck )
			{
				if( sssd.hero_id == user_hero_id )
				{
					sssd.hero_id = 0;return;
				}
			}
		}
	}

	public static bool IsSetDeckForConquestWithBaseNo( int base_no, long user_hero_id)
	{
		if( !UserDataManager.ConquestDeckList.ContainsKey( base_no ) )
		{
			return false;
		}

		// Looks only at the slots of one conquest base.
		for( int i = 0; i < UserDataManager.ConquestDeckList[ base_no].Count ; i++ )
		{
			SvSortieShipData sssd = UserDataManager.ConquestDeckList[base_no][i];
			if( sssd.hero_id == user_hero_id )
			{
				return true;
			}
		}
		return false;
	}

    /// <summary>
    /// 征服王、防衛デッキに登録されているかどうか
    /// </summary>
    /// <param name="hero_id">チェックする英雄ユーザID</param>
    public static bool IsSetConquestDefenseDeckHero(long hero_id)
    {
		if (UserDataManager.ConquestDefenseDeckList.Count == 0) {
			return false;
		}

        // The defence list holds user hero ids, which are compared directly.
        for (int i = 0; i < UserDataManager.ConquestDefenseDeckList.Count; i++)
        {
			if (UserDataManager.ConquestDefenseDeckList[i] == hero_id)
			{
                return true;
            }
        }
        return false;
    }

	static public bool IsSetDeckForConquest( long user_hero_id ){
		// Reports membership in any conquest base deck except the one whose key equals
		// GameWork.s_btl_start_data.conquest_base_id. Empty base decks are skipped.
		foreach( int base_no in UserDataManager.ConquestDeckList.Keys ){
			if( UserDataManager.ConquestDeckList[base_no].Count == 0 ){
				continue;
			}else{
				if( base_no == GameWork.s_btl_start_data.conquest_base_id ){
					continue;
				}else{
					for( int i = 0 ; i < UserDataManager.ConquestDeckList[base_no].Count ; ++ i ){
						if( UserDataManager.ConquestDeckList[base_no][i].hero_id == user_hero_id ){
							return true;
						}
					}
					
				}
			}
		}
		return false;
	}



	static public bool IsSetDeck( int g_type, long user_hero_id )
	{
		if( !UserDataManager.DeckList.ContainsKey( g_type ) )
		{
			return false;
		}

		// Unlike IsSetAnotherDeck, no deck index is excluded.
		for( int i = 0; i < UserDataManager.DeckList[g_type].Count ; i++ )
		{
			if( UserDataManager.DeckList[g_type][i].deck == null )
			{
				continue;
			}

			foreach( SvSortieShipData sssd in UserDataManager.DeckList[g_type][i].deck )
			{
				if( sssd.hero_id == user_hero_id )
				{
					return true;
				}
			}
		}
		return false;
	}

	static public bool IsSetDeck( long user_hero_id, SvDeckData deck_data )
	{
		// deck_data.deck must not be null here, unlike the group searches that skip null decks.
		foreach( SvSortieShipData sssd in deck_data.deck )
		{
			if( sssd.hero_id == user_hero_id )
			{
				return true;
			}
		}
		return false;
	}

	static public bool IsJobChanged( int job_level )
	{
		// True once job_level reaches the JOB_CHANGE_HIGH_GRADE_LEVEL define value; lower positive
		// levels get a level label from GetHeroJobLevelStr instead.
		return ( job_level >= (int)BaseDataManager.GetDefineData( DefineDataType.JOB_CHANGE_HIGH_GRADE_LEVEL ) );
	}

	static public bool IsActiveJobchangeSkill( int ship_id, SvUserHeroData user_hero_data )
	{
		/*ケース 1 ）
		st 20 弓兵 緑 s ２ なかまアは、飛行船、空母を除いた戦艦に搭乗時に
		特技好調になる。（２回行動）だが、水上戦艦に搭乗時は２回行動しない。

		ケース ２ ）
		st 20 弓兵 青 s ２ なかまアは、ラフレシアのいる、水地形の場合で、
		いかだ以外の場合に２回行動する。

		ケース ３ ）
		st 20 重剣 赤 s ２ なかまアは、 BC3A、BC_ FRAGSHIP 、 BC_DREADNOUGHT 、
		BC_BATTLESHIP 、 CA_ ロード クルーザー 、CA_FRIGATE 、 BB_KONGOU 、 CVL_HOSYO 、CL2_TENRYU 、
		CL3_SENDAI 艦のみに搭乗時に上位スキルが発動し クリティカル + 30 % 。

		ケース ４ ）
		st 20 無 赤 s ２ なかまアは、 BC3A、BC_ FRAGSHIP 、 BC_DREADNOUGHT 、 BC_BATTLESHIP 、
		CA_ ロード クルーザー 、CA_FRIGATE 、 BB_KONGOU 、 CVL_HOSYO 、CL2_TENRYU 、CL3_SENDAI 艦のみに
		搭乗時に上位スキルが発動し クリティカル + 30 % 。
		*/
		
		if( !IsJobChanged( user_hero_data.job_level ) ){
			return false;
		}

		// The high-grade job-change skill sits at index high-grade level - 1 of job_change_skills,
		// matching the 1-based job level used by the coefficient arrays.
		int skill_slot = (int)BaseDataManager.GetDefineData( DefineDataType.JOB_CHANGE_HIGH_GRADE_LEVEL ) - 1;
		SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[ user_hero_data.hero_id ];

		ClHeroSkillData clhs = DataTableManager.GetData<ClHeroSkillData>( hero_data.job_change_skills[skill_slot] );
		SvShipData svshipdata = BaseDataManager.GetBaseData().shipList[ship_id];

		// ケース1
		ClShipData clship = DataTableManager.GetData<ClShipData>(ship_id);
		// Each necessary_condition kind compares one ship property with necessary_val. A mismatch
		// disables the skill, and other condition kinds pass this stage untouched.
		if( clhs.necessary_condition == SKILL_NECESSARY_CONDITION.BTL_SHIP_TYPE ){
			if( (int)clship.ship_type != clhs.necessary_val ){
				return false;
			}
		}
		// ケース3 4
		if( clhs.necessary_condition == SKILL_NECESSARY_CONDITION.BTL_SHIP_NAME ){
			if( (int)clship.ship_name != clhs.necessary_val ){
				return false;
			}
		}
		// ケース2
		if( clhs.necessary_condition == SKILL_NECESSARY_CONDITION.SHIP_COLOR ){
			if( svshipdata.color != clhs.necessary_val ){
				return false;
			}
		}

		// In the second stage, every base skill whose first condition is JOB_LEVEL_HIGH must also
		// meet its second condition on this ship. The condition kind is recognised by its enum
		// name containing SHIP_TYPE, SHIP_NAME or SHIP_COLOR, so renaming those enum members
		// changes which check runs.
		foreach( var skill_data in hero_data.skill_data )
		{
			ClHeroSkillData psd = DataTableManager.GetData<ClHeroSkillData>( skill_data.skill_id );
			if( skill_data.skill_id == 0 || psd == null ){
				continue;
			}
			if( psd.condition_types[0] == SKILL_CONDITION.JOB_LEVEL_HIGH ){
				string types_1 = psd.condition_types[1].ToString();
				if( types_1.Contains( "SHIP_TYPE" ) ){
					if( !BtlFunc.CalcSkillConditionOne_SHIP( psd.condition_types[1], psd.condition_vals[1], clship.ship_type ) ){
						return false;
					}
				}
				if( types_1.Contains( "SHIP_NAME" ) ){
					if( !BtlFunc.CalcSkillConditionOne_SHIP_NAME( psd.condition_types[1], psd.condition_vals[1], clship.ship_name ) ){
						return false;
					}
				}
				if( types_1.Contains( "SHIP_COLOR" ) ){
					if( !BtlFunc.CalcSkillConditionOne_SHIP_COLOR( psd.condition_types[1], psd.condition_vals[1], svshipdata.color ) ){
						return false;
					}
				}
			}
		}

		return true;
	}

	static public bool CanJobChange( int hero_id )
	{
		List<SvHeroJobChangeData> jobData = BaseDataManager.GetSvHeroJobChangeDatas( hero_id );
		// Only a null list means no job change; an empty list still returns true.
		return ( jobData != null );
	}

	static public SvUserHeroData GetLeaderHeroData()
	{
		// Returns the first hero flagged is_leader == 1 in the map's enumeration order, or null.
		// GetLeaderHeroID returns -1 in the same case.
		foreach( var svuh in UserDataManager.Heroes.Values ){
			if( svuh.is_leader == 1 ){
				return svuh;
			}
		}
		return null;
	}

	static public long GetLeaderHeroID()
	{
		foreach( var svuh in UserDataManager.Heroes.Values ){
			if( svuh.is_leader == 1 ){
				return svuh.user_hero_id;
			}
		}
		return -1;
	}

    #region 旅路

    /// <summary>
    /// 攻略ポイントに表示するイベントテキストを取得
    /// </summary>
    /// <returns>The travel point text list.</returns>
    /// <param name="hero_id">Hero_id.</param>
    /// <param name="add_item">Add_item.</param>
    /// <param name="add_exp">Add_exp.</param>
    /// <param name="add_param">Add_param.</param>
    static public List<string> GetTravelPointTextList( int hero_id, int add_item, float add_exp, float add_param )
    {
		List<string> ret = new List<string> ();
        List<SvEventHeroEffectData> current_hero_effect_data = GetCurrentHeroEffectDatas(hero_id);

        // Drop text needs a positive add_item and at least one current effect. Only the first
        // drop-type effect in the gathered order adds a line.
        if (current_hero_effect_data != null && current_hero_effect_data.Count > 0 && add_item > 0)
        {
            foreach( SvEventHeroEffectData effect in current_hero_effect_data ) {
                if( effect.effect_type == (int)EventEffectTypeDef.ITEM_DROP_ADD_NUM ) {
					ret.Add( string.Format(Localization.Get("HERO_ICON_EVENT_SPECIAL_ITEM"), add_item) );
					break;
				}
                else if( effect.effect_type == (int)EventEffectTypeDef.ITEM_DROP_ADD_RATE ) {
					ret.Add( string.Format(Localization.Get("HERO_ICON_EVENT_SPECIAL_ITEM_RATE"), add_item) );
					break;
                }
                else if( effect.effect_type == (int)EventEffectTypeDef.LEGEND_DROP_ADD_NUM ) {
					ret.Add( string.Format(Localization.Get("HERO_ICON_EVENT_SPECIAL_LEGEND"), add_item) );
					break;
                }
                else if( effect.effect_type == (int)EventEffectTypeDef.LEGEND_DROP_ADD_RATE ) {
					ret.Add( string.Format(Localization.Get("HERO_ICON_EVENT_SPECIAL_LEGEND_RATE"), add_item) );
					break;
                }
            }
        }
        
		// Multipliers are shown only above 1, so the neutral 1.0 returned by the event getters
		// adds no line: 1.5 shows, 1.0 does not.
		if (add_exp > 1) {
			ret.Add( string.Format(Localization.Get("HERO_ICON_EVENT_SPECIAL_EXP"), add_exp) );
		}

		if (add_param > 1) {
			ret.Add( string.Format(Localization.Get("HERO_ICON_EVENT_SPECIAL_PARAM"), add_param) );
		}

		return ret;
    }        


    // 開催中のイベントを取得
    static public List<SvEventData> GetCurrentEvent()
    {
        List<SvEventData> list = new List<SvEventData>();

        // Keeps each base event that IsEventInSession reports as running now.
        foreach (var kvPair in BaseDataManager.GetBaseData().eventList) {
            if (IsEventInSession(kvPair.Key)) {
                list.Add(kvPair.Value);
            }
        }

        return list;
    }

    // 指定した英雄IDに相応した開催中のイベント効果リストを取得
    static public List<SvEventHeroEffectData> GetCurrentHeroEffectDatas(int hero_id)
    {
        // Always returns a list, empty when no event runs or none targets this hero; events with
        // no effect data are skipped.
        List<SvEventHeroEffectData> list = new List<SvEventHeroEffectData>();
        foreach (var svEvData in GetCurrentEvent())
        {
            List<SvEventHeroEffectData> datas = BaseDataManager.GetEventHeroEffectData_ByEventId(svEvData.id);
            if (datas == null)
                continue;

            foreach (var data in datas)
            {
                if (data.hero_id == hero_id)
                {
                    list.Add(data);
                }
            }
        }

        return list;
    }
    
    // 指定した英雄IDに相応した開催中のイベント効果を取得
    static public SvEventHeroEffectData GetCurrentHeroEffectData(int hero_id, EventEffectTypeDef type) {
        List<SvEventHeroEffectData> list = GetCurrentHeroEffectDatas(hero_id);

        // Returns the first effect of the requested type across all running events; with several
        // matches, the enumeration order of eventList decides.
        foreach( SvEventHeroEffectData seheData in list ){
            if( seheData.effect_type == (int)type ){
                return seheData;
            }
        }

		return null;
    }

    // 指定した英雄IDに相応した開催中のイベント効果のアイテム数を取得
    static public int GetEventEffectValue_ItemDrop(int hero_id, bool check_area = false)
    {
        List<SvEventHeroEffectData> list = GetCurrentHeroEffectDatas(hero_id);

        if (list != null) {
            // Returns the first drop or legend effect that passes the area test, truncated to int.
            // With check_area, the last played quest's area must appear in the event's area_ids,
            // or the list must contain 0 as a wildcard. When there is no last quest, that effect
            // is skipped and the search continues.
            foreach (var heroEffectData in list) {
                if (heroEffectData.effect_type == (int)EventEffectTypeDef.ITEM_DROP_ADD_NUM || heroEffectData.effect_type == (int)EventEffectTypeDef.ITEM_DROP_ADD_RATE
                    || heroEffectData.effect_type == (int)EventEffectTypeDef.LEGEND_DROP_ADD_NUM || heroEffectData.effect_type == (int)EventEffectTypeDef.LEGEND_DROP_ADD_RATE) {
                        
                    bool bExecItemDrop = false;

                    if (check_area) {
                        int questId = QuestUtil.GetLastQuestId();
                        SvQuestData questData = QuestUtil.GetBaseQuestByID(questId);
                        
						if (questData != null) {
							SvMapData mapData = BaseDataManager.GetMapData(questData.area_id);

							SvEventData eventData = BaseDataManager.GetBaseData().eventList[heroEffectData.event_id];
							for (int i = 0; i < eventData.area_ids.Length; ++i) {
								if (eventData.area_ids[i] == 0 || questData.area_id == eventData.area_ids[i]) {
									bExecItemDrop = true;
									break;
								}
							}
						}
                    }
                    else {
                        bExecItemDrop = true;
                    }

                    if (bExecItemDrop) {
                        return (int)heroEffectData.item_drop_val;
                    }
                }
            }
        }

        return 0;
    }

    // 指定した英雄IDに相応した開催中のイベント伝説解放のアイテム数を取得
    static public int GetEventEffectValue_Legend(int hero_id)
    {
        List<SvEventHeroEffectData> list = GetCurrentHeroEffectDatas(hero_id);
        
        if (list != null) {
            foreach (var heroEffectData in list) {
                // Only legend drop effects count, and no area test is made.
                if (heroEffectData.effect_type == (int)EventEffectTypeDef.LEGEND_DROP_ADD_NUM || heroEffectData.effect_type == (int)EventEffectTypeDef.LEGEND_DROP_ADD_RATE) {
                    return (int)heroEffectData.item_drop_val;
                }
            }
        }
        
        return 0;
    }

    // 指定した英雄IDに相応した開催中のイベント倍率を取得
    static public float GetEventEffectValue_Exp(int hero_id, bool check_area = false)
    {
        // 1 is the neutral multiplier returned when no experience effect applies or the area test
        // fails; the area rules match GetEventEffectValue_ItemDrop.
        float ret = 1;

        SvEventHeroEffectData heroEffectData = GetCurrentHeroEffectData( hero_id, EventEffectTypeDef.EXPERIENCE );

        if (heroEffectData != null) {
                
            bool bExecEffect = false;

            if (check_area) {
                int questId = QuestUtil.GetLastQuestId();
                SvQuestData questData = QuestUtil.GetBaseQuestByID(questId);

				if (questData != null) {
					SvMapData mapData = BaseDataManager.GetMapData(questData.area_id);

					SvEventData eventData = BaseDataManager.GetBaseData().eventList[heroEffectData.event_id];
					for (int i = 0; i < eventData.area_ids.Length; ++i) {
						if (eventData.area_ids[i] == 0 || questData.area_id == eventData.area_ids[i]) {
							bExecEffect = true;
							break;
						}
					}
				}
            }
            else {
                bExecEffect = true;
            }

            if (bExecEffect) {
                return heroEffectData.exp_coef;
            }
        }

        return ret;
    }
    
    // 指定した英雄IDに相応した開催中のイベント倍率を取得

	static public float GetEventEffectValue_Param_IgnoreArea( out float hp_rate, out float atk_rate, out float cannon_skill_rate, out float cannon_interval_rate, int hero_id)
	{
		// The out rates default to 1, but the return value is 0 without an effect and otherwise
		// the largest of the four coefficients. GetEventEffectValue_Param, by contrast, never
		// returns below 1.
		List<float> ret = new List<float>();

		hp_rate = 1;
		atk_rate = 1;
		cannon_skill_rate = 1;
		cannon_interval_rate = 1;

		SvEventHeroEffectData heroEffectData = GetCurrentHeroEffectData( hero_id, EventEffectTypeDef.PARAM );

		if (heroEffectData != null)
		{
			ret.Add( heroEffectData.hp_coef );
			ret.Add( heroEffectData.atk_coef );
			ret.Add( heroEffectData.cnn_skill_coef );
			ret.Add( heroEffectData.cnn_interval_coef );

			hp_rate = heroEffectData.hp_coef;
			atk_rate = heroEffectData.atk_coef;
			cannon_skill_rate = heroEffectData.cnn_skill_coef;
			cannon_interval_rate = heroEffectData.cnn_interval_coef;
		}
		
		if (ret.Count > 0) {
			return ret.Max();
		}
		
		return 0;
	}

	// job_level given to GetHeroTypeIconName
	public enum MODE
	{
		NONE
	}

	public enum EventEffectValueType
	{
		/// <summary>
		/// Selects the source in GetEventEffectValue_Param: CONQUEST reads the current conquest
		/// term's hero effects, while DEFAULT checks for a regulation battle first and then running
		/// events.
		/// </summary>
		DEFAULT,
		CONQUEST
	}
	/// <summary>
	/// Fills the four rate outputs from one source and returns the largest of them, never less than
	/// 1. Rates 1.2, 1, 1.5 and 0.8 return 1.5, and rates all below 1 return 1.
	/// </summary>
	static public float GetEventEffectValue_Param( out float hp_rate, out float atk_rate, out float cannon_skill_rate, out float cannon_interval_rate, int hero_id, EventEffectValueType event_type = EventEffectValueType.DEFAULT )
	{
		float ret = 1;

		hp_rate = 1;
		atk_rate = 1;
		cannon_skill_rate = 1;
		cannon_interval_rate = 1;
		
		if(event_type == EventEffectValueType.CONQUEST)
		{
			// 征服王
			int term_id = UserDataManager.Conquest.term_id;
			List<SvConquestBattleHeroEffect> effects = BaseDataManager.GetConquestBattleHeroEffect(term_id);
			if(effects == null)
			{
				return ret;
			}

			// The first entry for this hero wins; with no entry, all rates stay at 1.
			foreach(SvConquestBattleHeroEffect effect in effects)
			{
				if(effect.hero_id == hero_id)
				{
					hp_rate = effect.rate_hp;
					atk_rate = effect.rate_atk;
					cannon_skill_rate = effect.rate_cnn_skill;
					cannon_interval_rate = effect.rate_cnn_interval;
					break;
				}
			}
		}
		else if (GameWork.GetWork<StaticWorkRegulation>().IsRegulationBattle)
		{
			// レギュレーション戦闘
			int regulation_id = GameWork.GetWork<StaticWorkRegulation>().RegulationId;
			// Regulation battles take precedence over events for DEFAULT requests. A missing
			// effect list returns 1 with the rates untouched.
			List<SvRegulationBattleHeroEffect> effects = BaseDataManager.GetRegulationBattleHeroEffectList(regulation_id);
			if(effects == null)
			{
				return ret;
			}

			foreach(SvRegulationBattleHeroEffect effect in effects)
			{
				if(effect.hero_id == hero_id)
				{
					hp_rate = effect.rate_hp;
					atk_rate = effect.rate_atk;
					cannon_skill_rate = effect.rate_cnn_skill;
					cannon_interval_rate = effect.rate_cnn_interval;
					break;
				}
			}
			
		}
		else
		{
			// Event coefficients apply when the last quest's area matches area_ids or its map's
			// series matches series_ids, with 0 as a wildcard in either list. Both loops write the
			// same values, so either match is enough; with no last quest, the rates stay at 1.
			SvEventHeroEffectData heroEffectData = GetCurrentHeroEffectData( hero_id, EventEffectTypeDef.PARAM );

			if (heroEffectData != null)
			{
				SvEventData eventData = BaseDataManager.GetBaseData().eventList[heroEffectData.event_id];

				int questId = QuestUtil.GetLastQuestId();
				SvQuestData questData = QuestUtil.GetBaseQuestByID(questId);

				if (questData != null)
				{
					SvMapData mapData = BaseDataManager.GetMapData(questData.area_id);

					for (int i = 0; i < eventData.area_ids.Length; ++i)
					{
						if (eventData.area_ids[i] == 0 || questData.area_id == eventData.area_ids[i])
						{
							hp_rate = heroEffectData.hp_coef;
							atk_rate = heroEffectData.atk_coef;
							cannon_skill_rate = heroEffectData.cnn_skill_coef;
							cannon_interval_rate = heroEffectData.cnn_interval_coef;
							break;
						}
					}


					// mapData must exist for the quest's area here, because series_id is read from
					// it without a check.
					for (int i = 0; i < eventData.series_ids.Length; ++i)
					{
						if (eventData.series_ids[i] == 0 || mapData.series_id == eventData.series_ids[i])
						{
							hp_rate = heroEffectData.hp_coef;
							atk_rate = heroEffectData.atk_coef;
							cannon_skill_rate = heroEffectData.cnn_skill_coef;
							cannon_interval_rate = heroEffectData.cnn_interval_coef;
							break;
						}
					}
				}

			}
		}

		// ret starts at 1, so these comparisons keep the largest rate and ignore rates below 1.
		if (hp_rate > ret)
		{
			ret = hp_rate;
		}
		if (atk_rate > ret)
		{
			ret = atk_rate;
		}
		if (cannon_skill_rate > ret)
		{
			ret = cannon_skill_rate;
		}
		if (cannon_interval_rate > ret)
		{
			ret = cannon_interval_rate;
		}
		
		return ret;
	}

	static bool IsEventInSession(int event_id) {

		// Event id 0 and ids missing from eventList are never in session; both ends of the term
		// are inclusive.
		if (event_id != 0 && 
			BaseDataManager.GetBaseData().eventList.ContainsKey(event_id)) {

			SvEventData svEvData = BaseDataManager.GetBaseData().eventList[event_id];

			if (svEvData != null) {

				DateTime start = TimeUtil.GetDateTime(svEvData.term_start, true);
				DateTime end = TimeUtil.GetDateTime(svEvData.term_end, true);

				if ( TimeUtil.Now >= start && TimeUtil.Now <= end) {
					return true;
				}
			}
		}

		return false;
	}

	static bool IsEventBeforeEnd(int event_id) {

		// Like IsEventInSession without the start check: true only before the term end, with the
		// end instant itself excluded.
		if (event_id != 0 && 
			BaseDataManager.GetBaseData().eventList.ContainsKey(event_id)) {

			SvEventData svEvData = BaseDataManager.GetBaseData().eventList[event_id];

			if (svEvData != null) {

				DateTime end = TimeUtil.GetDateTime(svEvData.term_end, true);

				if ( TimeUtil.Now < end ) {
					return true;
				}
			}
		}

		return false;
	}

    #endregion


    #region レンタル

    /// <summary>
    /// レンタル中かどうか
    /// </summary>
    /// <param name="user_hero_id">英雄のユーザーID</param>
    /// <returns>レンタル中の場合 true</returns>
    static public bool IsRental(long user_hero_id)
    {
        // The IsRental overloads narrow step by step, from user hero id to record to rental data
        // to state. Any missing link counts as not rented, and only a state above 0 counts as
        // rented.
        if (UserDataManager.Heroes.ContainsKey(user_hero_id)) {
            return IsRental(UserDataManager.Heroes[user_hero_id]);
		}

        return false;
    }

    /// <summary>
    /// レンタル中かどうか
    /// </summary>
    /// <param name="user_hero_data">英雄のユーザーデータ</param>
    /// <returns>レンタル中の場合 true</returns>
    static public bool IsRental(SvUserHeroData user_hero_data)
    {
		return user_hero_data == null ? false : IsRental(user_hero_data.rental);
    }

    /// <summary>
    /// レンタル中かどうか
    /// </summary>
    /// <param name="rental_data">英雄のレンタルデータ</param>
    /// <returns>レンタル中の場合 true</returns>
    static public bool IsRental(SvUserRentalData rental_data)
    {
        return rental_data == null ? false : IsRental(rental_data.rental_state);
    }

    static public bool IsRental(int rental_state)
    {
        return rental_state > 0;
    }

    static public string GetRentedText(SvUserHeroData user_hero_data)
    {
        // Heroes not on rental get an empty string.
        return IsRental(user_hero_data) ? GetRentedText(user_hero_data.rental.end_time) : string.Empty;
    }

    static public string GetRentedText(SvUserRentalData rental_data)
    {
        return IsRental(rental_data) ? GetRentedText(rental_data.end_time) : string.Empty;
    }

    static public string GetRentedText(long end_time)
    {
        // A positive end_time is shown as month and day after conversion from server time;
        // otherwise the plain rented label is used.
        if (end_time > 0) {
            DateTime time = TimeUtil.ServerTime2DateTime(end_time);
            return string.Format(Localization.Get("RENTAL_RENTED_WITH_ENDTIME"), time.Month, time.Day);
        }
        
        return Localization.Get("RENTAL_RENTED");
    }

    static public bool CanCrewSettingIfRental(long user_hero_id)
    {
        // An id missing from UserDataManager.Heroes returns false, while the record overload given
        // null returns true, because IsRental(null) is false.
        if (UserDataManager.Heroes.ContainsKey(user_hero_id)) {
            return CanCrewSettingIfRental(UserDataManager.Heroes[user_hero_id]);
        }

        return false;
    }

    /// <summary>
    /// レンタル英雄の場合に
    /// 通常と異なる、クルー設定ができるか
    /// </summary>
    static public bool CanCrewSettingIfRental(SvUserHeroData user_hero_data)
    {
        return  IsRental(user_hero_data) ? false : true;
    }


    /// <summary>
    /// レンタル英雄の場合に、
    /// 通常と異なるクルー設定を行っているかのチェック
    /// </summary>
    /// <returns><c>true</c>, ，通常と異なるクルー設定をおこなっている場合<c>false</c>.</returns>
    static public bool IsFixedCrewIfRental(long user_hero_id, long user_crew_id)
    {
        // Ids missing from their maps become null before the record overload is called; a null
        // hero makes the result false.
        SvUserHeroData user_hero_data = UserDataManager.Heroes.ContainsKey(user_hero_id) ? UserDataManager.Heroes[user_hero_id] : null;
        SvUserCrewData user_crew_data = UserDataManager.Crews.ContainsKey(user_crew_id) ? UserDataManager.Crews[user_crew_id] : null;

        return IsFixedCrewIfRental(user_hero_data, user_crew_data);
    }

    /// <summary>
    /// レンタル英雄の場合に
    /// </summary>
    /// <returns><c>true</c>, レンタルで且つ、固定クルーしか乗せられない場合<c>false</c>.</returns>
    static public bool IsFixedCrewIfRental(SvUserHeroData user_hero_data, SvUserCrewData user_crew_data)
    {
        if( !IsRental( user_hero_data) )
        {
            return false;
        }
        
        return true;
    }

    #endregion


    #region 伝説英雄

   /// <summary>
   /// 指定したnヒーローがIS伝説
   /// </summary>
   /// <returns><c>true</c> ,伝説の時 <c>false</c>.</returns>
    static public bool IsLegendByHeroId( int hero_id )
    {
        // Legend status is read from init_rarity, so evolution does not change it.
        SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];

        if (hero_data != null)
        {
            return IsLegend(hero_data.init_rarity);
        }

        return false;
    }

    static public bool IsLegend( int init_rarity )
    {
        return (init_rarity > 100);
    }
    
    #endregion

    /// <summary>
    /// 星の表示用判定
    /// </summary>
    /// <returns>レアリティの星の数</returns>
    /// <param name="rarity">Rarity.</param>
	static public int RarityStarCount( int rarity ){
		// Clamps the displayed star count to the range 1 through HERO_MAX_RARITY_LEGEND, so a
		// rarity of 0 shows one star.
		return Mathf.Clamp( rarity, 1, (int)BaseDataManager.GetDefineData(DefineDataType.HERO_MAX_RARITY_LEGEND) );
	}

    /// <summary>
    /// 伝説スキル解放に必要（太陽と月）枠数を取得
    /// （KMKFKF-608）
    /// </summary>
    static public int CrewSlotNumberLegendSkillOpen( int hero_id )
    {
        SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero_id];

        // Returns the crew count of the first skill entry needing crew, scanning in skill_data
        // order, and 0 when no skill needs crew.
        foreach (SkillOneData skillData in hero_data.skill_data) {
            if (skillData.crew > 0) {
                return skillData.crew;
            }
        }

        return 0;
    }
}
