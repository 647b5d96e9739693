/*
 * Static helpers for ships: type checks from the client ship table, hull HP totals, deck
 * membership queries over UserDataManager, color text, level limits, upgrade item lookup and ship
 * equipment checks. Most type tests go through GetShipType, which reads ClShipData by id. CalcHP
 * and CalcMaxHP share CalcHP_core, which expands the level's base objects with GetShipObjectBaseID
 * and sums each object's HP, taking saved values when a save record is passed. DropDeck rewrites
 * UserDataManager.DeckList in place, and several membership checks ignore a mother ship found in a
 * deck.
 */
using System;
using System.Collections.Generic;


// 船データ
public class ShipUtil {

    // 船か
    public static bool IsShip( int ship_id )
    {
        BTL_SHIP_TYPE type = GetShipType( ship_id );
        // Anything that is not a monster or either fort type counts, so mother ships and resource
        // ships also return true.
        return type != BTL_SHIP_TYPE.MONSTER && type != BTL_SHIP_TYPE.FORT && type != BTL_SHIP_TYPE.FORT_SUB;
    }

    // 母艦か
    public static bool IsMotherShip( int ship_id )
    {
        BTL_SHIP_TYPE type = GetShipType( ship_id );
        return type == BTL_SHIP_TYPE.MOTHER;
    }

    // モンスターか
    public static bool IsMonster( int ship_id )
    {
        return GetShipType( ship_id ) == BTL_SHIP_TYPE.MONSTER;
    }

    // 資源船か
    public static bool IsResouce( int ship_id )
    {
        BTL_SHIP_TYPE type = GetShipType( ship_id );
        return type == BTL_SHIP_TYPE.RESOURCE_FOOD || type == BTL_SHIP_TYPE.RESOURCE_GOLD;
    }

    // 砦か
    public static bool IsFort( int ship_id )
    {
        BTL_SHIP_TYPE type = GetShipType( ship_id );
        return ( type == BTL_SHIP_TYPE.FORT || type == BTL_SHIP_TYPE.FORT_SUB );
    }

	// 敵プライベート作成の砦か
	public static bool IsEnemyPrivateShip( int ship_id ) {
		// A pure id range test with no table lookup: 70000000 is included, 80000000 is not.
		return 70000000 <= ship_id && ship_id < 80000000 ? true : false;
	}

    // 船種別取得
    public static BTL_SHIP_TYPE GetShipType( int ship_id )
    {
        var data = DataTableManager.GetData<ClShipData>( ship_id );

        return data.ship_type;
    }

    // 砦の高さのレベル取得
    public static int GetFortHeightLv( int ship_id )
    {
        // Only FORT-typed ids get a height; FORT_SUB and non-fort ids fall straight to -1 with no
        // warning.
        if( ShipUtil.GetShipType( ship_id ) == BTL_SHIP_TYPE.FORT )
        {
            switch( ship_id )
            {
            case 60010000:
                return 1;
            case 60010001:
            case 60010003:
                return 2;
            case 60010002:
            case 60010004:
                return 3;
            // A FORT id not listed above logs a warning, pauses the editor through Debug.Break,
            // and then also returns -1.
            default:
                UnityEngine.Debug.LogWarning( string.Format( "SHIP_IDが未定義の砦モデルです. SHIP_ID:{0}", ship_id ) );
                UnityEngine.Debug.Break();
                break;
            }
        }

        return -1;
    }

    /// <summary>
    /// 船体HPを取得 ( 遠征から帰ってきたか確認 )
    /// </summary>
    /// <param name="ship_data"></param>
    /// <param name="save_data"></param>
    /// <returns></returns>
    public static int CalcHP( SvShipAllData ship_data, SvSaveShip save_data = null )
    {
        // Passing a save record makes the total reflect saved per-facility HP; leaving it null
        // gives the same result as CalcMaxHP.
        return CalcHP_core( ship_data, save_data );
    }

