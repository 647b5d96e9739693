/** 
 * @file SimDef.cs
 * @brief シムの定義と共通処理
 * @date 2014/09/02
 * @version 1.0
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Tunable sim limits. They are static fields, not const, so code can change them at runtime.
/// </summary>
public class SimDef {
	
	
	#region 定数
	
	
	public static  int		SIM_CHARA_MAX				= 30;	// キャラの最大人数
	public static  int		SIM_BUILDING_MAX			= 5;	// 建物の最大数
	public static  int		SIM_SHIP_MAX				= 40;	// 船の最大数
	public static  int		SIM_BTL_FLEET_MAX			= 10;		// 艦隊の最大数
	public static  int		SIM_CARPENTERS_MAX			= 5;	// 大工の数
	public static  float	SIM_COLLECT_RESOURCE_TIME	= 3;	// リソース収集時間
	public static  int		SIM_COLLECT_ICON_UP_COUNT	= 10;	// リソース収集アイコン上下数
	public static  int		SIM_ARROW_SIZE				= 3;	// 矢印の表示の大きさ
	public static  int		SHIP_OBJECT_ADD_SIZE		= 3;	// ドラッグで選んだ時大きくする角度
	public static  int		RESOURCE_LIMIT_TEST			= 1000000; // リソースの限界
	/// <summary>
	/// Copied from BtlDef.SHIP_OBJ_MAX when this type is initialised, so later changes to that
	/// value do not reach this one.
	/// </summary>
	public static  int		SHIP_OBJ_MAX				= BtlDef.SHIP_OBJ_MAX;	// パーツのレベルの限界


	#endregion

}











/**
 * @class SimFleetArea
 * @brief 艦隊の範囲に関するクラス
 */
public class SimFleetArea : MonoBehaviour
{

	#region プロパティ

	/// <summary>
	/// Set in Awake, so it is null before any SimFleetArea has woken, and the most recently woken
	/// instance replaces any earlier one.
	/// </summary>
	public static SimFleetArea Instance
	{
		get;
		private set;
	}

	#endregion




	#region SerializeField
	/// <summary> 艦隊移動範囲のオブジェクト </summary>
	[SerializeField]
	private GameObject m_area_out;
	#endregion
	

	#region MonoBehaviourイベント
	/**
	 * @fn		Awake
	 * @brief	最初に一度だけ呼び出される
	 */
	void Awake()
	{
		Instance    = this;
	}
	#endregion
	







	#region メソッド
	/**
	 * @fn		InsideArea
	 * @brief	艦隊移動範囲内にあるかを判別する
	 * @return	範囲内ならばtrue
	 */
	public bool InsideArea(Vector3 pos)
	{
		// The point's height is replaced by the area object's height, so only x and z decide the
		// result. A point far above the area still counts as inside.
		pos.y = m_area_out.transform.position.y;
	
		// Needs a Collider on m_area_out. The test uses its world-space axis-aligned bounds.
		return m_area_out.GetComponent<Collider>().bounds.Contains(pos);
	}
	#endregion
}






public class SimFunc
{
	
	#region 定数
	
	/// <summary>
	/// ColloringResourceText puts this in front of the text and "[-]" after it.
	/// </summary>
	public const   string		LESS_RESOURCE_COL_CODE			= "[FF0000]";	// リソース足りなかったらアイコンのテクスチャ色変更

	// 資源の種類 (UserDataManager.Productsのキー)
	public const   int			SILVER_RESOURCE					= (int)ResourceType.BRONZE;
	public const   int			GOLD_RESOURCE					= (int)ResourceType.SILVER;
	public const   int			STRANGE_RESOURCE				= (int)ResourceType.RECYCLE_MATERIAL;
	public const   int			STRANGE_POINT_RESOURCE			= (int)ResourceType.PLAYER_PT;
	
	#endregion
	
	
	

	/** 
	 * @fn		GetShipLevelData
	 * @brief	船のレベルデータを取得する
	 */
	public static ClShipLevelData GetShipLevelData(int level, int btl_ship_id)
	{
		// Looks the row up by ship id first, then level.
		ClShipLevelData cl_ship_level_data = DataTableManager.GetLevelData<ClShipLevelData>(btl_ship_id, level);
		return cl_ship_level_data;
	}
	

