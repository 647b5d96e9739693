/*
 * One term row in the result list, with a VS label, a point gauge for each guild, and a lose
 * marker over the side with fewer points. In display mode Setup shows the final values and markers
 * at once. In production mode both gauges start at 0, and PlayCountUp counts them up together with
 * one shared per-frame step, placing the lose markers only when both finish.
 */
using UnityEngine;
using System.Collections;

public class GvGSeasonResultProductCell : MonoBehaviour
{
    [SerializeField]
    private UILabel m_vs;

    [SerializeField]
    private GameObject m_pl_lose_set;
    [SerializeField]
    private GameObject m_en_lose_set;
    [SerializeField]
    private GvGResultGaugeSet m_pl_gauge_set;
    [SerializeField]
    private GvGResultGaugeSet m_en_gauge_set;

    private SvGvGTermResult m_result_data;

    private bool m_play_production = false;
    private float m_count_up_value;
    private float m_duration;

    private bool m_count_up_comp;
    public bool CompleteCountUp { get { return m_count_up_comp; } }

    /// <summary>
    /// The season result dialog calls this without the second argument, so its rows show final
    /// points immediately.
    /// </summary>
    public void Setup(SvGvGTermResult result, bool play_production = false)
    {
        m_play_production = play_production;
        m_result_data = result;

        m_vs.text = Localization.Get("GVG_TERM_RESULT_VS");

        SetGaugeSet();
        SetLoseObj();
    }

    private void SetGaugeSet()
    {
        // The own side's name comes from the loaded guild profile, not from the term result.
        m_pl_gauge_set.Setup(Guild.GuildData.guild_profile.guild_name, m_result_data.my_point, m_result_data.my_point_max, m_result_data.my_revival, m_play_production);
        m_en_gauge_set.Setup(m_result_data.en_name, m_result_data.en_point, m_result_data.en_point_max, m_result_data.en_revival, m_play_production);
    }

    /// <summary>
    /// While a production is pending both markers stay hidden. Afterwards the side with fewer
    /// points gets its lose marker, and a tie shows neither.
    /// </summary>
    private void SetLoseObj()
    {
        if (m_play_production)
        {
            m_pl_lose_set.SetActive(false);
            m_en_lose_set.SetActive(false);
        }
        else if (m_result_data.my_point > m_result_data.en_point)
        {
            m_pl_lose_set.SetActive(false);
            m_en_lose_set.SetActive(true);
        }
        else if (m_result_data.my_point == m_result_data.en_point)
        {
            m_pl_lose_set.SetActive(false);
            m_en_lose_set.SetActive(false);
        }
        else
        {
            m_pl_lose_set.SetActive(true);
            m_en_lose_set.SetActive(false);
        }
    }


    /// <summary>
    /// Does nothing unless the cell was set up with play_production true.
    /// </summary>
    public void PlayCountUp(float duration)
    {
        if (m_play_production)
        {
            m_duration = duration;
            StartCoroutine(_PlayCountUp());
        }
    }

    /// <summary>
    /// 演出処理.
    /// </summary>
    IEnumerator _PlayCountUp()
    {
        m_count_up_comp = false;

        // Both gauges get the same step, so the side with more points finishes last.
        float frame_value = FrameValue();
        m_pl_gauge_set.StartCountUp(m_duration, frame_value);
        m_en_gauge_set.StartCountUp(m_duration, frame_value);


        while (m_pl_gauge_set.IsComp == false
            || m_en_gauge_set.IsComp == false)
        {
            yield return null;
        }

        // Clearing the flag before SetLoseObj makes it compare points instead of hiding both
        // markers; CompleteCountUp goes true last.
        m_play_production = false;

        SetLoseObj();

        m_count_up_comp = true;
    }

    /// <summary>
    /// １フレーム分の値.
    /// </summary>
    private float FrameValue()
    {
        // The step is sized so the larger point total is reached in about duration seconds, using
        // the frame time sampled now. For example, 600 points over 2 seconds with a 0.016 s frame
        // give 600 × 0.016 / 2 = 4.8 per frame, about 125 frames.
        int point = m_result_data.my_point > m_result_data.en_point ? m_result_data.my_point : m_result_data.en_point;
        float value = point * Time.deltaTime / m_duration;
        return value;
    }
}
