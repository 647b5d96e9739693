/*
 * Pools three kinds of target marks (plain, skill-target and condition-target), each in a
 * fixed-size array whose slots are filled lazily. Load must run first, since it allocates the
 * arrays that every other method reads. A setter finds a free slot with SearchMark, fills it from
 * the matching prefab with CreateInstanceTargetMark, then hands the game object to the mark. A
 * reset deactivates the mark, which frees its slot for reuse. Exec and LateExec forward the
 * per-frame calls to active marks only.
 */
using UnityEngine;

/// <summary>
/// ターゲットマーク管理クラス
/// </summary>
public class BtlTargetMarkManager : MonoBehaviour
{
    /// <summary>
    /// Pool sizes are read only by Load, so changing them affects only arrays allocated afterwards.
    /// </summary>
    public static int TARGET_MARK_MAX = 20;
    public static int TARGET_MARK_SKILL_MAX = 20;
    public static int TARGET_MARK_CONDITION_MAX = 10;

    private BtlTargetMark[] m_target_mark;
    public GameObject m_target_mark_prefab;

    public BtlTargetMark[] m_target_mark_skill;
    public GameObject m_target_mark_skill_prefab;

    public BtlTargetMark[] m_target_mark_condition;
    public GameObject m_target_mark_condition_prefab;

    /// <summary>
    /// ターゲットマークのロード
    /// </summary>
    public void Load()
    {
        m_target_mark = new BtlTargetMark[TARGET_MARK_MAX];
        m_target_mark_skill = new BtlTargetMark[TARGET_MARK_SKILL_MAX];
        m_target_mark_condition = new BtlTargetMark[TARGET_MARK_CONDITION_MAX];
    }

    /// <summary>
    /// ターゲットマークの生成
    /// </summary>
    /// <param name="mark_list"></param>
    /// <param name="prefab"></param>
    /// <param name="idx"></param>
    public void CreateInstanceTargetMark(BtlTargetMark[] mark_list, GameObject prefab, int idx)
    {
        // A slot that already holds an instance is reused without creating a new one.
        if (mark_list[idx] != null)
            return;

        // Instantiating happens only on first use of a slot, so a pool never creates more
        // instances than its size.
        GameObject gobj = GameObject.Instantiate(prefab);
        mark_list[idx] = (BtlTargetMark)gobj.GetComponent(typeof(BtlTargetMark));
        // Assigning transform.parent keeps the world transform, which changes localScale under a
        // scaled parent, so the prefab's scale is saved and restored.
        Vector3 tmp_scale = mark_list[idx].transform.localScale;
        mark_list[idx].transform.parent = this.transform;
        mark_list[idx].transform.localScale = tmp_scale;
        mark_list[idx].gameObject.SetActive(true);
    }

