/// <summary>
/// Builds inline rich text icon tags of the form &lt;icon=name_size&gt; in three sizes: 20, 24 and
/// 32. Most icons are public constants that already carry their size. Item icons are found by
/// looking up an IconTagData row in DataTableManager by item type and id, after OverWriteItemId
/// sets the id to 0 for a listed set of item types. Hero type icons are built by Get_UnitType from
/// a private base name plus suffixes, and the per-size overloads then wrap that name with the size.
/// The nested HeroRairity and League classes do the same per-size dispatch for rarity stars and
/// league icons. Misses mostly fall back to ITEM_BOX_20, though the hero color and unit type paths
/// can give empty names instead.
/// </summary>
public static class IconTagDef
{
	/// <summary>
	/// These are bare font icon names with no &lt;icon=&gt; wrapper and no size. Get_UnitType adds
	/// suffixes to them, and the Get_20/24/32 unit type overloads add the tag and the size.
	/// </summary>
	private const string HT_CANNON = "font_hero_type_cannon_icon";
	private const string HT_CASTER = "font_hero_type_caster_icon";
	private const string HT_DEFENSE = "font_hero_type_defense_icon";
	private const string HT_FLY = "font_hero_type_fly_icon";
	private const string HT_GIANT = "font_hero_type_giant_icon";
	private const string HT_GUNNER = "font_hero_type_gunner_icon";
	private const string HT_KNIGHT = "font_hero_type_knight_icon";
	private const string HT_SWORD = "font_hero_type_sword_icon";
	private const string HT_THIEF = "font_hero_type_thief_icon";
	private const string HT_HEALER = "font_hero_type_recover_icon";
	// 以下、追加分
	private const string HT_SUPPORT = "font_hero_type_support_icon";
	private const string HT_FIGHTER = "font_hero_type_fighter_icon";

	// 矢印
	public const string ARROW_20 = "<icon=font_arrow_icon_20>";
	public const string ARROW_24 = "<icon=font_arrow_icon_24>";
	public const string ARROW_32 = "<icon=font_arrow_icon_32>";

	// ランドマーク
	public const string LANDMARK_20 = "<icon=font_building_icon_20>";
	public const string LANDMARK_24 = "<icon=font_building_icon_24>";
	public const string LANDMARK_32 = "<icon=font_building_icon_32>";

	// デコレーション
	public const string DECOR_20 = "<icon=font_decoration_icon_20>";
	public const string DECOR_24 = "<icon=font_decoration_icon_24>";
	public const string DECOR_32 = "<icon=font_decoration_icon_32>";

	// ペリドット
	public const string PERIDOT_20 = "<icon=font_decoration_icon_arena_20>";
	public const string PERIDOT_24 = "<icon=font_decoration_icon_arena_24>";
	public const string PERIDOT_32 = "<icon=font_decoration_icon_arena_32>";

	// 制覇の証
	public const string CONQUEST_REWARD_20 = "<icon=font_decoration_icon_conquest_20>";
	public const string CONQUEST_REWARD_24 = "<icon=font_decoration_icon_conquest_24>";
	public const string CONQUEST_REWARD_32 = "<icon=font_decoration_icon_conquest_32>";

	// 無料ガチャポイント
	public const string FREE_GACHA_20 = "<icon=font_pp_icon_20>";
	public const string FREE_GACHA_24 = "<icon=font_pp_icon_24>";
	public const string FREE_GACHA_32 = "<icon=font_pp_icon_32>";

	// チケット
	public const string TRAVEL_20 = "<icon=ab_travel_icon_20>";
	public const string TRAVEL_24 = "<icon=ab_travel_icon_24>";
	public const string TRAVEL_32 = "<icon=ab_travel_icon_32>";

	// クルー
	public const string CREW_20 = "<icon=font_follower_icon_20>";
	public const string CREW_24 = "<icon=font_follower_icon_24>";
	public const string CREW_32 = "<icon=font_follower_icon_32>";
	//Ｐ種
	public const string CREW_P_20 = "<icon=font_follower_p_icon_20>";
	public const string CREW_P_24 = "<icon=font_follower_p_icon_24>";
	public const string CREW_P_32 = "<icon=font_follower_p_icon_32>";

