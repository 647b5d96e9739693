/// <summary>
/// Holds battle tuning values as public static fields with no methods, so battle code reads each
/// setting directly as BtlDef.NAME. No field is const or readonly, so any caller can overwrite a
/// value at run time and every later reader sees the new value. Static initializers run once, in
/// declaration order, which matters for the frame times derived from the frame rates. The groups
/// cover counts and buffer sizes, movement and physics rates, timing windows, damage and heal
/// limits, test switches and asset folder paths.
/// </summary>
public class BtlDef	//!< 戦闘定義
{
	// ---------キャッシュ---------
	#region キャッシュ
    #endregion

    // ---------関数---------
    #region 関数
    #endregion
    
    // ---------定義---------
    #region 定義
	#region 設定

	public static int PLAYER_MAX = 2;				//!< プレイヤーの数（プレイヤー+味方）
	/// <summary>
	/// Only a plain bool alias for true; comparing a result against it works only while no code
	/// reassigns the field.
	/// </summary>
	public static bool RET_OK = true;				//!< 判定結果:OK
	public static bool RET_NG = false;				//!< 判定結果:NG
	/// <summary>
	/// Because the invalid marker is 0, an int ID field left at its default value already reads as
	/// invalid.
	/// </summary>
	public static int INVALID = 0;					//!< 無効なID
	public static float STATUS_BONUS_RATE = 1.0f;	//!< ステータス倍率の初期値(100%)
	public static int SHIP_MAX = 10;				//!< 船の数
	public static int HERO_MAX = 10;				//!< ヒーローの数
	public static int FLY_MAX = 900;				//!< 飛んで行くものバッファ数
	public static float GRAVITY = 100f;				//!< 重力定数
	public static float FLY_GRAVITY_RATE = 0.1f;	//!< 飛んで行くものの重力影響率
	public static int BASE_FRAME_RATE = 30;			//!< 基本フレームレート
	public static int FRAME_RATE = 30;				//!< フレームレート(基本形30fps)
	/// <summary>
	/// Computed once when the type initializes: 1.0f/30 gives about 0.0333 seconds. Writing
	/// FRAME_RATE later does not update this field. It must stay below FRAME_RATE, or it would read
	/// 0 and 1.0f/0 would give float infinity.
	/// </summary>
	public static float FRAME_TIME = 1.0f/FRAME_RATE;		//!< 1フレーム時間
	/// <summary>
	/// Derived from BASE_FRAME_RATE rather than FRAME_RATE, so it stays at 1/30 second even if
	/// FRAME_RATE is changed.
	/// </summary>
	public static float FRAME_TIME_CONST = 1.0f/BASE_FRAME_RATE;	//!< 1フレーム時間（30固定）
	/// <summary>
	/// Being an int, this allows only whole multiples such as 1 or 2; GAME_SPEED below is a float
	/// and can hold fractional speeds.
	/// </summary>
	public static int TIME_SPEED = 1;	//!< 時間の倍速  1なら標準
	public static float GAME_SPEED = 1f;			//!< ゲーム倍速
	public static int EXCEL_FRAME_RATE = 30;		//!< エクセルデータタイム用フレームレート

	//-----速度-----
	public static float CHARA_SPEED_BRAKE = 0.8f;	//!< キャラの減速率
	/// <summary>
	/// These per-attack caps sit below the shared pools. For example, FLY_MAX of 900 leaves room
	/// for 180 attacks that each use the full 5 fly slots.
	/// </summary>
	public static int ATTACK_FLY_ONE_MAX = 5;		//!< 攻撃の実体が作る飛んで行くものバッファ数
	public static int ATTACK_HIT_ONE_MAX = 5;		//!< 攻撃の実体が作る攻撃当り判定
	public static int ATTACK_EFF_ONE_MAX = 8;
	//-----bullet-----
	public static int CANNON_MAX = 8;				//!< 大砲数
	public static int EFF_STOCK_CHARA_MAX = 10;		//!< キャラエフェクト最大数
	public static int EFF_STOCK_SHIP_OBJ_MAX = 10;	//!< 船ObjエフェクトストックMax
	public static int EFF_STOCK_FLY_OBJ_MAX = 10;	//!< 飛んで行くものエフェクトストックMax
	public static int EFF_STOCK_SHIP_MAX = 10;		//!< 船エフェクトストックMax
	public static int EFF_STOCK_CANNON_MAX = 10;		//!< 大砲エフェクトストックMax
	public static int EFF_STOCK_STAGE_EFFECT_MAX = 20;	//!< ステージエフェクトストックMax
	public static int BRIDGE_MAX = 3;						//!< 橋の最大数
	public static int DAMAGE_DATA_MAX = 10;					//!< バトルログ:ダメージデータ最大数
	public static int SPRITE_DISP_STOCK_DEFAULT = 1;		//!< デフォルト1個用意しておく

