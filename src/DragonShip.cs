/*
 * Turns a Ship into a boss that hunts the enemy's ships by itself. Load tags every object from
 * GetShipObject as a monster, and Init resets the AI state and hooks ship clashes. Exec runs the
 * base update and then, while alive, the dragon AI and its model motion. ExecDraonAI waits out a
 * timer and stays still while moving or while its current target lives; otherwise it picks a
 * destination and calls MoveToTarget. m_tgt_ship is shared state, written by the clash hook,
 * MoveStart and the AI.
 */
using UnityEngine;


/// <summary>ドラゴン用の艦</summary>
public class DragonShip : Ship {
    /// <summary>攻撃の実行間隔(フレーム)</summary>
    private const int AI_INTERVAL_FRAME = 15;

    /// <summary>AI実行用タイマー</summary>
    private float m_ai_timer;
    /// <summary>攻撃目標にしている艦</summary>
    private Ship m_tgt_ship;
    /// <summary>自艦の進路にいる艦か</summary>
    private bool m_in_my_line;

    public override void Load(
				    BtlPlayer	my_player,
                    BtlPlayer   en_player,
				    int         ship_id,
				    int         pl_idx,
				    int         idx,
				    SvShipAllData	ship_all_data) {

        base.Load(my_player, en_player, ship_id, pl_idx, idx, ship_all_data);

        // ボスはモンスターにする
        var ship_objs = GetShipObject();
        foreach(var obj in ship_objs) {
            // Each part of the boss is retagged, so all of them count as monsters.
            obj.m_obj_type = BTL_OBJ_TYPE.MONSTER;
        }

    }

    /// <summary>初期化</summary>
    public override void Init() {

        base.Init();

        // ボスAIの初期化
        m_ai_timer      = 0.0f;
        m_tgt_ship      = null;
		// Starts true; it is cleared once, on the AI's first move away, and only Init sets it
		// back.
		m_in_my_line    = true;

        // 艦衝突をフック
        eventClashed += (ship) => {
            // Clashes with friendly or dead ships are ignored, so only a live enemy becomes the
            // new target.
            if(ship.m_pl_idx == m_pl_idx) {
                // 同じ陣営の艦だったので更新は無し
                return;
            }
            if(!ship.IsLive()) {
                // 生きていない艦だったので更新は無し
                return;
            }
            m_tgt_ship = ship;
        };

    }

    /// <summary>実行</summary>
    public override void Exec() {

        base.Exec();

        // ボスAI
        if (IsLive()) {
            ExecDraonAI();
            // モデルモーションの実行
            m_ship_motion.Exec();
        }

    }

    //**************************************************
    /// <summary>パーツ用オフセットの取得</summary>
	/// <param name="part_type">艦オブジェクトのパーツ</param>
    //**************************************************
	public override Vector3 GetPartOffset(SHIP_PART_TYPE part_type) {
		var offset = Vector3.zero;
        switch (part_type) {
		case SHIP_PART_TYPE.Head:
            // These offsets use only m_forward.x, so they lie on world X and Z: forward.x = 1 with
            // coll_size_x = 8 gives Head (4,0,0) and Tail (-4,0,0), and forward.x = -1 swaps them.
            offset.x = m_forward.x * (m_cl_level_data.coll_size_x * 0.5f);
			break;
		case SHIP_PART_TYPE.Tail:
            offset.x = -m_forward.x * (m_cl_level_data.coll_size_x * 0.5f);
			break;
		case SHIP_PART_TYPE.Left:
            // Left and Right also flip with m_forward.x: coll_size_z = 6 with forward.x = 1 gives
            // Left (0,0,3) and Right (0,0,-3). Any other part type gets Vector3.zero.
            offset.z = m_forward.x * (m_cl_level_data.coll_size_z * 0.5f);
			break;
		case SHIP_PART_TYPE.Right:
            offset.z = -m_forward.x * (m_cl_level_data.coll_size_z * 0.5f);
			break;
		default:
			break;
		}
		return offset;
    }

    /// <summary>モーションの実行</summary>
    protected override void ExecMotion()
    {
        // 処理無し
    }

    /// <summary>AIの実行</summary>
    protected override void ExecAI()
    {
        // 処理無し
    }

    //=============================================
    /// <summary>移動開始設定</summary>
	/// <param name="dist">移動先の座標</param>
    //=============================================
    public override void MoveStart(Vector3 dist, bool relase_chara_ai_stop = false)
    {
        // The base reports its clash target once the move has started, and that result replaces
        // whatever m_tgt_ship held.
        base.MoveStart(dist, relase_chara_ai_stop);
        // 衝突目標にしている艦を覚えておく
        m_tgt_ship = base.GetClashTargetShip();
    }