	// 食料
	public const string FOOD_20 = "<icon=font_food_icon_20>";
	public const string FOOD_24 = "<icon=font_food_icon_24>";
	public const string FOOD_32 = "<icon=font_food_icon_32>";

	// ジェム
	public const string CP_20 = "<icon=font_gem_icon_20>";
	public const string CP_24 = "<icon=font_gem_icon_24>";
	public const string CP_32 = "<icon=font_gem_icon_32>";

	// ゴールド
	public const string GOLD_20 = "<icon=font_gold_icon_20>";
	public const string GOLD_24 = "<icon=font_gold_icon_24>";
	public const string GOLD_32 = "<icon=font_gold_icon_32>";

	// 手配書
	public const string TEHAI_20 = "<icon=font_item_tehai_icon_20>";
	public const string TEHAI_24 = "<icon=font_item_tehai_icon_24>";
	public const string TEHAI_32 = "<icon=font_item_tehai_icon_32>";

	// ランク
	public const string RANK_20 = "<icon=font_rank_icon_20>";
	public const string RANK_24 = "<icon=font_rank_icon_24>";
	public const string RANK_32 = "<icon=font_rank_icon_32>";

	// GA用ランク
	public const string GA_RANK_20 = "<icon=font_rank_arena_20>";
	public const string GA_RANK_24 = "<icon=font_rank_arena_24>";
	public const string GA_RANK_32 = "<icon=font_rank_arena_32>";

	// 船
	public const string SHIP_20 = "<icon=font_ship_icon_20>";
	public const string SHIP_24 = "<icon=font_ship_icon_24>";
	public const string SHIP_32 = "<icon=font_ship_icon_32>";

	// スタミナ
	public const string STAMINA_20 = "<icon=font_stamina_icon_20>";
	public const string STAMINA_24 = "<icon=font_stamina_icon_24>";
	public const string STAMINA_32 = "<icon=font_stamina_icon_32>";

	// PVP
	public const string PVP_20 = "<icon=font_pvp_icon_20>";
	public const string PVP_24 = "<icon=font_pvp_icon_24>";
	public const string PVP_32 = "<icon=font_pvp_icon_32>";

	// GAコスト
	public const string GA_COST_20 = "<icon=font_item_battle_ticket_icon_20>";
	public const string GA_COST_24 = "<icon=font_item_battle_ticket_icon_24>";
	public const string GA_COST_32 = "<icon=font_item_battle_ticket_icon_32>";

	// ドック
	public const string DOCKYARD_20 = "<icon=font_dockyard_icon_20>";
	public const string DOCKYARD_24 = "<icon=font_dockyard_icon_24>";
	public const string DOCKYARD_32 = "<icon=font_dockyard_icon_32>";

	/// <summary>
	/// No 20-size variant is defined for the status up and down arrows.
	/// </summary>
	public const string STATUS_UP_ARROW_24 = "<icon=font_status_up_arrow_icon_24>";
	public const string STATUS_UP_ARROW_32 = "<icon=font_status_up_arrow_icon_32>";

	public const string STATUS_DOWN_ARROW_24 = "<icon=font_status_down_arrow_icon_24>";
	public const string STATUS_DOWN_ARROW_32 = "<icon=font_status_down_arrow_icon_32>";

	public const string RARE_STAR_20 = "<icon=font_rarity_icon_20>";
	public const string RARE_STAR_24 = "<icon=font_rarity_icon_24>";
	public const string RARE_STAR_32 = "<icon=font_rarity_icon_32>";
	/// <summary>
	/// HeroRairity picks the _JC variants when is_job_changed is true.
	/// </summary>
	public const string RARE_STAR_JC_20 = "<icon=font_rarity_icon_jc_20>";
	public const string RARE_STAR_JC_24 = "<icon=font_rarity_icon_jc_24>";
	public const string RARE_STAR_JC_32 = "<icon=font_rarity_icon_jc_32>";

