/*
 * Shows a No/Yes dialog on the system panel asking whether to quit. The application quits only on
 * an Accept reply, and the Android back key closes the dialog.
 */
using System;
using UnityEngine;

public class ApplicationQuitConfirmDialog : MonoBehaviour
{
	private static Action<WindowResponse.Reply> cmr;

	public static DialogBase Open()
	{
		DialogBase dialog = null;
		dialog = DialogMessage.Open(DialogBase.Type.NoYes, Localization.Get("APPLICATION_QUIT_CONFIRM"), Localization.Get("APPLICATION_QUIT_TITLE"), Localization.Get("DIALOG_BUTTON_YES"), Localization.Get("DIALOG_BUTTON_NO"), null, delegate(WindowResponse.Reply rep)
		{
			if (rep == WindowResponse.Reply.Accept)
			{
				Application.Quit();
			}
		}, NGUIText.Alignment.Left, UIAnchor.Side.Center, PANEL_TYPE.UI_SYSTEM, true);
		// The back key sends OnClickClose to the window instead of a reply. DontRequireReceiver
		// stops Unity from logging an error when no component on the window handles that message.
		dialog.m_window.AndroidBackKeyDelegate = delegate
		{
			dialog.m_window.SendMessage("OnClickClose", dialog.gameObject, SendMessageOptions.DontRequireReceiver);
		};
		return dialog;
	}
}
