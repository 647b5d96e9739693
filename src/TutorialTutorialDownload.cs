/// <summary>
/// 初期表示のダウンロード画面のステート
/// </summary>
public class TutorialTutorialDownload : TutorialPhaseBase
{
    /// <summary>
    /// Drives the loading stages once WaitDownload has started them; it stays idle until then.
    /// </summary>
    private Procedure m_proc = new Procedure();

    #region public

    public override TutorialType TutorialType
    {
        get
        {
            return global::TutorialType.Intro;
        }
    }

    public override int PhaseNumber
    {
        get
        {
            return 1;
        }
    }

    public override void Update()
    {
        base.Update();
        m_proc.Execute();
    }

    /// <summary>
    /// Loads the download scene additively and registers WaitDownload as its completion delegate,
    /// so the first stage is entered from DownloadMain rather than from m_proc.
    /// </summary>
    public override void Begin(System.Action callbackDone)
    {
        BootMain.Instance.EnableFadeTween();

        // ダウンロードシーンへ
        UnityEngine.GameObject go_download = SceneManager.LoadAdditive("download_tutorial");
        var download = go_download.GetComponent<DownloadMain>();
        download.m_complete_delegate = WaitDownload;


        base.Begin(callbackDone);
        m_proc.Func = null;
    }

    /// <summary>
    /// Returns while any bundle download or load is busy or DownloadMain is not done. It then drops
    /// the download scene, starts the tutorial and common_load bundles and the common tables, and
    /// moves to WaitLoad.
    /// </summary>
    void WaitDownload()
    {
        if (AssetBundleDownload.Instance.IsDownload || AssetBundleLoad.Instance.IsLoad || !DownloadMain.Instance.isDone)
        {
            return;
        }

        SceneManager.RemoveScene("download_tutorial"); 
        AssetBundleManager.Load("tutorial", null);
        AssetBundleManager.Load("common_load", null);
        DataTableManager.LoadCommonLoad();
        m_proc.Func = WaitLoad;
    }
    /// <summary>
    /// Waits for the bundle and table loads to go idle before starting fonts, localization and
    /// sound.
    /// </summary>
    void WaitLoad()
    {
        if (AssetBundleDownload.Instance.IsDownload || AssetBundleLoad.Instance.IsLoad || DataTableManager.IsLoading())
        {
            return;
        }
        // ここでフォント、多言語データ、サウンドをロードを開始する
        BootMain.OnlyDownload();
        LocalizationManager.LoadAssetBundle();
        // Sound.
        CriAtomWrapper.LoadBGM("BGM");
        CriAtomWrapper.LoadSE("SE");
        m_proc.Func = WaitSoundLoad;
    }

    /// <summary>
    /// Clearing Func before End keeps End from being called again on the following frames.
    /// </summary>
    void WaitSoundLoad()
    {
        if (BgmManager.CheckInitialized() && SeManager.CheckInitialized())
        {
            m_proc.Func = null;
            End();
        }
       
    }
    #endregion
}
