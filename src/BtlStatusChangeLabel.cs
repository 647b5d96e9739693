/*
 * Shows a floating label above a battle object when one of its stats changes: an up or down arrow
 * icon followed by a localized stat name. The two static IsDrawStatus overloads take a passive
 * type or a status-change type plus its multiplier and work out the direction, the text and the
 * label category. They then hide some categories depending on the owner. Set configures a spawned
 * instance with that result. The manager calls Exec every frame; it follows the owner, counts
 * m_timer down to clear m_flag, and has the manager destroy the label once the owner is dead or
 * the animation has stopped.
 */
using UnityEngine;

public class BtlStatusChangeLabel : BtlSpriteBase
{
    public float LABEL_TIME;            // 表示時間
    /// <summary>
    /// Set makes this true and Exec makes it false, either when m_timer runs out or when the owner
    /// dies. The manager's CheckPlayingLabel reads it, so a new label for the same owner can spawn
    /// while this one is still animating.
    /// </summary>
    public bool m_flag;                 // 生存フラグ

    public UICustomLabel m_label;       // Bitmap Label
    public Color m_up_top;              // 上昇グラデーションカラー・上
    public Color m_up_btm;              // 上昇グラデーションカラー・下
    public Color m_down_top;            // 下落グラデーションカラー・上
    public Color m_down_btm;            // 下落グラデーションカラー・下
    public Animation m_anim;            // 上下どっちを表示するかのアニメーション

    public BtlObject m_owner;           // 持ち主
    public float m_scale;               // 表示スケール
    public float m_offset_y;            // Y軸に対するオフセット値
    public ST_CHANGE_LABEL_TYPE m_type; // 能力値変動ラベルタイプ

    /// <summary>
    /// Set starts it at LABEL_TIME and Exec lowers it by the constant frame time each call. It only
    /// controls m_flag, not when the object is destroyed.
    /// </summary>
    public float m_timer;               // 生存時間のタイマー

    /// <summary>
    /// 能力値変動ラベルタイプ設定
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="up"></param>
    /// <param name="str"></param>
    public void Set( BtlObject owner, bool up, string str )
    {
        // Colour and animation are both picked from the same up flag, so the gradient and the
        // arrow motion always agree with the icon SetText chooses.
        SetColor( up );
        SetAnim( up );

        m_label.SetTagText( SetText( up, str ) );

        m_owner = owner;

        // Position is reset to the local origin here, but Exec overwrites the world position on
        // its first call, so this only matters until then.
        this.transform.localPosition = Vector3.zero;
        // m_scale is a uniform factor; for example 1.5 gives a local scale of (1.5, 1.5, 1.5).
        this.transform.localScale = Vector3.one * m_scale;

        // The timer and flag must be set before the manager's next CheckPlayingLabel pass;
        // otherwise a second queued request for the same owner could spawn in the same frame.
        m_timer = LABEL_TIME;
        m_flag = true;

        CalcBillboard();
    }

    /// <summary>
    /// ライフサイクル
    /// </summary>
    public override void Exec()
    {
        // 持ち主が死んでた場合は、自分もデストロイ
        if( !m_owner.IsLive() ){
            // The flag is cleared before Destroy removes this label from the manager's list, so a
            // request check made during the same frame does not count it as playing.
            m_flag = false;
            BtlMain.GetBtlMain().m_sprite_manager.m_status_change_mgr.Destroy( this );
            // Returning here is required because the owner is no longer live, and the code below
            // would still read its position.
            return;
        }

        // 位置を持ち主に合わせて変更
        Vector3 pos = m_owner.GetPosition();
        // Only the Y axis is offset, so the label stays directly above the owner; with the owner
        // at y = 2 and m_offset_y = 1.5 it sits at y = 3.5.
        pos.y += m_offset_y;
        this.transform.position = pos;

        // A fixed per-frame step is subtracted rather than a measured delta. The countdown
        // therefore depends on how many times Exec runs, not on real elapsed time.
        m_timer -= BtlFunc.GetFrameTimeConst();
        // Once the timer has run out, m_flag stays false; no later step sets it back.
        if( m_timer <= 0f ) m_flag = false;

        // エフェクトが終わったのらデストロイ
        if( !m_anim.isPlaying ){
            // The label's life ends when the animation stops, not when the timer ends, so a label
            // whose flag is already false can remain on screen.
            BtlMain.GetBtlMain().m_sprite_manager.m_status_change_mgr.Destroy( this );
        }
    }

