/*
 * Pools HP bars and target cursors per BTL_SPRITE kind and shows them for battle objects. Load
 * creates each pool once under this transform, so it must run before Init, Exec or any other call
 * that walks m_sprite. ExeDispSprite moves an object's READY stock entries to PLAY by taking the
 * first inactive pooled sprite. Each frame after that, it positions the sprite, fills any gauge
 * and counts down the display time until it stops the sprite. Whether a sprite's GameObject is
 * active is the only mark that it is in use. The remaining calls are forwarded to the
 * sub-managers.
 */
using UnityEngine;

/// <summary>
/// バトルのスプライト管理
/// HPバー・ターゲットカーソル(BTL_SPRITE)をプールして BtlObject の表示ストックに割り当て、
/// ダメージ数字・能力変化・ターゲットマーク・スキルカーソル・スキル対象アイコン・アイテム獲得の各マネージャーをまとめる
/// </summary>
public class BtlSpriteManager : MonoBehaviour
{
	public GameObject[]						m_sprite_prefab;		// BTL_SPRITE ごとのプレハブ
	public int[]							m_sprite_count;			// BTL_SPRITE ごとの数

	public BtlDamageLabelManager			m_bdlm;					// ダメージ数字
	public BtlStatusChangeLabelManager		m_status_change_mgr;	// 能力変化ラベル
	public BtlTargetMarkManager				m_target_mark_mgr;		// ターゲットマーク
	public BtlItemGetPlayManager			m_drop_item_play_mgr;	// アイテム獲得
	public BtlSkillCursorManager			m_skill_cursor_mgr;		// スキルカーソル
	public BtlSkillTargetIconManager		m_skill_target_icon_mgr;	// スキル対象アイコン

	/// <summary>
	/// A pooled sprite is free whenever its GameObject is inactive, so Init, Stop and a sprite
	/// deactivating itself all return it to the pool.
	/// </summary>
	private BtlSpriteBase[][]	m_sprite;			// [BTL_SPRITE][idx]
	/// <summary>
	/// Remaining seconds per pooled sprite, counted down in ExeDispSprite only for stocks with a
	/// positive disp_timer, and refilled by ResetDispTimer.
	/// </summary>
	private float[][]			m_disp_timer;		// 残り表示時間
	/// <summary>
	/// Set by HideSprite and cleared only in Init.
	/// </summary>
	private bool[]				m_hide;				// 表示しない種類
	private bool[]				m_name_flag;		// リーダー名を表示するか

	// ---------------------------------------------------------------
	public void Load()
	{
		int max = (int)BTL_SPRITE.MAX;
		m_sprite = new BtlSpriteBase[max][];
		m_disp_timer = new float[max][];
		m_hide = new bool[max];
		m_name_flag = new bool[max];

		for (int id = 0; id < max; id++)
		{
			// A kind past the end of either inspector array, or one without a prefab, gets an
			// empty pool; e.g. with three kinds and two counts, the third kind gets 0.
			int count = (m_sprite_count != null && id < m_sprite_count.Length) ? m_sprite_count[id] : 0;
			GameObject prefab = (m_sprite_prefab != null && id < m_sprite_prefab.Length) ? m_sprite_prefab[id] : null;
			if (prefab == null) { count = 0; }

			m_sprite[id] = new BtlSpriteBase[count];
			m_disp_timer[id] = new float[count];
			m_name_flag[id] = true;
			for (int i = 0; i < count; i++)
			{
				GameObject obj = Instantiate(prefab);
				// Assigning transform.parent keeps the world transform, which can change
				// localScale under a scaled parent, so the prefab's scale is saved here and
				// restored.
				Vector3 scale = obj.transform.localScale;
				obj.transform.parent = this.transform;
				obj.transform.localScale = scale;
				m_sprite[id][i] = obj.GetComponent<BtlSpriteBase>();
				obj.SetActive(false);
			}
		}

		m_bdlm.Load();
		m_target_mark_mgr.Load();
		m_drop_item_play_mgr.Load();
		m_skill_cursor_mgr.Load();
		m_skill_target_icon_mgr.Load();
	}

	public void Init()
	{
		// Needs Load first; re-initialising each sprite deactivates it, so every pooled sprite is
		// free afterwards.
		for (int id = 0; id < m_sprite.Length; id++)
		{
			m_hide[id] = false;
			for (int i = 0; i < m_sprite[id].Length; i++)
			{
				m_sprite[id][i].Init();
				m_disp_timer[id][i] = 0f;
			}
		}

		m_bdlm.Init();
		m_target_mark_mgr.Init();
		m_drop_item_play_mgr.Init();
		m_skill_cursor_mgr.Init();
	}