	public const string RARE_STAR_LEGEND_20 = "<icon=font_rarity_icon_legend_20>";
	public const string RARE_STAR_LEGEND_24 = "<icon=font_rarity_icon_legend_24>";
	public const string RARE_STAR_LEGEND_32 = "<icon=font_rarity_icon_legend_32>";
	public const string RARE_STAR_LEGEND_JC_20 = "<icon=font_rarity_icon_legend_jc_20>";
	public const string RARE_STAR_LEGEND_JC_24 = "<icon=font_rarity_icon_legend_jc_24>";
	public const string RARE_STAR_LEGEND_JC_32 = "<icon=font_rarity_icon_legend_jc_32>";

	/// <summary>
	/// ITEM_BOX_20 is also what the lookup methods below return when they find no icon, whatever
	/// size was asked for.
	/// </summary>
	public const string ITEM_BOX_20 = "<icon=font_item_itemset_icon_20>";
	public const string ITEM_BOX_24 = "<icon=font_item_itemset_icon_24>";
	public const string ITEM_BOX_32 = "<icon=font_item_itemset_icon_32>";

	public const string KEY_R_20 = "<icon=font_kora_key_icon_r_20>";
	public const string KEY_R_24 = "<icon=font_kora_key_icon_r_24>";
	public const string KEY_R_32 = "<icon=font_kora_key_icon_r_32>";

	public const string KEY_G_20 = "<icon=font_kora_key_icon_g_20>";
	public const string KEY_G_24 = "<icon=font_kora_key_icon_g_24>";
	public const string KEY_G_32 = "<icon=font_kora_key_icon_g_32>";

	public const string KEY_B_20 = "<icon=font_kora_key_icon_b_20>";
	public const string KEY_B_24 = "<icon=font_kora_key_icon_b_24>";
	public const string KEY_B_32 = "<icon=font_kora_key_icon_b_32>";

	public const string KEY_RGB_20 = "<icon=font_kora_key_icon_20>";
	public const string KEY_RGB_24 = "<icon=font_kora_key_icon_24>";
	public const string KEY_RGB_32 = "<icon=font_kora_key_icon_32>";
	public const string FEVER_DRINK_20 = "<icon=font_item_fever_drink_20>";
	public const string FEVER_DRINK_24 = "<icon=font_item_fever_drink_24>";
	public const string FEVER_DRINK_32 = "<icon=font_item_fever_drink_32>";

	//GVGポイント
	public const string GVG_POINT_24 = "<icon=font_gvg_box_icon_24>";
	public const string GVG_POINT_32 = "<icon=font_gvg_box_icon_32>";

	//GVG攻撃デッキ
	public const string OFFENSE_ICON_24 = "<icon=font_offense_icon_24>";
	public const string OFFENSE_ICON_32 = "<icon=font_offense_icon_32>";

	//GVG防御デッキ
	public const string DEFENSE_ICON_24 = "<icon=font_defense_icon_24>";
	public const string DEFENSE_ICON_32 = "<icon=font_defense_icon_32>";

	// アイテムマスターに[item_id=0]を登録していないと使えないアイコン達を無理やり上書きする
	private static int OverWriteItemId(int item_type, int item_id)
	{
		// The method starts from the caller's id, so any item type not in the list passes through
		// unchanged. For example, CREW (7) with id 12 is still looked up as (7, 12).
		int res_id = item_id;

		switch (item_type)
		{
			case ItemDef.SHIP_DESIGN_DRAWING:
			case ItemDef.HERO_WANTED_POSTER:
			case ItemDef.STAMINA_RECOVERY:
			case ItemDef.LANDMARK:
			case ItemDef.PVP_RECOVERY:
			case ItemDef.FREE_GACHA_POINT:
			case ItemDef.DECORATION_POINT:
			case ItemDef.VIP_POINT:
			case ItemDef.PERIDOT_POINT:
			case ItemDef.GA_COST_RECOVERY:
			case ItemDef.TRAVEL_POINT:
			case ItemDef.MY_GUILD_POINT:
			case ItemDef.GUILD_POINT:
			case ItemDef.SALE_SHIP:
			case ItemDef.SHIP_ADVANCED_DESIGN_DRAWING:
			case ItemDef.HERO_WANTED_POSTER_LEGEND:
			case ItemDef.GOLD:
			case ItemDef.FOOD:
			case ItemDef.CP:
			case ItemDef.SHIP:
			case ItemDef.SHIP_OBJECT:
			case ItemDef.HERO:
			case ItemDef.SHIP_SUPER_DESIGN_DRAWING:
			case ItemDef.BUY_CP:
				// All listed types are looked up with id 0, so every id of one type shares one
				// icon row. For example, GOLD with id 500 becomes (1, 0), and BUY_CP (3000) is
				// handled the same way.
				res_id = 0;
				break;
		}

		return res_id;
	}

