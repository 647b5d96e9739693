/// <summary>
/// 合成(修行・加護)の計算.
/// </summary>
public class ComposeUtil
{
	/// <summary>
	/// 素材で得る経験値. ヒーローは (基本経験値 + 累計経験値 * 係数) * レアリティの素材効果, アイテム(MONKEY_LADY)は効果量.
	/// </summary>
	public static int GetTrainingTotalExp( SvUserHeroData[] heros, SvItemTrainingData[] items )
	{
		float basic_exp = BaseDataManager.GetDefineData( DefineDataType.MATERIAL_BASIC_EXP );
		float total_exp_coefficient = BaseDataManager.GetDefineData( DefineDataType.MATERIAL_TOTALEXP_COEFFICIENT );

		int exp = 0;
		foreach( SvUserHeroData hero in heros )
		{
			SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[ hero.rarity ];
			// Each hero is truncated to int before summing. Example: basic 100, coefficient 0.1,
			// hero exp 500 and material_coefficient 1.5 give (100 + 50) * 1.5 = 225.
			exp += (int)( ( basic_exp + hero.exp * total_exp_coefficient ) * rarity_data.material_coefficient );
		}
		foreach( SvItemTrainingData item in items )
		{
			// Items of any other category add no experience.
			if( item.item_category == ItemDef.MONKEY_LADY )
			{
				exp += item.effect_val;
			}
		}
		return exp;
	}

	/// <summary>
	/// 修行の費用. 素材1つごとに 基本費用 + ベースのレベル * 係数, ヒーローの素材はさらに そのレベル * 素材係数.
	/// </summary>
	public static int GetTrainingTotalCost( SvUserHeroData base_hero, SvUserHeroData[] heros, SvItemTrainingData[] items )
	{
		float basic_cost = BaseDataManager.GetDefineData( DefineDataType.MATERIAL_BASIC_COST_CONSTANT );
		float basic_cost_coefficient = BaseDataManager.GetDefineData( DefineDataType.BASIC_COST_COEFFICIENT );
		float material_cost_coefficient = BaseDataManager.GetDefineData( DefineDataType.MATERIAL_COST_COEFFICIENT );

		// Example: 2 heroes plus 1 item, basic 50, base level 10 and coefficient 2 give 3 * (50 +
		// 20) = 210. Each hero then adds its level times the material coefficient, and the total
		// is truncated only at the end.
		float cost = ( heros.Length + items.Length ) * ( basic_cost + base_hero.level * basic_cost_coefficient );
		foreach( SvUserHeroData hero in heros )
		{
			cost += hero.level * material_cost_coefficient;
		}
		return (int)cost;
	}

	/// <summary>
	/// 増える船員枠. ベースと同じヒーローの素材は1つ, アイテム(MONKEY)は効果量. 最大枠までの残り数で止める.
	/// </summary>
	public static int GetTrainingCrewAdd( SvUserHeroData base_hero, SvUserHeroData[] heros, SvItemTrainingData[] items )
	{
		int add = 0;
		foreach( SvUserHeroData hero in heros )
		{
			if( hero.hero_id == base_hero.hero_id )
			{
				add++;
			}
		}
		foreach( SvItemTrainingData item in items )
		{
			if( item.item_category == ItemDef.MONKEY )
			{
				add += item.effect_val;
			}
		}

		// 最大枠は進化前のレアリティのもの
		SvHeroRarityData rarity_data = BaseDataManager.GetBaseData().heroRarityList[ base_hero.rarity - base_hero.evolve_count ];
		int rest = rarity_data.max_slot_num - base_hero.slot_num;
		// Example: add 3, max_slot_num 5 and slot_num 4 give rest 1, so the result is 1.
		return add < rest ? add : rest;
	}
}
