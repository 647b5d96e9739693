/*
 * Fades the label's table text in or out over 0.4 seconds, and holds the downloading indicator
 * that OpeningMain toggles.
 */
using UnityEngine;

public class OpeningText : MonoBehaviour
{
	public UILabel m_text;
	public GameObject m_downloading;

	private void TextIn(int text_id)
	{
		m_text.text = DataTableManager.GetText(text_id);
		var tween = TweenAlpha.Begin(m_text.gameObject, 0.4f, 1.0f);
		tween.value = 0.0f;
		tween.SetStartToCurrentValue();
	}

	private void TextOut()
	{
		var tween = TweenAlpha.Begin(m_text.gameObject, 0.4f, 0.0f);
		tween.value = 1.0f;
		tween.SetStartToCurrentValue();
	}
}