	public static int STATUS_COUNT_MAX = 70;		//!< ステータス表示のカウント数
	//-------
	public static float OCEAN_MOVE_RATE = 0.8f;			//!< 海上での移動ペナルティ
	/// <summary>
	/// The value 0.5 halves movement speed, so 10 units per second becomes 5 while the reduction
	/// applies.
	/// </summary>
	public static float JUMP_LANDING_SPEED_RATE = 0.5f;	//!< ジャンプ後の低速移動率
	public static float OCEAN_JUMP_SPEED_RATE = 0.5f;	//!< 空を自由に動けない船の空にいるときの低速移動率
	public static float DRAGON_JUMP_SPEED_RATE = 0.6f;	//!< ジャンプ中転生
	public static float SHIP_HALF_BROKEN_RATE = 0.5f;	//!< 船の半壊判定基準
	public static float SHIP_BURN_RATE = 0.5f;	//!< 船の炎上判定基準
	public static int MOVE_PATH_MAX = 50;	//!< 経路最大数

	public static int SHIP_GRID_BASE_HEIGHT_SIZE = 1;	//!< 船のグリッド高さ単位

	/// <summary>
	/// The rise speed of 50 is higher than the fall speed of 30 below, so a one-step jump climbs
	/// faster than it drops.
	/// </summary>
	public static float ONE_JUMP_UP_VY = 50f;	//!< 一段ジャンプ上昇速度
	public static float ONE_JUMP_DOWN_VY = 30f;	//!< 一段ジャンプ下降速度

	public static float PATH_RECALC_TIME = 2.0f;		//!< 経路再検索時間
	public static float ARRIVAL_DISTANCE = 0.5f;		//!< 到着距離
	public static float MOVE_START_DISTANCE = 2.5f;		//!< 移動を始める距離

	public static int CAM_MOT_COUNT_MAX = 2;				//エントリーモーションのカウント数

	public static float FLY_Y_SPEED_RATE = 0.2f;			//!< 飛んで行くものの高さ移動用スピード倍率
	public static float MOVE_Y_SPEED_RATE = 10f;			//!< 移動時高さから位置へのスピード倍率

	public static float CELL_SIZE = 1f;						//!< 1セルサイズ
	public static float MAST_GO_UP_WAIT_TIME = 2f;			//!< マストが行くものが出現するまで待つ時間

	public static int NEAREST_NEIGHBOR_SIZE = 10;			//!< 最近傍法が計算する大きさ
	public static int MOVE_POINT_CALC_TIME = 2;				//!< 船の移動位置を計算するのにかかる時間

	public static float JUMP_RADIUS = 20.0f;				//!< ジャンプ地点探索

	//----SIM----
	public static float SHIP_STATIC_FRICTION = 0.8f;			//!< 船の静止摩擦率
	public static float SHIP_STATIC_FRICTION_ROT = 0.7f;		//!< 船の静止摩擦回転率
	public static float SHIP_DYNAMIC_FRICTION = 0.98f;			//!< 船の動摩擦率
	public static float SHIP_DYNAMIC_FRICTION_ROT = 0.8f;		//!< 船の動摩擦回転率

	public static float SKILL_TOUCH_RADIUS = 5f;			//!< スキルタッチ範囲

	public static float SKILL_SLOW_RATE = 0.2f;				//!< スローの時の遅くする割合
	public static float SKILL_SLOW_TIME = 1.5f;				//!< スローを開始し始める時間
	public static float SKILL_STOP_TIME = 1000f;			//!< リロード時間を止める時間

	public static float SIM_PARAM_CHANGE_RATE = 0.001f;		//!< シミュレーターのパラメータ変更用

	/// <summary>
	/// Vector3 is a struct, so reading this field yields a copy. Assigning a component through the
	/// static field itself, such as BtlDef.PvP_ENEMY_INIT_POS.x, changes the shared value.
	/// </summary>
	public static UnityEngine.Vector3 PvP_ENEMY_INIT_POS 
		= new UnityEngine.Vector3(170.0f, 0.0f, 0.0f);//!< 対戦時の敵初期位置ライバル

