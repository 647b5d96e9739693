/*
 * Arrow that marks a target. UnSelect shows the arrow mark, Select swaps it for the target mark,
 * and Awake hides both until one of them is called.
 */
using UnityEngine;

public class BtlSkillTargetIconArrow : MonoBehaviour
{
	[SerializeField]
	GameObject m_arrow_mark;
	[SerializeField]
	GameObject m_target_mark;
	[SerializeField]
	UITweener[] m_tweens;

	// Use this for initialization
	void Awake()
	{
		m_arrow_mark.SetActive(false);
		m_target_mark.SetActive(false);
	}
	
	public void Select()
	{
		m_arrow_mark.SetActive(false);
		m_target_mark.SetActive(true);
	}

	public void UnSelect()
	{
		m_arrow_mark.SetActive(true);
		m_target_mark.SetActive(false);
	}

	private void ResetTweens()
	{
		for (int i = 0; i < m_tweens.Length; i++)
		{
			m_tweens[i].ResetToBeginning();
			m_tweens[i].enabled = false;
		}
	}

	private void PlayTweens()
	{
		for (int i = 0; i < m_tweens.Length; i++)
		{
			m_tweens[i].ResetToBeginning();
			m_tweens[i].PlayForward();
		}
	}

	public void SetDepth(int depth)
	{
		// The depth offset is added to every child widget, inactive ones too, so repeated calls
		// stack.
		UIWidget[] widgets = this.GetComponentsInChildren<UIWidget>(true);
		for (int i = 0; i < widgets.Length; i++)
		{
			widgets[i].depth += depth;
		}
	}
}
