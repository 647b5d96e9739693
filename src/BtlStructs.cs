/// <summary>
/// ソートデータ
/// </summary>
public class SortData
{
    public int idx;         // インデックス
    public float val;       // ソート要素
}

/// <summary>
/// キャラ基礎セットアップ情報
/// </summary>
public class CharaBaseSetupData
{
    public UnityEngine.Vector3 pos;                 // 登場位置
    public int ship_pl_idx;                         // 船詰みするプレイヤーのインデックス
    public int ship_idx;                            // 船の場合は、船のインデックス
    public UnityEngine.Transform parent;            // 親
    /// <summary>
    /// The spawn position of a character that may be re-loaded later is kept here separately from
    /// pos.
    /// </summary>
    public UnityEngine.Vector3 def_pos;             // デフォルト位置（後でつみ変える可能性があるキャラ用はここに登場位置を入れておく）
    public int mast_idx;                            // マストのインデックス
    public int mast_yard_idx;                       // マストの上の帆桁インデックス
    public int node_idx;                            // マスターデータのノードID
    public Team team;                               // 味方orEnemy
    public int team_idx;                            // チーム内の種類
    public float remain_hp_rate;                    // 残りのHP割合
    public BtlUnitOneData unit_data;                // HP
    public float rot_y;                             // 登場回転値
    public bool item_drop;                          // 復活でアイテムを落としたかどうか
}

/// <summary>
/// 雑魚セットアップ情報
/// </summary>
public class CharaSoldierSetupData
{
    public CharaBaseSetupData chara_base_setup;

    public CharaSoldierSetupData()
    {
        // The constructor always creates the nested base data, so chara_base_setup is never null
        // right after construction.
        chara_base_setup = new CharaBaseSetupData();
    }
}

/// <summary>
/// メイントセットアップ情報
/// </summary>
public class CharaHeroSetupData
{
    public CharaBaseSetupData chara_base_setup;

    public CharaHeroSetupData()
    {
        // As with the soldier data, the base setup object is created in the constructor and can be
        // filled in directly.
        chara_base_setup = new CharaBaseSetupData();
    }
}

/// <summary>
/// 攻撃パラメータ
/// </summary>
[System.Serializable]
public class AttackParam
{
    public float power;         // 攻撃アニメ時のアニメ速度パワー
    public float bonus;         // 攻撃アニメ時のボーナス速度
    public float attack_speed;  // 攻撃アニメ時の総合的な速度

    /// <summary>
    /// The empty constructor leaves every field at its language default of zero; Init must be
    /// called to get the multipliers of 1.
    /// </summary>
    public AttackParam()
    {
    }

    public void Init()
    {
        // All three speed factors start at 1. A caller that skips Init gets zeros instead.
        power = 1f;
        bonus = 1f;
        attack_speed = 1f;
    }
}

