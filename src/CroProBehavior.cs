/*
 * Keeps the first CroProBehavior as Instance and removes later copies. It calls
 * CroProHelper.SendEvent each time the app resumes, and forwards result codes to OnCroProCallback
 * with a success flag that is true only for "0".
 */
using UnityEngine;
using System;

/// <summary>
/// マネージャのための雛形クラス
/// </summary>
public class CroProBehavior : MonoBehaviour
{
    const string SUCCESS_CODE = "0";
    public static CroProBehavior Instance { get; private set; }
    public Action<string, bool> OnCroProCallback;

    /// <summary>
    /// 初期化
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // Destroy(this) removes only this component, and leaves its GameObject in place.
            Destroy(this);
            return;
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        //if true Pause
        if (pauseStatus == false)
        {
            CroProHelper.SendEvent();
        }
    }

    void onCroProCallBack(string code)
    {
        if (OnCroProCallback != null)
        {
            OnCroProCallback(code, code == SUCCESS_CODE);
        }
    }

}