    /// <summary>
    /// 船体HP最大値を取得
    /// </summary>
    /// <param name="ship_data"></param>
    /// <returns></returns>
    public static int CalcMaxHP( SvShipAllData ship_data )
    {
        // With no save record, every object's HP comes from master data.
        return CalcHP_core( ship_data );
    }

    /// <summary>
    /// CalcHP,CalcMaxHP共用
    /// </summary>
    /// <param name="ship_data"></param>
    /// <param name="expedition_ship"></param>
    /// <returns></returns>
    private static int CalcHP_core( SvShipAllData ship_data, SvSaveShip expedition_ship = null )
    {
        // Both checks only look at the save record, so a null record skips them and the total
        // comes from master data alone.
        if( IsDeadInExpedition( expedition_ship ) )
        {
            return 0; // 遠征中に死亡した場合は 0 を返す
        }

        if( IsDeadInGuildChain( expedition_ship ) )
        {
            return 0; // ギルドチェイン中に死亡した場合は 0 を返す
        }

        // 所持船データ
        ShipSaveData ship_save_data = null;
        if( expedition_ship != null )
        {
            // The two HP arrays are taken from the save record by reference; the rest of the
            // method only reads them.
            ship_save_data = new ShipSaveData();
            ship_save_data.user_ship_id = expedition_ship.user_ship_id;
            ship_save_data.basic_facility_hp = expedition_ship.basic_facility_hp;
            ship_save_data.add_facility_hp = expedition_ship.add_facility_hp;
        }

        int total_hp = 0;                   // 合計HP

        int ship_id = ship_data.ship_id;    // 船ID
        int ship_level = ship_data.level;   // 船レベル
        var level_data = DataTableManager.GetLevelData<ClShipLevelData>( ship_id, ship_level ); // マスターレベルデータ

        // Base object ids are expanded so each sub model follows its parent, with zero ids already
        // removed. basic_facility_hp is indexed against this expanded list.
        int[] base_obj = GetShipObjectBaseID( level_data );

        bool is_save_data = ( ship_save_data != null && ship_save_data.basic_facility_hp != null );
        int[] save_data_basic_hp = null;
        if( is_save_data )
        {
            save_data_basic_hp = ship_save_data.basic_facility_hp;
        }

        for( int i = 0; i < base_obj.Length; i++ )
        {
            int obj_id = base_obj[i];
            if( obj_id <= 0 )
                continue;

            // Objects without HP add nothing, but their index still counts when matching the saved
            // array.
            if( !ShipObjectUtil.HasHp( obj_id ) )
                continue;

            // A saved array shorter than the object list covers only its first entries. For
            // example, objects [A, B, C], all with HP, and saved [50, 20] give 50 + 20 + C's
            // master HP at the ship's level.
            if( is_save_data && i < save_data_basic_hp.Length )
            {
                total_hp += save_data_basic_hp[i];
            }
            else
            {
                // Base objects are looked up at the ship's own level, not at a per-object level.
                SvShipObjectLevelData obj_level_data = BaseDataManager.GetSvShipObjectLevelData( obj_id, ship_level ); // サーバーマスターデータ
                total_hp += obj_level_data.hp;
            }
        }

        SvShipObjectOne[] obj_data_list = ship_data.objdata;
        is_save_data = ( ship_save_data != null && ship_save_data.add_facility_hp != null );
        int[] save_data_add_hp = null;
        if( is_save_data )
        {
            save_data_add_hp = ship_save_data.add_facility_hp;
        }
        for( int i = 0; i < obj_data_list.Length; i++ )
        {
            int obj_id = obj_data_list[i].obj_id;
            if( obj_id <= 0 )
                continue;

            if( !ShipObjectUtil.HasHp( obj_id ) )
                continue;

            // Added facilities use the same saved-first rule, matched by position in objdata.
            if( is_save_data && i < save_data_add_hp.Length )
            {
                total_hp += save_data_add_hp[i];
            }
            else
            {
                // Unlike base objects, added facilities use their own stored level for the master
                // HP lookup.
                int obj_level = obj_data_list[i].level;
                SvShipObjectLevelData obj_level_data = BaseDataManager.GetSvShipObjectLevelData( obj_id, obj_level ); // サーバーマスターデータ
                total_hp += obj_level_data.hp;
            }
        }

        return total_hp;
    }



