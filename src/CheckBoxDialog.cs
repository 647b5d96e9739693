/*
 * Opens a message dialog from a checkbox prefab, adding a labeled toggle to the usual text and
 * buttons. The data-based Open localizes the texts and passes them to the typed Open. That method
 * creates the window, wires the open and close callbacks and fills the texts through
 * DialogBase.SetTexts. It then hooks the toggle so that each change passes the new checked state
 * to the caller's callback.
 */
using System;
using UnityEngine;

public class CheckBoxDialog : DialogBase
{
	public UIToggle m_check_box;

	public UILabel m_check_box_label;

	private Action<bool> m_check_box_changed;

	/// <summary>
	/// The localize flag covers only the message, title and accept label.
	/// </summary>
	public static CheckBoxDialog Open(UIDialogData dialog_data, Action opened, Action<WindowResponse.Reply> closed, Action<bool> checkbox_changed, string checkbox_label, bool localize = true, UIAnchor.Side side = UIAnchor.Side.Center, PANEL_TYPE panel = PANEL_TYPE.UI_DIALOG, bool open_default = true)
	{
		// The deny label stays empty when the data has none, and it is always localized, even when
		// localize is false.
		string btnDeny = string.Empty;
		string context = dialog_data.context;
		string title = dialog_data.title;
		string btnAccept = dialog_data.btn_txt_accept;
		if (localize)
		{
			context = Localization.Get(context);
			title = Localization.Get(title);
			btnAccept = Localization.Get(btnAccept);
		}
		if (!string.IsNullOrEmpty(dialog_data.btn_txt_deny))
		{
			btnDeny = Localization.Get(dialog_data.btn_txt_deny);
		}
		return Open(dialog_data.dialog_type, context, title, btnAccept, btnDeny, opened, closed, checkbox_changed, checkbox_label, dialog_data.alignment, side, panel, open_default);
	}

	/// <summary>
	/// The toggle's onChange calls this and passes on the current checked state. Nothing happens
	/// when no callback was given.
	/// </summary>
	private void OnChangeCheckBox()
	{
		if (m_check_box_changed != null)
		{
			m_check_box_changed(m_check_box.value);
		}
	}

	public static CheckBoxDialog Open(Type dialog_type, string context, string title, string btn_accept, string btn_deny, Action opened, Action<WindowResponse.Reply> closed, Action<bool> checkbox_changed, string checkbox_label, NGUIText.Alignment alignment = NGUIText.Alignment.Center, UIAnchor.Side side = UIAnchor.Side.Center, PANEL_TYPE panel = PANEL_TYPE.UI_DIALOG, bool open_default = true)
	{
		string className = "Assets/Resources/Prefabs/Interfaces/Common/checkbox_dialog.prefab";
		// The window name ends with the current millisecond, 0 to 999, for example "dialog_42".
		// Two dialogs opened at the same millisecond of different seconds therefore get the same
		// name.
		CheckBoxDialog checkBoxDialog = WindowBase.Create<CheckBoxDialog>(className, panel, side, "dialog_" + DateTime.Now.Millisecond);
		if (opened != null)
		{
			checkBoxDialog.m_response.eventOpend = opened;
		}
		if (closed != null)
		{
			checkBoxDialog.m_response.eventClosed = closed;
		}
		checkBoxDialog.SetTexts(dialog_type, context, title, btn_accept, btn_deny, alignment);
		// With open_default false the caller must open the dialog later. The label and toggle
		// wiring below happen either way.
		if (open_default)
		{
			checkBoxDialog.Open();
		}
		checkBoxDialog.m_check_box_label.text = checkbox_label;
		// Both the handler and the callback are set before this method returns, so a later click
		// on the toggle reaches checkbox_changed.
		EventDelegate.Add(checkBoxDialog.m_check_box.onChange, checkBoxDialog.OnChangeCheckBox);
		checkBoxDialog.m_check_box_changed = checkbox_changed;
		return checkBoxDialog;
	}
}