/// <summary>
/// パッシブパラメータ
/// </summary>
[System.Serializable]
public class PassiveParam
{
    /// <summary>
    /// Init puts rate and multiplier fields at 1, and resist, chance, flag and flat fields at 0 or
    /// false, so each field's starting value tells which kind it is.
    /// </summary>
    public float add_atk_rate;              // 攻撃ダメージの割合
    public float add_atk_spd_rate;          // 攻撃速度
    public float add_ship_atk_rate;         // 操船ダメージの割合
    public float add_ship_atk_spd_rate;     // 操船速度
    public float add_range_rate;            // 射程の割合
    public float add_hit_range_rate;        // 命中射程の割合
    public float add_speed_rate;            // 移動速度の割合
    public float add_guard_rate;            // 防御の割合
    public float percent_damage_cut;        // ダメージフラット値
    public float add_hp_rate;               // HPの増減割合
    public float skill_reload_rate;         // スキルのリロード時間
    public float move_speed_rate;           // 移動（地上系空中系水中系）速度上昇率
    public float swim_speed_rate;           // 水中移動速度上昇率
    public float critical;                  // クリティカル発生割合
    public bool knock_back_off;             // ノックバック無効
    public bool trap_release;               // 沼解除
    public bool trap_invalid;               // 罠無効
    public bool pierce_invalid;             // 状態異常無効
    public float paralysis_resist;          // 麻痺耐性
    public float poison_resist;             // 毒耐性
    public float flame_resist;              // 炎上耐性
    public float debuff_resist;             // デバフ耐性（麻痺毒炎上全部）
    public float provoke_resist;            // 挑発耐性
    public bool force_knock_back;           // 強制的にノックバックさせる
    public float chain_kaihuku;             // 回復率（範囲の味方が回復したら自分もその何％？回復）
    public float chain_charge_skill;        // スキル硬直時間短縮（範囲の味方がスキルを使ったら自分もその何秒？硬直新短縮）
    public float ship_protect_rate;         // 船を守る時の耐性
    public float avoid_rate;                // 回避率
    public bool surehit;                    // かならず命中を受ける
    public bool force_find_target;          // ターゲットリストに登録できないキャラもターゲットにする
    public bool no_change_target;           // ターゲットが変更しない
    public SEARCH_TYPE search_type;         // ターゲットのサーチタイプ
    public BTL_TGT_TYPE tgt_type;           // ターゲット時にそのキャラに対してのターゲット状態かどうかの判別用
    /// <summary>
    /// The four per-type arrays are created with 25 entries in Init and stay null until then.
    /// </summary>
    public float[] damage_rate;             // 陣営ごと属性ごとのダメージ上昇率
    public float[] damage_cut_rate;         // 陣営ごと属性ごとのダメージ減少率
    public float[] damage_cut_ignore_prob;  // 陣営ごとの属性ごとのダメージカット無視確率
    public float[] damage_cut_ignore_prob_ship; // 陣営ごとの属性ごとのダメージカット無視確率（攻撃者が船の場合）
    public float critical_damage_rate;      // クリティカル時のダメージ上昇率
    public float critical_damage_cut_rate;  // クリティカル時のダメージ軽減率
    public float life_drain;                // 与ダメージの吸収割合（ヒーローが攻撃）
    public float life_drain_hero;           // 与ダメージの吸収割合（ヒーローが攻撃）
    public float life_drain_ship;           // 与ダメージの吸収割合（船が攻撃）
    public float stage_paralysis_resist;    // ステージ起因の麻痺のダメージ軽減率
    public float stage_poison_resist;       // ステージ起因の毒のダメージ軽減率
    public float stage_flane_resist;        // ステージ起因の炎上のダメージ軽減率
    public float stage_fog_resist;          // ステージ起因の霧のダメージ軽減率
    public float percent_damage_add;        // フラットダメージ上昇
    public float percent_auto_heal;         // 自動回復
    public float charm_resist;              //魅了無効
    public float hp_barrier_rate;           // バリアのHP割合
    public float add_crew_status_rate;      // 各船員のステータスが増減
    public float laceration_resist;         // 裂傷
    public float blind_resist;              // 盲目
    public float add_ship_hp_rate;          // 船ＨＰ増減割合

    /// <summary>
    /// Init leaves both stacking fields at 0, meaning nothing is stacked until a passive sets them.
    /// </summary>
    public int stack_count_max;             // パッシブによって自身に付与出来る効果を積める数
    public int st_change_id_to_stack;       // パッシブによって上記数積める効果ステータス変化ID

    public float add_healed_rate;           // 回復量増加率

    /// <summary>
    /// The constructor leaves the arrays null, so code that indexes damage_rate before Init would
    /// fail.
    /// </summary>
    public PassiveParam()
    {
    }