    /// <summary>
    /// 遠征で死亡したか
    /// </summary>
    /// <param name="save_data"></param>
    /// <returns></returns>
    public static bool IsDeadInExpedition( SvSaveShip save_data )
    {
        // A record counts as dead when no entry in either array is above 0. This includes empty
        // arrays and both arrays being null.
        if( save_data == null ) return false;

        if( save_data.basic_facility_hp != null )
        {
            foreach( int hp in save_data.basic_facility_hp )
            {
                if( hp > 0 )
                {
                    return false;
                }
            }
        }

        if( save_data.add_facility_hp != null )
        {
            foreach( int hp in save_data.add_facility_hp )
            {
                if( hp > 0 )
                {
                    return false;
                }
            }
        }

        return true;
    }



    /// <summary>
    /// ギルドチェインで死亡したか
    /// </summary>
    /// <param name="save_data"></param>
    /// <returns></returns>
    public static bool IsDeadInGuildChain( SvSaveShip save_data )
    {
        // Same test as IsDeadInExpedition: any positive HP in either array means alive; otherwise
        // the record counts as dead.
        if( save_data == null ) return false;

        if( save_data.basic_facility_hp != null )
        {
            foreach( int hp in save_data.basic_facility_hp )
            {
                if( hp > 0 )
                {
                    return false;
                }
            }
        }

        if( save_data.add_facility_hp != null )
        {
            foreach( int hp in save_data.add_facility_hp )
            {
                if( hp > 0 )
                {
                    return false;
                }
            }
        }

        return true;
    }

    // 他デッキにセットされているか
    public static bool IsSetAnotherDeck( int g_type, int current_index, long user_ship_id )
    {
        // A deck type with no entry in DeckList means the ship is in no deck of that type.
        if( !UserDataManager.DeckList.ContainsKey( g_type ) )
        {
            return false;
        }

        // デッキの個数ループ
        for( int i = 0; i < UserDataManager.DeckList[g_type].Count; ++i )
        {
            // 同じデッキなので飛ばす
            if( i == current_index )
            {
                continue;
            }

            // 中身が空
            if( UserDataManager.DeckList[g_type][i].deck == null )
            {
                continue;
            }

            // 船の数ループ
            foreach( SvSortieShipData deck_ship in UserDataManager.DeckList[g_type][i].deck )
            {
                // A match in another deck counts unless the ship is a mother ship. In that case
                // the loop moves on to the next entry, so a mother ship can sit in several decks.
                if( deck_ship.ship_id == user_ship_id )
                {
                    // 自船は刺せる
                    int ship_id = UserDataManager.Ships[user_ship_id].ship_id;
                    if( ShipUtil.IsMotherShip( ship_id ) )
                    {
                        continue;
                    }

                    return true;
                }
            }
        }

        return false;
    }

    // 他デッキにセットされているデッキのIndexを求める
    // @param int g_type デッキの種類
    // @param int current_index 現在設定しようとしているデッキのインデックス
    // @param long user_ship_id 船のユーザデータID
    // @return 他のデッキにセットされていない場合 -1
    public static int GetAnotherDeckIndex( int g_type, int current_index, long user_ship_id )
    {
        if( !UserDataManager.DeckList.ContainsKey( g_type ) )
        {
            return -1;
        }

        // デッキの個数ループ
        for( int i = 0; i < UserDataManager.DeckList[g_type].Count; ++i )
        {
            // 同じデッキなので飛ばす
            if( i == current_index )
            {
                continue;
            }

            // 中身が空
            if( UserDataManager.DeckList[g_type][i].deck == null )
            {
                continue;
            }

            // 船の数ループ
            foreach( SvSortieShipData deck_ship in UserDataManager.DeckList[g_type][i].deck )
            {
                if( deck_ship.ship_id == user_ship_id )
                {
                    // 自船は刺せる
                    int ship_id = UserDataManager.Ships[user_ship_id].ship_id;
                    if( ShipUtil.IsMotherShip( ship_id ) )
                    {
                        continue;
                    }

                    // Returns the first deck index in list order that holds the ship outside
                    // current_index, so later matching decks are not reported.
                    return i;
                }
            }
        }

        return -1;
    }



