/*
 * Builds and shows generic modal dialogs, either from a dialog-table row or from raw strings. The
 * kind overload looks up the row and returns null when none exists. The row overload resolves the
 * strings and forwards them to the string overload. That overload instantiates the standard dialog
 * prefab, sets the callbacks and texts, and opens the dialog unless open_default is false.
 * OpenMini repeats the row steps inline against the mini prefab. The dialog is returned either
 * way, so a caller passing open_default false must call Open itself.
 */
using System;

public class DialogMessage : DialogBase
{
	public static DialogBase Open(DIALOG_KIND kind, Action opened = null, Action<WindowResponse.Reply> closed = null)
	{
		// The enum value, cast to int, is the key of the table row.
		UIDialogData data = DataTableManager.GetData<UIDialogData>((int)kind);
		if (data == null)
		{
			return null;
		}
		return Open(data, opened, closed, true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
	}

	public static DialogBase Open(UIDialogData dialog_data, Action opened = null, Action<WindowResponse.Reply> closed = null, bool localize = true, UIAnchor.Side side = UIAnchor.Side.Center, PANEL_TYPE panel = PANEL_TYPE.UI_DIALOG, bool open_default = true)
	{
		string btn_deny = string.Empty;
		// The deny label is localized whenever the row has one, even when localize is false. An
		// empty field leaves the deny text empty.
		if (!string.IsNullOrEmpty(dialog_data.btn_txt_deny))
		{
			btn_deny = Localization.Get(dialog_data.btn_txt_deny);
		}
		string context = dialog_data.context;
		string title = dialog_data.title;
		string btn_accept = dialog_data.btn_txt_accept;
		// With localize false, context, title and accept text are shown exactly as stored in the
		// row.
		if (localize)
		{
			context = Localization.Get(context);
			title = Localization.Get(title);
			btn_accept = Localization.Get(btn_accept);
		}
		return Open(dialog_data.dialog_type, context, title, btn_accept, btn_deny, opened, closed, dialog_data.alignment, side, panel, open_default);
	}

	public static DialogBase Open(DialogBase.Type dialog_type, string context, string title, string btn_accept, string btn_deny, Action opened, Action<WindowResponse.Reply> closed, NGUIText.Alignment alignment = NGUIText.Alignment.Left, UIAnchor.Side side = UIAnchor.Side.Center, PANEL_TYPE panel = PANEL_TYPE.UI_DIALOG, bool open_default = true)
	{
		string path = "Assets/Resources/Prefabs/Interfaces/Common/dialog.prefab";
		DialogBase dialogBase = WindowBase.Create<DialogBase>(path, panel, side, "dialog_");
		dialogBase.SetDelegate(opened, closed);
		dialogBase.SetTexts(dialog_type, context, title, btn_accept, btn_deny, alignment);
		// When this is false the dialog is created and filled but stays unopened until the caller
		// opens it.
		if (open_default)
		{
			dialogBase.Open();
		}
		return dialogBase;
	}

	public static DialogBase OpenMini(UIDialogData dialog_data, Action opened, Action<WindowResponse.Reply> closed, bool localize = true, UIAnchor.Side side = UIAnchor.Side.Center, PANEL_TYPE panel = PANEL_TYPE.UI_DIALOG, bool open_default = true)
	{
		// Runs the same steps as the row and string overloads of Open, but with the mini prefab
		// and the "mini_dialog_" name prefix, and with the alignment always taken from the row.
		string path = "Assets/Resources/Prefabs/Interfaces/Common/dialog_mini.prefab";
		string btn_deny = string.Empty;
		if (!string.IsNullOrEmpty(dialog_data.btn_txt_deny))
		{
			btn_deny = Localization.Get(dialog_data.btn_txt_deny);
		}
		string context = dialog_data.context;
		string title = dialog_data.title;
		string btn_accept = dialog_data.btn_txt_accept;
		if (localize)
		{
			context = Localization.Get(context);
			title = Localization.Get(title);
			btn_accept = Localization.Get(btn_accept);
		}
		DialogBase dialogBase = WindowBase.Create<DialogBase>(path, panel, side, "mini_dialog_");
		dialogBase.SetDelegate(opened, closed);
		dialogBase.SetTexts(dialog_data.dialog_type, context, title, btn_accept, btn_deny, dialog_data.alignment);
		if (open_default)
		{
			dialogBase.Open();
		}
		return dialogBase;
	}
}