	/** 
	 * @fn		GetShipAllData
	 * @brief	ユーザーの船を取得する
	 */
	public static SvShipAllData GetShipAllData(long user_ship_id)
	{
		// Returns null for an unknown id instead of letting the indexer fail.
		if (UserDataManager.Ships.ContainsKey(user_ship_id))
		{
			return UserDataManager.Ships[user_ship_id];
		}
		return null;
	}
	
	
	/** 
	 * @fn		AddUserShipData
	 * @brief	ユーザーの船を追加する
	 */
	public static void AddUserShipData(SvShipAllData ship_all_data)
	{
		// Adds a new entry or replaces the one stored under the same key.
		UserDataManager.Ships[ship_all_data.key] = ship_all_data;
	}
	
	
	/** 
	 * @fn		RemoveUserShipData
	 * @brief	ユーザーの船を削除する
	 */
	public static void RemoveUserShipData(long ship_index)
	{
		// The argument is used as the dictionary key, the same key AddUserShipData stores under.
		UserDataManager.Ships.Remove(ship_index);
	}
	
	
	/** 
	 * @fn		CloneShipAllData
	 * @brief	ユーザーの船データを複製する
	 */
	public static void CloneShipAllData(SvShipAllData from, SvShipAllData to)			// ここはこれ以外を使わない方がいい。悩む
	{
		// Copies field by field. soldiers and objdata are assigned as references, so both records
		// then share those arrays. Fields not listed, such as placement_id, keep the target's
		// values.
		to.key					 = from.key;
		to.pos_x				 = from.pos_x;
		to.pos_y				 = from.pos_y;
		to.is_building			 = from.is_building;
		to.level				 = from.level;
		to.ship_id				 = from.ship_id;
		to.soldiers				 = from.soldiers;
		to.objdata				 = from.objdata;
		to.last_build_start_time = from.last_build_start_time;
		to.last_build_end_time   = from.last_build_end_time;
	}

	/** 
	 * @fn		GetShipObjectOneData
	 * @brief	ユーザーの船パーツ情報を取得する
	 */
	public static SvShipObjectOne GetShipObjectOneData(long user_ship_object_id)
	{
		if (UserDataManager.ShipObjs.ContainsKey(user_ship_object_id))
		{
			return UserDataManager.ShipObjs[user_ship_object_id];
		}
		return null;
	}

	
	/** 
	 * @fn		GetShipHP
	 * @brief	船のHPを取得
	 */
	public static int GetShipHP(SvShipAllData sad)
	{
		// Current HP is the sum of the HP of the ship's current parts plus that of its base
		// objects at the ship's current level.
		int  hp = 0;
		
		// 船パーツ分
		hp += SimFunc.GetHpAdd(sad);
		
		// 船分									
		ClShipLevelData cl_ship_level_data = DataTableManager.GetLevelData<ClShipLevelData>(sad.ship_id, sad.level);
		hp += SimFunc.GetHpBase(cl_ship_level_data, sad.level);
		
		return hp;
		
	}

	/** 
	 * @fn		GetShipHPMax
	 * @brief	船の最大HPを取得
	 */
	public static int GetShipHPMax(SvShipAllData sad)
	{
		return GetShipHPMax(sad.ship_id);
	}
	
	
	
	public static int GetShipHPMax(int ship_id)
	{
		// Maximum HP adds the best part in every slot to the base objects at the ship's top level;
		// neither depends on a user's ship.
		int  hp = 0;

		// 船パーツ分
		hp += SimFunc.GetHpAddMax(ship_id);

		hp+=GetHpBaseMax(ship_id);
	
		return hp;
		
	}

	
	
	/** 
	 * @fn		GetHpAdd
	 * @brief	船パーツ分についてあつめる
	 */
	public static int GetHpAdd(SvShipAllData sad)
	{
		//初期					 
		int  hp = 0;
		
		// With null objdata the parts add nothing.
		if (sad.objdata != null)
		{
			for (var k = 0; k < sad.objdata.Length; k++)
			{
				hp += sad.objdata[k].hp;
			}
		}
		
		return hp;
	}
	
