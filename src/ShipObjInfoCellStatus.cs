/*
 * Shows one status row: a title, a before value and an after value whose arrow text, outline
 * effect and color mark whether the value changes. The colors the labels have when Awake runs are
 * stored, so a changed after value takes the after label's original color and an unchanged one
 * takes the before label's color.
 */
using UnityEngine;

public class ShipObjInfoCellStatus : MonoBehaviour {

    [SerializeField, Tooltip("種別条件タイトル")]
    private UILabel m_title;

    [SerializeField, Tooltip("強化前")]
    private UILabel m_before_value;

    [SerializeField, Tooltip("強化後")]
    private UICustomLabel m_after_value;

    Color m_init_after_color = Color.white;
    Color m_init_before_color = Color.white;

    void Awake()
    {
        // 最初の色を取得
        m_init_after_color = m_after_value.color;
        m_init_before_color = m_before_value.color;
    }

    public void Setup(string title, int before, int after)
    {
        SetTitle(title);
        SetBefore(before.ToString());
        // The int overload decides whether the value changed by comparing numbers, and the string
        // overload by comparing text.
        SetAfter(after.ToString(), before != after);
    }

    public void Setup(string title, string before, string after)
    {
        SetTitle(title);
        SetBefore(before);
        SetAfter(after, before != after);
    }

    public void Setup(string title, string value)
    {
        SetTitle(title);
        // The single-value form clears the before label and writes the value into the after label
        // without the arrow format or any highlight.
        SetBefore(string.Empty);
        SetNoChange(value);
    }

    private void SetTitle(string title)
    {
        if(m_title != null)
        {
            m_title.text = title;
        }
    }

    private void SetBefore(string before)
    {
        if(m_before_value != null)
        {
            m_before_value.text = before;
        }
    }

    private void SetAfter(string after, bool is_up)
    {
        if(m_after_value != null)
        {
            // 強化後の表示に"→"をつける
            string str = Localization.Get("SHIP_OBJ_AFTER_VALUE");

            // The localized format string receives the after value as its first argument.
            m_after_value.SetTagText(string.Format(str, after));

            // 切り替わらない場合にエフェクトは無し
            if (is_up && after == Localization.Get("SHIP_OBJ_VALUE_NULL"))
            {
                // A change to the placeholder text is not highlighted; e.g. "10" → placeholder
                // gets no outline and the before label's color.
                is_up = false;
            }

            // エフェクト
            m_after_value.effectStyle = is_up ? UILabel.Effect.Outline : UILabel.Effect.None;

            // カラー
            Color color = is_up ? m_init_after_color : m_init_before_color;
            m_after_value.color = color;
        }
    }

    private void SetNoChange(string value)
    {
        if (m_after_value != null)
        {
            m_after_value.SetTagText(value);

            // エフェクト
            m_after_value.effectStyle = UILabel.Effect.None;

            // カラー
            m_after_value.color = m_init_before_color;
        }
    }
}