    /// <summary>
    /// ターゲットマーク一覧の検索処理
    /// </summary>
    /// <param name="mark_list"></param>
    /// <returns></returns>
    private int SearchMark(BtlTargetMark[] mark_list)
    {
        // Returns the first slot that is empty or holds an inactive mark, or -1 when every slot
        // holds an active mark; for example, with slots active, inactive, empty it returns 1.
        for (int i = 0; i < mark_list.Length; i++)
        {
            if (mark_list[i] != null)
            {
                if (!mark_list[i].gameObject.activeSelf)
                {
                    return i;
                }
            }
            else
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// マネージャーの初期化処理
    /// </summary>
    public void Init()
    {
        // Only marks that have already been instantiated are initialised; empty slots are filled
        // later by the setters.
        for (int i = 0; i < m_target_mark.Length; i++)
        {
            if (m_target_mark[i] != null)
                m_target_mark[i].Init();
        }

        for (int i = 0; i < m_target_mark_skill.Length; i++)
        {
            if (m_target_mark_skill[i] != null)
                m_target_mark_skill[i].Init();
        }

        for (int i = 0; i < m_target_mark_condition.Length; i++)
        {
            if (m_target_mark_condition[i] != null)
                m_target_mark_condition[i].Init();
        }
    }

    /// <summary>
    /// 実行処理
    /// </summary>
    public void Exec()
    {
        // Exec and LateExec skip empty slots and inactive marks, so freed marks stop following
        // their last object.
        for (int i = 0; i < m_target_mark.Length; i++)
        {
            if (m_target_mark[i] != null && m_target_mark[i].gameObject.activeSelf)
            {
                m_target_mark[i].Exec();
            }
        }

        for (int i = 0; i < m_target_mark_skill.Length; i++)
        {
            if (m_target_mark_skill[i] != null && m_target_mark_skill[i].gameObject.activeSelf)
            {
                m_target_mark_skill[i].Exec();
            }
        }

        for (int i = 0; i < m_target_mark_condition.Length; i++)
        {
            if (m_target_mark_condition[i] != null && m_target_mark_condition[i].gameObject.activeSelf)
            {
                m_target_mark_condition[i].Exec();
            }
        }
    }

    /// <summary>
    /// 遅延実行処理
    /// </summary>
    public void LateExec()
    {
        for (int i = 0; i < m_target_mark.Length; i++)
        {
            if (m_target_mark[i] != null && m_target_mark[i].gameObject.activeSelf)
            {
                m_target_mark[i].LateExec();
            }
        }

        for (int i = 0; i < m_target_mark_skill.Length; i++)
        {
            if (m_target_mark_skill[i] != null && m_target_mark_skill[i].gameObject.activeSelf)
            {
                m_target_mark_skill[i].LateExec();
            }
        }

        for (int i = 0; i < m_target_mark_condition.Length; i++)
        {
            if (m_target_mark_condition[i] != null && m_target_mark_condition[i].gameObject.activeSelf)
            {
                m_target_mark_condition[i].LateExec();
            }
        }
    }

    //------------------------------------------------------------

    /// <summary>
    /// ターゲットマークの設定
    /// </summary>
    /// <param name="tgt_obj"></param>
    /// <param name="count"></param>
    public int SetTargetMark(BtlObject tgt_obj, int count)
    {
        // Targets on the defense side get no mark and -1, the same value as a full pool.
        if (tgt_obj.GetMyAD() == AD_TYPE.DEFENSE)
            return -1;

        int idx = SearchMark(m_target_mark);
        if (idx == -1)
            return -1;

        CreateInstanceTargetMark(m_target_mark, m_target_mark_prefab, idx);
        m_target_mark[idx].Set(tgt_obj.gameObject, count);

        // The slot index is the handle the caller passes back to ResetTargetMark(int) to remove
        // this mark.
        return idx;
    }

    /// <summary>
    /// ターゲットマークの設定のリセット
    /// </summary>
    /// <param name="idx"></param>
    public void ResetTargetMark(int idx)
    {
        if (idx == -1)
            return;

        // idx must name a slot that already holds an instance, as returned by SetTargetMark; -1 is
        // ignored.
        if (m_target_mark[idx].gameObject.activeSelf)
            m_target_mark[idx].Reset();
    }

    /// <summary>
    /// ターゲットマークの設定のリセット
    /// </summary>
    /// <param name="obj"></param>
    public void ResetTargetMark(GameObject obj)
    {
        for (int i = 0; i < m_target_mark.Length; i++)
        {
            // Resets every plain mark tracking obj, compared by reference, not only the first one.
            if (m_target_mark[i] != null && m_target_mark[i].gameObject.activeSelf && object.ReferenceEquals(obj, m_target_mark[i].m_obj))
            {
                ResetTargetMark(i);
            }
        }
    }

    /// <summary>
    /// スキルターゲットマークの設定
    /// </summary>
    /// <param name="obj"></param>
    public void SetSkillTargetMark(GameObject obj)
    {
        int idx = SearchMark(m_target_mark_skill);
        if (idx == -1)
            return;

        CreateInstanceTargetMark(m_target_mark_skill, m_target_mark_skill_prefab, idx);
        m_target_mark_skill[idx].SetSkillTarget(obj);
        // SetSkillTarget returns early on null, but a newly created instance is already active, so
        // it is hidden here to keep the slot free for SearchMark.
        if (obj == null)
            m_target_mark_skill[idx].gameObject.SetActive(false);
    }

    /// <summary>
    /// スキルターゲットマークの設定解除
    /// </summary>
    public void ResetSkillTargetMark()
    {
        for (int i = 0; i < m_target_mark_skill.Length; i++)
        {
            if (m_target_mark_skill[i] != null && m_target_mark_skill[i].gameObject.activeSelf)
            {
                ResetTargetMarkSkill(i);
            }
        }
    }

    /// <summary>
    /// ターゲットマークの設定のリセット
    /// </summary>
    /// <param name="idx"></param>
    public void ResetTargetMarkSkill(int idx)
    {
        if (idx == -1)
            return;

        // As with ResetTargetMark(int), the slot must already hold an instance.
        if (m_target_mark_skill[idx].gameObject.activeSelf)
            m_target_mark_skill[idx].Reset();
    }

    /// <summary>
    /// スキルターゲットマークをカメラレイヤーに登録
    /// </summary>
    public void SetSkillTargetMarkLayer()
    {
        for (int i = 0; i < m_target_mark_skill.Length; i++)
        {
            // Registers every instantiated skill mark with the skill camera, whether active or
            // not.
            if (m_target_mark_skill[i] != null)
                BtlMain.GetBtlMain().m_skill_manager.AddSkillCameraObject(m_target_mark_skill[i].gameObject);
        }
    }

    /// <summary>
    /// スキル条件ターゲットマークの設定
    /// </summary>
    /// <param name="obj"></param>
    public void SetConditionTargetMark(GameObject obj)
    {
        int idx = SearchMark(m_target_mark_condition);
        if (idx == -1)
            return;

        CreateInstanceTargetMark(m_target_mark_condition, m_target_mark_condition_prefab, idx);
        m_target_mark_condition[idx].SetConditionTarget(obj);
        // As with skill marks, a null object must not leave an active mark behind, since that mark
        // would hold the slot with nothing to follow.
        if (obj == null)
            m_target_mark_condition[idx].gameObject.SetActive(false);
    }

    /// <summary>
    /// スキル条件ターゲットマークのリセット
    /// </summary>
    public void ResetConditionTargetMark()
    {
        for (int i = 0; i < m_target_mark_condition.Length; i++)
        {
            if (m_target_mark_condition[i] != null && m_target_mark_condition[i].gameObject.activeSelf)
            {
                // Goes through the object overload, so every condition mark on the same object is
                // reset in one pass; later duplicates are then inactive and skipped.
                ResetConditionTargetMark(m_target_mark_condition[i].m_obj);
            }
        }
    }

    /// <summary>
    /// スキル条件ターゲットマークのリセット
    /// </summary>
    /// <param name="obj"></param>
    public void ResetConditionTargetMark(GameObject obj)
    {
        for (int i = 0; i < m_target_mark_condition.Length; i++)
        {
            if (m_target_mark_condition[i] != null && m_target_mark_condition[i].gameObject.activeSelf && object.ReferenceEquals(obj, m_target_mark_condition[i].m_obj))
            {
                m_target_mark_condition[i].Reset();
            }
        }
    }

    /// <summary>
    /// スキル条件ターゲットマークをカメラレイヤーに登録
    /// </summary>
    /// <param name="obj"></param>
    public void SetConditionTargetMarkSkillCamera(GameObject obj)
    {
        for (int i = 0; i < m_target_mark_condition.Length; i++)
        {
            // Registers the tracked target object rather than the mark, once for each active
            // condition mark that follows obj.
            if (m_target_mark_condition[i] != null && m_target_mark_condition[i].gameObject.activeSelf && object.ReferenceEquals(obj, m_target_mark_condition[i].m_obj))
            {
                BtlMain.GetBtlMain().m_skill_manager.AddSkillCameraObject(m_target_mark_condition[i].m_obj);
            }
        }
    }
}