    /// <summary>
    /// 能力値表示チェック（パッシブ発動時）
    /// </summary>
    /// <param name="up"></param>
    /// <param name="str"></param>
    /// <param name="type"></param>
    /// <param name="obj"></param>
    /// <param name="passive_type"></param>
    /// <param name="val"></param>
    /// <returns></returns>
    public static bool IsDrawStatus( out bool up, out string str, out ST_CHANGE_LABEL_TYPE type, BtlObject obj, PASSIVE_TYPE passive_type, float val )
    {
        // The out values start as "nothing to draw", so a passive type that no case matches
        // returns false with up false, an empty string and NONE.
        bool exist = false;
        up = false;
        str = string.Empty;
        type = ST_CHANGE_LABEL_TYPE.NONE;

        switch( passive_type )
        {
        case PASSIVE_TYPE.ATTACK_CHANGE:
            exist = true;
            // A value of 1 or more counts as a rise: 1.2 gives an up arrow, 0.8 gives a down
            // arrow, and exactly 1 also gives up.
            up = ( 1f <= val );
            str = Localization.Get( "BTL_ST_ATK" );
            type = ST_CHANGE_LABEL_TYPE.ATTACK;
            break;

        case PASSIVE_TYPE.ATK_SPD_CHANGE:
            exist = true;
            up = ( 1f <= val );
            str = Localization.Get( "BTL_ST_ATK_SPD" );
            type = ST_CHANGE_LABEL_TYPE.SPEED;
            break;

        case PASSIVE_TYPE.RANGE_CHANGE:
            exist = true;
            up = ( 1f <= val );
            str = Localization.Get( "BTL_ST_RANGE" );
            type = ST_CHANGE_LABEL_TYPE.RANGE;
            break;

        case PASSIVE_TYPE.HIT_RANGE_CHANGE:
            exist = true;
            up = ( 1f <= val );
            str = Localization.Get( "BTL_ST_HIT_RANGE" );
            // Both range and hit range share the RANGE category. For the manager's duplicate check
            // they are therefore the same kind of request for an owner.
            type = ST_CHANGE_LABEL_TYPE.RANGE;
            break;

        case PASSIVE_TYPE.SPEED_CHANGE:
            exist = true;
            up = ( 1f <= val );
            str = Localization.Get( "BTL_ST_SPD" );
            type = ST_CHANGE_LABEL_TYPE.SPEED;
            break;

        case PASSIVE_TYPE.GUARD_CHANGE:
            exist = true;
            // The comparison is inverted for guard: 0.8 gives an up arrow and 1.2 a down arrow,
            // and exactly 1 counts as down.
            up = ( 1f > val );
            str = Localization.Get( "BTL_ST_GUARD" );
            type = ST_CHANGE_LABEL_TYPE.GUARD;
            break;

        case PASSIVE_TYPE.HOUGEKI_TEC_CHANGE:
            exist = true;
            up = ( 1f <= val );
            str = Localization.Get( "BTL_ST_HOUGEKI_TEC" );
            type = ST_CHANGE_LABEL_TYPE.HOUGEKI_TEC;
            break;

        case PASSIVE_TYPE.SOUTEN_TEC_CHANGE:
            exist = true;
            up = ( 1f <= val );
            str = Localization.Get( "BTL_ST_SOUTEN_TEC" );
            type = ST_CHANGE_LABEL_TYPE.SOUTEN_TEC;
            break;

        // Every ally and enemy HP passive, whatever colour or role filter it has, falls into the
        // same HP text and category.
        case PASSIVE_TYPE.MIKATA_CHARA_HP:
        case PASSIVE_TYPE.MIKATA_COLOR_RED_CHARA_HP:
        case PASSIVE_TYPE.MIKATA_COLOR_BLUE_CHARA_HP:
        case PASSIVE_TYPE.MIKATA_COLOR_GREEN_CHARA_HP:
        case PASSIVE_TYPE.MIKATA_COLOR_WHITE_CHARA_HP:
        case PASSIVE_TYPE.MIKATA_CANNONEER_HP:
        case PASSIVE_TYPE.MIKATA_NOT_CANNONEER_HP:
        case PASSIVE_TYPE.MIKATA_CLOSE_CHARA_HP:
        case PASSIVE_TYPE.MIKATA_LONG_CHARA_HP:
        case PASSIVE_TYPE.TEKI_CHARA_HP:
        case PASSIVE_TYPE.TEKI_COLOR_RED_CHARA_HP:
        case PASSIVE_TYPE.TEKI_COLOR_BLUE_CHARA_HP:
        case PASSIVE_TYPE.TEKI_COLOR_GREEN_CHARA_HP:
        case PASSIVE_TYPE.TEKI_COLOR_WHITE_CHARA_HP:
        case PASSIVE_TYPE.TEKI_CANNONEER_HP:
        case PASSIVE_TYPE.TEKI_NOT_CANNONEER_HP:
        case PASSIVE_TYPE.TEKI_CLOSE_CHARA_HP:
        case PASSIVE_TYPE.TEKI_LONG_CHARA_HP:
        case PASSIVE_TYPE.HP_CHANGE:
            exist = true;
            up = ( 1f <= val );
            str = Localization.Get( "BTL_ST_HP" );
            type = ST_CHANGE_LABEL_TYPE.HP;
            break;

        case PASSIVE_TYPE.HEALED_RATE_UP:
            exist = true;
            up = ( 1f <= val );
            str = Localization.Get( "BTL_ST_HEALED" );
            type = ST_CHANGE_LABEL_TYPE.HEALED;
            break;
        }

        // 特定の名前キャラのみ表示に登録（マスト達かどうかで表示を出し分け）
        {
            // This second switch can only clear exist, never set it. Types left out of it, such as
            // guard, HP and healed, stay visible for every owner.
            bool had_weapon = BtlFunc.IsShipObjectHadWeapon( obj );

            switch( passive_type )
            {
            case PASSIVE_TYPE.ATTACK_CHANGE:
                // The attack, attack-speed, range and hit-range labels are hidden when
                // BtlFunc.IsShipObjectHadWeapon reports false for the owner.
                if( !had_weapon ) exist = false;
                break;

            case PASSIVE_TYPE.ATK_SPD_CHANGE:
                if( !had_weapon ) exist = false;
                break;

            case PASSIVE_TYPE.RANGE_CHANGE:
                if( !had_weapon ) exist = false;
                break;

            case PASSIVE_TYPE.HIT_RANGE_CHANGE:
                if( !had_weapon ) exist = false;
                break;

            case PASSIVE_TYPE.SPEED_CHANGE:
                // The movement-speed and technique labels are hidden for any owner that is a
                // ShipObject, regardless of weapons.
                if( obj is ShipObject ) exist = false;
                break;

            case PASSIVE_TYPE.HOUGEKI_TEC_CHANGE:
                if( obj is ShipObject ) exist = false;
                break;

            case PASSIVE_TYPE.SOUTEN_TEC_CHANGE:
                if( obj is ShipObject ) exist = false;
                break;
            }
        }

        // When this returns false the out values are still filled for matched types. Callers
        // should check the result before using them.
        return exist;
    }

