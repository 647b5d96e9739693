/*
 * Builds and drives one side's fleet in a battle: it spawns ship objects from a prefab, picks each
 * ship's component class by ship type, and sorts live target ships into up to three sortie lines.
 * It finds front and end lines by projecting ship head positions onto a forward axis that runs
 * from this player's start position to the opponent's, and it asks the opposing manager for that
 * side's lines. The expected order is Load, then ApplyExpeditionData, which builds the line data,
 * then Init, and only then Exec every frame. On the attacking side, AllAttack starts the advance,
 * and a timed AI then pushes forward again whenever the enemy's line count changes and closes gaps
 * when a line is wiped out.
 */
using UnityEngine;
using System.Collections.Generic;
using LinqWrapper;

// 船の操作スクリプト
public class ShipManager
{
    /***********
     * Define
     ***********/

    // PREFAB PATH
    private const string      PREFAB_PATH                    = "Prefabs/ShipScript";

    // AI
    private const int         AI_INTERVAL_FRAME              = 15;

    // 移動開始距離
    private const float       MOVE_START_DISTANCE            = 10f; 

    /***********
     * Fields
     ***********/

    private int m_pl_idx = 0;

    /// <summary>
    /// Fixed at construction; selects the attack AI or the defence AI in ExecAI and gates
    /// AllAttack.
    /// </summary>
    private bool m_ship_atk;

    // 船情報
    private Ship[] m_ships;

    // 船主双方の位置情報
    private BtlPlayer m_my_player;
    /// <summary>
    /// Its m_ship_manager is the opposing manager, which the front-line and end-line queries call
    /// into.
    /// </summary>
    private BtlPlayer m_en_player;

    // 攻守双方の前方ベクトル
    private Vector3 m_forward;

    // AI
    private float m_ai_timer;
    /// <summary>
    /// Stays false after Init until SetAiStart is called, so ExecAI does nothing before then.
    /// </summary>
    private bool m_ai_start;

    /// <summary>
    /// Neither of these two fields is read or written anywhere in this class.
    /// </summary>
    private Vector3 m_last_my_front_line;
    private Vector3 m_last_en_front_line;

    // 前線のゲームでの位置
    private Vector3 m_btl_line;

    // 攻撃済みかどうか
    private bool m_attacked;

    // 敵の艦列の数（更新で使用）
    private int m_en_line_count;

    // 次の戦闘を始めるために前進中かどうか
    private bool m_moving_next_btl;

    /// <summary>
    /// Ordered front to back, and it holds only lines that had at least one live target ship when
    /// it was built. An index into this list is a position, not the original line type, once any
    /// line has been removed.
    /// </summary>
    public List<ShipLineData> m_line_data;

    // ************ Work *********** 

    // 削除対象の艦列格納先
    // アロケーションを無駄に生成しないためのワーク
    private List<int> m_remove_line_work;

    /********************
     * Constructor
     ********************/

    // コンストラクタ
    public ShipManager( int pl_idx, bool ship_atk )
    {
        // The player index is also passed to every Ship.Load and is used to look up both players
        // just below.
        m_pl_idx = pl_idx;
        m_ship_atk = ship_atk;

        // Both players are resolved once here, so BtlMain must already exist and have its players
        // in place when this manager is constructed.
        m_my_player = BtlMain.GetBtlMain().GetBtlPlayer( m_pl_idx );
        m_en_player = BtlMain.GetBtlMain().GetOppositeBtlPlayer( m_pl_idx );
    }

    /*******************
     * Properties
     * *****************/

    // 艦
    public Ship[] Ships
    {
        get { return this.m_ships; }
    }

    // 前方ベクトル
    public Vector3 Forward
    {
        get { return this.m_forward; }
    }

    // 前方ベクトルの回転量
    public float FowardRotY
    {
        get
        {
            // The angle comes from the forward vector's x and z parts only, so any y component is
            // ignored.
            float rad = BtlFunc.BtlATan2( this.Forward.x, this.Forward.z );
            return BtlFunc.RADtoDEG( rad );
        }
    }

    // 攻撃側の艦かどうか
    public bool IsAtkSide
    {
        get { return this.m_ship_atk; }
    }

