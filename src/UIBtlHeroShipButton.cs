/*
 * Hero icon button for one ship that mirrors the hero's HP, skill reload, stance skill and stack
 * state onto a UIHeroShipIcon each frame, and signals skill activation on click. Load must run
 * first, because it fetches the icon from the same GameObject. m_hero is a public field not set in
 * this class, and the per-frame updates return early while it is null. In grand arena battles and
 * replays the button is locked: skill animations and effects are not played and clicks are
 * ignored.
 */
using UnityEngine;


/*
 *	ヒーローアイコン&操船ボタンクラス
*/
public class UIBtlHeroShipButton : UISelectButton
{
	// アニメーション
	const string DAMAGE_ANIM_NAME = "BattleHeroIconDamage";
	const string RELOAD_ANIM_NAME = "BattleHeroIconReload";
	const string STAY_ANIM_NAME = "BattleHeroIconStay";
	
	/// <summary>
	/// The pinch effect shows while HP divided by max HP is below 0.2, for example 150 of 1000 HP.
	/// </summary>
	const float PINCH_HP_RATE = 0.2f;			// ピンチ演出になるHPの割合

	public UIHeroShipIcon m_icon;				//!< 船ヒーローアイコン
	public int m_ship_idx;						//!< 船のインデックス
	public int m_hero_idx;						//!< ヒーローのインデックス
	
	public bool m_is_skill_mode;				// スキルモードか
	public CharaHero m_hero;					//!< ヒーローのハンドル

	public SKILL_BTN_STATE m_skill_state;		// スキル状態
	public bool m_skill_condition_ok;			// スキル発動条件を満たしているか BtlUIMainからセットされる

	// チュートリアル用ロックフラグ
	public bool m_tutorial_lock;


	#region 最終スキル発動誘導用のイベント
	/// <summary>
	/// Raised with m_ship_idx only for clicks outside skill mode that pass every check in OnClick.
	/// </summary>
	public event System.Action<int> OnClickEvent;
	#endregion


	// ロックを行わなければいけない判断基準
	bool IsButtonLock()
	{
		// Grand arena battles and replays lock the button.
		if (BtlMain.GetBtlMain().IsGABattle() || GameWork.s_btl_start_data.replay) {
			return true;
		}		

		return false;
	}

	//! 読み込み
	public void Load(int ship_id, int hero_id, bool hero_awaken, FRIEND_NAME_TYPE friend_name_type)
	{
		m_icon = this.gameObject.GetComponent<UIHeroShipIcon>();
		m_icon.Load(ship_id, hero_id, hero_awaken, friend_name_type);

	
		// ギルドと護衛はタッチできないようにする
		if (IsButtonLock()) {
			m_icon.SetIconLock();
		}

		m_skill_state = SKILL_BTN_STATE.NONE;
	}

	//! 実行
	public void Exec()
	{
		// HPバースライダー実行
		ExecHPSlider();

		// スキルゲージスライダー実行実行
		ExecSkillAmount();

		// スタンススキルのアイコン実行
		ExecStanceSkillIcon();

		// スタックの積み具合実行
		ExecStackView();

		// Once the reload animation has finished, the state moves to STAY. The stay animation is
		// queued only when unlocked, but the state changes either way.
		if( !m_icon.m_hero_anim.isPlaying && m_skill_state == SKILL_BTN_STATE.RELOAD )
		{
			if (!IsButtonLock()) {
				m_icon.m_hero_anim.PlayQueued(STAY_ANIM_NAME);
			}
			m_skill_state = SKILL_BTN_STATE.STAY;
		}
	}

	//! アイコンの活性化
	public void SetIconActive(bool flag)
	{
		m_icon.SetIconActive(flag);

		// Deactivating also clears the selection, so an inactive button is not left selected.
		IsActive = flag;

		if(flag == false)
		{
			IsSelected = false;
		}
	}

	//! 情報をセットする
	public void SetInfo(int ship_idx, int hero_idx)
	{
		m_ship_idx = ship_idx;
		m_hero_idx = hero_idx;
	}

	//! クリック時の呼ばれるコールバック
	protected override void OnClick()
	{
		// ロック判定 (発動型)
		if (IsButtonLock()) {
			return;
		}

		// The no-ship-object message appears before the active check, so it can show even when the
		// click then does nothing.
		if (m_hero.m_skill_controller.m_active_not_use) {
			SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("BTL_SKILL_NO_SHIP_OBJ"));
		}

		// 選択されていなければ何もしない
		if (IsActive == false) {
			return;
		}


		//　発動条件を満たしていなければ何もしない
		if (m_skill_condition_ok == false) {
			return;
		}

		// チュートリアル用ロック判定
		if (m_tutorial_lock) {
			return;
		}

