/*
 * Debug page of system switches laid out in three rows of buttons, each one fifth of the screen
 * wide. Most buttons flip or cycle a static setting owned elsewhere and show its current value in
 * their label: frame rate, capture frame rate, asset-bundle caching and blocking, chat, POST use
 * and dummy payload size. The others send a request, clear session cookies, open a window or throw
 * an exception. Begin and End only forward to the base class.
 */
using System.Net;
using UnityEngine;

public class DebugSysMenu : AbstractDebugMenu
{
    public DebugSysMenu()
        : base()
    {
    }

    /// <summary>
    /// Static, so the position in the dummy size cycle survives new instances of this menu.
    /// </summary>
    private static int dummySizeIndex = 0;

    public override void Begin()
    {
        base.Begin();
    }

    public override void End()
    {
        base.End();
    }

    public override void OnGUI()
    {
        // Width of one fifth of the screen, so five buttons fit across each row.
        GUILayoutOption buttonWidth = GUILayout.Width(Screen.width / 5);
        GUILayoutOption buttonHeigth = GUILayout.Height(100);

        GUILayout.BeginVertical();
        GUILayout.Space(100);

        GUILayout.BeginHorizontal();
        {
            // The next target frame rate is chosen before drawing. 0 becomes 30, 30 becomes 60,
            // and any other value, including 60, falls through to 0, so presses cycle 0, 30, 60,
            // 0.
            int fps = 0;
            if (Application.targetFrameRate == 0)
            {
                fps = 30;
            }
            else if (Application.targetFrameRate == 30)
            {
                fps = 60;
            }
            if (GUILayout.Button("FPS\n" + Application.targetFrameRate, buttonWidth, buttonHeigth))
            {
                Application.targetFrameRate = fps;
            }

            // Same three-step cycle for Time.captureFramerate: 0, 30, 60, then back to 0.
            int frame = 0;
            if (Time.captureFramerate == 0)
            {
                frame = 30;
            }
            else if (Time.captureFramerate == 30)
            {
                frame = 60;
            }
            if (GUILayout.Button("FRM LOCK\n" + Time.captureFramerate, buttonWidth, buttonHeigth))
            {
                Time.captureFramerate = frame;
            }

            if (GUILayout.Button("CACHE\n" + AssetBundleData.IsCache, buttonWidth, buttonHeigth))
            {
                // Turning caching off also purges everything already cached; turning it on purges
                // nothing.
                if( AssetBundleData.IsCache == true )
                {
                    AssetBundleData.IsCache = false;
                    AssetBundleData.PargeCacheAll();
                }
                else
                {
                    AssetBundleData.IsCache = true;
                }
            }

            if (GUILayout.Button("BLOCK LOAD\n" + AssetBundleLoadRoutine.m_is_block, buttonWidth, buttonHeigth))
            {
                AssetBundleLoadRoutine.m_is_block = ! AssetBundleLoadRoutine.m_is_block;
            }

            if (GUILayout.Button("CHAT ON\n" + ChatManager.Instance.Enable, buttonWidth, buttonHeigth))
            {
                ChatManager.Instance.Enable = !ChatManager.Instance.Enable;
            }
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        {
            if (GUILayout.Button("DO\nTIMEOUT", buttonWidth, buttonHeigth))
            {
                ConnectBase conn_request = new ConnectBase();
                conn_request.Request(GameGetResCodeRequest.Create(-3), null);
            }

            if (GUILayout.Button("GetUserData", buttonWidth, buttonHeigth))
            {
                ConnectBase conn_request = new ConnectBase();
                conn_request.Request(GameGetUserDataRequest.Create(), null);
            }


            if (GUILayout.Button("DELETE SESSION:SIM\n", buttonWidth, buttonHeigth))
            {
                // Blanks the value of every cookie held for the SIM server, then replaces the
                // shared HTTP.Request.cookies container. The CHAT button below replaces that same
                // container.
                CookieCollection cookieCollection = ServerWebAccessControl.Instance(SERVER_TYPE.SIM).GetCookieCollection();
                foreach (Cookie cookie in cookieCollection)
                {
                    cookie.Value = string.Empty;
                }
                HTTP.Request.cookies = new CookieContainer();
            }

            if (GUILayout.Button("DELETE SESSION:CHAT\n", buttonWidth, buttonHeigth))
            {
                // Same steps for the CHAT server's cookies, which also discards the shared
                // container used for SIM.
                CookieCollection cookieCollection = ServerWebAccessControl.Instance(SERVER_TYPE.CHAT).GetCookieCollection();
                foreach (Cookie cookie in cookieCollection)
                {
                    cookie.Value = string.Empty;
                }
                HTTP.Request.cookies = new CookieContainer();
            }


            if (GUILayout.Button("USE POST:" + ServerWebAccessControl.isUsePOST, buttonWidth, buttonHeigth))
            {
                ServerWebAccessControl.isUsePOST = !ServerWebAccessControl.isUsePOST;
            }
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        {
            if (GUILayout.Button("DUMMY SIZE:" + ServerWebAccessManager.debugDummySize, buttonWidth, buttonHeigth))
            {
                // Cycles through six sizes. The index is incremented before the modulo, so the
                // first press from index 0 selects 1024, and a press at index 5 wraps to 6 % 6 =
                // 0, giving size 0.
                int[] dummySizeArray = new int[]{ 0, 1024, 10*1024, 100*1024, 1024*1024, 3*1024*1024};
                dummySizeIndex = ++dummySizeIndex % dummySizeArray.Length;
                ServerWebAccessManager.debugDummySize = dummySizeArray[dummySizeIndex];
            }

            if (GUILayout.Button("航海日誌", buttonWidth, buttonHeigth))
            {
                DramaCollectionWindow.Create();
            }

            if (GUILayout.Button("ExceptionTest", buttonWidth, buttonHeigth))
            {
                // Indexing a null array throws a NullReferenceException as soon as this button is
                // pressed.
                byte[] array = null;
                array[0] = 0x01;
            }
        }
        GUILayout.EndHorizontal();
        
    
        GUILayout.EndVertical();
    }


    public override string GetMenuName()
    {
        return "System";
    }

    public override DebugState ThisState()
    {
        return DebugState.System;
    }

    public override DebugState PrevState()
    {
        return DebugState.Top;
    }
}
