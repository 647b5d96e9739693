/*
 * A dialog that shows a notice page in a web view, optionally with a "don't show again" toggle
 * and, in the regulation layout, an entry button. Open creates it inside the "info" UI group and
 * wraps the web view's close button so that it clears that group and reports the toggle state. Set
 * then chooses the URL and whether the toggle is shown. Destroying the window raises
 * m_closed_delegate and hides the web view.
 */
using UnityEngine;


public class InfoWindow : MonoBehaviour
{
	[SerializeField] protected UIEventListener m_no_more_button = null;
	[SerializeField] protected InfoWebView m_webview = null;

	[SerializeField] protected UILabel m_no_more_button_text = null;

	// regulation用
	[SerializeField] protected GameObject m_bottom_bar = null;
	[SerializeField] protected UIEventListener m_entry_button = null;
	[SerializeField] protected UILabel m_entry_button_text = null;
	
	/// <summary>
	/// Reset to false by Open and updated from the toggle on each click; it is passed to the
	/// caller's closed callback.
	/// </summary>
	private bool m_no_more = false;

	public event System.Action m_closed_delegate;

	void Awake()
	{
		if (m_no_more_button != null)
		{
			m_no_more_button.onClick += OnClickNoMoreBtn;
		}
		
		if (m_entry_button != null)
		{
			m_entry_button.onClick += OnClickEntryBtn;
		}
	}

	// Use this for initialization
	void Start ()
	{
	
	}


	void OnDestroy()
	{
		if (m_closed_delegate != null)
		{
			m_closed_delegate();
		}
		// The web view is hidden explicitly when the window is destroyed.
		m_webview.SetVisible(false);
	}

	public void Set(string url, bool no_more)
	{
		// When no_more is false, the toggle button is hidden instead of labelled.
		if (no_more)
		{
			m_no_more_button_text.text = Localization.Get ("TODAY_INFO_NOMORE");
		}
		else
		{
			m_no_more_button.gameObject.SetActive (false);
		}
		// A null URL falls back to the default notice URL.
		if (url == null)
		{
			m_webview.m_URL = NetworkContext.noticeWebURL;
		}
		else
		{
			m_webview.m_URL = url;
		}
	}


		public static InfoWindow Open(System.Action<bool> closed, string url = null, bool no_more = false, bool disp_entry = false)
		{
			UIManager.BeginGroup("info");
			InfoWindow window;
			// Only the regulation prefab has the entry button and its text, so its label is set
			// only in this branch.
			if (disp_entry)
			{
				window = UIManager.Create(
					"Assets/Resources/Prefabs/Interfaces/Sim/info_window_regulation.prefab",
					PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center
				).GetComponent<InfoWindow>();

				window.m_entry_button_text.text = Localization.Get("REGULATION_BATTLE_DEFENCE_SET");

			}
			else
			{
				window = UIManager.Create(
					"Assets/Resources/Prefabs/Interfaces/Sim/info_window.prefab",
					PANEL_TYPE.UI_DIALOG, UIAnchor.Side.Center
				).GetComponent<InfoWindow>();
			}
			
			UIManager.EndGroup();
			window.m_no_more = false;
			// The close button both tears down the whole "info" group and reports m_no_more as it
			// was at that moment.
			window.m_webview.ButtonCloseDelegate = () =>
			{
				UIManager.ClearGroup("info");
				if (closed != null)
				{
					closed(window.m_no_more);
				}
			};
			window.Set(url, no_more);
			return window;
		}


	protected void OnClickNoMoreBtn(GameObject go)
	{
		SeManager.PlaySelect();
		// The button's UIToggle state is copied, so m_no_more follows the last click rather than
		// flipping on each one.
		bool value = go.GetComponent<UIToggle>().value;
		m_no_more = value;
	}

	protected void OnClickEntryBtn(GameObject go)
	{
		SeManager.PlaySelect();

		// If PVP regulation is open or notified, the sortie window opens and closes this dialog
		// when it finishes. Otherwise a time-over window closes it and then starts a re-download.
		if (RegulationBattleUtil.IsOpenedOrNotifed((int)RegulationBattleTypeDef.PVP))
		{
			RegulationBattleSelect.OpenSortieSelectWindow(0, SortieSelectType.TYPE.REGULATION_PVP_DEFENCE, true, () =>
				{
           
					if (m_webview.ButtonCloseDelegate != null)
						m_webview.ButtonCloseDelegate();
				});
		}
		else
		{
			RegulationBattleUtil.OpenTimeOverWindow(
				(WindowResponse.Reply reprep) =>
				{   
					if (m_webview.ButtonCloseDelegate != null)
						m_webview.ButtonCloseDelegate();
              
					SceneManager.ReDownload();
				},
				null);
		}
          


		// Runs in both branches, hiding this dialog right away while the follow-up window is
		// shown.
		gameObject.SetActive(false);
   
	}
	
}