    /// <summary>
    /// 能力値表示チェック（ステータス変化タイプ時）
    /// </summary>
    /// <param name="up"></param>
    /// <param name="str"></param>
    /// <param name="type"></param>
    /// <param name="obj"></param>
    /// <param name="st_type"></param>
    /// <param name="val"></param>
    /// <returns></returns>
    public static bool IsDrawStatus( out bool up, out string str, out ST_CHANGE_LABEL_TYPE type, BtlObject obj, STATUS_CHANGE_TYPE st_type, float val )
    {
        // As in the passive overload, an unmatched status-change type leaves the "nothing to draw"
        // defaults and returns false.
        bool exist = false;
        up = false;
        str = string.Empty;
        type = ST_CHANGE_LABEL_TYPE.NONE;

        switch( st_type )
        {
        // 攻撃力UP
        case STATUS_CHANGE_TYPE.ATK_UP:
        case STATUS_CHANGE_TYPE.ATK_UP_STATIC:
            exist = true;
            up = ( 1f <= val );
            str = Localization.Get( "BTL_ST_ATK" );
            type = ST_CHANGE_LABEL_TYPE.ATTACK;
            break;

        // 移動速度UP
        case STATUS_CHANGE_TYPE.SPD_UP:
        case STATUS_CHANGE_TYPE.SPD_UP_STATIC:
            exist = true;
            up = ( 1f <= val );
            str = Localization.Get( "BTL_ST_SPD" );
            type = ST_CHANGE_LABEL_TYPE.SPEED;
            break;

        // 攻撃速度UP
        case STATUS_CHANGE_TYPE.ATK_SPD_UP:
        case STATUS_CHANGE_TYPE.ATK_SPD_UP_STATIC:
            exist = true;
            up = ( 1f <= val );
            str = Localization.Get( "BTL_ST_ATK_SPD" );
            type = ST_CHANGE_LABEL_TYPE.SPEED;
            break;

        // 防御力UP
        case STATUS_CHANGE_TYPE.GUARD_UP:
        case STATUS_CHANGE_TYPE.GUARD_UP_STATIC:
            exist = true;
            // Guard uses the same inverted test as in the passive overload: a multiplier below 1
            // is shown as an up arrow.
            up = ( 1f > val );
            str = Localization.Get( "BTL_ST_GUARD" );
            type = ST_CHANGE_LABEL_TYPE.GUARD;
            break;

        // 砲の技量UP
        case STATUS_CHANGE_TYPE.HOUGEKI_TEC_UP:
        case STATUS_CHANGE_TYPE.HOUGEKI_TEC_UP_STATIC:
            exist = true;
            up = ( 1f <= val );
            str = Localization.Get( "BTL_ST_HOUGEKI_TEC" );
            type = ST_CHANGE_LABEL_TYPE.HOUGEKI_TEC;
            break;

        // 雷撃の技量UP
        case STATUS_CHANGE_TYPE.SOUTEN_TEC_UP:
        case STATUS_CHANGE_TYPE.SOUTEN_TEC_UP_STATIC:
            exist = true;
            up = ( 1f <= val );
            str = Localization.Get( "BTL_ST_SOUTEN_TEC" );
            type = ST_CHANGE_LABEL_TYPE.SOUTEN_TEC;
            break;

        // 攻撃力DOWN
        case STATUS_CHANGE_TYPE.ATK_DOWN:
            exist = true;
            // The DOWN cases use the same threshold as the UP cases. The arrow comes from val, not
            // from the enum name, so ATK_DOWN with val 1.1 would still show up.
            up = ( 1f <= val );
            str = Localization.Get( "BTL_ST_ATK" );
            type = ST_CHANGE_LABEL_TYPE.ATTACK;
            break;

        // 移動速度DOWN
        case STATUS_CHANGE_TYPE.SPD_DOWN:
            exist = true;
            up = ( 1f <= val );
            str = Localization.Get( "BTL_ST_SPD" );
            type = ST_CHANGE_LABEL_TYPE.SPEED;
            break;

        // 攻撃速度DOWN
        case STATUS_CHANGE_TYPE.ATK_SPD_DOWN:
            exist = true;
            up = ( 1f <= val );
            str = Localization.Get( "BTL_ST_ATK_SPD" );
            type = ST_CHANGE_LABEL_TYPE.SPEED;
            break;

        // 防御力DOWN
        case STATUS_CHANGE_TYPE.GUARD_DOWN:
            exist = true;
            up = ( 1f > val );
            str = Localization.Get( "BTL_ST_GUARD" );
            type = ST_CHANGE_LABEL_TYPE.GUARD;
            break;

        // 砲の技量DOWN
        case STATUS_CHANGE_TYPE.HOUGEKI_TEC_DOWN:
            exist = true;
            up = ( 1f <= val );
            str = Localization.Get( "BTL_ST_HOUGEKI_TEC" );
            type = ST_CHANGE_LABEL_TYPE.HOUGEKI_TEC;
            break;

        // 雷撃の技量DOWN
        case STATUS_CHANGE_TYPE.SOUTEN_TEC_DOWN:
            exist = true;
            up = ( 1f <= val );
            str = Localization.Get( "BTL_ST_SOUTEN_TEC" );
            type = ST_CHANGE_LABEL_TYPE.SOUTEN_TEC;
            break;

        // 射程UP
        case STATUS_CHANGE_TYPE.RANGE_CHANGE:
            exist = true;
            up = ( 1f <= val );
            str = Localization.Get( "BTL_ST_RANGE" );
            type = ST_CHANGE_LABEL_TYPE.RANGE;
            break;

        // 命中射程UP
        case STATUS_CHANGE_TYPE.HIT_RANGE_CHANGE:
            exist = true;
            up = ( 1f <= val );
            str = Localization.Get( "BTL_ST_HIT_RANGE" );
            type = ST_CHANGE_LABEL_TYPE.RANGE;
            // Hit range is given the RANGE category, the same as plain range.
            break;

        // 被ダメージによる攻撃力 UP
        case STATUS_CHANGE_TYPE.ATK_UP_BY_DAMAGED:
        case STATUS_CHANGE_TYPE.ATK_UP_BY_DAMAGED_STATIC:
            exist = true;
            up = ( 1f <= val );
            // This shares the ATTACK category with ordinary attack changes but uses its own text
            // key.
            str = Localization.Get( "BTL_ST_ATK_BY_DAMAGED" );
            type = ST_CHANGE_LABEL_TYPE.ATTACK;
            break;

        // キャラ用
        // 攻撃力UP
        case STATUS_CHANGE_TYPE.STAGE_ATK_UP:
            exist = true;
            up = ( 1f <= val );
            str = Localization.Get( "BTL_ST_ATK" );
            type = ST_CHANGE_LABEL_TYPE.ATTACK;
            break;

        // 移動速度UP
        case STATUS_CHANGE_TYPE.STAGE_SPD_UP:
            exist = true;
            up = ( 1f <= val );
            str = Localization.Get( "BTL_ST_SPD" );
            type = ST_CHANGE_LABEL_TYPE.SPEED;
            break;

        // 防御力UP
        case STATUS_CHANGE_TYPE.STAGE_GUARD_UP:
            exist = true;
            up = ( 1f > val );
            str = Localization.Get( "BTL_ST_GUARD" );
            type = ST_CHANGE_LABEL_TYPE.GUARD;
            break;

        // ナイトメア
        case STATUS_CHANGE_TYPE.STAGE_BUFF_UP:
            exist = true;
            // Only this case uses 0 as its threshold: any positive value gives up, and 0 or below
            // gives down.
            up = ( 0f < val );
            str = Localization.Get( "BTL_ST_STAGE_BUFF_UP" );
            type = ST_CHANGE_LABEL_TYPE.STAGE_BUFF_UP;
            break;

        //回復量UP（敵対象）
        case STATUS_CHANGE_TYPE.HEALED_UP:
        case STATUS_CHANGE_TYPE.HEALED_UP_STATIC:
            exist = true;
            up = ( 1f <= val );
            str = Localization.Get( "BTL_ST_HEALED" );
            type = ST_CHANGE_LABEL_TYPE.HEALED;
            break;
        }

        // 特定の名前キャラのみ表示に登録（マスト達かどうかで表示を出し分け）
        {
            // The filter repeats the passive overload's rules; the static variants are grouped
            // with their base types.
            bool had_weapon = BtlFunc.IsShipObjectHadWeapon( obj );

            switch( st_type )
            {
            case STATUS_CHANGE_TYPE.ATK_UP:
            case STATUS_CHANGE_TYPE.ATK_UP_STATIC:
                if( !had_weapon ) exist = false;
                break;

            case STATUS_CHANGE_TYPE.SPD_UP:
            case STATUS_CHANGE_TYPE.SPD_UP_STATIC:
                if( obj is ShipObject ) exist = false;
                break;

            case STATUS_CHANGE_TYPE.ATK_SPD_UP:
            case STATUS_CHANGE_TYPE.ATK_SPD_UP_STATIC:
                if( !had_weapon ) exist = false;
                break;

            case STATUS_CHANGE_TYPE.RANGE_CHANGE:
                if( !had_weapon ) exist = false;
                break;

            case STATUS_CHANGE_TYPE.HIT_RANGE_CHANGE:
                if( !had_weapon ) exist = false;
                break;

            case STATUS_CHANGE_TYPE.HOUGEKI_TEC_UP:
            case STATUS_CHANGE_TYPE.HOUGEKI_TEC_UP_STATIC:
                if( obj is ShipObject ) exist = false;
                break;

            case STATUS_CHANGE_TYPE.SOUTEN_TEC_UP:
            case STATUS_CHANGE_TYPE.SOUTEN_TEC_UP_STATIC:
                if( obj is ShipObject ) exist = false;
                break;

            case STATUS_CHANGE_TYPE.ATK_DOWN:
                if( !had_weapon ) exist = false;
                break;

            case STATUS_CHANGE_TYPE.SPD_DOWN:
                if( obj is ShipObject ) exist = false;
                break;

            case STATUS_CHANGE_TYPE.ATK_SPD_DOWN:
                if( !had_weapon ) exist = false;
                break;

            case STATUS_CHANGE_TYPE.HOUGEKI_TEC_DOWN:
                if( obj is ShipObject ) exist = false;
                break;

            case STATUS_CHANGE_TYPE.SOUTEN_TEC_DOWN:
                if( obj is ShipObject ) exist = false;
                break;

            case STATUS_CHANGE_TYPE.ATK_UP_BY_DAMAGED:
            case STATUS_CHANGE_TYPE.ATK_UP_BY_DAMAGED_STATIC:
                if( !had_weapon ) exist = false;
                break;

            case STATUS_CHANGE_TYPE.STAGE_ATK_UP:
                // The stage attack and stage speed changes follow the same weapon and ship rules.
                // Stage guard and stage buff are never hidden.
                if( !had_weapon ) exist = false;
                break;

            case STATUS_CHANGE_TYPE.STAGE_SPD_UP:
                if( obj is ShipObject ) exist = false;
                break;
            }
        }

        return exist;
    }