    // 生きてる船数
    public int LiveCount
    {
        // Counts every live ship in m_ships, including ships that are not attack targets and so
        // never appear in the line data.
        get
        {
            int live_count = 0;
            foreach ( Ship ship in Ships ) {
                if ( ship.IsLive() ) {
                    ++live_count;
                }
            }
            return live_count;
        }
    }

    public int BtlLineCount
    {
        get
        {
            // Reads the line list directly, so it needs CreateLineData to have run first.
            return m_line_data.Count;
        }
    }

    /*******************
     * Public Methods
     * *****************/

    // 指定した方向が前方向かどうかを取得する
    public bool IsAtkForward( Vector3 src )
    {
        // The test is a dot product greater than zero, so a direction perpendicular to the forward
        // axis, or a zero vector, is not counted as forward.
        return IsSameDirection( src, Forward );
    }

    // 船をセットアップ
    public void Load( BtlStartShipData[] datas, int sp_ship_count)
    {
        // 船のロード
        m_ships = new Ship[datas.Length + sp_ship_count];

	    // If the prefab does not load, the array is still allocated at full size but none of its
	    // slots are filled.
	    GameObject source = Resources.Load( PREFAB_PATH ) as GameObject;

        if ( source != null ) {

		    GameObject o;

        	for ( int idx = 0; idx < datas.Length; idx++ ) {

                BtlStartShipData data = datas[idx];
                SvShipAllData ship_all_data = data.ship_all_data;

			    o = SceneManager.Instantiate( source ) as GameObject;
        		o.transform.parent = BtlMain.GetBtlMain().transform;

                m_ships[idx] = AddShipComponent( o, ship_all_data.ship_id );

                // The array slot is passed to Ship.Load as the ship's index.
                m_ships[idx].Load( m_my_player, m_en_player, ship_all_data.ship_id, m_pl_idx, idx, ship_all_data );
            }

            //--------------------------

            if ( sp_ship_count > 0 ) {
                // Special ships take the slots after the normal ones. For example, 3 datas and 2
                // special ships fill slots 3 and 4, both with the treasure ship data.
                int sp_idx = datas.Length;  //トレジャーシップの場合は直前でやる。

                for ( int i = sp_idx; i < m_ships.Length; i++ ) {
			        o = SceneManager.Instantiate( source ) as GameObject;
        		    o.transform.parent = BtlMain.GetBtlMain().transform;

                    SvShipAllData ship_all_data = SPTreasureShip.SP_TREASURE_SHIP;

                    m_ships[i] = AddShipComponent( o, ship_all_data.ship_id );
                    m_ships[i].Load( m_my_player, m_en_player, ship_all_data.ship_id, m_pl_idx, i, ship_all_data );
                }
            }
        }
    }

    // AIの開始フラグをセットする
    public void SetAiStart()
    {
        m_ai_start = true;
    }

    // 前線がどこかを計算する = 自身の艦のうち、敵の一番前に近い距離にある艦 = 前線
    public Vector3 CalcMyFrontLine()
    {
        // This side's front line is its front-line ship nearest to the enemy's rearmost point,
        // projected onto the forward axis.
        Ship ship = GetNearestShipByFrontLine( CalcEnemyEndLine() );

        if ( ship == null ) {
            return Vector3.zero;
        }

        Vector3 src = ship.GetHeadPosition();
        return CalcPosOnForwardLine( src );
    }

    public bool CalcMyFrontLine(ref Vector3 pos)
    {
        // Same lookup as above, but it reports through the return value whether a ship was found,
        // so callers can tell a real origin apart from the fallback.
        Ship ship = GetNearestShipByFrontLine( CalcEnemyEndLine() );

        if ( ship == null ) {
            pos = Vector3.zero;
            return false;
        }

        Vector3 src = ship.GetHeadPosition();
        pos = CalcPosOnForwardLine( src );
        return true;
    }

