using System;

/// <summary>
/// Shown after a regulation battle fought against its rules: the common check box dialog with a
/// "don't show again" box. closed gets the box's state once the dialog is closed.
/// </summary>
public static class BattleRepeatDialog
{
	public static CheckBoxDialog Open(BtlRegulationResult battle, Action<bool> closed)
	{
		bool no_more = false;
		UIDialogData data = new UIDialogData(
			Localization.Get("REGULATION_BATTLE_WINDOW_TITLE"),
			Localization.Get("REGULATION_BATTLE_ILLEGAL"),
			DialogBase.Type.NoCancel,
			Localization.Get("DIALOG_BUTTON_OK"),
			Localization.Get("DIALOG_BUTTON_OK"));

		return CheckBoxDialog.Open(data, null,
			(rep) =>
			{
				if (closed != null) closed(no_more);
			},
			(check) =>
			{
				no_more = check;
			},
			Localization.Get("REGULATION_BATTLE_ILLEGAL_NO_MORE"), false);
	}
}
