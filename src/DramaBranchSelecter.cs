/*
 * Shows a branching question with one to four answer buttons, then reports the chosen
 * SelectionSetCommand to the callback passed to Set. Set picks a prepared layout node by the
 * number of selections. Each child slot of that node receives a fresh copy of the hidden template
 * button, and a click maps the slot's name back to a selection index.
 */
using System;
using UnityEngine;

public class DramaBranchSelecter : MonoBehaviour
{
	[SerializeField] private UICustomLabel m_text;
	[SerializeField] private GameObject m_button_orig;
	[SerializeField] private Transform m_two_buttons;
	[SerializeField] private Transform m_three_buttons;
	[SerializeField] private Transform m_four_buttons;

	Drama.SelectionCommand m_command;
	Drama.DramaTextData m_text_data;

	Action<Drama.SelectionSetCommand> eventSelected;

	void Awake()
	{
		m_button_orig.SetActive(false);
	}

	void OnDestroy()
	{
		eventSelected = null;
	}

	// 保持してる Selection data から生成
	public void Set(Drama.SelectionCommand cmd, Drama.DramaTextData text, Action<Drama.SelectionSetCommand> selection_reciever)
	{
		m_text_data = text;
		m_command = cmd;
		eventSelected = selection_reciever;

		// A single choice reuses the template button itself. Counts of zero or above four build
		// nothing.
		if (cmd.selections.Length == 1)
		{
			InitializeButton(m_button_orig, 0);
		}
		else if (cmd.selections.Length == 2)
		{
			Setup(m_two_buttons);
			m_three_buttons.gameObject.SetActive(false);
			m_four_buttons.gameObject.SetActive(false);
		}
		else if (cmd.selections.Length == 3)
		{
			Setup(m_three_buttons);
			m_two_buttons.gameObject.SetActive(false);
			m_four_buttons.gameObject.SetActive(false);
		}
		else if (cmd.selections.Length == 4)
		{
			Setup(m_four_buttons);
			m_two_buttons.gameObject.SetActive(false);
			m_three_buttons.gameObject.SetActive(false);
		}
	}

	private void Setup(Transform buttons_node)
	{
		buttons_node.gameObject.SetActive(true);
		for (int i = 0; i < buttons_node.transform.childCount; ++i)
		{
			// 古い子を削除
			foreach (Transform t in buttons_node.GetChild(i))
			{
				// Unity defers Destroy to the end of the frame, so the old buttons still exist
				// while the new one is added.
				Destroy(t.gameObject);
			}

			GameObject go = InstantiateButton(buttons_node.GetChild(i));
			InitializeButton(go, i);
		}
	}

	private GameObject InstantiateButton(Transform parent)
	{
		var newobj = GameObject.Instantiate(m_button_orig);
		newobj.transform.parent = parent;
		newobj.transform.localPosition = Vector3.zero;
		newobj.transform.localScale = Vector3.one;
		return newobj;
	}

	private void InitializeButton(GameObject go, int sel_idx)
	{
		go.SetActive(true);
		UILabel l = go.GetComponentInChildren<UILabel>();
		UIEventListener e = go.GetComponentInChildren<UIEventListener>();
		e.onClick += OnClick;
		Drama.SelectionSetCommand sel = m_command.selections[sel_idx];
		l.text = m_text_data.texts[sel.id_text];
		// Sets the question text as well, once per button.
		m_text.SetTagText(m_text_data.texts[m_command.id_text]);
	}

	private void OnClick(GameObject clicked_btn)
	{
		SeManager.PlaySelect();
		string parent = clicked_btn.transform.parent.name;
		// Slot names are read as button_N with N starting at 1, so a parent named button_3 selects
		// index 2.
		int sel_idx = parent.Replace("button_", string.Empty).ToInt() - 1;

		if (eventSelected != null) eventSelected(m_command.selections[sel_idx]);
	}
}
