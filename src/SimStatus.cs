/*
 * Shows gold, food and gem amounts with gauges in the simulation UI and exposes itself through a
 * static reference. Update compares the cached amounts with UserDataManager every frame and calls
 * the matching setter only when a value has changed. Gold and food animate through a
 * GaugeAnimation that is added the first time it is needed. Gems are drawn directly with no
 * maximum.
 */
using UnityEngine;

public class SimStatus : MonoBehaviour
{
    public static SimStatus s_sim_status;

    [SerializeField] UILabel m_gold_label;
    [SerializeField] UISprite m_gold_gauge;
    [SerializeField] UILabel m_food_label;
    [SerializeField] UISprite m_food_gauge;
    [SerializeField] UILabel m_gem_label;
    [SerializeField] UISprite m_gem_gauge;

    GaugeAnimation m_gold_anim;
    GaugeAnimation m_food_anim;

    /// <summary>
    /// ゲーム起動時処理
    /// </summary>
    void Awake()
    {
        // Set in Awake, so it refers to the most recently woken instance.
        s_sim_status = this;
    }
    
    // 現在の値（差分チェック用）
    int m_gold;
    int m_food;
    int m_gem;

	void Update ()
    {
        // リソースのチェック
        if (UserDataManager.Param != null)
        {
            // 値の差分チェック
            if (m_gold != UserDataManager.Param.gold)
            {
                SetGold();
            }

            // 値の差分チェック
            if (m_food != UserDataManager.Param.food)
            {
                SetFood();
            }

            // Gems come from UserDataManager.Cp, not Param, and Cp is not checked for null here.
            if (m_gem != UserDataManager.Cp.cp_total)
            {
                SetGem();
            }
        }
    }

    /// <summary>
    /// 表示の更新
    /// </summary>
    public void SetGold()
    {
        // アニメーション作成
        if (m_gold_anim == null)
        {
            m_gold_anim = m_gold_gauge.gameObject.AddComponent<GaugeAnimation>();
            m_gold_anim.Set(m_gold_gauge, m_gold_label, 0f);
        }

        // 上限以下ならアニメーション
        if (m_gold < UserDataManager.Param.gold_max || UserDataManager.Param.gold < UserDataManager.Param.gold_max)
        {
			m_gold_anim.Play(m_gold, UserDataManager.Param.gold, UserDataManager.Param.gold_max);
        }

        // 変更した数値を保存して他の処理はしない
        m_gold = UserDataManager.Param.gold;
    }

    /// <summary>
    /// 表示の更新
    /// </summary>
    public void SetFood()
    {
        // アニメーション作成
        if (m_food_anim == null)
        {
            m_food_anim = m_food_gauge.gameObject.AddComponent<GaugeAnimation>();
            m_food_anim.Set(m_food_gauge, m_food_label, 0f);
        }

        // 上限以下ならアニメーション
        if (m_food < UserDataManager.Param.food_max || UserDataManager.Param.food < UserDataManager.Param.food_max)
        {
			m_food_anim.Play(m_food, UserDataManager.Param.food, UserDataManager.Param.food_max);
        }

        // 変更した数値を保存して他の処理はしない
        m_food = UserDataManager.Param.food;
    }

    /// <summary>
    /// 表示の更新
    /// </summary>
    public void SetGem()
    {
        // A max of 0 shows the bare number with no "/max" part.
        SetAmount(m_gem_label, m_gem_gauge, UserDataManager.Cp.cp_total, 0);

        // 変更した数値を保存して他の処理はしない
        m_gem = UserDataManager.Cp.cp_total;
    }

    /// <summary>
    /// 数量を設定する
    /// </summary>
    void SetAmount(UILabel label, UISprite gauge, int now, int max)
    {
        string txt = string.Empty;

        // 0を入れると0除算しちゃいます
        gauge.fillAmount = (float)now / (float)max;

        // 上限値には変動したくないのでアニメーション無し
        txt += now.ToString();
        // The "/max" suffix is added only for a positive maximum.
        if (max > 0)
        {
            txt += "/" + max.ToString();
        }
        label.text = txt;
    }
}