	/// <summary>グリッドの読み込み</summary>
    protected override void LoadGrid() {
        base.LoadGrid();
        // ボスのグリッドは体にくっついているのでMDLノードの子供にする
        m_grid_base_node.parent = base.GetMdlNode();
    }


    /// <summary>艦の揺れ演出はさせない</summary>
    protected override void ExecShake() {
        //処理無し。この艦をタップしても揺れ演出は機能しない
    }

    /// <summary>タップ用のコライダーを追加</summary>
    protected override void AddTapCollider() {

        // タップ用当たり判定用ゲームオブジェクトを追加
        var obj = new GameObject("tap_col");
        // ドラゴンのモデルにくっつける
        obj.transform.parent = m_model_ship.m_mdl.transform;
        // A zero local position puts the tap object on the model's origin, so it follows the
        // dragon's model rather than the ship root.
        obj.transform.localPosition = Vector3.zero;
        m_tap_collider = obj.AddComponent<MonsterTapParentCollider>();
        m_tap_collider.SetOwner(this);
        // The collider is centred on GetCenterPos with 0.0 as the second argument, and it stays
        // off until other code enables it.
        m_tap_collider.CreateCollider(GetCenterPos(), 0.0f);
		// コライダーはデフォルトで無効にしておく
		m_tap_collider.SetColliderEnabled(false);

    }



    //**************************************************
    // 以下、ドラゴン用AI
    //**************************************************
    private void ExecDraonAI() {

        if(m_ad_type == AD_TYPE.DEFENSE) {
            // 防御戦ならボスAIは実行しない
            return;
        }

		if(!CanAttack()) {
			return;
		}

        // AIに要する時間をデクリメント
        m_ai_timer -= GetFrameTime();

        // The timer is decremented before this check, so it keeps running down during a move, and
        // a decision can come on the first frame after the move ends.
        if (base.IsMove()) {
            // 移動中の場合は実行しない
            return;
        }

        // 次の移動先を決める
        if(m_ai_timer <= 0.0f) {

            // The timer is reset as soon as the interval expires, before any branch can return, so
            // a check that ends without a move still waits a full interval before the next one.
            m_ai_timer = BtlFunc.ChangeFrame2Sec(AI_INTERVAL_FRAME, BtlDef.EXCEL_FRAME_RATE);

            Vector3 target_pos = Vector3.zero;
            if(m_tgt_ship == null) {
                // 目標艦がいない場合は索敵してみる
                
                // 射撃中のオブジェクトが存在するのであれば、AIは実行しない
                var found_obj = ExistAtkTarget();
                // While any live part already has a target, the dragon stays put.
                if(found_obj) {
                    // 射撃中
                    return;
                }

                // 攻撃対象を探す
                var target_obj = FindAtkTarget();
                if(target_obj != null) {
                    target_pos = target_obj.GetPosition();
                } else {
                    //対象が居なければ一番近い艦に向かう(少し奥に行けば居るかも)
                    var ship = m_en_player.m_ship_manager.GetNearestShip(base.GetHeadPosition());
                    // With no enemy ship at all there is nothing to head for, so this interval
                    // passes without a move.
                    if(ship == null) {
                        return;
                    }
                    target_pos = ship.GetHeadPosition();
                }

            } else {
                // 目標艦がいる場合
                if(m_tgt_ship.IsLive()) {
                    // まだ生きているので、移動しない
                    return;
                }

				// While still in its own line, the dragon leaves only if the dead target's line
				// still holds live enemy ships; an emptied line keeps it waiting.
				if(m_in_my_line) {
					if(m_en_player.m_ship_manager.GetLiveCount(m_tgt_ship.m_current_line) < 1) {
						// 目標艦の陣に生きている艦がいないので移動しない
						return;
					}
				}

                // 死んだので、現在の陣営方向にいる次の艦を探す
                var ship = GetNextTargetShip();
                // The next candidate is the nearest ship in the line after the dead target's.
                // Failing that, it takes the nearest target any live part can find.
                if(ship != null) {
                    // 次の目標艦に向かう
                    target_pos = ship.GetHeadPosition();
                } else {
                    // 指定方向外にしか艦がいないので、探し直す
                    var target_obj = FindAtkTarget();
                    if(target_obj == null) {
                        return;
                    }
                    target_pos = target_obj.GetPosition();
                }

            }

            // 防御後に構えているカメラを通常に戻す
            var btl_camera = BtlMain.GetBtlMain().m_btl_camera.m_mode;
            if(btl_camera == BTL_CAMERA.BATTLE_START || btl_camera == BTL_CAMERA.BATTLE_START_FORT) {
                BtlMain.GetBtlMain().m_btl_camera.m_mode = BTL_CAMERA.BATTLE_NORMAL;
            }

			if(m_in_my_line) {
				// 自陣から離脱した
				m_my_player.m_ship_manager.LeaveShipInLine(this);
				// Leaving happens once, because the flag blocks further LeaveShipInLine calls
				// until Init.
				m_in_my_line = false;
			}

            MoveToTarget(target_pos);
        }

    }

