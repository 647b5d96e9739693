/*
 * Runs the battle's skill pause. When a hero readies a skill, the board is stopped, chosen objects
 * move onto the skill camera layer, and only registered animations, particles, fly objects,
 * effects and battle objects keep running. StopAndForcus prepares the UI, camera and targets.
 * AddSkillPlayer records the hero and requests an animation stop, which CalcStopRequest applies
 * later. PlaySkill starts a timer in seconds that ExecNoTimeStop counts down each frame. When that
 * timer runs out, or CancelSkill is called, every list is cleared, the flags on registered objects
 * are reset, layers are restored, and the board resumes once no skill hero remains.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillManager : MonoBehaviour {
	public Camera m_camera;									// カメラ
	public List<GameObject> m_skill_obj_list;				// スキル時に使用するオブジェクトのリスト
	public List<BtlObject> m_skill_tgt_obj_list;			// スキルターゲットのオブジェクトリスト
	public UISprite m_black_wall;							// スキル会話パート時に画面を暗くするためのスプライト

	/// <summary>
	/// Set to true by AddSkillPlayer and back to false only when RemoveSkillPlayer empties
	/// m_skill_heroes.
	/// </summary>
	public bool m_skill_stop;								// コマンドモードに入っているか
	/// <summary>
	/// This is the hero most recently given to AddSkillPlayer. The timer, the cancel path, the ship
	/// weapon rotation and the aiming methods all act on this hero only.
	/// </summary>
	public CharaHero m_stop_skill_hero;						// スキル中止している武将
	public List<CharaHero> m_skill_heroes;					// スキル使用中の武将リスト
	public List<BtlObject> m_no_stop_obj_list;              // 中止中でも動作させるリスト
	public List<FlyObject> m_no_stop_fly_list;              // 中止中でも動作させる矢飛翔体リスト
	public List<EffPlayStock> m_no_stop_eff_list;           // 中止中でも再生させるエフェクト
	public AnimationTimeScale m_skill_anim_time_scale;		// スキルの時のタイム管理
	public ParticleSystemTimeScale m_skill_ps_time_scale;   // スキルの時のタイム管理
	/// <summary>
	/// Seconds left. PlaySkill sets it, SetNoTimeStopHit can shorten it, ExecNoTimeStop counts it
	/// down, and CancelSkill zeroes it. While it is above zero, IsSkillPlaying returns true.
	/// </summary>
	public float m_no_time_stop_timer;						// 時間停止が効かないタイマー
	public DrawLine m_skill_attack_range;					// スキルによる攻撃範囲
	public float m_skill_attack_range_counter;				// スキルによる攻撃範囲の点滅カウンター
	public BoxCollider m_skill_ground;                      // スキルステータスで触らないようにする地面
	/// <summary>
	/// Requests only: CalcStopRequest applies these two flags to m_skill_anim_time_scale and then
	/// resets them.
	/// </summary>
	public bool m_skill_anim_time_stop_req;					// スキルアニメーションストップ更新リクエスト
	public bool m_skill_anim_time_stop_end_req;				// スキルアニメーションストップ解除更新リクエスト
	public bool m_skill_auto_req;							// スキル自動発動リクエスト
	public bool m_skill_recalc;								// スキルを再計算する
	public bool m_skill_play_ai;                            //スキルをAI操作で使用中か
	public BtlObject m_icon_select_skill_tgt;				// スキルの対象

	public SKILL_CURSOR_TYPE SkillCursorType { get; private set; } // スキルカーソル種類

	public bool IsSelectableIconMode { get { return SkillCursorType == SKILL_CURSOR_TYPE.ICON_SELECTABLE; } }

	// スキルカーソル種類設定
	public void SetSkillCursorType(SKILL_CURSOR_TYPE cursor_type)
	{
		SkillCursorType = cursor_type;
	}

	// ロード
	public void Load() {
		m_skill_obj_list = new List<GameObject>();
		m_skill_tgt_obj_list = new List<BtlObject>();
		m_skill_heroes = new List<CharaHero>();
		m_no_stop_obj_list = new List<BtlObject>();
		m_no_stop_fly_list = new List<FlyObject>();
		m_no_stop_eff_list = new List<EffPlayStock>();

		// The line is added and hidden at load. ExecSkillAttackRange pulses it only while it is
		// enabled, scaling the base colour set below.
		m_skill_attack_range = gameObject.AddComponent<DrawLine>();
		m_skill_attack_range.Hide();
		m_skill_attack_range.m_line_color = new Color(0.0f, 100.0f / 255.0f, 0.0f, 1.0f);
		m_skill_attack_range_counter = 0.0f;

		// 背景が消えるのを直す
		if (m_camera != null) {
			m_camera.gameObject.SetActive(false);
			m_camera.gameObject.SetActive(true);
		}
	}

	// 初期化
	public void Init() {
		// Resets the per-battle flags. The lists created in Load are left as they are.
		m_skill_stop = false;
		m_stop_skill_hero = null;
		m_no_time_stop_timer = 0.0f;
		m_skill_anim_time_stop_req = false;
		m_skill_anim_time_stop_end_req = false;
		m_skill_auto_req = false;
		m_skill_recalc = false;
		SkillCursorType = SKILL_CURSOR_TYPE.ALLOW;
		m_skill_play_ai = false;
	}

	// カメラの処理
	public void ExecCamera() {
		// サイズの調整
		m_camera.orthographicSize = BtlMain.GetBtlMain().m_btl_camera.m_camera.orthographicSize;
	}

	// 実処理
	public void Exec() {
		// スキル発動中のみ時間停止をキャンセルさせる
		ExecNoTimeStop();

		// スキルの攻撃範囲更新
		ExecSkillAttackRange();

		// アニメーション管理
		m_skill_anim_time_scale.Exec();

		// パーティクル管理
		m_skill_ps_time_scale.Exec();
	}

	// スキル時間停止リクエストの反映
	public void CalcStopRequest()
	{
		// AddSkillPlayer sets the stop request and clears the end request, and RemoveSkillPlayer
		// does the reverse, so only one of the two is normally pending when this runs.
		if (m_skill_anim_time_stop_req) {
			m_skill_anim_time_stop_req = false;
			m_skill_anim_time_scale.SetFlag(true);
		}

		if (m_skill_anim_time_stop_end_req) {
			m_skill_anim_time_stop_end_req = false;
			m_skill_anim_time_scale.SetFlag(false);
		}
	}

	// スキルカメラに映すアイテム
	public void SetSkillCameraObject(GameObject go, bool flag) {
		// スキルカメラに移す
		if (flag) {
			// The old layer is saved only when it isn't DEFAULT. When restoring, an object without
			// a LayerHolder therefore goes back to DEFAULT.
			if (go.layer != (int)PrjLayer.DEFAULT) {
				LayerHolder layer_keeper = NGUITools.AddMissingComponent<LayerHolder>(go); 
				layer_keeper.m_layer = go.layer;
			}

			go.layer = (int)PrjLayer.SKILL;

		} else {
			LayerHolder layer_keeper = go.GetComponent<LayerHolder>();
			// Only the root gets its saved layer back. Children always return to DEFAULT, whatever
			// layer they had before.
			go.layer = layer_keeper ? layer_keeper.m_layer : (int)PrjLayer.DEFAULT;
		}

		// 子オブジェクトをスキルレイヤーに移動
		Renderer[] rend = go.GetComponentsInChildren<Renderer>();
		foreach (Renderer one in rend) {
			// The root is skipped here because its layer was already handled above.
			if (one.gameObject == go) {
				continue;
			}
			if (flag) {
				one.gameObject.layer = (int)PrjLayer.SKILL;
			} else {
				one.gameObject.layer = (int)PrjLayer.DEFAULT;
			}
		}
		//子のパーティクルもスキルカメラにする
		ParticleSystem[] ps = go.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem par in ps)
		{
			if (par.gameObject == go) {
				continue;
			}
			if (flag) {
				par.gameObject.layer = (int)PrjLayer.SKILL;
			} else {
				par.gameObject.layer = (int)PrjLayer.DEFAULT;
			}
		}
	}

	// スキルカメラに映すアイテム追加
	public void AddSkillCameraObject(GameObject go) {
		// Outside a skill pause no object is listed and no layer changes.
		if (m_skill_heroes.Count <= 0) {
			return;
		}

		m_skill_obj_list.Add(go);
		SetSkillCameraObject(go, true);
	}

	// スキルカメラに映すアイテムのクリア
	public void ClearSkillObject() {
		// スキルカメラから外す
		foreach (GameObject one in m_skill_obj_list) {
			// Destroyed objects compare equal to null in Unity, so they are skipped rather than
			// touched.
			if (one != null) {
				SetSkillCameraObject(one, false);
			}
		}

		// リストのクリア
		m_skill_obj_list.Clear();
	}

	// スキルターゲットのオブジェクトを追加
	public void AddSkillTgtBtlObject(BtlObject obj) {
		m_skill_tgt_obj_list.Add(obj);
	}

	// スキルターゲットのオブジェクトリストクリア
	public void ClearSkillTgtObject() {
		// リストのクリア
		m_skill_tgt_obj_list.Clear();
	}
	// 時間ストップが有効でないオブジェクトリストのクリア
	public void ClearNoStopTimeObject()
	{
		foreach (BtlObject one in m_no_stop_obj_list){
			if (one != null) {
				// Each object's flag goes back to NONE before the list is emptied, so nothing
				// keeps running through a later pause. The fly and effect lists below work the
				// same way.
				one.m_no_time_stop_type = NO_TIME_STOP_TYPE.NONE;
			}
		}
		
		m_no_stop_obj_list.Clear();
	}
	// 時間ストップが有効でないFlyオブジェクトリストのクリア
	public void ClearNoStopTimeFlyObject()
	{
		foreach (FlyObject one in m_no_stop_fly_list) {
			if (one != null) {
				one.m_no_time_stop = false;
			}
		}
		
		m_no_stop_fly_list.Clear();
	}
	// 時間ストップが有効でないエフェクトリストのクリア
	public void ClearNoStopTimeEffectPlay()
	{
		foreach (EffPlayStock one in m_no_stop_eff_list) {
			if (one != null) {
				one.no_time_stop = false;
			}
		}
		
		m_no_stop_eff_list.Clear();
	}

	// スキルプレイヤーを追加する
	public void AddSkillPlayer(CharaHero hero) {
		// リストに追加する前に既にスキルを発動していたらそのスキルは出さない
		if (m_stop_skill_hero != null) {
			// Only one hero can hold the pause, so a hero already waiting is cancelled first.
			// CancelSkill has already cleared m_stop_skill_hero by the time the next call runs, so
			// that call receives null.
			EndSkill(m_stop_skill_hero, true);
			RemoveSkillPlayer(m_stop_skill_hero);
		}

		// スキルアニメーションの時間を止める
		m_skill_anim_time_stop_req = true;
		// Clearing the end request keeps a pending resume from undoing this stop before
		// CalcStopRequest applies it.
		m_skill_anim_time_stop_end_req = false;
		m_skill_anim_time_scale.SetNoStateSpeed(true);

		// スキルの発動を止める
		m_skill_stop = true;

		// スキルキャラリストに追加
		m_skill_heroes.Add(hero);

		// 再計算する
		m_skill_recalc = false;

		// スキル停止したキャラを記録する
		m_stop_skill_hero = hero;

		// 自分自身はアニメーションを進行させる
		AddNoStopTimeObject(hero, NO_TIME_STOP_TYPE.MOTION_ONLY);

		// 盤面ストップ
		BtlMain.GetBtlMain().SetStop();

		// スキルの地面準備
		Vector3 pos = Vector3.zero;
		// The blocking ground collider is centred at the hero's height, with X and Z at zero.
		pos.y = hero.GetPosition().y;
		m_skill_ground.center = pos;
		m_skill_ground.gameObject.SetActive(true);
	}

	// スキルプレイヤーを削除
	public void RemoveSkillPlayer(CharaHero hero) {
		if (m_stop_skill_hero == hero) {
			m_stop_skill_hero = null;
		}

		m_skill_heroes.Remove(hero);
		
		// The board resumes and animations are released only when the last skill hero leaves. A
		// hero that isn't in the list leaves the count unchanged.
		if (m_skill_heroes.Count <= 0) {
			m_skill_stop = false;

			// スキルの地面止める
			m_skill_ground.gameObject.SetActive(false);

			// ポーズ解除
			BtlMain.GetBtlMain().SetStopClear();
			
			// アニメーションを元に戻す
			m_skill_anim_time_stop_req = false;
			m_skill_anim_time_stop_end_req = true;
		}
	}

	// スキルアニメーションを再生する
	public void PlaySkill(CharaHero hero) {
		// スキルを発動した武将なら、モーション速度を上げる
		if (hero == m_stop_skill_hero) {
			// The hero's child animations join the list that keeps playing during the stop.
			Animation[] anim = m_stop_skill_hero.GetComponentsInChildren<Animation>();
			m_skill_anim_time_scale.m_anim_list.AddRange(anim);

			//武将額兵士データ取得
			ClHeroSkillData skill_data = hero.m_skill_controller.m_soldier_skill_data[0];
			//武将スキルがガレオン船スキル使用の場合
			if (skill_data.ship_skill_attack_idx != -1)
			{
				//生きていたら
				Ship ship = BtlMain.GetBtlMain().GetShip(hero.m_pl_idx, hero.m_my_ship_idx);
				ShipObjectWeaponSkill ship_ws = ship.GetShipObjectWeaponSkill(skill_data.ship_skill_attack_idx);
				if (ship_ws != null) {
					//スキル
					ship_ws.SetRotationBeforeSkill();
					Animation skill_effect_anim =  ship_ws.GetIgnoreTimeScaleMotion();
					if (skill_effect_anim) {
						m_skill_anim_time_scale.m_anim_list.Add(skill_effect_anim);
						// The hero is exempt from the time stop entirely only when it stands on
						// its own ship and that ship isn't dead.
						if (hero.m_pl_idx == hero.m_ship_pl_idx &&
						    hero.m_my_ship_idx == hero.m_ship_idx &&
                          	!hero.CheckShipDead(hero.m_pl_idx, hero.m_my_ship_idx)) {
							hero.m_no_time_stop_type = NO_TIME_STOP_TYPE.ALL;
						}
					}
				}
			}

			// パーティクルの時間を止める
			m_skill_ps_time_scale.SetFlag(true);

			// 時間止めが効かないエフェクトの設定
			SetNoTimeStop(hero.GetActiveSkillStopClearFrame());
		}
	}

	// スキルを終わらせる
	public void EndSkill(CharaHero hero, bool is_execute = true) {
		// スキル解除
		CancelSkill(is_execute);
	}

	// スキル解除処理
	public void CancelSkill(bool is_execute){
		// The teardown order matters. Particles are set playing while m_ps_list still holds them,
		// and ResetWeaponRotation runs before RemoveSkillPlayer clears m_stop_skill_hero, which it
		// reads.
		m_skill_auto_req = false;
		m_no_time_stop_timer = 0.0f;

		// アニメーションを元に戻す
		m_skill_anim_time_scale.m_anim_list.Clear();
		m_skill_anim_time_scale.SetFlag(false);

		// パーティクルを元に戻す
		m_skill_ps_time_scale.SetPlayParticle();
		m_skill_ps_time_scale.m_ps_list.Clear();
		m_skill_ps_time_scale.SetFlag(false);

		// オブジェクトを元に戻す
		ClearSkillObject();
		
		// オブジェクトリストクリア
		ClearSkillTgtObject();

		// 時間ストップしないオブジェクトクリア
		ClearNoStopTimeObject();

		// 時間ストップしないFlyオブジェクトクリア
		ClearNoStopTimeFlyObject();

		// 時間ストップしないエフェクト再生クリア
		ClearNoStopTimeEffectPlay();

		// This does nothing when is_execute is true. Only a cancel that doesn't execute the skill
		// restores the ship weapon's rotation.
		ResetWeaponRotation(is_execute);

		// スキルを使用している武将リストから削除
		RemoveSkillPlayer(m_stop_skill_hero);

		// デフォルトのカーサーを表示する
		BtlUI.Instance.skillInfo.ResetSkillCutin();

		// 画面背景を黒くしない
		SetBlackWallColor(0.0f);

		SkillCursorType = SKILL_CURSOR_TYPE.ALLOW;

		// 手動でキャンセルが入ったらAI操作の情報リセット
		if (!is_execute) {
			// An executed skill keeps m_skill_play_ai as it was.
			m_skill_play_ai = false;
		}
	}

	// 画面背景を黒くする
	public void SetBlackWallColor(float alpha) {
		Color col = Color.black;
		col.a = alpha;
		m_black_wall.color = col;

		// An alpha of 0.01 or less disables the sprite instead of drawing it transparent.
		// StopAndForcus sends 0.7, which enables it, and 0 disables it.
		if (m_black_wall.color.a <= 0.01f) {
			m_black_wall.enabled = false;
		} else {
			m_black_wall.enabled = true;
		}
	}

	// スキル発動キャラか
	public bool CheckStopSkillCharacter(CharaHero hero) {
		if (m_stop_skill_hero == hero) {
			return true;
		}
		return false;
	}

	// AddComponentsでアタッチされたパーティクルシステム用処理 親を保存しておく
	private class LayerHolder : MonoBehaviour
	{
		/// <summary>
		/// Holds the layer an object had before it moved to the skill layer.
		/// </summary>
		public int m_layer;
	}


	// スキル中でも動かすパーティクルを追加
	public void AddSkillParticle(ParticleSystem[] ps) {
		if (ps == null) {
			return;
		}

		foreach (ParticleSystem one in ps) {
			AddSkillParticle(one);
		}
	}

	// スキル中でも動かすアニメーションを追加
	public void AddSkillAnimation(Animation[] anim) {
		if (anim == null) {
			return;
		}

		foreach (Animation one in anim) {
			AddSkillAnimation(one);
		}
	}

	// スキル中でも動かすパーティクルを追加
	public void AddSkillParticle(ParticleSystem ps) {
		// Null and duplicate entries are ignored in this method and in the animation, fly and
		// effect variants below, so each item is listed once.
		if (ps == null) {
			return;
		}

		if (m_skill_ps_time_scale.m_ps_list.Contains(ps)) {
			return;
		}

		m_skill_ps_time_scale.m_ps_list.Add(ps);
	}

	// スキル中でも動かすアニメーションを追加
	public void AddSkillAnimation(Animation anim) {
		if (anim == null) {
			return;
		}
		
		if (m_skill_anim_time_scale.m_anim_list.Contains(anim)) {
			return;
		}
		
		m_skill_anim_time_scale.m_anim_list.Add(anim);
	}

	// スキル中でも動かすFly(発射体)を追加
	public void AddSkillFlyObject(FlyObject fly) {
		if (fly == null) {
			return;
		}
		
		if (m_no_stop_fly_list.Contains(fly)) {
			return;
		}
		
		m_no_stop_fly_list.Add(fly);
	}
	
	// スキル中でも再生させるエフェクトを追加
	public void AddSkillBtlEffect(EffPlayStock eff) {
		if (eff == null) {
			return;
		}
		
		if (m_no_stop_eff_list.Contains(eff)) {
			return;
		}
		
		m_no_stop_eff_list.Add(eff);
	}

	// 時間ストップしない指定のオブジェクト追加
	public void AddNoStopTimeObject(BtlObject btl_obj, NO_TIME_STOP_TYPE type) {
		if (btl_obj == null) {
			return;
		}
		
		// Unlike the Add methods above, this one doesn't check for duplicates.
		// ClearNoStopTimeObject resets every entry to NONE either way.
		btl_obj.m_no_time_stop_type = type;
		m_no_stop_obj_list.Add(btl_obj);
	}

	// 時間ストップが効かないように設定
	public void SetNoTimeStop(int frame) {
		// Converts a frame count from the data tables into seconds, using BtlDef.EXCEL_FRAME_RATE.
		m_no_time_stop_timer = BtlFunc.ChangeFrame2Sec(frame, BtlDef.EXCEL_FRAME_RATE);
	}

	// 時間ストップが効かないエフェクトの実処理
	public void ExecNoTimeStop() {
		
		// タイマーが効いたらスキルをキャンセルする
		if (m_no_time_stop_timer > 0.0f) {
			// The skill ends on the frame the timer crosses zero. After that the timer is no
			// longer above zero, so later frames do nothing.
			m_no_time_stop_timer -= BtlFunc.GetFrameTime(true);
			if (m_no_time_stop_timer <= 0.0f && m_stop_skill_hero != null) {
				EndSkill(m_stop_skill_hero);
				RemoveSkillPlayer(m_stop_skill_hero);
			}
		}
	}

	// スキルが当たったら時間短縮
	public void SetNoTimeStopHit() {
		if (m_stop_skill_hero == null) {
			return;
		}
		
		int hit_frame = m_stop_skill_hero.GetActiveSkillStopClearDamageFrame();
		
		float hit_time = BtlFunc.ChangeFrame2Sec(hit_frame, BtlDef.EXCEL_FRAME_RATE);
		
		// The timer is only ever shortened: a hit time longer than the time left is ignored. The
		// 0.001 floor means a zero hit frame still ends the skill on the next countdown, because a
		// timer of exactly zero would never reach the end check.
		if (m_no_time_stop_timer > hit_time) {
			m_no_time_stop_timer = BtlFunc.Clampf(hit_time, 0.001f, 100.0f);
		}
	}
	
	//////////////////////////////////////////
	// スキルストップ判定

	// 時間ストップ中か
	public bool IsSkillStopMode() {
		return m_skill_stop;
	}

	// スキルが動いているか
	public bool IsSkillPlaying() {
		if (m_no_time_stop_timer > 0.0f) {
			return true;
		}
		return false;
	}

	//////////////////////////////////////////
	// 攻撃範囲描画
	// ライン表示
	public void SetSkillAttackRangeLine(Vector3 start_pos, Vector3 end_pos, float line_width) {
		m_skill_attack_range_counter = 0.0f;
		m_skill_attack_range.Show(start_pos, end_pos, line_width);
	}

	// 非表示
	public void HideSkillAttackRangeLine() {
		m_skill_attack_range.Hide();
	}

	// 実処理
	public void ExecSkillAttackRange() {
		if (m_skill_attack_range.enabled) {
			// 点滅速度
			float alpha_speed = 3.0f;
			// ライン透明度
			float color_base = 0.5f;
			// 明度
			float color_range = 0.2f;
			
			// 明るさ計算
			m_skill_attack_range_counter += BtlFunc.GetFrameTimeConst() * alpha_speed;
			// The scale is 0.5 plus 0.2 times BtlSin of the counter, so a BtlSin of 1 gives 0.7.
			// The counter grows by three times the frame time and is reset to zero by
			// SetSkillAttackRangeLine.
			float color_scale = color_base + color_range * BtlFunc.BtlSin(m_skill_attack_range_counter);
			
			// 透明度を反映
			if (m_skill_attack_range.m_mat != null && m_skill_attack_range.m_mat.HasProperty("_Color")) {
				Color color = m_skill_attack_range.m_mat.color;
				// Each channel is clamped to the range 0 to 1 and alpha is forced to 1, so only
				// brightness pulses. For example, a green base of 100/255 at scale 0.7 gives about
				// 0.27.
				color.r = BtlFunc.Clampf(m_skill_attack_range.m_line_color.r * color_scale, 0.0f, 1.0f);
				color.g = BtlFunc.Clampf(m_skill_attack_range.m_line_color.g * color_scale, 0.0f, 1.0f);
				color.b = BtlFunc.Clampf(m_skill_attack_range.m_line_color.b * color_scale, 0.0f, 1.0f);
				color.a = 1.0f;
				m_skill_attack_range.m_mat.SetColor("_Color", color);
			}
		}
	}

	//////////////////////////////////////////
	// スキルの回転仕様がアリかどうか
	public bool IsRotSkillOK() {
		if (m_stop_skill_hero == null) {
			return false;
		}

		ClHeroSkillData data = m_stop_skill_hero.m_skill_controller.GetActiveSkill();
		AttackData attack_data = m_stop_skill_hero.m_skill_controller.GetActiveSkillAttackData();

		return CharaSkillController.IsRotSkillOK(data, attack_data);
	}
	
	// スキル発動時の回転の変更
	public void SetSkillRotY(Vector3 touch_pos) {
		if (m_stop_skill_hero == null) {
			return;
		}
		
		// 回転計算
		Vector3 pos = Vector3.zero;
		// A cannoneer skill measures its angle from the ship's basic facility, and any other skill
		// measures from the hero. If the facility is missing, angle_y stays 0 and the hero turns
		// to 0.
		bool is_cannoneer = m_stop_skill_hero.m_skill_controller.IsCannoneerActiveSkill();
		
		float angle_y = 0.0f;
		if (is_cannoneer) {
			// 砲撃手（大砲ターゲット）
			Ship ship = BtlMain.GetBtlMain().GetShip(m_stop_skill_hero.m_pl_idx, m_stop_skill_hero.m_my_ship_idx);
			ShipObject muzzle = ship.GetBasicFacility();
			if (muzzle != null) {
				pos = muzzle.GetPosition();
				// 回転処理
				angle_y = BtlFunc.CalcTargetDeg(pos, touch_pos);
			}
		} else {
			// 自分処理
			pos = m_stop_skill_hero.GetPosition();
			// 回転処理
			angle_y = BtlFunc.CalcTargetDeg(pos, touch_pos);
		}
		
		// 回転計算
		SetSkillRotYSub(m_stop_skill_hero, angle_y);
		
		/// AI操作用
		bool skill_follow = true;
		// This passes true, the same value StopAndForcus can pass as recalc, so the range display
		// is refreshed after every drag.
		m_stop_skill_hero.SkillAttackRange(skill_follow);
	}
	
	// スキルタイプに応じて回転調整
	public void SetSkillRotYSub(CharaHero hero, float rot_y) {
		bool is_cannoneer = hero.m_skill_controller.IsCannoneerActiveSkill();
		// The muzzle turns only for a cannoneer skill. The hero is turned to rot_y in every case,
		// with X and Z reset to zero.
		if (is_cannoneer) {
			// 大砲にスキル回転情報反映
			Ship ship = BtlMain.GetBtlMain().GetShip(hero.m_pl_idx, hero.m_my_ship_idx);
			ShipObject muzzle = ship.GetBasicFacility();
			if (muzzle != null) {
				muzzle.ChangeMuzzleDirection(rot_y);
			}
		}

		// 武将や兵士
		hero.transform.rotation = Quaternion.Euler(0, rot_y, 0);
	}
	
	// キャラのスキルを発動する角度を返す
	public float GetSkillRotY(CharaHero hero) {
		bool is_cannoneer = hero.m_skill_controller.IsCannoneerActiveSkill();

		// gunnerの場合の回転方向を所得する
		float angle_y = 0.0f;
		// For a cannoneer skill this returns the muzzle's stored angle, or 0 if there is no
		// muzzle. Otherwise it returns the hero's world Y Euler angle, which Unity reports in the
		// range 0 to 360.
		if (is_cannoneer) {
			Ship ship = BtlMain.GetBtlMain().GetShip(hero.m_pl_idx, hero.m_my_ship_idx);
			ShipObject muzzle = ship.GetBasicFacility();
			if (muzzle != null) {
				angle_y = muzzle.GetSkillRotY();
			}
		} else {
			angle_y = hero.transform.rotation.eulerAngles.y;
		}
		
		return angle_y;
	}

	// スキルを発動しても良いかどうかを判定する
	public bool CheckSkillTargetOK() {
		// アイコン選択
		if (IsSelectableIconMode && m_icon_select_skill_tgt == null) {
			return false;
		}

		// 範囲選択
		if (m_skill_tgt_obj_list.Count > 0) {
			return true;
		}
		return false;
	}

	//スキルを先に発動するために前処理を行う
	public void StopAndForcus(CharaHero hero, bool recalc){

		// スキル効果リセット
		CancelSkill(true);

		// スキルカーソル
		BtlMain.GetBtlMain().m_sprite_manager.SetSkillCursorForcus(hero.m_skill_controller.m_skill_cursor_idx);

		// スキル情報
		string skill_name = hero.GetSkillName();
		string skill_explanation = hero.GetSkillExplanation();
		string name = HeroUtil.GetName(hero.m_hero_id);
		BtlUI.Instance.skillInfo.SetSkillInfo(skill_name, skill_explanation, name);

		// スキル発動可能条件計算
		hero.m_skill_controller.CalcSkillCondition (0);

		//コンキス武将の兵種別の武器をセット
		ClHeroSkillData skill_data = hero.m_skill_controller.m_soldier_skill_data[0];
		int count = 0;
		// Only the first soldier skill entry is used, and the count returned by reference is not
		// read.
		hero.m_skill_controller.SetWeaponAttackSetReqOne(skill_data, ref count);

		// リストに追加して準備
		AddSkillPlayer(hero);

		// 攻撃エリアの表示地を取る
		SkillAttackRangePool.HideSkillAttackRangeCircleAll();
		BtlMain.GetBtlMain().m_sprite_manager.ResetSkillTargetMark();
		BtlMain.GetBtlMain().m_sprite_manager.ResetSkillTargetIcon();
		// 攻撃エリアの表示を止める
		HideSkillAttackRangeLine();
		// ターゲットの表示を「発動可能」へ
		hero.SkillAttackRange(recalc);

		// カメラ準備
		BtlMain.GetBtlMain().m_btl_camera.ReadySkill(hero.GetSkillReadyCameraPos());
		// スキル用カメラのオブジェクト設定
		hero.SetSkillCameraObject();

		// 準備中にモーションだけ進める
		hero.m_no_time_stop_type = NO_TIME_STOP_TYPE.MOTION_ONLY;

		// スキルカーソルを手前にする
		BtlMain.GetBtlMain().m_sprite_manager.m_target_mark_mgr.SetSkillTargetMarkLayer();

		// 画面見えなくする
		SetBlackWallColor (0.7f);

		//スキル発動ボタンを表示する
		BtlUI.Instance.m_skill_play_button.gameObject.SetActive (true);

		// 武将スキルのステータスを見る
		BtlUI.Instance.m_skill_info_button.gameObject.SetActive(true);
	}

	// スキル発動
	public void TapCharaSkillRequest(CharaHero hero, BtlObject m_selected_skill_tgt = null) {
		// 時間止まっていたら解除
		BtlMain.GetBtlMain().SetSkillStop();

		// 武将のモーションを止めてスキル発動だけさせる
		hero.m_skill_controller.SetSkillReq(m_selected_skill_tgt);

		// AUTOの場合はカットインをスキップ
		if (BtlMain.GetBtlMain().m_auto_mode == AUTO_MODE.OFF) {
		
			// スキルカットイン
			int anim_type = 0;
			ClHeroSkillData data = hero.m_skill_controller.m_soldier_skill_data[0];
			// The cut-in type falls back to 0 when the first skill entry is null.
			if (data != null) {
				anim_type = data.cut_in_type;
			}

			BtlUI.Instance.skillInfo.SetSkillCutin(hero.m_cutin_tex, hero.GetSkillName(), anim_type);
		}

		// 画面見えるようにする
		SetBlackWallColor (0.0f);
	}

	// スキル関連の情報をクリアする
	public void ClearCharaSkillInfo() {
		// カーソル
		BtlUI.Instance.skillInfo.ResetSkillInfo();

		// スキルカーソルのui
		BtlMain.GetBtlMain().m_sprite_manager.ResetSkillCursorForcus();
		
		// 攻撃エリアの表示地を取る
		SkillAttackRangePool.HideSkillAttackRangeCircleAll();
		BtlMain.GetBtlMain().m_sprite_manager.ResetSkillTargetMark();
		BtlMain.GetBtlMain().m_sprite_manager.ResetSkillTargetIcon();
		// 攻撃エリアの表示を止める
		BtlMain.GetBtlMain().m_skill_manager.HideSkillAttackRangeLine();

		// カメラを戻す
		BtlMain.GetBtlMain().m_btl_camera.SetAddAngleX(0.0f);

		// スキルを発動ボタンを非表示にする
		BtlUI.Instance.m_skill_play_button.gameObject.SetActive(false);
		// スキルステータスボタンを非表示にする
		BtlUI.Instance.m_skill_info_button.gameObject.SetActive(false);
	}

	// スキルを先に発動するために前処理を行うか
	public bool IsStopAndForcus(CharaHero hero) {
		// スキル発動リクエストチェック
		if (hero != null) {
			// A null hero returns false. Otherwise the result is the controller's ready state.
			if (hero.m_skill_controller.IsSkillReady()) {
				return true;
			}
		}
		return false;
	}

	//回転を戻す
	private void ResetWeaponRotation(bool is_execute) {
		// The rotation saved by SetRotationBeforeSkill in PlaySkill is restored only on a cancel
		// that doesn't execute the skill.
		if (m_stop_skill_hero == null || is_execute){
			return;
		}
		//武将額兵士データ取得
		ClHeroSkillData skill_data = m_stop_skill_hero.m_skill_controller.m_soldier_skill_data[0];
		//武将スキルがガレオン船スキル使用の場合
		if (skill_data.ship_skill_attack_idx != -1)
		{
			//生きていたら
			Ship ship = BtlMain.GetBtlMain().GetShip(m_stop_skill_hero.m_pl_idx, m_stop_skill_hero.m_my_ship_idx);
			ShipObjectWeaponSkill ship_ws = ship.GetShipObjectWeaponSkill(skill_data.ship_skill_attack_idx);
			if (ship_ws != null) {
				ship_ws.BackRotationBeforeSkill();
			}
		}
	}

}