	public static float PvP_ENEMY_INIT_DIR = 0.0f;		//!< 対戦時の敵初期方向
	public static float MOVE_COST_OCEAN = 2.0f;			//!< 海でのコスト重み
	public static float MOVE_COST_JUMP = 1.0f;			//!< 空を動かない船のコスト重み
	public static float DOWN_OCEAN_HEIGHT = 4f;			//!< 海に落ちていく高さ

	public static float MIN_JUMP_DIST = 15f;				//!< ジャンプが最短でも行える距離
	public static float MIN_DIST_JUMP_TIME = 0.8f;			//!< 最短ジャンプの時の時間
	public static float MIN_DIST_JUMP_TIME_DRAGON = 1.2f;	//!< 最短ジャンプの時の時間 転生ジャンプ
	public static float BTL_WAIT_MODE_TIME = 10f;			//!< バトル入った後の入力を受け付ける時間
	public static float BTL_WAIT_MODE_TIME_GA = 4f;			//!< バトル入った後の入力を受け付ける時間
	public static float BTL_WAIT_MODE_TIME_CHAIN = 3f;		//!< チェインの始まりを受け付ける時間
	public static float BTL_BATTLE_WAIT_MODE_TIME = 10f;	//!< バトル中の処理が終わってからの入力受け付け時間

	public static int SHIP_EQUIP_MAX = 3;					//!< 船の装備スロット数
	public static int SHIP_OBJ_MAX = 3;						//!< 船にのる障害物
	public static int FORT_OBJ_GRID_HEIGHT = 0;				//!< 要塞設置の縦
	public static int FORT_OBJ_GRID_WIDTH = 0;				//!< 要塞設置の横
	public static float MAST_MOVE_SPEED_RATE = 0.5f;		//!< マストの移動速度
	/// <summary>
	/// As a multiplier, 3 turns a base value of 100 into 300.
	/// </summary>
	public static float CRITICAL_RATE = 3f;					//!< クリティカルの倍率

	public static float FIND_SHIP_ON_TIMER = 1.0f;			//!< 船にのるタイミングを計るもの
	public static int SHIP_DEFEAT_RECOVER_CANNON = 1;		//!< 船倒された時の想定される回復タイミング

	public static int SKILL_CAMERA_OFFSET_WAIT = -5;		//!< スキルカメラオフセット待ち時間

	/// <summary>
	/// 0.1 corresponds to 10 percent, so applying it to 5000 gives 500.
	/// </summary>
	public static float PERCENT_DAMAGE_RATE = 0.1f;			//!< ％ダメージの率

	public static float TOTAL_ATTACK_RATE_LIMIT = 3f;		//!< トータル攻撃の上限
	public static float TOTAL_HEAL_RATE_LIMIT = 3f;			//!< トータル回復の上限
	/// <summary>
	/// This float limit sits beside an int limit of 3000, so the two over-heal caps are held in
	/// different units.
	/// </summary>
	public static float CALC_LIMIT_OVER_HEAL_MAX = 0.5f;	//!< 計算上限値超える
	public static int LIMIT_OVER_HEAL_MAX = 3000;			//!< 実計算上限値超える
	/// <summary>
	/// Both damage-reduction caps are 1, meaning 100 percent; a rate above 1 would exceed the full
	/// amount.
	/// </summary>
	public static float DAMAGE_CUT_RATE_LIMIT = 1f;			//!< ダメージカットの上限
	public static float DAMAGE_RESIST_RATE_LIMIT = 1f;		//!< ダメージ耐性の上限

	/// <summary>
	/// Position index 0 means no setting. Per the comments on these two fields, mothership slots
	/// run from 100 up to this end value of 200.
	/// </summary>
	public static int INDEX_SETTING_NULL = 0;				//!< 出撃位置:設定なし
	public static int INDEX_MOTHERSHIP_RANGE = 200;			//!< 出撃位置:母艦(後列100～)の範囲の終わり
	public static int GA_ROUND_MAX = 3;						//!< 合計ラウンド数
	public static int DEFEAT_ATK_CACHE_MAX = 10;			//!< 直前キャッシュ攻撃数
	public static int ATTACK_SKILL_CACHE_MAX = 10;			//!< キャッシュの上限

	public static float FLY_MIN_ROT_X_RANGE = 10.0f;		//!< 飛んでく物の上移動における横最小範囲
	public static float FLY_MIN_ROT_Y_RANGE = 2.0f;			//!< 飛んでく物の上移動における縦最小範囲