	/** 
	 * @fn		GetHpAddMax
	 * @brief	船パーツの最大HP分についてあつめる
	 */
	public static int GetHpAddMax(int ship_id)
	{
		// The slot count is taken from the first level's obj_list, so every level's list must be
		// at least that long. Example: three levels where slot 1 holds ids 0, 5, 0 by level. The
		// scan from level index 2 skips the 0, takes object 5, and adds its HP at its top level. A
		// slot that is 0 at every level adds nothing.
		SvShipData data = BaseDataManager.GetSvShipData(ship_id);
		
		// まず格納位置判定
		int size = data.level[0].obj_list.Length;

		//初期					 
		int  hp_max = 0;
		
		//最大値の取得
		for( int i=0; i < size; i++)
		{
			// nullじゃないやつの一番レベルが大きいやつを探す
			for(int j=data.level.Length - 1; j>=0; j--)
			{
				// For each slot i, the highest level whose object id is non-zero decides which
				// object fills that slot.
				int obj_id = data.level[j].obj_list[i];
				
				if (obj_id != 0 )	// ヌルじゃないならば
				{
					SvShipObjectData data2 = BaseDataManager.GetSvShipObjectData( obj_id);
					
					// 今このオブジェクトが持てる一番レベルの高いレベルでのステータスを取る
					int size2 = data2.level.Length;
					
					// The object's level count is used as its top level number.
					int hp    = SimFunc.GetShipObjectHP(obj_id, size2);
					
					hp_max       += hp;
					
					break;
				}
			}
		}
		return hp_max;
	}

	
	/** 
	 * @fn		GetHpBase
	 * @brief	船本体分についてあつめる
	 */
	public  static int GetHpBase(ClShipLevelData sld, int level)
	{
		//初期					 
		int hp = 0;
		
		//ベース分						 
		for( int i = 0; i < sld.base_obj.Length; i++)
		{
			// Each base object is counted at the same given level.
			hp += SimFunc.GetShipObjectHP(sld.base_obj[i], level);
		}
		return hp;
	}

	/** 
	 * @fn		GetHpBaseNext
	 * @brief	船本体の次のレベルのHP分についてあつめる
	 */
	public  static int GetHpBaseNext(ClShipLevelData sld, int level)
	{
		//初期					 
		int hp = 0;
		
		//ベース分						 
		for( int i = 0; i < sld.base_obj.Length; i++)
		{
			// Same sum one level higher. An object with no data for that level adds 0, through
			// GetShipObjectHP.
			hp += SimFunc.GetShipObjectHP(sld.base_obj[i],level+1);
		}
		return hp;
	}

	/** 
	 * @fn		GetHpBaseMax
	 * @brief	船本体の最大HP分についてあつめる
	 */
	public static int GetHpBaseMax(int ship_id)
	{
		// 基本size(格納オブジェクトの部分)取得(格納オブジェクトサイズはレベルによって変化しないという場合のみ有効。これで計算する。今後変わる可能性あり)

		SvShipData data1 = BaseDataManager.GetSvShipData(ship_id);
		
		// The number of server level entries is used as the top level, and the client row and
		// object HP are read at that level.
		int level2 = data1.level.Length;
	
		ClShipLevelData data  = DataTableManager.GetLevelData<ClShipLevelData>(ship_id, level2);
		
		//初期					 
		int  hp2 = 0;
		
		
		//ベース分						 
		for( int i = 0; i < data.base_obj.Length; i++)
		{
		
			hp2 += SimFunc.GetShipObjectHP(data.base_obj[i], level2);
		}
		
		
		return hp2;
	}
	
	
	
	/** 
	 * @fn		GetShipObjectHP
	 * @brief	今持っているこの船パーツのHPを取得('HP','弾数','建築力','航海力'共に、船情報のobjdataを見るようにしてる)
	 */
	public static int GetShipObjectHP(int obj_id, int level)
	{
		int hp = 0;
		
		SvShipObjectLevelData data  = BaseDataManager.GetSvShipObjectLevelData(obj_id, level);
		
		// Missing level data gives 0 HP instead of failing.
		if (data != null)
		{
			hp = data.hp;
		}
		
				
		return hp;
	}

