using UnityEngine;

public class PrivacyPolicyWebView : ActionWebView {
	
	public System.Action eventClose;
	private bool is_visible = true;

	/// <summary>
	/// The URL is set before base.Start, which creates the web view object used on the next lines.
	/// </summary>
	protected override void Start() {
		m_URL = NetworkContext.privacyPolicyWebURL;
		base.Start ();
		m_webViewObject.SetTransparentBackground (false);
		ButtonCloseDelegate += (() => {
			this.gameObject.SetActive(false);
			if (eventClose!=null) {
				eventClose();
			}
		});
	}

	public override void OnClickWebView( string msg ) {
		if( ButtonCloseDelegate != null ) {
			ButtonCloseDelegate ();
		}
		// eventClose already runs inside the close delegate, so it is called here only when no
		// delegate is set.
		else if (eventClose != null) {
			eventClose();
		}
	}

	public void SetVisible(bool b) {
		m_webViewObject.SetVisibility (b);
		is_visible = b;
	}

	void OnEnable(){
		// Reloads the page each time the object is re-enabled, unless SetVisible(false) hid it;
		// the web view is null before Start.
		if (m_webViewObject != null && is_visible == true) {
			m_webViewObject.SetVisibility (true);
			m_webViewObject.LoadURL (m_URL);
		}
	}

}
