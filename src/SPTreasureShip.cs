/*
 * Marks a Ship subclass as the territory-battle treasure ship and supplies one SvShipAllData
 * record for it, built on first access and shared by all callers.
 */
using UnityEngine;


public class SPTreasureShip : Ship
{
    private const int TREASURE_SHIP_ID = 70060000;

    /// 宝船データ.
    private static SvShipAllData s_treasure_ship = null;
    public static SvShipAllData SP_TREASURE_SHIP
    {
        get {
            // Built once and reused, so every caller gets the same instance and a change made
            // through one is seen by all; it carries TREASURE_SHIP_ID as ship_id, level 1, zeroed
            // positions and empty soldier and object arrays.
            if ( s_treasure_ship == null )
            {
                s_treasure_ship = new SvShipAllData
                {
                    ship_id = TREASURE_SHIP_ID,
                    level = 1,
                    key = 0,
                    pos_x = 0.0f,
                    pos_y = 0.0f,
                    atk_pos_x = 0.0f,
                    atk_pos_y = 0.0f,
                    sortie_index = -1,			// 出撃インデックス.
                    is_building = 0,			// 建造中フラグ.
                    soldiers = new SvSoldierTeamObj[0],
                    objdata = new SvShipObjectOne[0],
                    last_build_start_time = 0,	// 前回建造開始時刻.
                    last_build_end_time = 0,	// 前回建造終了時刻.
                    is_drop = 1,				// ゲーム開始時にoid_objから配置するか.
                };
            }
            return s_treasure_ship;
        }
    }



    /// 領地戦で利用する宝を積んだ宝船かどうか
    public override bool IsSPTreasureShip() { return true; }
}
