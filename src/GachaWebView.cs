/*
 * A web view that loads the banner URL over a transparent background. It turns banner clicks into
 * a gacha id for onGachaStartDelegate and remembers the last visibility for OnEnable.
 */
using System;
using UnityEngine;

/// <summary>
/// ウェブビュー
/// </summary>
public class GachaWebView : ActionWebView
{
    public Action<int> onGachaStartDelegate = null;//ガチャ開始時実行

    bool is_visible = true;

    protected override void Start()
    {
        m_URL = NetworkContext.bannerWebURL;
        base.Start();

        // 背景透過
        m_webViewObject.SetTransparentBackground(true);
    }

    // ガチャ排出予告バナーをクリックした時の挙動
    public override void OnClickWebView(string msg)
    {
        // Splits on '_' and reads the second piece, so "gacha_123_x" gives 123. With fewer than
        // two pieces the id stays -1; a non-numeric piece gives 0, because TryParse writes 0 when
        // it fails.
        string[] ids = msg.Split('_');
        int gachaId = -1;
        if (2 <= ids.Length)
        {
            string gachaIdString = ids[1];
            int.TryParse(gachaIdString, out gachaId);
        }

        onGachaStartDelegate(gachaId);
    }

    public void SetVisible(bool b)
    {
        if( m_webViewObject != null )
            m_webViewObject.SetVisibility(b);
        is_visible = b;
    }


    // 表示状態の反応
    private void OnEnable()
    {
        // Shows the view only when ENABLE_WEB_VIEW is on and the last SetVisible call allowed it.
        if( m_webViewObject != null )
            m_webViewObject.SetVisibility(ENABLE_WEB_VIEW && is_visible);
    }
}