	/** 
	 * @fn		GetShipObjectATK
	 * @brief	今持っているこの船パーツのATKを取得('HP','弾数','建築力','航海力'共に、船情報のobjdataを見るようにしてる)
	 */
	public static int GetShipObjectATK(int obj_id_str, int level)
	{
		SvShipObjectLevelData data  = BaseDataManager.GetSvShipObjectLevelData(obj_id_str, level);
		// No null check here, so the level data must exist.
		return data.atk;
	}

	/** 
	 * @fn		GetShipObjectLevelData
	 * @brief	今持っているこの船パーツの割合を取得
	 */
	public static ClShipObjectLevelData GetShipObjectLevelData(int obj_id_str, int level)
	{
		ClShipObjectLevelData data  = DataTableManager.GetLevelData<ClShipObjectLevelData>(obj_id_str, level);
		return data;
	}

	/** 
	 * @fn		GetSoldierTeamObj
	 * @brief	船員編成情報を取得する
	 */
	public static SvSoldierTeamObj GetSoldierTeamObj(long user_hero_id)
	{
		if (UserDataManager.Soldiers.ContainsKey(user_hero_id))
		{
			return UserDataManager.Soldiers[user_hero_id];
		}
		return null;
	}
	

	/** 
	 * @fn		GetSvUserHeroData
	 * @brief	ユーザー艦長情報を取得する
	 */
	public static SvUserHeroData GetSvUserHeroData(long user_hero_id)
	{
		if (UserDataManager.Heroes.ContainsKey(user_hero_id))
		{
			return UserDataManager.Heroes[user_hero_id];
		}
		return null;
	}

	/** 
	 * @fn		GetShipHeroData
	 * @brief	船の艦長情報を取得する
	 */
	public static SvUserHeroData GetShipHeroData(long user_ship_id)
	{
	//艦隊などで必要

		if (UserDataManager.Ships.ContainsKey(user_ship_id))
		{
			// Only the first soldier team's hero counts. Missing ship, no teams or a null hero all
			// give null.
			if (UserDataManager.Ships[user_ship_id].soldiers != null
			    && UserDataManager.Ships[user_ship_id].soldiers.Length > 0)
			{
				if ((UserDataManager.Ships[user_ship_id]).soldiers[0].hero != null)
				{
					return UserDataManager.Ships[user_ship_id].soldiers[0].hero;
				}
			}
		}
		return null;
	}