    // 前線がどこかを計算する = 敵の艦のうち、自分の一番前に近い距離にある艦 = 前線
    public Vector3 CalcEnemyFrontLine()
    {
        Vector3 pos = Vector3.zero;
        // The opponent's front line is that manager's own front line. If it has no ship there, the
        // fallback is the opponent's front live hero relative to this side's front line, and
        // failing that, zero.
        if ( m_en_player.m_ship_manager.CalcMyFrontLine( ref pos ) ) {
            return pos;
        }

        Vector3 dst = CalcMyFrontLine();
        CharaHero hero = m_en_player.GetFrontLiveHero( dst );
        if ( hero != null ) {
            return hero.GetPosition();
        }

        return Vector3.zero;
    }

    // 自軍の一番後ろの線を計算する = 敵側から見てもっとも遠い船
    public Vector3 CalcMyEndLine()
    {
        // The rear ship is the live ship farthest from the opponent's start position.
        Ship ship = GetFarthestShip( m_en_player.InitPos() );

        if ( ship == null ) {
            return Vector3.zero;
        }

        Vector3 src = ship.GetHeadPosition();
        return CalcPosOnForwardLine( src );
    }

    // 敵側の一番後ろの線を計算する = 自軍から見てもっとも遠い船
    public Vector3 CalcEnemyEndLine()
    {
        return m_en_player.m_ship_manager.CalcMyEndLine();
    }

    // 指定した位置から一番遠い船を返す
    public Ship GetFarthestShip( Vector3 my_pos )
    {
        int farthest = 0;
        // The start value is below any squared distance, so the first live ship always replaces
        // it.
        float distance = float.MinValue;

        foreach ( Ship en in m_ships ) {
            if ( !en.IsLive() )
                continue;

            // Squared lengths keep the same order as real distances and avoid a square root.
            float dist = (my_pos - en.GetHeadPosition()).sqrMagnitude;

            // 最も遠い船なら更新する
            if ( dist > distance ) {
                // The ship's own m_index is kept and later used to index m_ships.
                farthest = en.m_index;
                distance = dist;
            }
        }

        return m_ships[farthest];
    }

    // 指定した位置から一番近い船を返す
    public Ship GetNearestShip( Vector3 my_pos )
    {
        // Returns null when no ship is live.
        Ship near = null;
        float distance = float.MaxValue;

        foreach ( Ship en in m_ships ) {
            if ( !en.IsLive() )
                continue;

            float dist = (my_pos - en.GetHeadPosition()).sqrMagnitude;

            if ( dist < distance ) {
                near = en;
                distance = dist;
            }
        }

        return near;
    }

    // csv設定の艦列を参照して指定した位置から最も近い船を返す
    // 指定した艦列に船が居なければ1列手前の船を返す
    // 指定した艦列より1列手前にも船が居なければnullを返す。
    public Ship GetNearestShipByAnyLine(Vector3 my_pos, BTL_SORTIE_LINE_TYPE line_type)
    {
        // The requested line is clamped to the last line that exists. For example, with 2 lines
        // and a request for index 2, line_num becomes 1 and the search starts at index 1.
        int line_num = m_line_data.Count;
        if (line_num < 1)
            return null;

        line_num -= 1;
        //number_of_lines = 1 -> front only
        //number_of_lines = 2 -> front and behind
        //number_of_lines = 3 -> front, middle and behind
        if (line_num < ((int)line_type))
            line_type = (BTL_SORTIE_LINE_TYPE)line_num;

        List<Ship> ships = null;
        // Walks from the requested line toward the rear and stops at the first line whose list has
        // entries.
        for (int i = (int)line_type; i < m_line_data.Count; i++)
        {
            ships = m_line_data[i].m_ships;
            if (Linq.Any(ships))
                break;
        }

        if (!Linq.Any(ships))
            return null;

        Ship nearestShip = null;
        float min_distance = float.MaxValue;
        foreach (Ship ship in ships)
        {
            // Only live ships are considered, so the result is null when every ship in the chosen
            // line is dead.
            if (ship.IsLive())
            {
                float dist = (my_pos - ship.GetHeadPosition()).sqrMagnitude;
                if (dist < min_distance)
                {
                    nearestShip = ship;
                    min_distance = dist;
                }
            }
        }
        return nearestShip;
    }

