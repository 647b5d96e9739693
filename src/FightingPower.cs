/*
 * Computes combat power from ships, their operators (hero plus crew) and installed ship objects,
 * using coefficients from BaseDataManager define data and per-master fighting multipliers. Fleet
 * totals sum ship powers. Each ship power is its level and object points scaled by the ship
 * master's fighting value, plus operator power unless ignore_hero is set. Operator power pools
 * hero and crew stats, weights them by unit-type coefficients, and scales them by the hero
 * master's fighting value and a crew skill multiplier. The color_bonus overloads first scale the
 * hero's own stats by the bonus for the hero's color.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 戦闘力計算用クラス
/// </summary>
public class FightingPower : object {
    public FightingPower() : base() { }

    /// <summary>
    /// 全艦の戦闘力計算取得処理
    /// </summary>
    /// <param name="ships">艦所オペレーター情報(SvShipAllData)</param>
    /// <returns>戦闘力</returns>
    public static int CalcFightingPowerShipAll(SvShipAllData [] ships)
    {
        int power = 0;

        // A null fleet counts as zero; null entries are passed on and also give zero in
        // CalcFightingPowerShip.
        if (ships == null) return power;

        for (int i = 0; i < ships.Length; i++)
        {
			power += FightingPower.CalcFightingPowerShip (ships [i]);
        }

        return power;
    }

    /// <summary>
    /// 艦の戦闘力計算取得処理
    /// </summary>
    /// <param name="ship">艦所オペレーター情報(SvShipAllData)</param>
    /// <param name="ignore_hero">オペレーターを計算に含めないならtrue</param>
    /// <returns>戦闘力</returns>
    public static int CalcFightingPowerShip(SvShipAllData ship, bool ignore_hero = false) {

        int power = 0;
		
        if (ship == null) return power;

        // レベル
        power += (int)(ship.level * BaseDataManager.GetDefineData(DefineDataType.FIGHTING_SHIP_LEVEL_COEFFICIENT));

        // 艦改装（積んでいるオブジェクトのID数と、そのオブジェクトのレベル数で計算）
        if (ship.objdata != null) {
            power += CalcFightingPowerShipObjectAddAll(ship.objdata);
        }

        // 艦のマスタができたら、その艦の補正値（fighting）をかけてやる
        SvShipData ship_data = BaseDataManager.GetSvShipData(ship.ship_id);

        // Level and object points are scaled together by the master's fighting value. For example,
        // level 10 with coefficient 2 and one level-3 object with coefficient 5 give 20 + 15 = 35,
        // and fighting 1.5 makes 52 after truncation. Operator power added below is not scaled by
        // the ship.
        power = (int)(power * ship_data.fighting);

        // オペレーター計算
        if (!ignore_hero && ship.soldiers != null) {
            // ignore_hero lets CalcFightingPower add a separately chosen hero and crew instead of
            // the ship's own soldiers.
            power += CalcFightingPowerCharaAll (ship.soldiers);
        }

        return power;
    }

    /// <summary>
    /// キャラクターの戦闘力計算取得処理
    /// </summary>
    /// <param name="heroes">オペレーター情報(SvSoldierTeamObj)</param>
    /// <returns>戦闘力</returns>
	public static int CalcFightingPowerCharaAll(SvSoldierTeamObj[] heroes) {

        int power_all = 0;

        if (heroes == null)
        {
            return power_all;
        }

		for (int i = 0; i < heroes.Length; i++) {
			// Null team slots are skipped.
			if (heroes[i] != null) {
				power_all += CalcFightingPowerChara (heroes[i]);
			}
        }

        return power_all;
    }

    /// <summary>
    /// キャラ戦闘力計算取得処理
    /// </summary>
    /// <param name="team">オペレーター情報(SvSoldierTeamObj)</param>
    /// <returns>戦闘力</returns>
    public static int CalcFightingPowerChara(SvSoldierTeamObj team) {
		if (team == null) {
			return 0;
		}

        SvUserHeroData hero = team.hero;

		return CalcFightingPowerChara (hero, team.crew_list);
    }

    /// <summary>
    /// キャラ戦闘力計算取得処理（クルー情報追加版）
    /// </summary>
    /// <param name="hero">オペレーター情報(SvUserHeroData)</param>
    /// <param name="crew_list">クルー情報(SvUserCrewData)</param>
    /// <returns>戦闘力</returns>
    public static int CalcFightingPowerChara(SvUserHeroData hero, SvUserCrewData[] crew_list = null)
    {
		int power = 0;

		if (hero == null) {
			return power;
		}

		// 戦力ベース数値
        SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero.hero_id];
        ClUnitTypeData unit_type_data = DataTableManager.GetData<ClUnitTypeData>(hero_data.unit_type);

        int power_func_hp = 0;
        int power_func_atk = 0;
        int power_func_cannon_atk = 0;
        int power_func_cannon_spd = 0;
        float power_hero_skill_coefficient = 1.0f;

        // 勇者のステータス
        power_func_hp += hero.hp;
        power_func_atk += hero.atk;
        power_func_cannon_atk += hero.cannon_skill;
        // Hero and crew stats are pooled before any coefficient is applied, so each coefficient
        // weights the summed stat once.
        power_func_cannon_spd += hero.cannon_interval;

        // クルーのステータス
        if (crew_list != null && crew_list.Length > 0)
        {
			for (int i = 0; i < crew_list.Length; i++)
            {
				SvUserCrewData crew = crew_list[i];
				if (crew != null) {
					power_func_hp += crew.hp;
					power_func_atk += crew.atk;
					power_func_cannon_atk += crew.cannon_skill;
					power_func_cannon_spd += crew.cannon_interval;

					// Each nonzero skill id among the four slots adds that skill's coefficient to
					// a multiplier that starts at 1; for example, two skills of 0.1 give 1.2.
					if (crew.skill1_id != 0)
					{
						power_hero_skill_coefficient += CalcCrewSkillCoefficient(crew.skill1_id);
					}
					if (crew.skill2_id != 0)
					{
						power_hero_skill_coefficient += CalcCrewSkillCoefficient(crew.skill2_id);
					}
					if (crew.skill3_id != 0)
					{
						power_hero_skill_coefficient += CalcCrewSkillCoefficient(crew.skill3_id);
					}
					if (crew.skillex_id != 0)
					{
						power_hero_skill_coefficient += CalcCrewSkillCoefficient(crew.skillex_id);
					}
				}
            }
        }

        // 武器種別補正値
        float power_func_hp_coefficient = 0;
        float power_func_atk_coefficient = 0;
        float power_func_cannon_atk_coefficient = 0;
        float power_func_cannon_spd_coefficient = 0;
        // Cannoneer and support units weight all four stats; every other type weights only hp and
        // atk, leaving the cannon terms at 0.
        if (unit_type_data.unit_type == UNIT_TYPE.CANNONEER || unit_type_data.unit_type == UNIT_TYPE.SUPPORT)
        {
            power_func_hp_coefficient = BaseDataManager.GetDefineData(DefineDataType.FIGHTING_HERO_CANNONEER_HP_COEFFICIENT);
            power_func_atk_coefficient = BaseDataManager.GetDefineData(DefineDataType.FIGHTING_HERO_CANNONEER_ATK_COEFFICIENT);
            power_func_cannon_atk_coefficient = BaseDataManager.GetDefineData(DefineDataType.FIGHTING_HERO_CANNONEER_CANNON_ATK_COEFFICIENT);
            power_func_cannon_spd_coefficient = BaseDataManager.GetDefineData(DefineDataType.FIGHTING_HERO_CANNONEER_CANNON_ATK_SPD_COEFFICIENT);
        }
        else
        {
            power_func_hp_coefficient = BaseDataManager.GetDefineData(DefineDataType.FIGHTING_HERO_MELEE_HP_COEFFICIENT);
            power_func_atk_coefficient = BaseDataManager.GetDefineData(DefineDataType.FIGHTING_HERO_MELEE_ATK_COEFFICIENT);
        }

        // 生成
        float func_power = (power_func_hp * power_func_hp_coefficient)
            + (power_func_atk * power_func_atk_coefficient)
            + (power_func_cannon_atk * power_func_cannon_atk_coefficient)
            + (power_func_cannon_spd * power_func_cannon_spd_coefficient);

        SvHeroData hero_master = BaseDataManager.GetBaseData().heroList[hero.hero_id];
        // For example, hp 1000 at 0.1 and atk 200 at 0.5 give 200; hero fighting 1.5 makes 300,
        // and a skill multiplier of 1.2 makes 360. Each multiplication truncates to int.
        power = (int)(func_power * hero_master.fighting);

        power = (int)(power * power_hero_skill_coefficient);

        return power;
    }

    /// <summary>
    /// クルー戦闘力計算取得処理
    /// </summary>
    /// <param name="skill_id">クルー特技情報</param>
    /// <returns>戦闘力計算値</returns>
    static private float CalcCrewSkillCoefficient(int skill_id) {
        // A skill id missing from the master yields 0, which leaves the multiplier unchanged.
        SvCrewSkillData crew_data = BaseDataManager.GetCrewSkillData(skill_id);

        if (crew_data == null) {
            return 0;
        }

        return crew_data.fighting_coefficient;
    }

    /// <summary>
    /// 艦改装複数時ポイント計算処理
    /// </summary>
    /// <param name="objdatas">艦改装パーツ複数所持クラス</param>
    /// <returns>戦闘力計算値</returns>
    public static int CalcFightingPowerShipObjectAddAll(SvShipObjectOne[] objdatas) {
        int power = 0;

        if (objdatas == null) {
            return power;
        }

        // Null object entries are skipped.
        for (int i = 0; i < objdatas.Length; i++) {
            if (objdatas[i] != null) {
                power += CalcFightingPowerShipObject(objdatas[i].obj_id, objdatas[i].level);
            }
        }

        return power;
    }

    /// <summary>
    /// 艦改装単数時戦力計算処理
    /// </summary>
    /// <param name="ship_obj_id">艦改装パーツ融合ID</param>
    /// <param name="level">渡されたパーツのレベル</param>
    /// <returns>戦闘力</returns>
    public static int CalcFightingPowerShipObject(int ship_obj_id, int level) {
        int power = 0;

        // Object id 0 marks an empty slot and scores 0. Otherwise only the level counts, times one
        // shared coefficient, so different objects at the same level score the same.
        if (ship_obj_id == 0) {
            return power;
        }

		power = (int)(level * BaseDataManager.GetDefineData (DefineDataType.FIGHTING_SHIP_OBJ_COEFFICIENT));

        return power;
    }

    public static int CalcFightingPower(SvShipAllData ship, SvUserHeroData hero, SvUserCrewData[] crew_list = null)
    {
        int power = 0;

        // Ship power is taken without its own soldiers and the given hero and crew are added on
        // top, so the result pairs the ship with that one operator.
        power += CalcFightingPowerShip(ship, true);

        power += CalcFightingPowerChara(hero, crew_list);

        return power;
    }
    /// <summary>
    /// 全艦の戦闘力計算取得処理
    /// </summary>
    /// <param name="ships">艦所オペレーター情報(SvShipAllData)</param>
    /// <returns>戦闘力</returns>
    public static int CalcFightingPowerShipAll(SvShipAllData[] ships, Dictionary<int, float> color_bonus) // 属性イベント用（元の関数はオーバーロード実装)
    {
        int power = 0;

        if (ships == null) return power;

        for (int i = 0; i < ships.Length; i++)
        {
            // This is the same sum as the overload without color_bonus, except that the map is
            // passed down to every operator calculation.
            power += FightingPower.CalcFightingPowerShip(ships[i], color_bonus);
        }

        return power;
    }

    /// <summary>
    /// 艦の戦闘力計算取得処理
    /// </summary>
    /// <param name="ship">艦所オペレーター情報(SvShipAllData)</param>
    /// <param name="ignore_hero">オペレーターを計算に含めないならtrue</param>
    /// <returns>戦闘力</returns>
    public static int CalcFightingPowerShip(SvShipAllData ship, Dictionary<int, float> color_bonus, bool ignore_hero = false) // 属性イベント用（元の関数はオーバーロード実装)
    {

        int power = 0;

        if (ship == null) return power;

        // レベル
        power += (int)(ship.level * BaseDataManager.GetDefineData(DefineDataType.FIGHTING_SHIP_LEVEL_COEFFICIENT));

        // 艦改装（積んでいるオブジェクトのID数と、そのオブジェクトのレベル数で計算）
        if (ship.objdata != null)
        {
            power += CalcFightingPowerShipObjectAddAll(ship.objdata);
        }

        // 艦のマスタができたら、その艦の補正値（fighting）をかけてやる
        SvShipData ship_data = BaseDataManager.GetSvShipData(ship.ship_id);

        // The ship part matches the plain overload; color_bonus only affects the operator sum
        // added below.
        power = (int)(power * ship_data.fighting);

        // オペレーター計算
        if (!ignore_hero && ship.soldiers != null)
        {
            power += CalcFightingPowerCharaAll(ship.soldiers, color_bonus);
        }

        return power;
    }

    /// <summary>
    /// キャラクターの戦闘力計算取得処理
    /// </summary>
    /// <param name="heroes">オペレーター情報(SvSoldierTeamObj)</param>
    /// <returns>戦闘力</returns>
	public static int CalcFightingPowerCharaAll(SvSoldierTeamObj[] heroes, Dictionary<int, float> color_bonus) // 属性イベント用（元の関数はオーバーロード実装)
    {

        int power_all = 0;

        if (heroes == null)
        {
            return power_all;
        }

        for (int i = 0; i < heroes.Length; i++)
        {
            if (heroes[i] != null)
            {
                power_all += CalcFightingPowerChara(heroes[i], color_bonus);
            }
        }

        return power_all;
    }

    /// <summary>
    /// キャラ戦闘力計算取得処理
    /// </summary>
    /// <param name="team">オペレーター情報(SvSoldierTeamObj)</param>
    /// <returns>戦闘力</returns>
    public static int CalcFightingPowerChara(SvSoldierTeamObj team, Dictionary<int, float> color_bonus) // 属性イベント用（元の関数はオーバーロード実装)
    {
        if (team == null)
        {
            return 0;
        }

        SvUserHeroData hero = team.hero;

        return CalcFightingPowerChara(hero, color_bonus, team.crew_list);        
    }

    /// <summary>
    /// キャラ戦闘力計算取得処理（クルー情報追加版）
    /// </summary>
    /// <param name="hero">オペレーター情報(SvUserHeroData)</param>
    /// <param name="crew_list">クルー情報(SvUserCrewData)</param>
    /// <returns>戦闘力</returns>
    public static int CalcFightingPowerChara(SvUserHeroData hero, Dictionary<int, float> color_bonus, SvUserCrewData[] crew_list = null) // 属性イベント用（元の関数はオーバーロード実装)
    {
        int power = 0;

        if (hero == null)
        {
            return power;
        }

        // 戦力ベース数値
        SvHeroData hero_data = BaseDataManager.GetBaseData().heroList[hero.hero_id];
        ClUnitTypeData unit_type_data = DataTableManager.GetData<ClUnitTypeData>(hero_data.unit_type);

        int power_func_hp = 0;
        int power_func_atk = 0;
        int power_func_cannon_atk = 0;
        int power_func_cannon_spd = 0;
        float power_hero_skill_coefficient = 1.0f;

        // 勇者のステータス
        power_func_hp += hero.hp;
        power_func_atk += hero.atk;
        power_func_cannon_atk += hero.cannon_skill;
        power_func_cannon_spd += hero.cannon_interval;

        if (hero_data != null)
        {
            // A hero whose color is not a key in color_bonus, or any hero when the map is empty,
            // keeps its stats unchanged.
            if (color_bonus.Count > 0 && color_bonus.ContainsKey(hero_data.color))
            {
                float color_bonus_point = color_bonus[hero_data.color];

                // Only the hero's own four stats are scaled, each truncated, before the crew stats
                // join unscaled; hp 1000 with bonus 1.2 becomes 1200.
                power_func_hp = (int)(power_func_hp * color_bonus_point);
                power_func_atk = (int)(power_func_atk * color_bonus_point);
                power_func_cannon_atk = (int)(power_func_cannon_atk * color_bonus_point);
                power_func_cannon_spd = (int)(power_func_cannon_spd * color_bonus_point);
            }
        }


        // クルーのステータス
        if (crew_list != null && crew_list.Length > 0)
        {
            for (int i = 0; i < crew_list.Length; i++)
            {
                SvUserCrewData crew = crew_list[i];
                if (crew != null)
                {
                    power_func_hp += crew.hp;
                    power_func_atk += crew.atk;
                    power_func_cannon_atk += crew.cannon_skill;
                    power_func_cannon_spd += crew.cannon_interval;

                    if (crew.skill1_id != 0)
                    {
                        power_hero_skill_coefficient += CalcCrewSkillCoefficient(crew.skill1_id);
                    }
                    if (crew.skill2_id != 0)
                    {
                        power_hero_skill_coefficient += CalcCrewSkillCoefficient(crew.skill2_id);
                    }
                    if (crew.skill3_id != 0)
                    {
                        power_hero_skill_coefficient += CalcCrewSkillCoefficient(crew.skill3_id);
                    }
                    if (crew.skillex_id != 0)
                    {
                        power_hero_skill_coefficient += CalcCrewSkillCoefficient(crew.skillex_id);
                    }
                }
            }
        }

        // 武器種別補正値
        float power_func_hp_coefficient = 0;
        float power_func_atk_coefficient = 0;
        float power_func_cannon_atk_coefficient = 0;
        float power_func_cannon_spd_coefficient = 0;
        // From here on, the calculation matches the plain overload.
        if (unit_type_data.unit_type == UNIT_TYPE.CANNONEER || unit_type_data.unit_type == UNIT_TYPE.SUPPORT)
        {
            power_func_hp_coefficient = BaseDataManager.GetDefineData(DefineDataType.FIGHTING_HERO_CANNONEER_HP_COEFFICIENT);
            power_func_atk_coefficient = BaseDataManager.GetDefineData(DefineDataType.FIGHTING_HERO_CANNONEER_ATK_COEFFICIENT);
            power_func_cannon_atk_coefficient = BaseDataManager.GetDefineData(DefineDataType.FIGHTING_HERO_CANNONEER_CANNON_ATK_COEFFICIENT);
            power_func_cannon_spd_coefficient = BaseDataManager.GetDefineData(DefineDataType.FIGHTING_HERO_CANNONEER_CANNON_ATK_SPD_COEFFICIENT);
        }
        else
        {
            power_func_hp_coefficient = BaseDataManager.GetDefineData(DefineDataType.FIGHTING_HERO_MELEE_HP_COEFFICIENT);
            power_func_atk_coefficient = BaseDataManager.GetDefineData(DefineDataType.FIGHTING_HERO_MELEE_ATK_COEFFICIENT);
        }

        // 生成
        float func_power = (power_func_hp * power_func_hp_coefficient)
            + (power_func_atk * power_func_atk_coefficient)
            + (power_func_cannon_atk * power_func_cannon_atk_coefficient)
            + (power_func_cannon_spd * power_func_cannon_spd_coefficient);

        SvHeroData hero_master = BaseDataManager.GetBaseData().heroList[hero.hero_id];
        power = (int)(func_power * hero_master.fighting);

        power = (int)(power * power_hero_skill_coefficient);

        return power;
    }
}
