/*
 * One side's point gauge in a GvG term result, showing the guild name, the current points and the
 * maximum. Setup stores the numbers and shows either the final points or 0. StartCountUp runs a
 * per-frame coroutine that adds a fixed step until the displayed value reaches the stored points,
 * then raises IsComp for the caller to poll.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ポイントUP演出用ゲージ.
/// </summary>
public class GvGResultGaugeSet : MonoBehaviour
{
    [SerializeField]
    private UILabel m_guild_name;
    [SerializeField]
    private UILabel m_count_get;
    [SerializeField]
    private UILabel m_count_max;

    private bool m_count_up_comp;
    public bool IsComp
    {
        get { return m_count_up_comp; }
    }

    private ResultData m_data;

    private float m_duration;
    private float m_frame_value;
    private float m_count_up_value;

    /// <summary>
    /// With play_production false the final points are shown at once; with it true the label starts
    /// at 0 for StartCountUp to count up. revival_count is stored but not shown here.
    /// </summary>
    public void Setup(string guild_name, int point, int max, int revival_count, bool play_production)
    {
        m_data = new ResultData(point, max, revival_count);
        m_guild_name.text = guild_name;
        m_count_max.text = string.Format(Localization.Get("GVG_TERM_RESULT_POINT_MAX"), max);
        int count = play_production == false ? point : 0;
        m_count_get.text = count.ToString();
    }

    class ResultData
    {
        public int point_get;
        public int point_max;
        public int revival_count;

        public ResultData(int point, int max, int revival)
        {
            point_get = point;
            point_max = max;
            revival_count = revival;
        }
    }

    /// <summary>
    /// 演出
    /// </summary>
    public void StartCountUp(float duration, float frame_value)
    {
        // Clears the completion flag before starting, so a caller polling IsComp waits for this
        // run.
        m_count_up_comp = false;
        m_duration = duration;
        m_frame_value = frame_value;
        m_count_up_value = 0.0f;
        StartCoroutine(PlayCountUp());
    }

    /// <summary>
    /// 演出再生.
    /// </summary>
    IEnumerator PlayCountUp()
    {
        while (m_count_up_comp == false)
        {
            CountUp();
            yield return null;
        }
        m_count_up_comp = true;

        yield break;
    }

    /// <summary>
    /// 数値更新.
    /// </summary>
    private void CountUp()
    {
        // The displayed value is clamped to point_get, but the counter is not, and completion
        // needs the counter to pass point_get. For example, 100 points with a step of 10 show 100
        // after ten frames; (int)100 > 100 is false, so the run ends on the eleventh frame at 110.
        // A zero step ends after the first frame, showing 0.
        m_count_up_value += m_frame_value;

        float value = m_count_up_value < m_data.point_get ? m_count_up_value : m_data.point_get;

        m_count_get.text = ((int)value).ToString();

        if ((int)m_count_up_value > m_data.point_get
            || m_frame_value == 0.0f)
        {
            m_count_up_comp = true;
        }
    }
}
