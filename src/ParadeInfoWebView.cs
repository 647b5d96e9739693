/*
 * Web view for one campaign page, plus a dialog that hosts it. The page sends commands through
 * OnClickWebView. Share and trigger commands ask the server for the join state, and the reply may
 * set a badge flag before the page reloads. ParadeInfoWindow.Open creates the dialog inside a UI
 * group and passes the campaign to Init, and its ButtonCloseDelegate clears that group.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParadeInfoWebView : ActionWebView
{
    private SvCroProCampaign data { get; set; }

    /// <summary>
    /// Must run before any command arrives, since m_URL and the campaign number used in requests
    /// both come from data.
    /// </summary>
    public void Init(SvCroProCampaign data)
    {
        this.data = data;
        m_URL = NetworkContext.commonURL + data.campaign_url;
    }

    public void SetVisible(bool b)
    {
        m_webViewObject.SetVisibility(b);
    }

    /// <summary>
    /// Static, so a request in flight from any instance blocks commands in all of them.
    /// </summary>
    static private ConnectBase m_Connector = new ConnectBase();

    protected override void Start()
    {
        base.Start();
    }

    #region 連打防止

    bool lockSendShares = false;
    bool IsLockCommand()
    {
        return m_Connector.IsConnecting || lockSendShares;
    }

    #endregion

    public override void OnClickWebView(string msg)
    {
        // Commands are dropped while a join-state request is running or a share send has not yet
        // called back.
        if (IsLockCommand())
        {
            return;
        }

        string cmd;
        Dictionary<string, string> reqbody;
        GetUriMessage(out cmd, out reqbody, msg);

        // アクションの解析.
        switch (cmd)
        {
            case "open_url":
                if (reqbody.ContainsKey("url"))
                {
                    string url = WWW.UnEscapeURL(reqbody["url"]);
                    Application.OpenURL(url);
                }
                break;
            case "send_shares":
                // Cleared only in the share callback, after the join-state request has started, so
                // the lock hands over to m_Connector.IsConnecting.
                lockSendShares = true;
                CroProHelper.SendShares(data.cpn, false, (code, is_success) =>
                {
                    m_Connector.Request(
                            CroproCroProJoinStateRequest.Create(data.cpn, 0),
                            CallbackCroproCroProJoinState
                        );
                    lockSendShares = false;
                });
                break;
            case "check_trigger":
                m_Connector.Request(
                        CroproCroProJoinStateRequest.Create(data.cpn, 1),
                        CallbackCroproCroProJoinState
                    );
                break;
            default:
                base.OnClickWebView(msg);
                break;
        }
        return;
    }

    void CallbackCroproCroProJoinState(bool is_success, ServerWebResponse resp)
    {
        // The page reloads whether or not the request succeeded; on success with a positive
        // new_badge_flags, only the Collaboration bit is set on a new UserData passed to
        // SetUserData.
        if (is_success)
        {
            var response = resp as CroproCroProJoinStateResponse;
            if (response.new_badge_flags > 0)
            {
                var data = new UserData();
                data.new_badge_flags |= (int)SimuNewBadgeFlags.Collaboration;
                UserDataManager.SetUserData(data);
            }
        }
        m_webViewObject.LoadURL(m_URL);
    }
}

public class ParadeInfoWindow : MonoBehaviour
{
    [SerializeField]
    protected ParadeInfoWebView m_webview = null;

	System.Action closed;

	public static ParadeInfoWindow Open(System.Action closed, SvCroProCampaign data)
    {
        UIManager.BeginGroup("parade_info");

        var window = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Sim/info_window_parade.prefab", PANEL_TYPE.UI_DIALOG).GetComponent<ParadeInfoWindow>();
		window.closed = closed;

        UIManager.EndGroup();

        window.m_webview.ButtonCloseDelegate = () =>
        {
            UIManager.ClearGroup("parade_info");
        };

        window.Set(data);

		return window;
    }
	
	public void Set(SvCroProCampaign data)
    {
        m_webview.Init(data);
    }
	
	void OnDestroy()
	{
		if (closed != null) {
			closed();
		}

        // 先にobjectを消すと、URLのひき直しにより不都合が起こるため、表示OFF.
        m_webview.SetVisible(false);
	}
}
