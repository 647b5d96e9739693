/*
 * Shows a dialog that adds, to the usual title, body and buttons, a line naming a resource item
 * and an amount. The Open overloads chain like the generic dialog's: a table lookup by kind that
 * returns null when the row is missing, then localization of the row, then instantiation of the
 * parameter prefab. Callbacks, texts and the resource line are all set before the optional Open.
 */
using System;
using UnityEngine;

public class DialogPossessResource : DialogBase
{
	public UICustomLabel textResource;

	public void SetResourceText(int item_type, int item_id, int amount)
	{
		// The localized template receives the item's 24-size icon tag in its {0} slot. A space and
		// the formatted amount are then appended, and the whole string is handed to SetTagText.
		string value = Localization.Get("DIALOG_RESOURCE_POSSESS");
		value = string.Format(value, IconTagDef.Get_24(item_type, item_id));
		value = value + " " + SimFunc.GetResourcesStr(amount);
		textResource.SetTagText(value);
	}

	public static DialogPossessResource Open(DIALOG_KIND kind, Action opened, Action<WindowResponse.Reply> closed, int item_type, int item_id, int amount)
	{
		UIDialogData data = DataTableManager.GetData<UIDialogData>((int)kind);
		if (data == null)
		{
			return null;
		}
		return Open(data, opened, closed, item_type, item_id, amount, true, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
	}

	public static DialogPossessResource Open(UIDialogData dialog_data, Action opened, Action<WindowResponse.Reply> closed, int item_type, int item_id, int amount, bool localize = true, UIAnchor.Side side = UIAnchor.Side.Center, PANEL_TYPE panel = PANEL_TYPE.UI_DIALOG, bool open_default = true)
	{
		string btn_deny = string.Empty;
		// The deny label is localized whenever it is present; only context, title and accept text
		// follow the localize flag.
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
		return Open(dialog_data.dialog_type, context, title, btn_accept, btn_deny, opened, closed, item_type, item_id, amount, dialog_data.alignment, side, panel, open_default);
	}

	public static DialogPossessResource Open(DialogBase.Type dialog_type, string context, string title, string btn_accept, string btn_deny, Action opened, Action<WindowResponse.Reply> closed, int item_type, int item_id, int amount, NGUIText.Alignment alignment = NGUIText.Alignment.Left, UIAnchor.Side side = UIAnchor.Side.Center, PANEL_TYPE panel = PANEL_TYPE.UI_DIALOG, bool open_default = true)
	{
		string path = "Assets/Resources/Prefabs/Interfaces/Common/dialog_parameter.prefab";
		// The name suffix is only the millisecond part of the current time, 0 to 999. Two dialogs
		// created at the same millisecond value of different seconds therefore get the same name.
		DialogPossessResource dialogPossessResource = WindowBase.Create<DialogPossessResource>(path, panel, side, "dialog_" + DateTime.Now.Millisecond);
		dialogPossessResource.SetDelegate(opened, closed);
		dialogPossessResource.SetTexts(dialog_type, context, title, btn_accept, btn_deny, alignment);
		// The resource line is set after SetTexts and before Open, so it is in place whatever
		// open_default is.
		dialogPossessResource.SetResourceText(item_type, item_id, amount);
		if (open_default)
		{
			dialogPossessResource.Open();
		}
		return dialogPossessResource;
	}
}
