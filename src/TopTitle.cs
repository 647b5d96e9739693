/*
 * Boots the title scene. Once the data tables finish loading, Start creates the title UI prefab
 * and keeps its TitleUI, sets up the audio library and the BGM and SE managers, waits for their
 * sound ROM, and starts the title music. The network root URL is set when the singleton wakes,
 * before Start runs. LoadOP fetches the opening asset bundle the same way TitleUI does and keeps
 * the bundle in m_asset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;


public class TopTitle : SceneObject
{
    private const string BG_NAME = "bg_17.png";

	/// <summary>
	/// バージョンチェックのスキップ.
	/// </summary>
	public bool develop = false;

    /// <summary>
    /// タイトルUIを持つオブジェクト.
    /// </summary>
    [HideInInspector]
    public TitleUI m_ui_main;

    /// <summary>
    /// ガチャの基礎データ.
    /// </summary>
    private SvGachaPack[] m_gacha_list;

    /// <summary>
    /// 通信処理.
    /// </summary>
    private ConnectBase m_connect;

    // データ系
    [SerializeField]
    private UnityEngine.Object m_asset_obj;
    private AssetBundle m_asset;

    private string bg_path = string.Empty;
    private string SPECIAL_BG_PATH = "Assets/Download/Prefabs/Models/Opening/";
    private string SPECIAL_BG_FILE = "_op_data_";
    private string SPECIAL_BG_EXT = ".prefab";



    protected override void OnSingletonAwake()
    {
        NetworkContext.rootURL = "https://app.server.example/socialsv/";
	}

	protected override void OnSingletonDestroy()
	{
		base.OnSingletonDestroy();


	}

	public override void OnRebootTransition()
	{
	}


	/// <summary>
	/// 開始.
	/// </summary>
	// Use this for initialization
	private IEnumerator Start()
	{
		// Nothing is created until the data tables finish loading.
		while (DataTableManager.IsLoading())
		{
			yield return null;
		}

        GameObject obj = UIManager.Create("Assets/Resources/Prefabs/game_title.prefab");

        m_ui_main = obj.GetComponent<TitleUI>();

        // タイトルBGMを再生開始.
        CriAtomWrapper.InitializeACF();
        // The ACF is initialised before the ROM is loaded, and the BGM and SE managers are set up
        // only after both.
        CriAtomWrapper.LoadROM("ROM");
        BgmManager.Initialize();
        SeManager.Initialize();

        // Playback starts only once both the BGM and SE managers report their ROM ready.
        while(!BgmManager.CheckInitializedRom() || !SeManager.CheckInitializedRom())
        {
            yield return null;
        }
        BgmManager.StartBGM("MAIN_01");
	}

    /// <summary>
    /// オープニング読み込み.
    /// </summary>
    private IEnumerator LoadOP()
    {
        if (ResourceLoader.NeedDownloadData)
        {
            string path = ABD.GetWWWDataPath() + SPECIAL_BG_PATH + SPECIAL_BG_FILE + SPECIAL_BG_EXT + ".unity3d";
            WWW www = new WWW(path);
            while (!www.isDone)
            {
                yield return null;
            }
            if (null == www.error)
            {
                m_asset = www.assetBundle;
                // As in TitleUI, the asset is looked up by the bare file name.
                m_asset_obj = www.assetBundle.LoadAsset(SPECIAL_BG_FILE);
            }
            else
            {
                Debug.LogError("No");
            }
        }
        else
        {
        }
    }

}