	public static string Get_20(int item_type, int item_id)
	{
		// 無理やり上書き
		// ※本来はid=0で登録すれば自動で対応出来る部分
		// ※id=0の報酬品は、報酬交換でポイントに変換される仕組みの為、本来通りのマスター登録が恐らく厳しい
		// ※現状は支払う側が指定したポイント(item_type)で統一で支払っているっぽいので、それに合わせる形を取る
		item_id = OverWriteItemId(item_type, item_id);

		// The row is keyed by the pair (item_type, item_id), where the id may already have been
		// set to 0. A null result means the table has no row for that pair.
		IconTagData data = DataTableManager.GetData<IconTagData>(item_type, item_id);
		if (data == null)
		{
			// Returns the generic item box icon instead of a tag with no name.
			return ITEM_BOX_20;
		}

		// The table stores only the base icon name, and the size suffix is added here. For
		// example, an icon_name of abc gives <icon=abc_20>.
		return string.Format("<icon={0}_20>", data.icon_name);
	}

	// 手配書(Get_24/32のitem_type)
	public const int f_IT_NormalCoin = ItemDef.HERO_WANTED_POSTER;
	public const int f_IT_LegendCoin = ItemDef.HERO_WANTED_POSTER_LEGEND;

	/// <summary>
	/// item_id defaults to 0, which for types in OverWriteItemId's list gives the same result as
	/// passing any id.
	/// </summary>
	public static string Get_24(int item_type, int item_id = 0)
	{
		// 無理やり上書き
		// ※本来はid=0で登録すれば自動で対応出来る部分
		// ※id=0の報酬品は、報酬交換でポイントに変換される仕組みの為、本来通りのマスター登録が恐らく厳しい
		// ※現状は支払う側が指定したポイント(item_type)で統一で支払っているっぽいので、それに合わせる形を取る
		item_id = OverWriteItemId(item_type, item_id);

		IconTagData data = DataTableManager.GetData<IconTagData>(item_type, item_id);
		if (data == null)
		{
			// On a miss this returns the same 20-size box tag as Get_20 does.
			return ITEM_BOX_20;
		}

		return string.Format("<icon={0}_24>", data.icon_name);
	}

	public static string Get_32(int item_type, int item_id)
	{
		// 無理やり上書き
		// ※本来はid=0で登録すれば自動で対応出来る部分
		// ※id=0の報酬品は、報酬交換でポイントに変換される仕組みの為、本来通りのマスター登録が恐らく厳しい
		// ※現状は支払う側が指定したポイント(item_type)で統一で支払っているっぽいので、それに合わせる形を取る
		item_id = OverWriteItemId(item_type, item_id);

		IconTagData data = DataTableManager.GetData<IconTagData>(item_type, item_id);
		if (data == null)
		{
			return ITEM_BOX_20;
		}

		// Follows the same path as Get_20 and Get_24; only the size suffix differs.
		return string.Format("<icon={0}_32>", data.icon_name);
	}

	/// <summary>
	/// Only GOLD, FOOD and CP map to fixed tags. Every other RESOURCE_TYPE value gets ITEM_BOX_20.
	/// </summary>
	public static string Get_24(RESOURCE_TYPE type)
	{
		switch (type)
		{
			case RESOURCE_TYPE.GOLD: return GOLD_24;
			case RESOURCE_TYPE.FOOD: return FOOD_24;
			case RESOURCE_TYPE.CP: return CP_24;
		}
		return ITEM_BOX_20;
	}

	public static string Get_20(RESOURCE_TYPE type)
	{
		switch (type)
		{
			case RESOURCE_TYPE.GOLD: return GOLD_24;
			case RESOURCE_TYPE.FOOD: return FOOD_24;
			case RESOURCE_TYPE.CP: return CP_24;
		}
		return ITEM_BOX_20;
	}

