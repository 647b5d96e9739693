/*
 * Shows or hides the up and down arrow objects as the scroll bar value changes, using a handler
 * registered in Start.
 */
using UnityEngine;

public class ScrollArrow : MonoBehaviour {

	public UIScrollBar m_scroll_bar;
	public GameObject m_lower_arrow;
	public GameObject m_upper_arrow;

	// Use this for initialization
	void Start () {
		EventDelegate.Add (m_scroll_bar.onChange, OnChangeScroll);
	}

	public void OnChangeScroll()
	{
		// A hidden or disabled bar hides both arrows.
		if(m_scroll_bar.alpha == 0.0f || m_scroll_bar.enabled == false)
		{
			m_lower_arrow.SetActive(false);
			m_upper_arrow.SetActive(false);
		}
	// 一番上に到達した時
		else if(m_scroll_bar.value == 0.0f)
		{
			m_lower_arrow.SetActive(false);
			m_upper_arrow.SetActive(true);
		}
	// 一番下に到達した時
		else if(0.99f < m_scroll_bar.value && m_scroll_bar.value <= 1.00f)
		{
			m_lower_arrow.SetActive(true);
			m_upper_arrow.SetActive(false);
		}
		// それ以外の時
		else if(0.0f < m_scroll_bar.value && m_scroll_bar.value < 1.0f)
		{
			m_lower_arrow.SetActive(true);
			m_upper_arrow.SetActive(true);
		}
	}
}
