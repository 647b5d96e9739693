/*
 * Pools skill cursors built from one prefab and forwards per-frame calls to them. Load sizes the
 * pool from SKILL_CURSOR_MAX, so that value must be set before Load runs. Load must also run
 * before Init, Exec or the focus methods, because they all walk the array. Cursors start inactive,
 * and Exec and LateExec reach only the active ones. The focus pair enlarges one cursor and makes
 * only that one touchable, then restores every active cursor.
 */
using UnityEngine;


/*-----------------------------------------------
   属性  : スキル用カーソルの管理
-----------------------------------------------*/
public class BtlSkillCursorManager : MonoBehaviour
{
    //#############################################################################
    // ローカル変数
	private BtlSkillCursor[] 	m_skill_cursor;
    public		static	int		SKILL_CURSOR_MAX = 0;
    public		GameObject		m_skill_cursor_prefab;

    //#############################################################################

    // スキルカーソル初期化
    public	void	Load()
    {
		//######################################################################
		// スキルカーソル作成
		m_skill_cursor = new BtlSkillCursor[SKILL_CURSOR_MAX];
		for(int i=0;i<m_skill_cursor.Length;i++) {
			// プレハブからオブジェクト作成
			GameObject ins_obj = Instantiate(m_skill_cursor_prefab);

			// カーソルのオブジェクト生成
			m_skill_cursor[i] = ins_obj.GetComponent<BtlSkillCursor>();
			m_skill_cursor[i].m_sprite = ins_obj.GetComponentInChildren<UISprite>();
			// The prefab scale is saved before reparenting. Assigning transform.parent keeps world
			// scale and can change localScale, so the assignment after parenting puts the saved
			// value back.
			m_skill_cursor[i].m_base_scale = m_skill_cursor[i].transform.localScale;	// 初期時のサイズを保存しておく

			// スキルカーソルはBattleの子供になる
			m_skill_cursor[i].transform.parent = this.transform;
			m_skill_cursor[i].transform.localScale = m_skill_cursor[i].m_base_scale;
			// Inactive cursors are skipped by Exec, LateExec, the focus methods and
			// ResetSkillCursor.
			m_skill_cursor[i].gameObject.SetActive(false);
		}
    }

    //#############################################################################
    // スキルカーソル情報初期化
    public	void	Init() {
        // スキルカーソル情報の初期化
		for(int i=0;i<m_skill_cursor.Length;i++) {
			m_skill_cursor[i].Init();
		}
	}

	// スキルカーソル実行
    public	void	Exec() {
        // スキルカーソル情報の更新
		for(int i=0;i<m_skill_cursor.Length;i++) {
			if(m_skill_cursor[i].gameObject.activeSelf == true) {
				m_skill_cursor[i].Exec();
			}
		}
	}

	// スキルカーソル実行
    public	void	LateExec() {
        // スキルカーソル情報の更新
		for(int i=0;i<m_skill_cursor.Length;i++) {
			if(m_skill_cursor[i].gameObject.activeSelf == true) {
				m_skill_cursor[i].LateExec();
			}
		}
	}

	//#############################################################################

    public	int		SetSkillCursor(CharaHero chara) {
		int idx = -1;

		return idx;		// 使用不可
	}

	//#############################################################################

    public	void	ResetSkillCursor(int idx) {
		// -1 means no cursor. Any other idx must be within the pool.
		if(idx == -1) {	return;	}
		if(m_skill_cursor[idx].gameObject.activeSelf == true) {
			m_skill_cursor[idx].Reset();
		}
	}

	//#############################################################################

    public	void	SetSkillCursorForcus		(int idx) {
		for(int i=0;i<m_skill_cursor.Length;i++) {
			if(m_skill_cursor[i].gameObject.activeSelf == true) {
				if(idx == i) {
					m_skill_cursor[i].SetUse(true);
					// Only the focused cursor grows, to twice its base scale. The other cursors
					// keep their scale but lose their collider.
					m_skill_cursor[i].SetScale(2.0f);
				} else {
					m_skill_cursor[i].SetUse(false);
				}
			}
		}
	}

	//#############################################################################

    public	void	ResetSkillCursorForcus		() {
		for(int i=0;i<m_skill_cursor.Length;i++) {
			if(m_skill_cursor[i].gameObject.activeSelf == true) {
				// Undoes focus for every active cursor: each returns to base scale with its
				// collider on.
				m_skill_cursor[i].SetScale(1.0f);
				m_skill_cursor[i].SetUse(true);
			}
		}
	}

	//#############################################################################
}
