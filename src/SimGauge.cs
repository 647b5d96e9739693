/*
 * Drives a two-layer fill gauge and its labels: the foreground sprite shows the current value, the
 * background sprite shows a next or preview value, one label shows the current number and another
 * shows a positive gain. Callers either pass fill fractions directly, or pass a maximum with
 * current and next values that are divided by it. SetTime fills in reverse and formats its label
 * as a time. Each UI reference is optional and is skipped when null.
 */
using UnityEngine;

/*-----------------------*/
/* @file 	:: SimGauge.cs
/* date  	:: 2010 / 2/ 3
/* last_edit 	:: 2010 / 2/ 3
/* note		:: ゲージを制御する
/*-----------------------*/

public class SimGauge : MonoBehaviour
{
    public UISprite		m_forground;
    public UISprite		m_background;
    public UILabel		m_now_num;
    public UILabel		m_increase;

    //------------------------------------------------------------------
    /** @brief	ゲージを設定
     *  @date	2016/05/19
    */
    //------------------------------------------------------------------
    public void SetAmount(float amount_for, float amount_back)
    {
        if (m_forground != null)
        {   
            m_forground.fillAmount = amount_for;
        }

        if (m_background != null)
        {
            m_background.fillAmount = amount_back;
        }
    }

    //------------------------------------------------------------------
    /** @brief	ゲージを設定
     *  @date	2016/05/19
    */
    //------------------------------------------------------------------
    public void SetAmount(float gauge_max, float now_num, float next_num)
    {
        // 今の数値でのゲージ
        if (m_forground != null)
        {
            // The fill is the fraction of the maximum, so a maximum of 100 and a current value of
            // 40 gives 0.4. Float division means a gauge_max of 0 yields an infinite or NaN fill
            // instead of throwing.
            m_forground.fillAmount = now_num / gauge_max;
        }

        // 次の数値でのゲージ
        if (m_background != null)
        {
            m_background.fillAmount = next_num / gauge_max;
        }

        // 今の数値の表示
        if (m_now_num != null)
        {
            m_now_num.text = now_num.ToString();
        }

        // 今の数値と次の数値の差分値表示
        if (m_increase != null)
        {
            // The label is shown only for a strict increase. With now 40 and next 55 it reads
            // "+15"; with equal or lower values it is hidden.
            if ((next_num - now_num) > 0)
            {
                m_increase.gameObject.SetActive(true);
                m_increase.text = "+" + (next_num - now_num).ToString();
            }
            else
            {
                m_increase.gameObject.SetActive(false);
            }
        }
    }

    //------------------------------------------------------------------
    /** @brief	時間ゲージを設定
     *  @date	2016/09/29
    */
    //------------------------------------------------------------------
    public void SetTime(float gauge_max, float now_num)
    {
        // 今の数値でのゲージ
        if (m_forground != null)
        {
            // The fill shrinks as now_num grows. With a maximum of 60 and now 15 the fill is 1 -
            // 0.25 = 0.75.
            m_forground.fillAmount = 1f-(now_num / gauge_max);
        }

        // 今の数値の表示
        if (m_now_num != null)
        {
            // The cast truncates toward zero before formatting, so 12.9 is shown as 12.
            m_now_num.text = SimFunc.GetTimeString((int)now_num);
        }
    }
}
