/*
 * First step of ending conquest battles: a dialog whose restart button just closes it and whose
 * finish button sets a flag before closing. OnClosed destroys the window and passes that flag to
 * the static callback, so the caller learns whether to show the next confirmation.
 */
using System;
using UnityEngine;

public class MenuBeforeEndingConfirmation : WindowContentBase
{
	[SerializeField]
	private UIEventListener restartButtonListener;

	[SerializeField]
	private UIEventListener finishBattlesButtonListener;

	private static Action<bool> onActionForConfirmation;

	private bool needToShowConfirmationDialog;

	public static void CreateAndOpen(Action<bool> onAction)
	{
		MenuBeforeEndingConfirmation menuBeforeEndingConfirmation = WindowBase.Create<MenuBeforeEndingConfirmation>("Assets/Resources/Prefabs/Interfaces/ConquestBattles/conquest_battles_menu_end1.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
		menuBeforeEndingConfirmation.Set();
		menuBeforeEndingConfirmation.Open();
		// The callback is stored after Open and is static, so a later call replaces it.
		MenuBeforeEndingConfirmation.onActionForConfirmation = onAction;
	}

	protected void Set()
	{
		this.restartButtonListener.onClick = new UIEventListener.VoidDelegate(OnClickRestart);
		this.finishBattlesButtonListener.onClick = new UIEventListener.VoidDelegate(OnClickFinishBattles);
		this.m_window.TitleText = Localization.Get("BTL_BTN_BATTLE_MENU");
	}

	private void OnClickRestart(GameObject go)
	{
		this.Close();
	}

	private void OnClickFinishBattles(GameObject go)
	{
		// Set before Close so that OnClosed reports true.
		this.needToShowConfirmationDialog = true;
		this.Close();
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		this.DestroyWindow();
		if (MenuBeforeEndingConfirmation.onActionForConfirmation != null)
		{
			MenuBeforeEndingConfirmation.onActionForConfirmation(this.needToShowConfirmationDialog);
		}
	}
}