	/** 
	 * @fn		GetTimeString
	 * @brief	時間表示文字列を取得する
	 */
	public static string GetTimeString(int time)
	{
		string unit = string.Empty;
		
		// The format is picked by size. Example: 3725 is below 86400, so the hour format is used,
		// with 0 days, 1 hour, 2 minutes and 5 seconds as arguments 0 to 3.
		if (time < 60)
		{
			unit = Localization.Get("UPGRADE_REMAIN_SEC");
		}
		else if (time < 3600)
		{
			unit = Localization.Get("UPGRADE_REMAIN_MIN");
		}
		else if (time < 86400)
		{
			unit = Localization.Get("UPGRADE_REMAIN_HOUR");
		}
		else
		{
			unit = Localization.Get("UPGRADE_REMAIN_DAY");
		}
		
		TimeSpan span = TimeSpan.FromSeconds(time);
		return string.Format(unit, span.Days, span.Hours, span.Minutes, span.Seconds);
	}

	
	/** 
	 * @fn		UpdateUserResource
	 * @brief	リソースの時間経過による値の更新処理
	 */
	public static int UpdateUserResource(int resource_type)
	{
		if (!UserDataManager.Products.ContainsKey(resource_type))
		{
			return 0;
		}
		
		SvProductAllData product = UserDataManager.Products[resource_type];
		DateTime now = TimeUtil.Now;
		DateTime max_time = TimeUtil.GetDateTime(product.max_time, true);
		
		// Storage is full at max_time and fills at per_hour. Example: max 1000, per_hour 200, two
		// hours left gives 1000 - 400 = 600. Once max_time has passed the span is negative and the
		// result is clamped to max.
		TimeSpan span = max_time - now;
		double per_hour = product.per_hour;
		if (resource_type == 3 || resource_type == 4)
		{
			per_hour /= 100.0;
		}
		int value = (int)(product.max - (span.TotalHours * per_hour));
		if (value > product.max)
		{
			value = product.max;
		}
		// The stored value is written before the threshold below. A result later reported as 0
		// still leaves product.value holding the real amount.
		product.value = value;

		if (resource_type == 3 || resource_type == 4)
		{
			return value;
		}
		
		// Example: per_hour 240 gives 20, so a value of 15 reports 0. If per_hour is below 12 the
		// result is 0 and the threshold becomes max, so only a full store reports a non-zero
		// value.
		int sec_value = (int)(per_hour / 12.0);

		if (sec_value == 0 || sec_value > product.max)
		{
			sec_value = product.max;
		}
		if (value < sec_value)
		{
			value = 0;
		}
		return value;
	}
	
	
	/** 
	 * @fn		CorrectUserResource
	 * @brief	リソースの時間経過による値の補填処理
	 */
	public static int CorrectUserResource(int resource_type, int campaign_multiply)
	{
		if (!UserDataManager.Products.ContainsKey(resource_type))
		{
			return 0;
		}
		
		SvProductAllData product = UserDataManager.Products[resource_type];
		int value = product.value;
		
		switch (resource_type)
		{
		case 1:		// 金貨
			// Example: gold 900, gold_max 1000 and product.value 300 give value 100, so only the
			// room left is added.
			if (UserDataManager.Param.gold + product.value > UserDataManager.Param.gold_max)	// 所持数以上は加算しない
			{
				value = UserDataManager.Param.gold_max - UserDataManager.Param.gold;
			}
			UserDataManager.Param.gold += value;
			SeManager.PlaySE("SIM_01");
			break;
		case 2:		// 食料
			if (UserDataManager.Param.food + product.value > UserDataManager.Param.food_max)	// 所持数以上は加算しない
			{
				value = UserDataManager.Param.food_max - UserDataManager.Param.food;
			}
			UserDataManager.Param.food += value;
			SeManager.PlaySE("SIM_02");
			break;
		case 3:		// ジェム
			SeManager.PlayUseGem();
			// Types 3 and 4 add the full stored value to both counters, with no cap. Any other
			// type adds nothing locally, but value stays at product.value.
			UserDataManager.Cp.cp_free += value;
			UserDataManager.Cp.cp_total += value;
			break;
		case 4:
			SeManager.PlayUseGem();
			UserDataManager.Cp.cp_free += value;
			UserDataManager.Cp.cp_total += value;
			break;
		}
		
		// Nothing was collected, so no request is sent and max_time is left as it was.
		if (value == 0)
		{
			return 0;
		}

		// Only the amount actually credited leaves storage, and any capped-off remainder stays.
		// The local credit above used the amount before the multiplier; the server gets and the
		// caller receives the multiplied amount, e.g. 100 times 2 gives 200.
		product.value -= value;
		value *= campaign_multiply;
		
		// Queues this amount and flushes it to the server straight away.
		SimMain.GetSimMain().m_sim_com.CollectResource(product.user_product_id, value);
		DateTime now = TimeUtil.Now;

		double base_hour = product.per_hour ;
		if (resource_type == 3 || resource_type == 4)	// ジェム
		{
			base_hour /= 100.0;
		}
		// The new full time is now plus the hours needed to refill from empty. Example: max 1000
		// at 200 per hour gives five hours.
		now = now.AddHours(product.max / base_hour);
		DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0);
		// Stored as whole milliseconds counted from the epoch on the line above moved forward nine
		// hours. UpdateUserResource reads it back through TimeUtil.GetDateTime.
		product.max_time = (long)(now - epoch.AddHours(9)).TotalMilliseconds;
		