	/// <summary>
	/// Seven ConsumeType values map to fixed 24-size tags. Any other value returns ITEM_BOX_20.
	/// </summary>
	public static string Get_24(ConsumeType type)
	{
		switch (type)
		{
			case ConsumeType.Gold: return GOLD_24;
			case ConsumeType.Food: return FOOD_24;
			case ConsumeType.CP: return CP_24;
			case ConsumeType.GachaPoint: return FREE_GACHA_24;
			case ConsumeType.DecoPoint: return DECOR_24;
			case ConsumeType.PeridotPoint: return PERIDOT_24;
			case ConsumeType.DockyardPoint: return DOCKYARD_24;
		}
		return ITEM_BOX_20;
	}

	/// <summary>
	/// Builds a bare name in the order base, color letter, _s when awakened, then 2 at max job
	/// level. For example, GIANT, RED, true, true gives font_hero_type_giant_icon_r_s2. The caller
	/// adds the &lt;icon=&gt; wrapper and the size.
	/// </summary>
	private static string Get_UnitType(UNIT_TYPE type, ColorTypeDef color, bool is_awaken, bool is_job_level_max)
	{
		string ret = string.Empty;
		switch (type)
		{
			// SUPPORT shares the cannon base name with CANNONEER.
			case UNIT_TYPE.CANNONEER:
			case UNIT_TYPE.SUPPORT:
				ret = HT_CANNON;
				break;
			case UNIT_TYPE.CASTER:
				ret = HT_CASTER;
				break;
			case UNIT_TYPE.FLY:
				ret = HT_FLY;
				break;
			case UNIT_TYPE.GIANT:
				ret = HT_GIANT;
				break;
			case UNIT_TYPE.GUNNER:
				ret = HT_GUNNER;
				break;
			case UNIT_TYPE.HEALER:
				ret = HT_HEALER;
				break;
			case UNIT_TYPE.KNIGHT:
				ret = HT_KNIGHT;
				break;
			case UNIT_TYPE.SHIELD:
				ret = HT_DEFENSE;
				break;
			case UNIT_TYPE.SWORD:
				ret = HT_SWORD;
				break;
			case UNIT_TYPE.THIEF:
				ret = HT_THIEF;
				break;
			case UNIT_TYPE.BOXER:
				ret = HT_FIGHTER;
				break;
			// NONE, MAX and any unlisted type leave the base empty, so the result holds only the
			// suffixes that follow.
			case UNIT_TYPE.NONE:
			case UNIT_TYPE.MAX:
				ret = string.Empty;
				break;
			default:
				ret = string.Empty;
				break;
		}

		// The color letter goes straight after the base. An unlisted color adds nothing and leaves
		// the plain base.
		switch (color)
		{
			case ColorTypeDef.BLUE:
				ret += "_b";
				break;
			case ColorTypeDef.GREEN:
				ret += "_g";
				break;
			case ColorTypeDef.RED:
				ret += "_r";
				break;
			case ColorTypeDef.WHITE:
				ret += "_w";
				break;
			default:
				break;
		}

		// The append order fixes the name layout, so _s always sits after the color letter and
		// before the 2. For example, a red awakened hero gives ..._r_s.
		if (is_awaken)
		{
			ret += "_s";
		}

		// 天元あり
		// 上限解放が強化である
		if (is_job_level_max)
		{
			ret += "2";
		}

		return ret;
	}

	public static string Get_20(UNIT_TYPE type, ColorTypeDef color, bool is_awaken, bool is_job_level_max = false)
	{
		string font_name = Get_UnitType(type, color, is_awaken, is_job_level_max);
		// For example, font_hero_type_giant_icon_r_s2 becomes
		// <icon=font_hero_type_giant_icon_r_s2_20>.
		font_name = string.Format("<icon={0}_20>", font_name);
		return font_name;
	}

	public static string Get_24(UNIT_TYPE type, ColorTypeDef color, bool is_awaken, bool is_job_level_max = false)
	{
		string font_name = Get_UnitType(type, color, is_awaken, is_job_level_max);
		font_name = string.Format("<icon={0}_24>", font_name);
		return font_name;
	}