    /// <summary>
    /// 自分以外でその船を使用しているデッキから船を外す
    /// </summary>
    /// <param name="user_ship_id"></param>
    public static void DropDeck( int g_type, long user_ship_id )
    {
        if( !UserDataManager.DeckList.ContainsKey( g_type ) )
        {
            return;
        }
        // No deck index is skipped here, including the one being edited, and mother ships are
        // removed like any other ship.
        for( int i = 0; i < UserDataManager.DeckList[g_type].Count; ++i )
        {
            // 中身が空
            if( UserDataManager.DeckList[g_type][i].deck == null )
            {
                continue;
            }

            //自分の他の船を解除する
            foreach( SvSortieShipData deck_ship in UserDataManager.DeckList[g_type][i].deck )
            {
                if( deck_ship.ship_id == user_ship_id )
                {
                    // デッキから削除
                    SvSortieShipData[] olds = UserDataManager.DeckList[g_type][i].deck;
                    // The new array is one shorter than the old one and is filled, in order, with
                    // every entry whose id differs. The method returns after the first deck that
                    // held the ship.
                    UserDataManager.DeckList[g_type][i].deck = new SvSortieShipData[UserDataManager.DeckList[g_type][i].deck.Length - 1];
                    int count = 0;
                    foreach( SvSortieShipData old in olds )
                    {
                        if( old.ship_id != user_ship_id )
                        {
                            UserDataManager.DeckList[g_type][i].deck[count] = old;
                            count++;
                        }
                    }
                    return;
                }
            }
        }
        return;
    }





    //すでにデッキにセットしているかどうか
    public static bool IsSetDeck( long user_ship_id, SvDeckData deck_data )
    {
        // deck_data.deck must be non-null; the overload below checks that before calling.
        foreach( SvSortieShipData deck_ship in deck_data.deck )
        {
            if( deck_ship.ship_id == user_ship_id )
            {
                // 自船は刺せる
                int ship_id = UserDataManager.Ships[user_ship_id].ship_id;
                // A mother ship never counts as set, matching the other deck checks.
                if( ShipUtil.IsMotherShip( ship_id ) )
                {
                    continue;
                }

                return true;
            }

        }
        return false;
    }

    // デッキの種類のいずれかのデッキにセットされているか
    public static bool IsSetDeck( int g_type, long user_ship_id )
    {
        if( !UserDataManager.DeckList.ContainsKey( g_type ) )
        {
            return false;
        }

        // Any deck of the type with a non-null deck array that holds the ship counts.
        foreach( SvDeckData deck_data in UserDataManager.DeckList[g_type] )
        {
            if( deck_data.deck != null && IsSetDeck( user_ship_id, deck_data ) )
            {
                return true;
            }
        }
        return false;
    }

    // PvP防衛にセットされているか(防衛に乗っている英雄がいるか)
    public static bool IsSetPvpDeck( long user_ship_id )
    {
        // PvP defense is stored on the heroes, so the ship counts as set when any owned hero names
        // it in defense_user_ship_id.
        foreach( SvUserHeroData hero in UserDataManager.Heroes.Values )
        {
            if( hero.defense_user_ship_id == user_ship_id )
            {
                return true;
            }
        }
        return false;
    }