	public void Exec()
	{
		for (int id = 0; id < m_sprite.Length; id++)
		{
			for (int i = 0; i < m_sprite[id].Length; i++)
			{
				if (m_sprite[id][i].gameObject.activeSelf)
				{
					m_sprite[id][i].Exec();
				}
			}
		}

		m_target_mark_mgr.Exec();
		m_skill_cursor_mgr.Exec();
	}

	public void LateExec()
	{
		for (int id = 0; id < m_sprite.Length; id++)
		{
			for (int i = 0; i < m_sprite[id].Length; i++)
			{
				if (m_sprite[id][i].gameObject.activeSelf)
				{
					m_sprite[id][i].LateExec();
				}
			}
		}

		m_target_mark_mgr.LateExec();
		m_skill_cursor_mgr.LateExec();
	}

	// ---------------------------------------------------------------
	// BtlObject の表示ストックの更新 (READY:スプライトを割り当てる PLAY:位置と表示時間)
	public void ExeDispSprite(ref SpriteDispStock[] sprite_stock, BtlObject obj)
	{
		for (int s = 0; s < sprite_stock.Length; s++)
		{
			SpriteDispStock stock = sprite_stock[s];
			if (stock.state == SPRITE_DISP_STATE.NONE) { continue; }

			int id = (int)stock.sprite_id;

			if (stock.state == SPRITE_DISP_STATE.READY)
			{
				// 負の表示時間は表示しない
				int idx = (stock.disp_timer < 0f || m_hide[id]) ? -1 : SearchBlankSprite(id);
				if (idx == -1)
				{
					stock.Init();
					continue;
				}
				stock.sprite_idx = idx;
				stock.state = SPRITE_DISP_STATE.PLAY;
				// The countdown runs in the per-sprite slot, while stock.disp_timer keeps its sign
				// to tell whether the display is timed at all.
				m_disp_timer[id][idx] = stock.disp_timer;
				StartSprite(stock.sprite_id, m_sprite[id][idx], obj);
			}

			BtlSpriteBase sprite = m_sprite[id][stock.sprite_idx];

			// 時間切れ、持ち主が死んだ、スプライトが自分で消えた
			bool expired = false;
			// A disp_timer of 0 means no time limit; e.g. 1.5 s with 0.5 s frames reaches 0 and
			// expires on the third frame.
			if (stock.disp_timer > 0f)
			{
				m_disp_timer[id][stock.sprite_idx] -= BtlFunc.GetFrameTime(false);
				expired = (m_disp_timer[id][stock.sprite_idx] <= 0f);
			}
			// An inactive sprite here was stopped by itself, re-initialised or hidden, and the
			// stock is released.
			if (expired || !obj.IsLive() || !sprite.gameObject.activeSelf || m_hide[id])
			{
				sprite.Stop();
				stock.Init();
				continue;
			}

			// 位置と量
			Vector3 offset = (stock.sprite_id == BTL_SPRITE.TARGET_CURSOR) ? obj.GetTargetCursorPos() : stock.offset_pos;
			sprite.transform.position = obj.GetPosition() + offset;
			BtlGauge gauge = sprite as BtlGauge;
			if (gauge != null)
			{
				float max_hp = obj.GetMaxHP();
				float max_barrier = obj.GetMaxHPBarrier();
				// Shield is scaled by max HP and barrier by max barrier, and a zero maximum gives
				// 0; e.g. 300 HP and 100 shield of 1000 give 0.3 and 0.1.
				gauge.SetAmount(
					(max_hp > 0f) ? obj.GetHP() / max_hp : 0f,
					(max_hp > 0f) ? obj.GetHPShield() / max_hp : 0f,
					(max_barrier > 0f) ? obj.GetHPBarrier() / max_barrier : 0f);
			}
		}
	}

	// 表示中のスプライトの表示時間を戻す
	public void ResetDispTimer(BTL_SPRITE sprite_id, int sprite_idx, float disp_timer)
	{
		// A negative index means no sprite is assigned, so nothing is reset.
		if (sprite_idx < 0) { return; }
		m_disp_timer[(int)sprite_id][sprite_idx] = disp_timer;
	}