    public Ship GetNearestShipByFrontLine(Vector3 my_pos)
    {
        return GetNearestShipByAnyLine(my_pos, BTL_SORTIE_LINE_TYPE.FRONT);
    }

    // 前方ベクトルの直下の座標を取得する
    public Vector3 CalcPosOnForwardLine( Vector3 pos )
    {
        // Projects pos onto the line through the origin along m_forward, which Init sets as a unit
        // vector. For example, with forward (0,0,1) and pos (3,0,5), the dot product is 5 and the
        // result is (0,0,5). Before Init, m_forward is zero and the result is zero.
        float dist = Vector3.Dot( m_forward, pos );
        return m_forward * dist;
    }

    // 初期化
    public void Init()
    {
        // The forward vector has to be set before any front-line or end-line query, because every
        // one of them projects through it.
        m_forward = CalcForward();

        // A zero timer means the first AI tick after SetAiStart runs at once.
        m_ai_timer = 0.0f;
        m_ai_start = false;

        m_en_line_count = 0;
        m_moving_next_btl = false;

        foreach ( Ship ship in m_ships ) {
            ship.Init();
        }
    }

    // 実行
    public void Exec()
    {
        BtlFunc.PROFILE_START("SHIP MANAGER AI", BtlFunc.PROFILE_LV_CLASS);
        // The AI runs before the per-ship updates, so any orders it gives take effect in the same
        // frame.
        ExecAI();
        BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);