    /// <summary>
    /// 文字列を作成（アイコン＋名称）
    /// </summary>
    /// <param name="up"></param>
    /// <param name="str"></param>
    string SetText( bool up, string str )
    {
        // For example, up true with the localized attack name gives the up-arrow icon tag followed
        // directly by that name, with no separator, ready for SetTagText.
        string s = string.Empty;

        if( up ){
            s = "<icon=font_status_up_arrow_icon_32>";
        } else {
            s = "<icon=font_status_down_arrow_icon_32>";
        }

        s += str;

        return s;
    }

    /// <summary>
    /// 色のセット
    /// </summary>
    /// <param name="up"></param>
    void SetColor( bool up )
    {
        // The four gradient colours are inspector fields. Whichever pair is not chosen is left
        // untouched on the label.
        if( up ){
            m_label.gradientTop = m_up_top;
            m_label.gradientBottom = m_up_btm;
        } else {
            m_label.gradientTop = m_down_top;
            m_label.gradientBottom = m_down_btm;
        }
    }

    /// <summary>
    /// エフェクトアニメのセット
    /// </summary>
    /// <param name="up"></param>
    void SetAnim( bool up )
    {
        // The clip names must match clips on m_anim. Exec ends the label when isPlaying turns
        // false, so a clip that does not play would end the label on the next Exec.
        if( up ){
            m_anim.Play( "BattleStatusUp" );    // 上
        } else {
            m_anim.Play( "BattleStatusDown" );  // 下
        }
    }
}
