/*
 * A dialog asking for a year and a month that reports the result through a callback when it
 * closes. Open builds it from the prefab, prefills both fields, sets the response to Deny and
 * hides the close button. The dialog button sets Accept and closes. Close parses both fields,
 * passes the reply and the numbers to the callback, then runs the base close, after which OnClosed
 * destroys the window.
 */
using UnityEngine;

public class RedistAgeWindow : WindowContentBase
{
	private const string m_prefab_path = "Assets/Resources/Prefabs/Interfaces/Common/redist_age_window.prefab";

	[SerializeField] private UIInput m_input_year = null;
	[SerializeField] private UIInput m_input_month = null;
	[SerializeField] private UIEventListener m_button = null;
	private System.Action<WindowResponse.Reply,int,int> m_closed = null;			// 閉じたときに行う処理
	private WindowResponse.Reply m_response;	// 結果


	// 表示
	public static RedistAgeWindow Open( System.Action<WindowResponse.Reply,int,int> closed )
	{
		RedistAgeWindow window = WindowBase.Create<RedistAgeWindow>( RedistAgeWindow.m_prefab_path, PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center, null );
		window.m_input_year.value =  "1995" ;
		window.m_input_month.value = "7";
		window.m_closed = closed;
		window.m_button.onClick = window.OnClicked;
		// Starting at Deny means any close that does not go through the button reports Deny.
		window.m_response = WindowResponse.Reply.Deny;
		// With the close button disabled, the dialog button is the only shown way to accept.
		window.SetEnableCloseButton (false);

		return window;
	}

	protected override void Awake()
	{
		base.Awake();
	}

	// 破棄処理
	public override void DestroyWindow()
	{
		base.DestroyWindow();
	}

	protected override void OnClosed()
	{
		base.OnClosed();
		// The window destroys itself once closed, so each use needs a new Open.
		DestroyWindow();
	}

	protected override void OnOpend()
	{
		base.OnOpend();
	}

	private	void OnClicked( GameObject go )
	{
		m_response = WindowResponse.Reply.Accept;
		Close();
	}

	public override void Close()
	{
		if ( m_closed != null )
		{
			// Both fields are parsed on every close; text that is not an integer closes the window
			// as denied, so no birth date is accepted.
			int year, month;
			bool is_number = int.TryParse( m_input_year.value, out year );
			is_number &= int.TryParse( m_input_month.value, out month );
			// Year "1995" and month "7" closed with the button give Accept, 1995, 7. A month of
			// "July" gives Deny, and the failed field arrives as 0.
			m_closed( is_number ? m_response : WindowResponse.Reply.Deny, year, month );
		}
		base.Close();
	}
}