	// 指定の種類をすべて消し、以後表示しない
	public void HideSprite(params BTL_SPRITE[] sprite_ids)
	{
		foreach (BTL_SPRITE sprite_id in sprite_ids)
		{
			int id = (int)sprite_id;
			// The flag stays until Init; until then ExeDispSprite drops new READY stocks of this
			// kind and releases any in PLAY.
			m_hide[id] = true;
			for (int i = 0; i < m_sprite[id].Length; i++)
			{
				if (m_sprite[id][i].gameObject.activeSelf)
				{
					m_sprite[id][i].Stop();
				}
			}
		}
	}

	// HPバーのリーダー名の表示
	public void SetHpBarNameFlag(BTL_SPRITE sprite_id, bool flag)
	{
		int id = (int)sprite_id;
		// Stored so that leader HP bars started later by StartSprite get the same flag; bars
		// already shown are updated now.
		m_name_flag[id] = flag;
		for (int i = 0; i < m_sprite[id].Length; i++)
		{
			BtlGauge gauge = m_sprite[id][i] as BtlGauge;
			if (gauge != null && gauge.gameObject.activeSelf)
			{
				gauge.SetLeaderNameFlag(flag);
			}
		}
	}

	/// <summary>
	/// Linear scan that returns the first inactive sprite of the kind, or -1 when all are in use.
	/// </summary>
	private int SearchBlankSprite(int id)
	{
		for (int i = 0; i < m_sprite[id].Length; i++)
		{
			if (!m_sprite[id][i].gameObject.activeSelf)
			{
				return i;
			}
		}
		return -1;
	}

	private void StartSprite(BTL_SPRITE sprite_id, BtlSpriteBase sprite, BtlObject obj)
	{
		// Activating first marks the sprite as taken, so later SearchBlankSprite calls skip it.
		sprite.SetActive(true);

		BtlGauge gauge = sprite as BtlGauge;
		CharaHero hero = obj as CharaHero;
		// Leader name, name flag and hero type icon are set only for the leader HP bar kinds on a
		// CharaHero.
		if (gauge != null && hero != null && (sprite_id == BTL_SPRITE.HP_BAR_LEADER_ATTACK || sprite_id == BTL_SPRITE.HP_BAR_LEADER_DEFENSE))
		{
			gauge.SetLeaderName(hero.m_name);
			gauge.SetLeaderNameFlag(m_name_flag[(int)sprite_id]);
			gauge.SetHeroTypeIcon(hero.m_hero_id, hero.m_awaken, hero.m_user_hero_data.job_level);
		}

		sprite.Start();
		// Facing the camera at once keeps the prefab's own rotation from showing before the first
		// LateExec.
		sprite.CalcBillboard();
	}

	// ---------------------------------------------------------------
	// ターゲットマーク
	public void ResetTargetMark(int idx)							{ m_target_mark_mgr.ResetTargetMark(idx); }
	public void ResetTargetMark(GameObject obj)						{ m_target_mark_mgr.ResetTargetMark(obj); }
	public void SetSkillTargetMark(GameObject obj)					{ m_target_mark_mgr.SetSkillTargetMark(obj); }
	public void ResetSkillTargetMark()								{ m_target_mark_mgr.ResetSkillTargetMark(); }
	public void SetConditionTargetMark(GameObject obj)				{ m_target_mark_mgr.SetConditionTargetMark(obj); }
	public void ResetConditionTargetMark(GameObject obj)			{ m_target_mark_mgr.ResetConditionTargetMark(obj); }
	public void SetConditionTargetMarkSkillCamera(GameObject obj)	{ m_target_mark_mgr.SetConditionTargetMarkSkillCamera(obj); }

	// スキル対象アイコン
	public void AddSkillTargetIcon(BtlObject btl_obj)				{ m_skill_target_icon_mgr.AddSkillTargetIcon(btl_obj); }
	public void CreatakillTargetIcon()								{ m_skill_target_icon_mgr.CreateSkillTargetIcon(); }
	public void ResetSkillTargetIcon()								{ m_skill_target_icon_mgr.ResetSkillTargetIcon(); }

	// スキルカーソル
	public int SetSkillCursor(CharaHero chara)						{ return m_skill_cursor_mgr.SetSkillCursor(chara); }
	public void ResetSkillCursor(int idx)							{ m_skill_cursor_mgr.ResetSkillCursor(idx); }
	public void SetSkillCursorForcus(int idx)						{ m_skill_cursor_mgr.SetSkillCursorForcus(idx); }
	public void ResetSkillCursorForcus()							{ m_skill_cursor_mgr.ResetSkillCursorForcus(); }
}