    public void Init()
    {
        add_atk_rate = 1f;
        add_atk_spd_rate = 1f;
        add_ship_atk_rate = 1f;
        add_ship_atk_spd_rate = 1f;
        add_range_rate = 1f;
        add_hit_range_rate = 1f;
        add_speed_rate = 1f;
        add_guard_rate = 1f;
        percent_damage_cut = 0f;
        add_hp_rate = 1f;
        skill_reload_rate = 1f;
        move_speed_rate = 1f;
        swim_speed_rate = 1f;
        critical = 0f;
        knock_back_off = false;
        trap_release = false;
        trap_invalid = false;
        pierce_invalid = false;
        paralysis_resist = 0f;
        poison_resist = 0f;
        flame_resist = 0f;
        debuff_resist = 0f;
        provoke_resist = 0f;
        force_knock_back = false;
        chain_kaihuku = 0f;
        chain_charge_skill = 0f;
        ship_protect_rate = 1f;
        avoid_rate = 0f;
        surehit = false;
        force_find_target = false;
        no_change_target = false;
        search_type = SEARCH_TYPE.NONE;
        tgt_type = BTL_TGT_TYPE.NONE;
        // Every Init call allocates new arrays, so any reference taken to the old arrays before
        // the call no longer sees these values.
        damage_rate = new float[ 25 ];
        damage_cut_rate = new float[ 25 ];
        damage_cut_ignore_prob = new float[ 25 ];
        damage_cut_ignore_prob_ship = new float[ 25 ];
        critical_damage_rate = 1f;
        critical_damage_cut_rate = 1f;
        life_drain = 0f;
        life_drain_hero = 0f;
        life_drain_ship = 0f;
        stage_paralysis_resist = 0f;
        stage_poison_resist = 0f;
        stage_flane_resist = 0f;
        stage_fog_resist = 0f;
        percent_damage_add = 0f;
        percent_auto_heal = 0f;
        charm_resist = 0f;
        hp_barrier_rate = 1f;
        add_crew_status_rate = 1f;
        laceration_resist = 0f;
        blind_resist = 0f;
        add_ship_hp_rate = 1f;
        stack_count_max = 0;
        st_change_id_to_stack = 0;
        add_healed_rate = 1f;

        // 全ダメージタイプの値を初期化
        for( int i=0; i<25; i++ )
        {
            damage_rate[ i ] = 1f;
            damage_cut_rate[ i ] = 1f;
			// Both ignore-chance arrays, including the one used when the attacker is a ship, start
			// at 0 for every type.
			damage_cut_ignore_prob[ i ] = 0f;
			damage_cut_ignore_prob_ship[ i ] = 0f;
        }
    }
}

/// <summary>
/// キャラ雑魚パラメータ
/// </summary>
[System.Serializable]
public class CharaSoldierParam
{
    public int hp;                  // HP
    public int shield_hp;           // 耐久ゲージ
    public int max_hp;              // 最大HP
    public int barrier_hp;          // バリアHP
    public int max_barrier_hp;      // 最大バリアHP
    public int atk;                 // 攻撃力
    public float ship_atk_power;    // ドーン時の力
    public float ship_atk_speed;    // ドーン時の速度

    public CharaSoldierParam()
    {
    }

    public void Init()
    {
        // Init starts hp and max_hp at 1, not 0. The barrier maximum is 1 while the current
        // barrier is 0.
        hp = 1;
        shield_hp = 0;
        max_hp = 1;
        barrier_hp = 0;
        max_barrier_hp = 1;
        atk = 0;
        ship_atk_power = 1f;
        ship_atk_speed = 1f;
    }

    /// <summary>
    /// Both the current and maximum barrier are set to the same value; for example, 300 gives 300
    /// of 300.
    /// </summary>
    public void SetBarrierHP( int val )
    {
        max_barrier_hp = val;
        barrier_hp = val;
    }
}

/// <summary>
/// 船パラメータ
/// </summary>
[System.Serializable]
public class ShipObjectParam
{
    public int hp;                  // HP
    public int shield_hp;           // 耐久ゲージ
    public int max_hp;              // 最大HP
    public int barrier_hp;          // バリアHP
    public int max_barrier_hp;      // 最大バリアHP
    public int atk;                 // 攻撃力