	//***********************************
	/// <summary>ドラゴンが攻撃できるかどうか</summary>
    /// <returns>true=攻撃可能</returns>
	//**********************************
	private bool CanAttack() {

		// Attacking needs m_transported plus at least one live part with a weapon; with no parts
		// the answer is false.
		if(!m_transported) {
			// 陣に移送中は攻撃できない
			return false;
		}

		var ship_objs = GetShipObject(); 
		foreach(var ship_obj in ship_objs) {
			if(!ship_obj.IsLive()) {
				continue;
			}
			if(ship_obj.m_has_weapon) {
				return true;
			}
		}

		return false;

	}

    //============================================
    /// <summary>攻撃対象が既にいるか</summary>
    //============================================
    private bool ExistAtkTarget() {

        foreach (var ship_obj in m_ship_object) {
            if (!ship_obj.IsLive()) {
                continue;
            }
            if (ship_obj.ExistTarget()) {
                return true;
            }
        }
        return false;

    }

    //============================================
    /// <summary>攻撃対象を探す</summary>
    /// <returns>Null=対象見つからず</returns>
    //============================================
    private BtlObject FindAtkTarget() {

        BtlObject target_obj = null;
        foreach (var ship_obj in m_ship_object) {
            if (!ship_obj.IsLive()) {
                continue;
            }
            var find_obj = ship_obj.FindTarget();
            if(find_obj != null) {
                if(target_obj == null) {
                    target_obj = find_obj;
                } else {
					var dist1 = (target_obj.GetPosition() - GetShipPosition()).sqrMagnitude;
					var dist2 = (find_obj.GetPosition() - GetShipPosition()).sqrMagnitude;
                    // Squared distances from the ship position avoid square roots, and on a tie
                    // the earlier part's target is kept. For example, distances 3 and 2 compare as
                    // 9 > 4, so the second target wins.
                    if(dist1 > dist2) {
                        target_obj = find_obj;
                    }
                }
            }
        }

        return target_obj;

    }

    //============================================
    /// <summary>次の目標艦を決定する</summary>
	/// <returns>艦</returns>
    //============================================
    private Ship GetNextTargetShip() {
        
        // 次の陣(終着点に近い)方向にいる艦を取得する
        var current_line    = m_tgt_ship.m_current_line;
        // This is only called with m_tgt_ship set; the line searched from the dragon's head is
        // that ship's current line plus one, cast to BTL_SORTIE_LINE_TYPE.
        var ship_manager    = m_en_player.m_ship_manager;

        var my_head_pos     = GetHeadPosition();

        // ボスは自陣と自身に近い敵2陣を攻撃する
        return ship_manager.GetNearestShipByAnyLine(my_head_pos, (BTL_SORTIE_LINE_TYPE)(current_line + 1));

    }

    /// <summary>XZ平面上で全身を使ったタップ判定</summary>
	/// <param name="pos">指定の座標</param>
	/// <returns>Yes:タップ中</returns>
    //====================================
    public override bool IntersectsXZ(Vector3 pos) {

		var ship_pos        = GetShipPosition();
        var size_x2         = m_cl_level_data.coll_size_x * 0.5f;
		var size_z2         = m_cl_level_data.coll_size_z * 0.5f;

        // The test is an inclusive axis-aligned box on X and Z around the ship position, ignoring
        // Y: ship x = 10 with coll_size_x = 8 accepts x from 6 to 14.
        return  (pos.x >= ship_pos.x - size_x2) && 
                (pos.x <= ship_pos.x + size_x2) && 
                (pos.z >= ship_pos.z - size_z2) && 
                (pos.z <= ship_pos.z + size_z2);
    }


}
