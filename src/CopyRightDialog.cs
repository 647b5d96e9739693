/*
 * Shows a license text in a scrollable dialog. OpenDialog creates the window from its prefab,
 * Setup fills the title, text and close handler, and then Open shows it. Pressing close plays the
 * select sound and closes the window, and OnClosed destroys it.
 */
using UnityEngine;

public class CopyRightDialog : WindowContentBase
{
	[SerializeField] private TextAsset m_license_text;
	[SerializeField] private UILabel m_text;
	[SerializeField] private UIEventListener m_close_button;
	[SerializeField] private UIScrollView m_scroll_view;

	public void Setup()
	{
		SetTitle(Localization.Get("OPTION_COPYRIGHT"));
		m_close_button.onClick = OnClose;
		var text = m_license_text.text;
		// The license text is recolored in place through the ref parameter before it is assigned
		// to the label.
		ColorCode.ApplyColor_String(ref text, ColorType.JackBlack);
		m_text.text = text;
		// Pivoting the content to the top before ResetPosition lines the scroll view up with the
		// start of the text.
		m_scroll_view.contentPivot = UIWidget.Pivot.Top;
		m_scroll_view.ResetPosition();
	}

	protected override void OnOpend()
	{
		base.OnOpend();
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		this.DestroyWindow();
	}

	private void OnClose(GameObject obj)
	{
		SeManager.PlaySelect();
		this.Close();
	}

	public static CopyRightDialog OpenDialog()
	{
		string path = "Assets/Resources/Prefabs/Interfaces/Option/copyright_dialog.prefab";
		var dialog = WindowBase.Create<CopyRightDialog>(path, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, "dialog_copyright");
		// Setup runs before Open, so the window is filled in before it is shown.
		dialog.Setup();
		dialog.Open();
		return dialog;
	}
}