    public ShipObjectParam()
    {
    }

    public void Init()
    {
        // The defaults match CharaSoldierParam.Init for the shared fields; this class has no
        // ship-attack power or speed.
        hp = 1;
        shield_hp = 0;
        max_hp = 1;
        barrier_hp = 0;
        max_barrier_hp = 1;
        atk = 0;
    }
}

/// <summary>
/// 船大砲パラメータ
/// </summary>
[System.Serializable]
public class ShipCannonParam
{
    /// <summary>
    /// It has no Init, so atk starts at 0 until it is assigned.
    /// </summary>
    public int atk;                 // 攻撃力

    public ShipCannonParam()
    {
    }
}

/// <summary>
/// 船詰みパラメータ
/// </summary>
[System.Serializable]
public class ShipParam
{
    /// <summary>
    /// It has no Init, so hp and max_hp both start at 0.
    /// </summary>
    public int hp;                  // HP
    public int max_hp;              // 最大HP

    public ShipParam()
    {
    }
}

/// <summary>
/// スプライトエフェクトストック構造体
/// </summary>
public class SpriteDispStock
{
    public BTL_SPRITE sprite_id;                    // スプライト種類
    public SPRITE_DISP_STATE state;                 // エフェクトの生存ステート
    public int sprite_idx;                          // エフェクトのインデックス
    public UnityEngine.Vector3 offset_pos;          // キャラ足元から見たオフセット値
    public float disp_timer;                        // 表示タイマー

    public void Init()
    {
        sprite_id = BTL_SPRITE.NONE;
        state = SPRITE_DISP_STATE.NONE;
        // Init uses -1 for "no index" here, unlike the other fields, which reset to zero or NONE.
        sprite_idx = -1;
        offset_pos = UnityEngine.Vector3.zero;
        disp_timer = 0f;
    }
}

/// <summary>
/// 船の情報（マスターから持ってきて必要な情報がまとめられている）
/// </summary>
[System.Serializable]
public class BtlStartShipData
{
    public string name;                             // 船の名前（開発用）
    public BTL_SHIP_TYPE btl_ship_type;             //戦艦タイプ単一戦艦(船ではない):0  味方:1  エネミー:2
    public int btl_ship_id;                         // 船のID
    public int preset_id;                           // 編成ID
    public int[] team_id;                           // 編成
    public UnityEngine.Vector3 initial_pos_offset;  // 初期位置のオフセット値
    /// <summary>
    /// This is a per-frame amount, so the resulting movement depends on the frame count rather than
    /// real time.
    /// </summary>
    public float speed;                             // 1フレーム当たりのスピード
    public float curve;                             // 曲がる割合
    [UnityEngine.HideInInspector]
    public SvShipAllData ship_all_data;             // 詳細情報
}

/// <summary>
/// プレイヤーの情報（マスターから持ってきて必要な情報がまとめられている）
/// </summary>
[System.Serializable]
public class BtlStartPlayerData
{
    public string name;                             // プレイヤーの名前（開発用）
    public BtlStartShipData[] ship_data;            // プレイヤーの乗っている船の配列
    /// <summary>
    /// This is a zero-based index into ship_data and must be less than its length.
    /// </summary>
    public int active_ship_idx;                     // プレイヤーの乗っている船の配列IDを指定（ 0 から始まっている ）
    public UnityEngine.Vector3 init_pos;            // 初期位置
    public float init_dir;                          // 初期方向（ y軸 ）
    public SvFriendProfileData helper_data;         // フレンドヘルパーデータ
    public AD_TYPE hero_ad_type;                    // 通常(1)AI(2)放置(3)
    public bool ship_atk;                           // true=>リンクス取得+船攻撃 / false=>リンクス無し+船攻撃無し
                                                    // デフォルトはfalse

    public BtlStartPlayerData()
    {
        // The constructor selects the first ship by default and disables ship attacks until set
        // otherwise.
        active_ship_idx = 0;
        ship_atk = false;
    }
}
