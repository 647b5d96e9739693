/*
 * Intro tutorial phase 0 for the data transfer offer, and Update calls End on every frame after
 * the base update. ConfirmDialog asks a yes/no question. Yes opens DataTransferWindow, which
 * suspends the tutorial if it reports success and shows the confirm dialog again otherwise, while
 * No sets is_done.
 */
using UnityEngine;

public class TutorialDataTransfer : TutorialPhaseBase
{
	public override int PhaseNumber {
		get {
			return 0;
		}
	}
	
	public override TutorialType TutorialType {
		get {
			return TutorialType.Intro;
		}
	}

	bool is_done = false;

	void ConfirmDialog()
	{
		string title = Localization.Get("OPTION_TRANSFER");
		var dialog_data = new UIDialogData( title, Localization.Get("TRANSFER_CONFIRM"),
										   DialogBase.Type.YesNo, Localization.Get("DIALOG_BUTTON_YES"), Localization.Get("DIALOG_BUTTON_NO") );
		var dialog = DialogMessage.Open(dialog_data, null, OnDialogClosed, true, side: UIAnchor.Side.Center,
										panel: PANEL_TYPE.UI_DIALOG);
		// While the dialog is open, the Android back key sends OnClickClose to its window, so the
		// key closes the dialog.
		dialog.m_window.AndroidBackKeyDelegate = () =>
		{
			// Windowが開いている時にはWindowのClose...
			dialog.m_window.SendMessage("OnClickClose", dialog.gameObject, SendMessageOptions.DontRequireReceiver);
			return;
		};
	}

	public override void Begin (System.Action callbackDone)
	{
		base.Begin (callbackDone);
	}

	public override void Update ()
	{
		base.Update ();
		End();
	}

	private void OnDialogClosed(WindowResponse.Reply rep )
	{
		if(rep == WindowResponse.Reply.Yes)
		{
			DataTransferWindow.Open((b) => {
				
				if(b)
				{
					TutorialManager.Instance.ForceSuspendTutorial();
				}
				else
				{
					ConfirmDialog();
				}
			});
		}
		else
		{
			is_done = true;
		}
	}
}
