/*
 * Dialog that offers data transfer. The explanation button shows a picture explanation, and the
 * transfer button opens DataTransferWindow, whose accepted result triggers
 * SceneManager.ReDownload. On close it reports m_accept to the callback given to Open and then
 * destroys itself.
 */
using UnityEngine;

public class DataTransferSelectWindow : WindowContentBase 
{
	[SerializeField]
	protected UIEventListener m_transfer_button;
	[SerializeField]
	protected UIEventListener m_explanation_button;
	private bool m_accept;
	public event System.Action<bool> m_closed_delegate;
	private ConnectBase m_connecter = new ConnectBase();
	
	protected override void Awake()
	{
		base.Awake();

		m_explanation_button.onClick = OnClickBack;
		m_transfer_button.onClick = OnClickOk;
	}

	protected override void OnOpend()
	{
		base.OnOpend();
	}

	protected override void OnClosed() 
	{
		if (m_closed_delegate != null) {
			m_closed_delegate(m_accept);
		}
		base.OnClosed();
		DestroyWindow();
	}

	public override void Close()
	{
		base.Close();
		// Also deactivates the GameObject after the base close.
		gameObject.SetActive(false);
	}

	public override void DestroyWindow ()
	{
		base.DestroyWindow ();
		// Clearing the callback after destroying keeps it from firing again.
		m_closed_delegate = null;
	}

	public void Set()
	{
		m_window.TitleText = Localization.Get("OPTION_TRANSFER");
	}

	static public DataTransferSelectWindow Open(System.Action<bool> closed)
	{
		var go = CoordinationSelectWindow.Create<DataTransferSelectWindow>("Assets/Resources/Prefabs/game_title_transfer_select_window.prefab", PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center);
		if (closed!=null) {
			go.m_closed_delegate = closed;
		}
		go.Set();
		go.Open();
		return go;
	}

	protected void OnClickOk(GameObject go)
	{
		// Only a true result from the transfer window restarts through ReDownload.
		DataTransferWindow.Open((b)=>{
			if ( b ) {
				SceneManager.ReDownload();
			}
		});
	}

	protected void OnClickBack(GameObject go)
	{
		PictureExplanation pe = PictureExplanation.Create(PANEL_TYPE.UI_DIALOG);
		pe.SetPictures(true, new string[] {
			"transfer_explain",
		});
	}
}
