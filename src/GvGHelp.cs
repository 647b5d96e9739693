/*
 * Web view for the help page, with its URL taken from base hint data. Closing deactivates the
 * object and raises eventClose, and re-enabling reloads the page unless SetVisible(false) hid it.
 */
using UnityEngine;

public class GvGHelp : ActionWebView, IClosable
{

    public System.Action eventClose;
    private bool is_visible = true;

    protected override void Start()
    {
        m_URL = BaseDataManager.GetHintData(18).url;

        base.Start();

        m_webViewObject.SetTransparentBackground(false);

        //マップ 閉じるボタンが押されたらどうなるか
        ButtonCloseDelegate += () =>
        {
            Close();
        }
        ;
    }

    /// <summary>
    /// Any message from the page is handled as a close request; after Start the delegate is
    /// non-null, so the first branch is taken.
    /// </summary>
    public override void OnClickWebView(string msg)
    {
        if (ButtonCloseDelegate != null) ButtonCloseDelegate();
        else if (eventClose != null) eventClose();
    }

    public void SetVisible(bool b)
    {
        m_webViewObject.SetVisibility(b);
        is_visible = b;
    }

    /// <summary>
    /// Does nothing while m_webViewObject is still null, so an enable before Start skips the
    /// reload.
    /// </summary>
    private void OnEnable()
    {
        //リロード
        if (m_webViewObject != null && is_visible)
        {
            m_webViewObject.SetVisibility(true);
            m_webViewObject.LoadURL(m_URL);
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
        if (eventClose != null) eventClose();
    }
}