	public static string Get_32(UNIT_TYPE type, ColorTypeDef color, bool is_awaken, bool is_job_level_max = false)
	{
		string font_name = Get_UnitType(type, color, is_awaken, is_job_level_max);
		font_name = string.Format("<icon={0}_32>", font_name);
		return font_name;
	}

	public static string GetHeroColor_24(ColorTypeDef color)
	{
		// The {0} slot takes a single color letter, the same letters that Get_UnitType appends.
		string font_name = "<icon=font_hero_icon_{0}_24>";
		switch (color)
		{
			case ColorTypeDef.BLUE:
				font_name = string.Format(font_name, "b");
				break;
			case ColorTypeDef.GREEN:
				font_name = string.Format(font_name, "g");
				break;
			case ColorTypeDef.RED:
				font_name = string.Format(font_name, "r");
				break;
			case ColorTypeDef.WHITE:
				font_name = string.Format(font_name, "w");
				break;
            default:
                // Unlike most lookups here, an unlisted color returns an empty string rather than
                // ITEM_BOX_20.
                font_name = string.Empty;
                break;
		}
		return font_name;
	}

	/// <summary>
	/// Picks one of twelve fixed rarity star tags from the legend flag, the job changed flag and
	/// the size.
	/// </summary>
	public static class HeroRairity
	{
		public static string Get_20(bool is_job_changed, bool is_legend)
        {
			return Get(is_job_changed, is_legend, 20);
		}

		public static string Get_24(bool is_job_changed, bool is_legend)
        {
			return Get(is_job_changed, is_legend, 24);
		}

		public static string Get_32(bool is_job_changed, bool is_legend)
        {
			return Get(is_job_changed, is_legend, 32);
		}

		private static string Get(bool is_job_changed, bool is_legend, int font_size)
		{
			// The legend flag is checked first, and is_job_changed then selects the _JC variant in
			// either branch.
			return is_legend ? GetLegend(is_job_changed, font_size) : GetNormal(is_job_changed, font_size);
		}

		private static string GetLegend(bool is_job_changed, int font_size)
		{
			switch (font_size)
			{
				// The default arm catches 20 and any size other than 24 or 32. For example,
				// GetLegend(true, 28) returns RARE_STAR_LEGEND_JC_20.
				default: return is_job_changed ? IconTagDef.RARE_STAR_LEGEND_JC_20 : IconTagDef.RARE_STAR_LEGEND_20;
				case 24: return is_job_changed ? IconTagDef.RARE_STAR_LEGEND_JC_24 : IconTagDef.RARE_STAR_LEGEND_24;
				case 32: return is_job_changed ? IconTagDef.RARE_STAR_LEGEND_JC_32 : IconTagDef.RARE_STAR_LEGEND_32;
			}
		}

		private static string GetNormal(bool is_job_changed, int font_size)
		{
			switch (font_size)
			{
				// Same layout as GetLegend, but with the non-legend star constants.
				default: return is_job_changed ? IconTagDef.RARE_STAR_JC_20 : IconTagDef.RARE_STAR_20;
				case 24: return is_job_changed ? IconTagDef.RARE_STAR_JC_24 : IconTagDef.RARE_STAR_24;
				case 32: return is_job_changed ? IconTagDef.RARE_STAR_JC_32 : IconTagDef.RARE_STAR_32;
			}
		}
	}

	public static class League
	{
		/// <summary>
		/// {0} receives the sprite name from LeagueUtil and {1} the numeric size.
		/// </summary>
		private const string ICON_FORMAT = "<icon=font_{0}_{1}>";

		public static string Get_20(int league_id)
        {
			return Get(league_id, 20);
		}

		public static string Get_24(int league_id)
        {
			return Get(league_id, 24);
		}

		public static string Get_32(int league_id)
        {
			return Get(league_id, 32);
		}

		private static string Get(int league_id, int font_size)
		{
			// For example, a sprite name s at size 24 gives <icon=font_s_24>.
			return string.Format(ICON_FORMAT, LeagueUtil.GetLeagueIconSprite(league_id), font_size);
		}
	}
}
