/*
 * Second confirmation for ending conquest battles: it shows the destroy rate in a localized
 * sentence and offers yes and no. Both buttons run the base close handling and destroy the window
 * directly instead of going through Close. Only yes then calls the static callback.
 */
using System;
using UnityEngine;

public class MenuEndingConfirmation : WindowContentBase
{
	[SerializeField]
	private UIEventListener confirmationYesButtonListener;

	[SerializeField]
	private UIEventListener confirmationNoButtonListener;

	[SerializeField]
	private UILabel rateText;

	private static Action onYesAction;

	public static void CreateAndOpen(float destroyRate, Action onAction)
	{
		MenuEndingConfirmation menuEndingConfirmation = WindowBase.Create<MenuEndingConfirmation>("Assets/Resources/Prefabs/Interfaces/ConquestBattles/conquest_battles_menu_end2.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null);
		menuEndingConfirmation.Set(destroyRate);
		menuEndingConfirmation.Open();
		// Static, so the most recent CreateAndOpen decides which action yes runs.
		MenuEndingConfirmation.onYesAction = onAction;
	}

	protected void Set(float destroyRate)
	{
		this.m_window.TitleText = Localization.Get("BTL_BTN_BATTLE_MENU");
		this.confirmationYesButtonListener.onClick = new UIEventListener.VoidDelegate(OnClickYes);
		this.confirmationNoButtonListener.onClick = new UIEventListener.VoidDelegate(OnClickNo);
		this.rateText.text = string.Format(Localization.Get("CONQUEST_BATTLES_ATTACK_SUSPEND_DIALOG_CONTEXT"), destroyRate);
	}

	private void OnClickYes(GameObject go)
	{
		// Close handling and destruction happen before the action is invoked.
		if (MenuEndingConfirmation.onYesAction != null)
		{
			base.OnClosed();
			this.DestroyWindow();
			MenuEndingConfirmation.onYesAction();
		}
	}

	private void OnClickNo(GameObject go)
	{
		base.OnClosed();
		this.DestroyWindow();
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		this.DestroyWindow();
	}
}
