/*
 * Web view that loads NetworkContext.tokushouWebURL and hides its own GameObject through
 * ButtonCloseDelegate. OnClickWebView runs that delegate first and then eventClose. SetVisible
 * records a flag that OnEnable applies again to the underlying web view object, so a hidden view
 * stays hidden when it is re-enabled.
 */
using UnityEngine;

/// <summary>
/// 特商法表記
/// </summary>
public class TokushouhouWebView : ActionWebView
{
    public System.Action eventClose;

    private bool		is_visible = true;	// 画面表示中

    protected override void Start()
    {
        m_URL = NetworkContext.tokushouWebURL;

        base.Start();
        m_webViewObject.SetTransparentBackground (false);

        ButtonCloseDelegate += delegate()
        {
            this.gameObject.SetActive(false);
        };
    }

    public override void OnClickWebView(string msg)
    {
        if (null != this.ButtonCloseDelegate)
        {
            this.ButtonCloseDelegate();
        }
        if (null != eventClose)
        {
            eventClose();
        }
    }

    public void SetVisible(bool b)
    {
        if (m_webViewObject != null)
        {
            m_webViewObject.SetVisibility(b);
        }
        is_visible = b;
    }

    void OnEnable()
    {
        if (m_webViewObject != null)
        {
            m_webViewObject.SetVisibility(true && is_visible);
        }
    }
}