    // GvG防衛デッキにセットされているか
    public static bool IsSetGvgDeck( long user_ship_id )
    {
        foreach( var location in UserDataManager.GvGDeckList.Values )
        {
            foreach( SvGvGDefenseDeckData deck_data in location.Values )
            {
                foreach( SvSortieShipData deck_ship in deck_data.deck )
                {
                    // Null entries in a GvG defense deck are skipped, and mother ships are not
                    // exempt here.
                    if( deck_ship != null && deck_ship.ship_id == user_ship_id )
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    // 占領戦防衛艦隊にセットされているか
    public static bool IsSetConquestDefenseDeck( long user_ship_id )
    {
        foreach( List<SvSortieShipData> deck in UserDataManager.ConquestDeckList.Values )
        {
            // Any conquest defense list containing the id counts, with no mother ship exception.
            if( deck.Exists( deck_ship => deck_ship.ship_id == user_ship_id ) )
            {
                return true;
            }
        }
        return false;
    }

    // 所持している同じ種類の船の数
    public static int GetShipNum( int ship_id )
    {
        int num = 0;
        foreach( SvShipAllData ship in UserDataManager.Ships.Values )
        {
            // Compares master ship ids, so this counts the owned copies of one ship kind.
            if( ship.ship_id == ship_id )
            {
                num++;
            }
        }
        return num;
    }



    // 属性(Char)
    public static ColorTypeDef GetShipColorType( int ship_id )
    {
        // 船マスタデータ取得
        SvShipData ship_data = BaseDataManager.GetSvShipData( ship_id );
        // The master color number is cast straight to ColorTypeDef.
        return ( ColorTypeDef ) ship_data.color;
    }

    // 属性（OBJ）
    public static string GetShipColorTypeText( ColorTypeDef color )
    {
        return GetShipColorTypeText( ( int ) color );
    }

    // 属性（OBJ）
    public static string GetShipColorTypeText( int color )
    {
        string color_type_text = string.Empty;
        // Colors outside the five listed cases return an empty string.
        switch( ( ColorTypeDef ) color )
        {
            case ColorTypeDef.GREEN:
                color_type_text = Localization.Get( "COLOR_TYPE_GREEN" );
                break;
            case ColorTypeDef.BLUE:
                color_type_text = Localization.Get( "COLOR_TYPE_BLUE" );
                break;
            case ColorTypeDef.RED:
                color_type_text = Localization.Get( "COLOR_TYPE_RED" );
                break;
            case ColorTypeDef.ALL:
                color_type_text = Localization.Get( "COLOR_TYPE_ALL" );
                break;
            case ColorTypeDef.WHITE:
                color_type_text = Localization.Get( "COLOR_TYPE_WHITE" );
                break;
        }
        return color_type_text;
    }

    public static string GetShipName( int ship_id )
    {
        return ShipBase.GetName( ship_id );
    }


    // 最大レベル
    public static int GetShipLevelMax( int ship_id )
    {
        // The maximum level is the length of the master level array; for example, an array of 50
        // entries gives 50.
        Dictionary<int, SvShipData> list = BaseDataManager.GetBaseData().shipList;

        if( list.ContainsKey( ship_id ) )
        {
            return list[ship_id].level.Length;
        }

        // Missing ids log an error, pause the editor and return 0.
        UnityEngine.Debug.LogError( string.Format( "船のLvデータが定義されていません. ship_id:{0}", ship_id ) );
        UnityEngine.Debug.Break();

        return 0;
    }



    /// <summary>
    /// 船レベルアップに必要な設計図ID取得
    /// </summary>
    public static void GetDesingDrawingForNextUpgrade( int ship_id, int ship_lv, out int item_category, out int item_id )
    {
        item_category = 0;
        item_id = 0;
        SvShipLevelData level_data = null;

        // 次のレベルから必要となるデータを探す
        do
        {
            // The search starts at ship_lv itself and walks upward. For example, with ship_lv 5,
            // no item at level 5 and category 3 at level 6, it returns level 6's item. If no level
            // has a requirement before the lookup returns null, both outputs stay 0.
            level_data = BaseDataManager.GetSvShipLevelData( ship_id, ship_lv );
            if( level_data == null )
                break;

            if( level_data.req_item_category > 0 )
            {
                item_category = level_data.req_item_category;
                item_id = level_data.req_item_id;
                break;
            }
            ++ship_lv;

        } while( level_data != null );
    }


    /// <summary>
    /// 船のObject_IDを取得
    /// </summary>
    /// <param name="ship_id"></param>
    /// <param name="ship_lv"></param>
    /// <returns>船のObject_ID配列</returns>
    public static int[] GetShipObjectBaseID( int ship_id, int ship_lv )
    {
        // 船IDから情報取得
        var level_data = DataTableManager.GetLevelData<ClShipLevelData>( ship_id, ship_lv );

        return GetShipObjectBaseID( level_data );
    }

    public static int[] GetShipObjectBaseID( ClShipLevelData level_data )
    {
        List<int> obj_ids = new List<int>();
        // Zero ids are dropped and each sub model is inserted right after its parent. For example,
        // base_obj [10, 0, 20] where 10 has sub model 11 gives [10, 11, 20].
        foreach( int obj_id in level_data.base_obj )
        {
            if( obj_id == 0 )
            {
                continue;
            }

            obj_ids.Add( obj_id );

            // サブモデルがある場合は加える
            ClShipObjectData obj = DataTableManager.GetData<ClShipObjectData>( obj_id );
            // An id with no client row is still kept; only its sub model check is skipped.
            if( obj == null )
            {
                continue;
            }

            // サブモデルがある
            if( obj.sub_ship_obj_id != 0 )
            {
                obj_ids.Add( obj.sub_ship_obj_id );
            }
        }

        return obj_ids.ToArray();
    }

    // 艦装備データ(無ければnull)
    public static CLShipEquipData GetEquipData( int equip_id )
    {
        return DataTableManager.GetData<CLShipEquipData>( equip_id );
    }

    // 艦装備のスキルが有効か: 条件(船のLV以上、指定の装備を同じ船に装備)を全て満たしている
    public static bool IsActiveEquip( CLShipEquipData equip_data, SvShipAllData ship_all_data )
    {
        // Every condition must pass, and an empty condition list passes. condition_values is read
        // at the same index, so it must be at least as long as condition_types.
        for( int i = 0; i < equip_data.condition_types.Length; ++i )
        {
            int value = (int)equip_data.condition_values[i];
            switch( equip_data.condition_types[i] )
            {
                case SHIP_EQUIP_CONDITION_TYPE.LV:
                    // For LV, the ship's level must be at least the value; for example, value 30
                    // fails a level 29 ship.
                    if( ship_all_data.level < value ) return false;
                    break;
                case SHIP_EQUIP_CONDITION_TYPE.EQUIP_ID:
                    // For EQUIP_ID, the value must appear in the ship's skill_id array; other
                    // condition types are not checked.
                    if( Array.IndexOf( ship_all_data.skill_id, value ) < 0 ) return false;
                    break;
            }
        }
        return true;
    }

    // 所持している艦装備の数
    public static int GetShipEquipNum( int equip_id )
    {
        SvShipEquipNumData equip_num;
        // Equipment with no count entry is owned zero times.
        return UserDataManager.ShipEquipNums.TryGetValue( equip_id, out equip_num ) ? equip_num.num : 0;
    }

    // 艦装備スロットの開放情報 (slot: 0始まり、無ければnull)
    public static ShipSlotOpenData GetSlotOpenData( int ship_id, int slot )
    {
        SvShipSlotOpenData data;
        if( !BaseDataManager.GetBaseData().shipSlotOpenList.TryGetValue( ship_id, out data ) )
        {
            return null;
        }
        // slot is zero-based: 0 to 2 map to the slot1 to slot3 columns, and any other value
        // returns null.
        switch( slot )
        {
            case 0: return new ShipSlotOpenData( data.slot1_enable_level, data.slot1_item_id, data.slot1_item_num );
            case 1: return new ShipSlotOpenData( data.slot2_enable_level, data.slot2_item_id, data.slot2_item_num );
            case 2: return new ShipSlotOpenData( data.slot3_enable_level, data.slot3_item_id, data.slot3_item_num );
        }
        return null;
    }

    // 所持船のHPデータ
    private class ShipSaveData
    {
        /// <summary>
        /// Holds the per-facility HP taken from a save record for CalcHP_core. The arrays are
        /// shared with that record, not copied.
        /// </summary>
        public long user_ship_id;
        public int[] basic_facility_hp;
        public int[] add_facility_hp;
    }
}
