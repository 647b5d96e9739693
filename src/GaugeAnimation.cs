/*
 * Animates a UISprite fill and a value/max label from one value to another, frame by frame in
 * Update, once Play is called. In countup mode the values count as laps around gauge_max: the
 * gauge refills at each lap boundary, and CountUpDalegate receives the lap count. The run is split
 * into lap segments, bounded by startValue and endValue, and each segment takes m_duration
 * seconds. Completion writes the final values, disables the component and calls CompDelegate.
 */
using System;
using UnityEngine;

public class GaugeAnimation : MonoBehaviour
{
	public UISprite m_gauge;

	public float m_duration = 0.8f;

	public UILabel m_label;

	public string m_label_total_format = "{0}/{1}";

	public string m_label_value_format = "{0:#,0}";

	public string m_color_code = "[00ffff]";

	private float m_from;

	private float m_to;

	private float m_max;

	private bool m_countup;

	public bool m_max_over;

	private float m_value;

	private bool m_is_playing;

	private int m_gauge_count;

	private Action<int> m_CountUpDelegate;

	private Action m_CompDelegate;

	public bool IsPlaying => m_is_playing;

	public Action<int> CountUpDalegate
	{
		get
		{
			return m_CountUpDelegate;
		}
		set
		{
			m_CountUpDelegate = value;
		}
	}

	public Action CompDelegate
	{
		get
		{
			return m_CompDelegate;
		}
		set
		{
			m_CompDelegate = value;
		}
	}

	private void Update()
	{
		if (m_is_playing)
		{
			Increase();
		}
	}

	public void Set(UISprite gauge = null, UILabel label = null, float duration = 0f)
	{
		SetGauge(gauge);
		SetLabel(label);
		SetDuration(duration);
	}

	public void SetGauge(UISprite gauge)
	{
		if (gauge != null)
		{
			m_gauge = gauge;
		}
	}

	public void SetLabel(UILabel label)
	{
		if (label != null)
		{
			m_label = label;
		}
	}

	public void SetFormat(string value_format, string total_format)
	{
		m_label_value_format = value_format;
		m_label_total_format = total_format;
	}

	public void SetDuration(float duration)
	{
		if (duration > 0f)
		{
			m_duration = duration;
		}
	}

	public void Play(float from, float to, float gauge_max, bool countup = false, Action<int> callback_countup = null, Action callback_comp = null)
	{
		// Re-enables the component that Complete disables. Callbacks are replaced only when given,
		// so earlier ones otherwise stay.
		base.enabled = true;
		m_from = from;
		m_to = to;
		m_max = gauge_max;
		m_countup = countup;
		m_value = 0f;
		if (callback_comp != null)
		{
			CompDelegate = callback_comp;
		}
		if (callback_countup != null)
		{
			CountUpDalegate = callback_countup;
		}
		m_gauge_count = 0;
		m_is_playing = true;
	}

	private void Increase()
	{
		m_value += FrameValue();
		SetAmount(m_from + m_value, m_max);
		SetLabelValue(m_from + m_value, m_max);
		if (!IsEnd())
		{
			if (IsLimit())
			{
				if (m_countup)
				{
					CountUp();
				}
				else
				{
					Complete();
				}
			}
		}
		else
		{
			Complete();
		}
	}

	private float FrameValue()
	{
		// Example: from 50 to 250 with max 100, the segments run 0 to 100, 0 to 100, then 0 to 50.
		// The last segment moves at half the speed.
		float segment = endValue() - startValue();
		return segment * Time.deltaTime / m_duration;
	}

	private float startValue()
	{
		if (m_to > m_from)
		{
			if (m_gauge_count > 0)
			{
				return 0f;
			}
			if (CorrectCount() > 0)
			{
				return 0f;
			}
			return m_from % m_max;
		}
		if (m_gauge_count > 0)
		{
			return m_max;
		}
		if (CorrectCount() > 0)
		{
			return m_max;
		}
		return m_from % m_max;
	}

	private float endValue()
	{
		if (m_to > m_from)
		{
			if (CorrectCount() > m_gauge_count)
			{
				return m_max;
			}
			return m_to % m_max;
		}
		if (CorrectCount() > m_gauge_count)
		{
			return 0f;
		}
		return m_to % m_max;
	}

	private bool IsEnd()
	{
		// Equal from and to values count as ended on the first frame.
		if (m_to <= m_from)
		{
			if (!(m_from + m_value <= m_to))
			{
				return false;
			}
		}
		else if (!(m_from + m_value >= m_to))
		{
			return false;
		}
		return true;
	}

	private bool IsLimit()
	{
		// Without countup, passing max counts as a limit only when m_max_over is off. Below max,
		// the lap-boundary test follows in either mode.
		if (!m_countup && m_from + m_value >= m_max)
		{
			if (!m_max_over)
			{
				return true;
			}
			return false;
		}
		if (m_to > m_from)
		{
			// Example: from 50 with max 100 on lap 0, the boundary is reached when m_value hits
			// 50.
			if (m_from % m_max + m_value >= m_max * (float)(m_gauge_count + 1))
			{
				return true;
			}
		}
		else if (m_from % m_max + m_value <= (float)(-m_gauge_count) * m_max)
		{
			return true;
		}
		return false;
	}

	private void CountUp()
	{
		m_gauge_count++;
		OnCountUp();
	}

	private void Complete()
	{
		if (m_countup)
		{
			// Adds the last lap if the end was reached before IsLimit saw that boundary.
			if (m_gauge_count < CorrectCount())
			{
				CountUp();
			}
			SetAmount(m_to, m_max);
			SetLabelValue(m_to, m_max);
		}
		else if (m_to > m_max)
		{
			SetAmount(m_max, m_max);
			if (m_max_over)
			{
				SetLabelValue(m_to, m_max);
			}
			else
			{
				SetLabelValue(m_max, m_max);
			}
		}
		else
		{
			SetAmount(m_to, m_max);
			SetLabelValue(m_to, m_max);
		}
		m_is_playing = false;
		base.enabled = false;
		OnComplete();
	}

	private int CorrectCount()
	{
		// Counts whole laps crossed by truncating division: from 50 to 250 with max 100 gives 2 -
		// 0 = 2.
		int from_laps = (int)(m_from / m_max);
		int to_laps = (int)(m_to / m_max);
		if (m_to > m_from)
		{
			return to_laps - from_laps;
		}
		return from_laps - to_laps;
	}

	public void SetAmount(float value, float max)
	{
		if (m_gauge != null)
		{
			if (m_countup)
			{
				// Countup shows only the current lap, so 250 of 100 fills half the gauge and an
				// exact multiple shows it empty.
				m_gauge.fillAmount = value % max / max;
			}
			else
			{
				m_gauge.fillAmount = value / max;
			}
		}
	}

	public void SetLabelValue(float value, float max)
	{
		// Values are truncated to int, and an over-max value is colored only when m_max_over is
		// set.
		string value_text = string.Format(m_label_value_format, (int)value);
		if (m_max_over && value > max)
		{
			ColorChange(ref value_text);
		}
		string max_text = string.Format(m_label_value_format, (int)max);
		m_label.text = string.Format(m_label_total_format, value_text, max_text);
	}

	private void ColorChange(ref string text)
	{
		// The value is wrapped in m_color_code and NGUI's closing color tag.
		text = m_color_code + text + "[-]";
	}

	private void OnCountUp()
	{
		if (CountUpDalegate != null)
		{
			CountUpDalegate(m_gauge_count);
		}
	}

	private void OnComplete()
	{
		if (CompDelegate != null)
		{
			CompDelegate();
		}
	}
}
