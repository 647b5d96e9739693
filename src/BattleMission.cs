/*
 * Reads a quest's battle mission conditions as three slots, tests them against live battle state,
 * and builds localized text for them. CheckMissionFailed, GetMissionTexts and
 * GetMissionFailedTexts each call GetMissions and walk the same slots. The failure text path calls
 * the same predicates that CheckMission uses, so a condition that fails the check is also one that
 * gets listed in the failure text. A slot with an unknown type passes the check and yields empty
 * text, so it adds nothing. Nothing is cached: every call reads the quest data again.
 */
using UnityEngine;

public static class BattleMission
{
    // 任務専用のデバッグ変数
    public static int s_debug_mission_id = 0;
    public static int s_debug_value_1;
    public static int s_debug_value_2;

    /// <summary>
    /// One condition slot. type is cast to BattleMissionTypeDef, and value_1 is that condition's
    /// parameter: a hero count, a number of seconds, a ship id or a damage percent, depending on
    /// the type.
    /// </summary>
    public class Mission
    {
        public int position;
        public int type;
        public int value_1;
        public int value_2;

        public Mission( int p, int t, int v1, int v2 )
        {
            position = p;
            type = t;
            value_1 = v1;
            value_2 = v2;
        }
    }

    // クリア判定フェイズ
    public enum MissionJudgePhase
    {
        SelectQuest,    // クエスト選択（クエスト詳細画面）
        SortieSelect,   // 出撃艦選択
        InBattle,       // 戦闘中
        EndBattle,      // 戦闘終了（戦果画面）
    }


    // クエストから任務データを取得
    private static Mission[] GetMissions( int quest_id )
    {
        // A null result means the quest has no mission data. Every caller treats that as having no
        // conditions. Otherwise the array always holds three entries.
        var mdb = QuestUtil.GetQuestMissionData( quest_id );
        if( mdb != null )
        {
            Mission[] missions = new Mission[3];
            missions[0] = new Mission( mdb.position_1, mdb.type_1, mdb.value1_1, mdb.value2_1 );
            missions[1] = new Mission( mdb.position_2, mdb.type_2, mdb.value1_2, mdb.value2_2 );
            missions[2] = new Mission( mdb.position_3, mdb.type_3, mdb.value1_3, mdb.value2_3 );
            return missions;
        }
        return null;
    }


    //==================================================================================================================
    // 任務失敗判定
    //==================================================================================================================

    // 戦闘中の任務失敗判定
    public static bool CheckMissionFailed( int quest_id, CharaHero[] heros, Ship[] ships, float passed_time, float now_hp_rate )
    {
        // リストの中身の判定を行う
        var m_data = GetMissions( quest_id );
        if( m_data != null && m_data.Length > 0 )
        {
            // The conditions are combined with AND. The first unmet one reports failure at once,
            // and a quest without mission data never fails.
            foreach( var mission in m_data )
            {
                if( !CheckMission( mission, heros, ships, passed_time, now_hp_rate ) ) {
                    return true;
                }
            }
        }

        return false;
    }

    // 判定処理
    private static bool CheckMission( Mission mis, CharaHero[] heros, Ship[] ships, float passed_time, float now_hp_rate )
    {
        // The default branch returns true, so any type not listed here can never fail a battle.
        switch( (BattleMissionTypeDef) mis.type )
        {
            case BattleMissionTypeDef.SURVIVE:
                return IsSurvive( mis.value_1, heros );
            case BattleMissionTypeDef.TIME_LIMIT:
                return IsTimeLimit( mis.value_1, passed_time );
            case BattleMissionTypeDef.SURVIVE_SHIP:
                return IsSurviveShip( mis.value_1, ships );
            case BattleMissionTypeDef.DAMAGE_RATE:
                return IsDamageRateUnder( mis.value_1, now_hp_rate );
            default:
                return true;
        }
    }

    private static bool IsTimeLimit( int seconds, float passed_time )
    {
        // The limit is inclusive. With a limit of 60, a passed_time of 60.0 passes and 60.01
        // fails.
        return passed_time <= seconds;
    }

    private static bool IsSurvive( int survive_count, CharaHero[] heros )
    {
        int s_cnt = 0;
        // Counts the heroes that are alive. With survive_count 3, two live heroes fail the
        // condition. A count of 0 always passes.
        foreach( CharaHero hero in heros )
        {
            if( hero.IsLive() ) {
                s_cnt++;
            }
        }
        return s_cnt >= survive_count;
    }

    private static bool IsSurviveShip( int ship_id, Ship[] ships )
    {
        // Passes if any ship with the matching id is alive. If no ship has that id, the condition
        // fails.
        foreach( Ship ship in ships )
        {
            if( ship.m_ship_id == ship_id && ship.IsLive() ) {
                return true;
            }
        }
        return false;
    }

    private static bool IsDamageRateUnder( int damage_rate, float now_hp_rate )
    {
        // now_hp_rate is treated as a fraction, hence the multiply by 100. With damage_rate 30, at
        // least 70 percent must remain: 0.7 passes and 0.69 fails.
        return now_hp_rate * 100 >= (100 - damage_rate);
    }