        BtlFunc.PROFILE_START("SHIP MANAGER EXEC", BtlFunc.PROFILE_LV_CLASS);
        foreach ( Ship ship in m_ships ) {
            ship.Exec();
        }
        BtlFunc.PROFILE_END(BtlFunc.PROFILE_LV_CLASS);
    }

    // オートモード実行
    public void ExecAuto()
    {
        foreach ( Ship ship in m_ships ) {
            ship.ExecAuto();
        }
    }

    // 艦に居るキャラに艦情報を設定
    public void SetChara()
    {
        for ( int i = 0; i < m_ships.Length; i++ ) {
            m_ships[i].SetChara();
        }
    }

    // パッシブ効果を艦に設定
    public void SetPassiveEffect()
    {
        for ( int i = 0; i < m_ships.Length; i++ ) {
            m_ships[i].SetPassiveEffect();
        }
    }

    // 艦のHPにパッシブ効果を適用する
    public void ApplyPassiveEffect_HP()
    {
        foreach ( Ship ship in m_ships ) {
            ship.ApplyPassiveEffect_HP();
        }
    }

    // 遠征で獲得した能力値を適用する
    public void ApplyExpeditionData()
    {
        foreach ( Ship ship in m_ships ) {
            // Expedition data is applied before SetupParam is called on each ship, and the line
            // data is built only after every ship is set up.
            ship.ApplyExpeditionData();
            ship.SetupParam();
        }

        CreateLineData();
        // Each ship records its position in the freshly built line list.
        SetCurrentLine();
    }

    // 艦のHPの最大値の合計を取得
    public int CalcMaxHP()
    {
        return CalcHP(true);
    }

    // 艦のHPの合計を取得
    public int CalcHP( bool calc_max_hp = false )
    {
        int hp = 0;

        foreach ( Ship ship in m_ships ) {
            if ( !ship.IsAtkTarget() )
                continue;

			// Only attack-target ships count, matching the ships used for the line data.
			int shipHp = calc_max_hp ? ship.CalcMaxHP() : ship.CalcHP( false );
            hp += shipHp;
        }

        return hp;
    }

    // 移動命令
    public void AllAttack()
    {
        // Only the attacking side acts; on the defending side this call does nothing.
        if ( IsAtkSide ) {

            // 現在の前線位置
            Vector3 cur_my_line = CalcMyFrontLine();
            Vector3 cur_en_line = CalcEnemyFrontLine();

            // The gap from this side's front line to the enemy's front line, which is used as the
            // move vector for the advance.
            Vector3 dist = cur_en_line - cur_my_line;

            SeManager.PlaySE("BTL_35");

            // 自軍の船が全滅していたら戦闘開始する
            bool my_wipe = m_my_player.m_ship_manager.LiveCount == 0;
            bool en_wipe = m_en_player.m_ship_manager.LiveCount == 0;
            // With no live ship on this side, there is nothing to move, so both players start the
            // battle at once and boarding AI is turned off on both fleets.
            if ( my_wipe ) {
                m_my_player.BattleStart();
                m_en_player.BattleStart();

                foreach (Ship ship in Ships)
                {
                    ship.SetBoardingAIStopOff();
                }

                foreach (Ship ship in m_en_player.m_ship_manager.Ships)
                {
                    ship.SetBoardingAIStopOff();
                }
            } else {

                // 相手の前線陣形は解除しておく
                foreach ( Ship ship in m_en_player.m_ship_manager.Ships ) {
                    // Across both branches the order is: clear the enemy's clash patterns, ready
                    // this side's ships, recompute the enemy's patterns, then start moving.
                    if ( ship.IsLive() ) {
                        ship.ClearClashPattern();
                    }
                }

                // 移動準備開始命令
                foreach ( Ship ship in Ships ) {
                    if ( ship.IsLive() ) {
                        ship.MoveReady();
                    }
                }

                // 相手が移動する可能性を考えて陣形総数をチェック
                foreach ( Ship ship in m_en_player.m_ship_manager.Ships ) {
                    if ( ship.IsLive() ) {
                        ship.CalcClashPattern();
                    }
                }

                // 移動開始の指示を出す
                foreach ( Ship ship in Ships ) {
                    if ( ship.IsLive() ) {
                        ship.MoveStart( dist, en_wipe );
                    }
                }
            }

            // プレイヤー側の艦のボイスを再生
            foreach ( Ship ship in BtlMain.GetBtlMain().GetBtlPlayer( PLAYER_TYPE.PLAYER ).m_ship ) {
                ship.PlayHeroVoice();
            }

            // 艦列数を保持
            m_en_line_count = m_en_player.m_ship_manager.BtlLineCount;

            // 戦闘ラインを保持
            m_btl_line = cur_my_line + dist;

            // 攻撃カメラに切り替え
            BTL_CAMERA mode = BtlMain.GetBtlMain().IsFortBattle() ? BTL_CAMERA.BATTLE_START_FORT : BTL_CAMERA.BATTLE_START;
            SetCamera( mode );

            // 攻撃済みフラグを立てる
            m_attacked = true;
        }
    }

    // 次の戦闘まで移動開始
    public void MoveToNextBattle()
    {
        // 横に突貫する
        Vector3 dist = Vector3.right * 1000.0f;

        // Every live ship moves 1000 units along world +x, whatever the forward axis is.
        foreach ( Ship ship in m_ships ) {

            if ( !ship.IsLive() )
                continue;

            ship.MoveByDistance( dist );
        }

        // This flag is only reset by Init, and it makes EndBattle pass false for super armor.
        m_moving_next_btl = true;
    }

    // 戦闘終了時に呼ぶ
    public void EndBattle()
    {
        bool super_armor = !m_moving_next_btl;
        foreach ( Ship ship in Ships ) {
            ship.EndBattle( super_armor );
        }
    }

    public int GetLiveCount(BTL_SORTIE_LINE_TYPE line_type)
    {
        // Returns -1 when the line position does not exist, so callers can tell that case apart
        // from a line that exists but has no live ship.
        if (m_line_data.Count <= ((int)line_type))
            return -1;

        int live_count = 0;
        foreach ( Ship ship in  m_line_data[(int)line_type].m_ships) {
            if ( ship.IsLive() )
                ++live_count;
        }
        return live_count;
    }

    public void LeaveShipInLine(Ship tgt_ship)
    {
        // Removes the ship only from m_ships of the first line that holds it. m_all_ships is left
        // unchanged, which is what HasLeaveShip and UpdateLineData rely on.
        foreach (ShipLineData line_data in m_line_data)
        {
            bool is_found = false;
            foreach (Ship ship in line_data.m_ships)
            {
                if (ship == tgt_ship)
                {
                    is_found = true;
                    break;
                }
            }
            if (is_found)
            {
                line_data.m_ships.Remove(tgt_ship);
                break;
            }
        }
    }

    /*******************
     * Private Methods
     * *****************/

    // 船のタイプに基づいて艦クラスのコンポーネントを付ける
    private Ship AddShipComponent( GameObject obj, int ship_id )
    {
        BTL_SHIP_TYPE type = ShipUtil.GetShipType( ship_id );

        switch ( type ) {
			// Both dragon types get DragonShip and both fort types get Fort. Any type not listed
			// falls back to the base Ship.
			case BTL_SHIP_TYPE.MOTHER:			return obj.AddComponent<Ship>();
			case BTL_SHIP_TYPE.DRAGON_TRANS:
			case BTL_SHIP_TYPE.DRAGON_ARMOR:	return obj.AddComponent<DragonShip>();
            case BTL_SHIP_TYPE.TREASURE:        return obj.AddComponent<SPTreasureShip>();
            case BTL_SHIP_TYPE.MONSTER:         return obj.AddComponent<Monster>();
            case BTL_SHIP_TYPE.FORT:
	        case BTL_SHIP_TYPE.FORT_SUB:		return obj.AddComponent<Fort>();
        }

        return obj.AddComponent<Ship>();
    }

    // AI戦を実行
    private void ExecAI()
    {
        // The AI runs only in modes up to BATTLE; later modes skip it, and the timer freezes.
        if ( BtlMain.GetBtlMain().m_mode > BATTLE_MODE.BATTLE ) {
            return;
        }

		// The timer only counts down once the AI has been started. When it reaches zero, it is
		// reset to the interval and the side's AI runs once.
		if ( m_ai_start )
		{
			if (m_ai_timer > 0f)
			{
				m_ai_timer -= GetFrameTime();
			}

			if ( m_ai_timer <= 0.0f )
			{
				// The interval is AI_INTERVAL_FRAME frames converted to seconds at the data frame
				// rate.
				m_ai_timer = BtlFunc.ChangeFrame2Sec( AI_INTERVAL_FRAME, BtlDef.EXCEL_FRAME_RATE );

				if ( IsAtkSide ) {
					ExecAI_Attack();
				} else {
					ExecAI_Deffence();
				}
			}
		}
    }

    // 攻撃側AI
    private void ExecAI_Attack()
    {
        // 攻める必要があるかどうか
        if ( !m_attacked ) {
            return;
        }

        // 移動中かどうかのチェック
        foreach ( Ship ship in m_ships ) {
            // No new orders are given while any live ship is still moving.
            if ( ship.IsLive() && ship.IsMove() ) {
                return;
            }
        }

        bool is_update = true;
        int en_ln_count = m_en_player.m_ship_manager.BtlLineCount;

        // 艦列数に変化があれば前に進む
        if ( m_en_line_count != en_ln_count )
        {
            m_en_line_count = en_ln_count;

            Vector3 dist = CalcEnemyFrontLine() - m_btl_line;

            float distance = dist.sqrMagnitude;
            // A squared length above 100 means the enemy front line is more than 10 units from the
            // stored battle line. IsAtkForward makes sure it also lies ahead along the forward
            // axis.
            if ( distance > 100.0f && IsAtkForward( dist ) ) {

                // 相手の前線陣形は解除しておく
                foreach ( Ship ship in m_en_player.m_ship_manager.Ships ) {
                    if ( ship.IsLive() ) {
                        ship.ClearClashPattern();
                    }
                }

                // 移動準備開始命令
                foreach ( Ship ship in Ships ) {
                    if ( ship.IsLive() ) {
                        ship.MoveReady();
                    }
                }

                // 相手が移動する可能性を考えて陣形総数をチェック
                foreach ( Ship ship in m_en_player.m_ship_manager.Ships ) {
                    if ( ship.IsLive() ) {
                        ship.CalcClashPattern();
                    }
                }

                // 移動させる
                foreach ( Ship ship in Ships ) {
                    if ( ship.IsLive() ) {
                        ship.Move( dist );
                    }
                }

                // 戦闘セットアップが発生する度にカメラの解除
                BtlMain.GetBtlMain().m_btl_camera.SetCameraForUpdateBtlLine();

                // 前線を更新
                UpdateBtlLine( dist );

                // EndBattle() でカメラ復帰させるため falseにする
                is_update = false;
            }
        }

        // 陣列情報を更新＆艦の動きも管理する
        UpdateLineData( is_update );
    }

    // 防衛側AI
    private void ExecAI_Deffence()
    {
        // The defending side only tidies its lines and never moves ships forward to close a gap.
        UpdateLineData( false );
    }

    private void CreateLineData()
    {
        m_line_data = new List<ShipLineData>()
        {
            new ShipLineData(BTL_SORTIE_LINE_TYPE.FRONT),
            new ShipLineData(BTL_SORTIE_LINE_TYPE.MIDDLE),
            new ShipLineData(BTL_SORTIE_LINE_TYPE.BACK),
        };
        foreach (Ship ship in m_ships)
        {
            // Ships that are not attack targets, or are already dead, are left out of every line.
            if ( !ship.IsAtkTarget() )
                continue;

            if (!ship.IsLive())
                continue;

            // The ship's sortie type is cast to an index into the three-entry list, so FRONT,
            // MIDDLE and BACK map to positions 0, 1 and 2.
            int line_idx = (int)ship.m_cl_ship_data.sortie_line_type;

            // A line's lists are created on first use, so a line that gets no ship keeps null
            // lists.
            if (m_line_data[line_idx].m_ships == null)
            {
                m_line_data[line_idx].m_ships = new List<Ship>();
                m_line_data[line_idx].m_all_ships = new List<Ship>();
            }

            m_line_data[line_idx].m_ships.Add(ship);
            m_line_data[line_idx].m_all_ships.Add(ship);
        }

        // 使用しないシップ強襲列除去
        m_remove_line_work = new List<int>(3);

        // 削除対象を収集
        for ( int i = 0; i < m_line_data.Count; i++ )
        {
            if ( m_line_data[i].m_ships == null)
            {
                m_remove_line_work.Add( i );
            }
        }

        // 逆順に並び替える
        m_remove_line_work.Sort( ( a, b ) =>
            {
                // Sorting descending means each RemoveAt leaves the lower indices still to be
                // removed where they were. For example, with FRONT and BACK empty, [0,2] becomes
                // [2,0], and only MIDDLE remains, at index 0.
                return b - a;
            });

        // 削除対象を逆順にして削除
        foreach (int idx in m_remove_line_work)
        {
            m_line_data.RemoveAt(idx);
        }

        m_remove_line_work.Clear();
    }

    private void SetCurrentLine()
    {
        // The value stored is the position in the list, not the original type. For example, if
        // only MIDDLE and BACK remain, MIDDLE ships get position 0.
        for (int i = 0; i < 3; i++ )
        {
            if ( m_line_data.Count > i)
            {
                foreach (Ship ship in m_line_data[i].m_ships)
                {
                    ship.m_current_line = (BTL_SORTIE_LINE_TYPE)i;
                }
            }
        }
    }

    // フレーム時間取得
    private float GetFrameTime()
    {
		// The frame time is scaled by the data frame rate so it can be subtracted from the AI
		// timer.
		return BtlFunc.GetFrameTime( false ) * BtlDef.EXCEL_FRAME_RATE;
    }

    // 前方ベクトルを計算する
    private Vector3 CalcForward()
    {
        Vector3 my_pos = m_my_player.InitPos();
        Vector3 en_pos = m_en_player.InitPos();

        // The unit vector from this player's start position to the opponent's start position. If
        // the two positions are equal, it is zero.
        return (en_pos - my_pos).normalized;
    }

    // 艦列情報
    public class ShipLineData
    {
        public BTL_SORTIE_LINE_TYPE m_line_type;
        public List<Ship> m_ships;
        public List<Ship> m_all_ships;
        /// <summary>
        /// An offset waiting to be applied to this line's ships. It is set and cleared within a
        /// single UpdateLineData call.
        /// </summary>
        public Vector3 m_move_distance;
        
        public ShipLineData(BTL_SORTIE_LINE_TYPE line_type)
        {
            m_line_type = line_type;
            m_ships = null;
            m_all_ships = null;
            m_move_distance = Vector3.zero;
        }

        public bool HasLeaveShip
        {
            // True when LeaveShipInLine has removed at least one ship from m_ships. It needs both
            // lists to be non-null, which holds for every line kept by CreateLineData.
            get { return (m_ships.Count != m_all_ships.Count); }
        }
    }

    // 艦列を更新
    private void UpdateLineData( bool is_move )
    {
        // 艦列が2以上あれば間隔を詰める、前方に移動
        if ( m_line_data.Count > 1 )
        {
            // Only runs with two or more lines, so the last remaining line is never removed here.
            for (int i = 0; i < m_line_data.Count; i++)
            {
                List<Ship> ships = m_line_data[i].m_ships;
                // If every ship has left the line, its liveness is judged by the ships it
                // originally held. An empty list counts as wiped out.
                if (m_line_data[i].HasLeaveShip && ships.Count < 1)
                {
                    ships = m_line_data[i].m_all_ships;
                }

                bool is_line_wipeout = true;
                foreach (Ship ship in ships)
                {
                    if (ship.IsLive())
                    {
                        is_line_wipeout = false;
                        break;
                    }
                }
                if (is_line_wipeout)
                {
                    m_remove_line_work.Add(i);
                }
            }

            // 全滅している艦列が存在していたら
            if ( m_remove_line_work.Count > 0 ) {

                // 前方に移動する艦列の距離情報を更新
                if ( is_move ) {
                    for ( int i = 0; i < m_line_data.Count; i++ ) {
                        if ( m_remove_line_work.Contains( i ) ) {
                            Vector3 mv_dist = Vector3.zero;

                            // Every line behind a wiped line gets the gap of the line just behind
                            // it. A later wiped line overwrites earlier values. For example, with
                            // FRONT wiped, MIDDLE and BACK both get the distance for MIDDLE.
                            int num = i + 1;
                            if ( m_line_data.Count > num ) {
                                mv_dist = BtlLineManager.GetBehindLineDistance(m_line_data[num].m_line_type);

                                for ( ; m_line_data.Count > num; num++ ) {
                                    m_line_data[num].m_move_distance = mv_dist;
                                }
                            }
                        }
                    }

                    // 前方に移動させる艦列の艦を移動させる
                    for( int i = 0; i < m_line_data.Count; i++ ) {
                        // Wiped lines are skipped, and each offset is cleared once applied so it
                        // is not used again.
                        if ( !m_remove_line_work.Contains( i ) &&
                            m_line_data[i].m_move_distance != Vector3.zero ) {

                            foreach (Ship ship in m_line_data[i].m_ships) {
                                if ( ship.IsLive() ) {
                                    ship.MoveByDistance( m_line_data[i].m_move_distance );
                                }
                            }

                            m_line_data[i].m_move_distance = Vector3.zero;
                        }
                    }
                }

                // Indices are removed from highest to lowest so that the ones still pending stay
                // valid. The work list is then cleared for the next call.
                m_remove_line_work.Sort( ( a, b ) =>
                    {
                        return b - a;
                    });

                foreach( int idx in m_remove_line_work ) {
                    m_line_data.RemoveAt( idx );
                }

                m_remove_line_work.Clear();

                // After lines are removed, each ship's current line is renumbered by its new
                // position.
                SetCurrentLine();
            }
        }
    }

    // 前線を更新
    private void UpdateBtlLine( Vector3 dist )
    {
        m_btl_line += dist;
    }

    // 攻撃カメラにセットする
    private void SetCamera( BTL_CAMERA cam_mode )
    {
        BtlCamera camera = BtlMain.GetBtlMain().m_btl_camera;

        // The camera is only switched when it is in a different mode.
        if ( camera.m_mode != cam_mode ) {
            camera.SetCamera( cam_mode );
        }
    }

    // 指定した方向が前方向かどうかを取得する
    private static bool IsSameDirection( Vector3 src, Vector3 dst )
    {
        return(Vector3.Dot( src, dst ) > 0.0f);
    }

    public void SetWeaponCondition()
    {
        foreach ( Ship ship in this.Ships ) {
            ship.SetWeaponCondition();
        }
    }
}