	//----------
	public static float GA_SKIP_TIME = 3.0f;				//!< スキップが押されていたら強制戦闘ラウンドスキップ時間
	public static float SKILL_RANGE_DRAW_RATE = 0.8f;		//!< スキル範囲の描画率
	public static float OFFSET_CAPSULE_POS = 0.05f;			//!< カプセル位置のオフセット

	#endregion
	#region テスト用ダミー定義

	/// <summary>
	/// Each test switch defaults to false, so test behavior stays off until a caller sets the flag.
	/// The job-change test below uses -1 as its off value instead.
	/// </summary>
	public static bool TEST_TARU_MODEL = false;				//!< テスト:樽モデル
	public static bool TEST_REPLAY = false;					//!< テスト:リプレイ
	public static bool TEST_FORCE_ITEMGET = false;			//!< テスト:強制アイテム取得
	public static bool TEST_FORCE_SPSHIP = false;			//!< テスト:強制特殊船
	public static bool TEST_CREW_ON = false;				//!< テスト:クルー有効
	public static bool TEST_RESULT = false;					//!< テスト:リザルト
	/// <summary>
	/// Only -1 disables this switch; any other value is taken as a type to force.
	/// </summary>
	public static int TEST_JOB_CHANGE_TYPE = -1;			//!< テスト:転職タイプ(-1で無効)
	public static bool TEST_FRIEND_LEADER = false;			//!< テスト:フレンドリーダー
	public static bool TEST_DEBUG_BTL_LOG = false;			//!< テスト:バトルログ
	public static bool TEST_DEBUG_ATK_LOG = false;			//!< テスト:攻撃ログ
	public static bool TEST_DEBUG_RAID_RESULT = false;		//!< テスト:レイドリザルト
	public static bool TEST_DEBUG_SKILL_CUTIN_LEGEND = false;	//!< テスト:レジェンドスキルカットイン

    #endregion
	#region モデルパス

	/// <summary>
	/// Every folder path is rooted at Assets/Download/ and ends with a slash, so appending a file
	/// name gives a full asset path with no extra separator.
	/// </summary>
	public static string CHARA_MDL_PATH = "Assets/Download/Prefabs/Models/Chara/";						//!< キャラクターモデル
	public static string WEAPON_MDL_PATH = "Assets/Download/Prefabs/Models/Weapon/";					//!< キャラの武器モデル
	public static string SHIPOBJ_MDL_PATH = "Assets/Download/Prefabs/Models/ShipObject/";				//!< 船に乗る物
	public static string FLYOBJ_MDL_PATH = "Assets/Download/Prefabs/Models/FlyObject/";				//!< 飛んでいく物
	public static string MOTION_SET_PATH = "Assets/Download/Prefabs/Models/CharaMotion/";				//!< モーションセットのパス
	public static string PTC_PATH = "Assets/Download/Prefabs/Effects/";									//!< エフェクトのパス
	public static string SHIP_MDL_PATH = "Assets/Download/Prefabs/Models/Ship/";						//!< 船
	public static string SHIP_TEX_PATH = "Assets/Download/Textures/Ship/";								//!< 船
	public static string MONSTER_MDL_PATH = "Assets/Download/Prefabs/Models/Monster/";					//!< モンスター
	public static string FORT_MDL_PATH = "Assets/Download/Prefabs/Models/Fort/";						//!< 要塞
	public static string SHIP_CATEGORY_ICON_PATH = "Assets/Download/Textures/Ship/CategoryIcon/";		//!< 船カテゴリアイコン
	public static string SHIP_OBJECT_TEX_PATH = "Assets/Download/Textures/Obj/";						//!< 船乗り物アイコン
	public static string OTHER_MDL_PATH = "Assets/Download/Prefabs/Models/Other/";						//!< その他
	public static string SIM_MDL_PATH = "Assets/Download/Prefabs/Models/Sim/";							//!< その他
	public static string MONSTER_COLLI_PREFAB_PATH = "Assets/Download/Prefabs/MonsterCollision/";			//!< モンスタープレファブ
	/// <summary>
	/// Unlike the folder paths above, this field names a single .mat file, so nothing should be
	/// appended to it.
	/// </summary>
	public static string SHIPOBJ_COMMON_MAT = "Assets/Download/Models/ShipObject/Textures/Materials/_shipobj_all_01_.mat";//!< 船オブジェクトコモンマテリアル

	public static float BTL_MODIFIED_MANTIS_FLG_ON = 1f;

	#endregion
	#endregion
}