    #region 任務テキスト取得
    // 任務テキストを改行付きで出力
    public static string GetMissionTexts( int quest_id )
    {
        string mission_text = string.Empty;

        // リストの中身の判定を行う
        var m_data = GetMissions( quest_id );
        if( m_data != null && m_data.Length > 0 )
        {
            foreach( var mission in m_data )
            {
                string mes = GetMissionText( mission.type, mission.value_1, mission.value_2 );
                if( !string.IsNullOrEmpty( mes ) ) {

                    // Adds a newline before each message except the first, because text that is
                    // still empty gets no separator.
                    Indention( ref mission_text );

                    mission_text += mes;
                }
            }
        }
        return mission_text;
    }

    // 任務テキストを生成する
    public static string GetMissionText( int mission_type, int value_1, int value_2 )
    {
        switch( (BattleMissionTypeDef) mission_type )
        {
            case BattleMissionTypeDef.SURVIVE:
                return GetMissionText_Survive( value_1 );
            case BattleMissionTypeDef.TIME_LIMIT:
                return GetMissionText_TimeLimit( value_1 );
            case BattleMissionTypeDef.SURVIVE_SHIP:
                return GetMissionText_SurviveShip( value_1 );
            case BattleMissionTypeDef.DAMAGE_RATE:
                return GetMissionText_TotalHpOver( value_1 );
        }

        return string.Empty;
    }

    // 「失敗条件」のテキストを改行付きで出力
    public static string GetMissionFailedTexts( int quest_id, CharaHero[] heros, Ship[] ships, float passed_time, float now_hp_rate )
    {
        // The result starts with the header text. Unless that text is empty, every failed
        // condition therefore begins on a new line.
        string mission_text = Localization.Get( "BATTLE_MISSION_FAILED_DIALOG_TEXT" );

        // リストの中身の判定を行う
        var m_data = GetMissions( quest_id );
        if( m_data != null && m_data.Length > 0 )
        {
            foreach( var mission in m_data )
            {
                // Only conditions that currently fail produce text. Each message gets the warning
                // colour after the newline has been added to the accumulated text.
                string mes = GetMissionFailedText( mission, heros, ships, passed_time, now_hp_rate );
                if( !string.IsNullOrEmpty( mes ) ) {

                    Indention( ref mission_text );
                    WarningColor( ref mes );

                    mission_text += mes;
                }
            }
        }
        return mission_text;
    }
    private static string GetMissionFailedText( Mission mis, CharaHero[] heros, Ship[] ships, float passed_time, float now_hp_rate )
    {
        switch( (BattleMissionTypeDef) mis.type )
        {
            case BattleMissionTypeDef.SURVIVE:
                // Each case negates the same predicate that CheckMission uses. A condition that
                // holds falls through to the empty string and is skipped.
                if( !IsSurvive( mis.value_1, heros ) ) {
                    return GetMissionText_Survive( mis.value_1 );
                }
                break;
            case BattleMissionTypeDef.TIME_LIMIT:
                if( !IsTimeLimit( mis.value_1, passed_time ) ) {
                    return GetMissionText_TimeLimit( mis.value_1 );
                }
                break;
            case BattleMissionTypeDef.SURVIVE_SHIP:
                if( !IsSurviveShip( mis.value_1, ships ) ) {
                    return GetMissionText_SurviveShip( mis.value_1 );
                }
                break;
            case BattleMissionTypeDef.DAMAGE_RATE:
                if( !IsDamageRateUnder( mis.value_1, now_hp_rate ) ) {
                    return GetMissionText_TotalHpOver( mis.value_1 );
                }
                break;
        }

        return string.Empty;
    }

    // Survive
    private static string GetMissionText_Survive( int survive_count )
    {
        // The count is formatted into the localized template.
        return string.Format( Localization.Get( "BATTLE_MISSION_SURVIVE" ), survive_count );
    }

    // TimeLimit
    private static string GetMissionText_TimeLimit( int seconds )
    {
        return string.Format( Localization.Get( "BATTLE_MISSION_TIME_LIMIT" ), seconds );
    }

    // Survive Ship
    private static string GetMissionText_SurviveShip( int ship_id )
    {
        // The ship id is shown as the ship's name, not as a number.
        return string.Format( Localization.Get( "BATTLE_MISSION_SURVIVE_SHIP" ), ShipBase.GetName( ship_id ) );
    }

    // Damage Rate
    private static string GetMissionText_TotalHpOver( int hp_rate )
    {
        // The value is the allowed damage percent, the same value_1 that IsDamageRateUnder checks.
        return string.Format( Localization.Get( "BATTLE_MISSION_DAMAGE_RATE" ), hp_rate );
    }

    // 空でなければ改行
    private static void Indention( ref string text )
    {
        // Text is separated only when something is already there. This keeps the output from
        // starting with a blank line.
        if( text != string.Empty ) {
            text += "\n";
        }
    }

    // 警告色に
    private static void WarningColor( ref string text )
    {
        // Recolors the message in place with the LessResource colour type.
        ColorCode.ApplyColor_String( ref text, ColorType.LessResource );
    }

    #endregion
}
