/*
 * Cycles a label through a list of strings with a color-tween fade. The Procedure moves from
 * Display (wait ShowTime seconds) to FadeOut (wait for the forward tween, switch the text, play it
 * in reverse), then to FadeIn (wait for the reverse tween), and back to a new timer. Nothing
 * cycles unless the list has more than one entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SwitchingTextLabel : MonoBehaviour
{
	#region inspector setting
	
	[SerializeField]
	UILabel m_label;
	[SerializeField]
	TweenColor m_tween;
	Procedure m_proc = new Procedure();

	#endregion

	private List<string> m_text_list;

	private Drama.TimeCounter timer;

	[SerializeField]
	private float ShowTime = 1.2f;

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		m_proc.Execute();
	}

	void FadeIn()
	{
		if(m_tween.enabled)return;

		OnDisplay();
	}

	protected void OnDisplay()
	{
		// A single text is shown without cycling.
		if(m_text_list != null && m_text_list.Count >1)
		{
			m_proc.Func = Display;
			timer = new Drama.TimeCounter(ShowTime, false);
		}
	}

	void Display()
	{
		if(timer != null && timer.IsReached)
		{
			m_tween.PlayForward();
			timer = null;
			m_proc.Func = FadeOut;
		}
	}

	void FadeOut()
	{
		if(m_tween.enabled)return;

		SwitchText();
		m_tween.PlayReverse();

		m_proc.Func = FadeIn;
	}

	public void SetText(List<string> texts)
	{
		// Because the label is cleared first, SwitchText finds no match and starts from the first
		// entry.
		m_text_list = texts;
		m_label.text = string.Empty;
		SwitchText();
		OnDisplay();
	}

	public void AddText(List<string>text)
	{
		if(text.Count > 0)
		{
			// Merges the old and new entries into a new list and restarts the display from the
			// first entry.
			var list = new List<string>();
			if(m_text_list != null)
			{
				list.AddRange(m_text_list);
				m_text_list.Clear();
			}

			list.AddRange(text);

			SetText(list);
		}
	}

	void OnTweenFinish()
	{
		// After the forward tween, the text is switched and faded back in; after the reverse
		// tween, a new timer starts.
		if(m_tween.direction == AnimationOrTween.Direction.Forward)
		{
			SwitchText();
			m_tween.PlayReverse();

		}else if(m_tween.direction == AnimationOrTween.Direction.Reverse)
		{
			timer = new Drama.TimeCounter(ShowTime, false);
		}
	}

	/// <summary>
	/// テキストを切り替え
	/// </summary>
	private void SwitchText()
	{
		// Shows the entry after the one currently on the label and wraps around: with [A, B, C]
		// and C on the label, index 3 wraps to 0. When the label matches no entry, the index stays
		// 0, and when entries repeat, the first match counts.
		var index = 0;
		for(int i = 0; i < m_text_list.Count; i++)
		{
			if(m_label.text == m_text_list[i])
			{
				index = i + 1;
				break;
			}
		}

		if(index >= m_text_list.Count)
		{
			index = 0;
		}

		m_label.text = m_text_list[index];
	}
}