		// Both modes register the press without toggling; only the non-skill branch raises
		// OnClickEvent.
		if(m_is_skill_mode)
		{
			//UIを押したことにする
			base.OnClickNoToggle();
		}
		else
		{
			//UIを押したことにする
			//スキルモードでない場合、ボタンロックはしない
			//状態遷移は親クラスで行う
			base.OnClickNoToggle();

			if (OnClickEvent != null){
				OnClickEvent(m_ship_idx);
			}
		}
	}

	//! スキルモードにセットする
	public void SetSkillMode(bool flag)
	{
		m_is_skill_mode = flag;
	}

	//! スキルカウント演出が活性化さているか?
	public bool IsSkillEffActive()
	{
		return m_icon.m_skill_eff.gameObject.activeSelf;
	}

	//! スキルカウント演出をセットする
	public void SetSkillEff(bool flag)
	{
		if (!IsButtonLock()) {
			m_icon.SetSkillEff(flag);
		}

		// The condition flag follows the argument even when locked; only the visual effect depends
		// on the lock.
		m_skill_condition_ok = flag;

		if (m_icon.m_hero_anim != null && !IsButtonLock()) {
			if (!flag) {
				// Turning the effect off restores the button scale to one.
				m_icon.m_btn_widget.transform.localScale = Vector3.one;
			}
		}
	}

	// スキルボタンの状態をセットする
	public void SetSkill(bool flag)
	{
		// アイコン活性化
		SetIconActive(flag);

		if( flag )
		{
			// スキルゲージをセットする リロードアニメーションを設定する
			m_icon.SetReloadAmount(1.0f);
			// A fresh skill starts with full reload and skill gauges and no spinning reload
			// indicator.
			m_icon.SetSkillSlider(1.0f);
			m_icon.SetReload(false);
			if( m_icon.m_hero_anim != null ) {
				if (!IsButtonLock()) {
					m_icon.m_hero_anim.Play(RELOAD_ANIM_NAME);
					// Rewinding to zero restarts the reload animation even if it was already
					// playing.
					m_icon.m_hero_anim[RELOAD_ANIM_NAME].time = 0.0f;
					// スキルボタンの時差バグ対策
					m_icon.SetSkillEff(true);
				}
				// State and condition are set only when the icon has an animation, so without one
				// the skill stays NONE and not ready.
				m_skill_state = SKILL_BTN_STATE.RELOAD;
				m_skill_condition_ok = true;
			}
		}
		else
		{
			// サイズを元に戻す
			m_icon.m_btn_widget.transform.localScale = Vector3.one;

			m_skill_state = SKILL_BTN_STATE.NONE;

			m_icon.SetSkillEff(false);

			m_skill_condition_ok = false;
		}
	}

	//! スキルリロード量実行
	void ExecSkillAmount()
	{
		if( m_hero == null )
		{
			return;
		}

		// Outside skill mode, both gauges are emptied every frame.
		if( m_is_skill_mode == false )
		{
			m_icon.SetReloadAmount(0.0f);
			m_icon.SetSkillSlider(0.0f);
			return;
		}

		if( m_hero.IsLive() == false )
		{
			// 死んでいる
			return;
		}

		if( m_hero.m_skill_controller.IsSkillReloading() == false )
		{
			// リロード中で無い
			return;
		}

		// The same reload rate drives both the reload overlay and the skill gauge.
		float rate = m_hero.m_skill_controller.GetReloadAmount();


		// リロード量
		m_icon.SetReloadAmount(rate);

		// スキルゲージをセットする
		m_icon.SetSkillSlider(rate);

		// 待機リロード中はリロードゲージをオフにしておく
		// 7.26 合意済み　待機リロード時はアイコンに薄い黒塗りをしない
		if( m_hero.m_skill_controller.m_first_wait_draw_off )
		{
			// During the initial wait reload, the overlay is forced to zero while the gauge still
			// shows the rate.
			m_icon.SetReloadAmount(0);
		}

		// リロード回転
		if (rate > 0.0f) {
			// The reload indicator rotates only while the rate is above zero.
			m_icon.SetReload(true);
		} else {
			m_icon.SetReload(false);
		}
	}

	//! ヒーローが死亡状態をセットする
	public void SetHeroDead()
	{
		// 状態変更
		m_skill_state = SKILL_BTN_STATE.NONE;
		m_skill_condition_ok = false;

		// アイコンをグレーアウト
		m_icon.SetHeroDead();
		
		// ピンチエフェクトをoff
		// ダメージ受けてるかもしれないと思って直前までピンチだったが、死んだのでピンチ解除する。
		m_icon.SetPinchEffect(false);
	}

	//! ヒーローが復活したのをセットする
	public void SetHeroResurrection()
	{
		// アイコンをグレーアウト解除
		m_icon.SetHeroResurrection();
	}

	// HPバースライダー実行
	public void ExecHPSlider()
	{
		if (m_hero == null) {
			return; // 不正
		}

		// Shield is divided by max shield HP and then scaled by the over-heal limit, while HP and
		// barrier use their own maximums.
		float max = m_hero.GetMaxHPShield();

		float hp_rate = m_hero.GetHP() / m_hero.GetMaxHP();
		float shield_rate = m_hero.GetHPShield() / max;
		float barrier_rate = m_hero.GetHPBarrier() / m_hero.GetMaxHPBarrier();

		float limit_scale = BaseDataManager.GetDefineData(DefineDataType.LIMIT_OVER_HEAL_BAR_SCALE_MAX);

		// HPバーをセットする
		m_icon.SetHPSlider(hp_rate, shield_rate * limit_scale, barrier_rate);

		// The pinch effect is updated only while the hero is alive; SetHeroDead turns it off.
		if (m_hero.IsLive()) {
			bool pinch_effect = (hp_rate < PINCH_HP_RATE);
			m_icon.SetPinchEffect(pinch_effect);
		}
	}

	// スタンススキルのアイコン実行
	public void ExecStanceSkillIcon()
	{
		if( m_hero == null )
		{
			return;
		}

		// アイコンをセットする
		// スキル切り替えの有無
		// 使用した回数
		m_icon.SetStanceSkillIcon(m_hero.m_skill_controller.IsChangeActiveSkill(), m_hero.m_skill_controller.m_use_active_skill_count);
	}

	public void ExecStackView()
	{
		if( m_hero == null )
		{
			return;
		}

		// スタック演出の有無
		// スタック数
		m_icon.SetStackView(m_hero.IsStackActive(), m_hero.GetStackCount());
	}
}