		return value;
	}
	
	/** 
	 * @fn		GetResourcesStr
	 * @brief	リソース表示用(金貨、食料、ドロー石)
	 */
	public static string GetResourcesStr(int amount)
	{
		// Adds group separators for the current culture and no decimals; for example 1234567
		// becomes "1,234,567" under a comma-grouping culture.
		return string.Format("{0:#,0}", amount);
	}

	/** 
	 * @fn		GetResourcesStr
	 * @brief	リソース表示用(金貨、食料、ドロー石)
	 */
	public static string GetResourcesStr(long amount)
	{
		return string.Format("{0:#,0}", amount);
	}
	
	/** 
	 * @fn		IsPossibleHeroSetShip
	 * @brief	船に艦長を設定できるかどうかを判別する
	 * @return	設定できるならばtrue
	 */
	public static bool IsPossibleHeroSetShip(long user_hero_id, long user_ship_id)
	{
		// Both ids must be present, since the indexers are used without a check.
		int hero_id = UserDataManager.Heroes[user_hero_id].hero_id;
		int btl_ship_id = UserDataManager.Ships[user_ship_id].ship_id;
		return IsPossibleHeroSetShip(hero_id, btl_ship_id);
	}
	
	/** 
	 * @fn		IsPossibleHeroSetShip
	 * @brief	船に艦長を設定できるかどうかを判別する
	 * @return	設定できるならばtrue
	 */
	public static bool IsPossibleHeroSetShip(int hero_id, int ship_id)
	{
		SvHeroData cl_hero_data = BaseDataManager.GetBaseData().heroList[hero_id];
		ClShipData cl_ship_data = DataTableManager.GetData<ClShipData>(ship_id);
		
		return IsPossibleHeroSetShip(cl_hero_data, cl_ship_data);
	}
	/** 
	 * @fn		IsPossibleHeroSetShip
	 * @brief	船に艦長を設定できるかどうかを判別する
	 * @return	設定できるならばtrue
	 */
	public static bool IsPossibleHeroSetShip(SvHeroData cl_hero_data, ClShipData cl_ship_data)
	{
		// 設定できない船
		foreach (BTL_SHIP_TYPE cant_set_ship in CantSetShipList())
		{
			// The answer depends only on the ship's type: any type in CantSetShipList gives false.
			if (cl_ship_data.ship_type == cant_set_ship)
			{
				return false;
			}
		}
		return true;
	}

	/** 
	 * @fn		CantSetShipList
	 * @brief	設定できない船のリスト
	 */
	public static BTL_SHIP_TYPE[] CantSetShipList()
	{
		// 設定できない船
		BTL_SHIP_TYPE[] list = {	BTL_SHIP_TYPE.RESOURCE_GOLD, 
									BTL_SHIP_TYPE.RESOURCE_FOOD};
		// A new array is built on each call, so callers may change it without affecting later
		// calls.
		return list;
	}


	/** 
	 * @fn		IsOverSimShipCount
	 * @brief	配置船の数がオーバーしているかを判別する
	 * @return	オーバーしているならばtrue
	 */
	public static bool IsOverSimShipCount(long user_ship_id)
	{
		
		// Without a running SimMain no limit applies. Otherwise the count is compared with the
		// placement limit in define data, and reaching the limit already counts as over.
		if (SimMain.GetSimMain() == null)
		{
			return false;
		}
		
		
		int ship_count = GetPlacementShipCount();
		return ship_count >= BaseDataManager.GetDefineData(DefineDataType.SHIP_PLACEMENT_MAX);
	}

	/** 
	 * @fn		GetPlacementShipCount
	 * @brief	現在配置されている船の数を取得する
	 */
	public static int GetPlacementShipCount()
	{
		int count = 0;
		foreach (SvShipAllData ship_all_data in UserDataManager.Ships.Values)
		{
			// Only ships whose placement_id equals PLACEMENT_CITY_ID are counted.
			if (ship_all_data.placement_id == SimSupport.PLACEMENT_CITY_ID)		// 1 = 艦隊
			{
				count++;
			}
		}
		
		return count;
	}

	/** 
	 * @fn		GetBordingTeamList
	 * @brief	編成船員リストを取得する
	 */
	public static List<SvSoldierTeamObj> GetBordingTeamList()
	{
		// Flattens every ship's soldier teams into one list, skipping ships with no soldiers
		// array.
		List<SvSoldierTeamObj> list = new List<SvSoldierTeamObj>();
		
		foreach (SvShipAllData ship_all_data in UserDataManager.Ships.Values)
		{
			if (ship_all_data.soldiers != null)
			{
				foreach (SvSoldierTeamObj team in ship_all_data.soldiers)
				{
					list.Add(team);
				}
			}
		}
		return list;
	}



	//--------------------------------------
	/** 
	 * @fn		ShipUpgradeCostTagText
	 * @brief	船アップグレードコストタグテキストを取得する
	 */
	public static string ShipUpgradeCostTagText(int ship_id, int now_level)
	{
		SvShipLevelData cl_ship_level_data = BaseDataManager.GetSvShipLevelData(ship_id, now_level + 1);
		string txt = string.Empty;
		
		string gold_format = Localization.Get("SHIP_UPGRADE_COST_GOLD");
		
		// A cost of 0 is still shown. A negative cost gives an empty string.
		if (cl_ship_level_data.gold >= 0)
		{
			txt += string.Format(gold_format, GetResourcesStr(cl_ship_level_data.gold));
		}
		
		return txt;
	}
	/** 
	 * @fn		IsHaveEnoughGold
	 * @brief	金足りるかどうかを求める
	 */
	public static bool IsHaveEnoughGold(int ship_id, int now_level)
	{
		SvShipLevelData cl_ship_level_data = BaseDataManager.GetSvShipLevelData(ship_id, now_level + 1);
		// With no next-level data the cost counts as 0, so any non-negative gold is enough.
		int gold = cl_ship_level_data != null ? cl_ship_level_data.gold : 0;
		
		return UserDataManager.Param.gold >= gold;
	}
	
	
	/** 
	 * @fn		ColloringResourceText
	 * @brief	リソースのテキストの色変更
	 */
	public static void ColloringResourceText(ref string text)
	{
		text = LESS_RESOURCE_COL_CODE + text + "[-]";
	}
	
	
	/** 
	 * @fn		ShipUpgradeDrawingCostTagText
	 * @brief	船アップグレード設計図コストタグテキストを取得する
	 */
	public static string ShipUpgradeDrawingCostTagText(int item_category, int ship_id, int now_level)
	{
		// The icon tag for the item category goes before the "have/need" text.
		string txt= IconTagDef.Get_20(item_category,0);
		return txt + ShipUpgradeDrawingCostText(ship_id, now_level);
	}
	
	public static string ShipUpgradeDrawingCostText(int ship_id, int now_level)
	{
		SvShipLevelData cl_ship_level_data = BaseDataManager.GetSvShipLevelData(ship_id, now_level + 1);
		
		SvItemData item_data                  = UserDataManager.GetItemData(cl_ship_level_data.req_item_category, cl_ship_level_data.req_item_id);
		// Shows the amount held over the amount needed, e.g. "3/10". An item the user does not
		// hold counts as 0.
		int num = item_data == null ? 0 : item_data.num;

		return GetResourcesStr(num) + "/" + GetResourcesStr(cl_ship_level_data.req_drawings);
	}

	
	/** 
	 * @fn		IsHaveEnoughDrawing
	 * @brief	設計図の数が足りているか
	 */
	public static bool IsHaveEnoughDrawing(int ship_id, int now_level)
	{
		// 既にレベルMAXなら無理
		if (now_level >= ShipUtil.GetShipLevelMax(ship_id))
		{
			return false;
		}

		SvShipLevelData cl_ship_level_data = BaseDataManager.GetSvShipLevelData(ship_id, now_level + 1);
		int src_drawing = cl_ship_level_data != null ? cl_ship_level_data.req_drawings : 0;
		
		
		// 必要設計図消費
		SvItemData item_data                  = UserDataManager.GetItemData(cl_ship_level_data.req_item_category, cl_ship_level_data.req_item_id);
		int dist_drawing = item_data != null ? item_data.num : 0;

		// Enough when the amount held is at least the amount needed. Missing item data counts as 0
		// held.
		return dist_drawing >= src_drawing;
	}
	//--------------------------------------
}
