/*
 * Full-screen scrolling list of parade campaign banners. CreateAndOpen stores the campaigns and
 * the close callback before Unity calls Start. Start loads the header and banner textures from
 * asset bundles, and then Display builds one banner cell per campaign. Tapping a banner opens that
 * campaign's info dialog. OnClose runs the caller's callback, and OnClosed unloads the same
 * texture paths and destroys the window.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class ParadeWindow : ScrollListWindow {
	public const string ASSETBUNDLE_FILE_PATH = "Assets/Download/Textures/Collaboration/";
	private const string HEADER_TEX_PATH = ASSETBUNDLE_FILE_PATH + "ParadeHeader.png";

	[SerializeField]
	private UITexture m_header = null;

	private GameObject   m_banner_cell_prefab = null;

    private List<string> m_img_names = null;

    private List<SvCroProCampaign> m_campaign_data { get; set; }

    private System.Action m_close_delegate = null;

    public static void CreateAndOpen(List<SvCroProCampaign> data, System.Action onClose)
    {
        var window = FullWindowBase.CreateContentAndFullWindow("Assets/Resources/Prefabs/Interfaces/Sim/parade_window.prefab", PANEL_TYPE.UI_DIALOG) as ParadeWindow;

        // Has to come before Start so Load sees the campaign list.
        window.Init(data, onClose);
        window.SetDelegate();

		window.m_full_window.HideHeaderParams ();
		window.m_full_window.BgVisible = false;

		window.m_full_window.gameObject.SetActive(true);

        window.Open();
    }

    private void Init(List<SvCroProCampaign> data, System.Action onClose)
    {
        m_campaign_data = data;
        m_close_delegate = onClose;
    }

    void Start()
	{
		StartCoroutine(Load(Display));
	}

	IEnumerator Load(System.Action onComplete)
	{
		m_banner_cell_prefab = ResourceLoader.Load("Assets/Resources/Prefabs/Interfaces/Common/parade_banner_cell.prefab") as GameObject;

        // The header is always first, and each banner adds ASSETBUNDLE_FILE_PATH + banner_img +
        // ".png"; OnClosed unloads exactly this list.
        m_img_names = new List<string>() { HEADER_TEX_PATH };
        if (m_campaign_data != null)
        {
            foreach (var d in m_campaign_data)
            {
                m_img_names.Add(ASSETBUNDLE_FILE_PATH + d.banner_img + ".png");
            }
        }
        // Display runs only after every listed path has loaded.
        yield return StartCoroutine(AssetBundleManager.WaitForLoad(m_img_names.ToArray(), false));

		onComplete();
	}
	
	void Display()
	{
        var header_base_tex = ResourceLoader.Load(HEADER_TEX_PATH) as Texture2D;
        m_header.mainTexture = header_base_tex;

        if (m_campaign_data != null)
        {
            int i = 0;
            foreach (var d in m_campaign_data)
            {
                var go = SceneManager.Instantiate(m_banner_cell_prefab) as GameObject;
                AddChild(go.transform);

                var pos = go.transform.localPosition;
                // Each cell shifts down by one grid cell height per index, e.g. the third cell (i
                // = 2) sits 2 * cellHeight below the prefab position.
                go.transform.localPosition = new Vector3(pos.x, pos.y - m_ui_grid.cellHeight * i, pos.z);

                var cell = go.GetComponent<ParadeBannerCell>();
                cell.Display(d, OnClickBanner);
                i++;
            }

			ResetPostion();
			SetRepositionNow ();
        }
	}

    public void SetActive(bool is_active)
    {
        this.gameObject.SetActive(is_active);
    }

    protected override void OnClose()
    {
        base.OnClose();
        // The callback runs after base.OnClose; ParadeButton uses it to recheck its visibility.
        if (m_close_delegate != null)
        {
            m_close_delegate();
        }
    }

    protected override void OnClosed()
    {
        StopAllCoroutines();

        AssetBundleManager.UnloadFile(m_img_names.ToArray());
        AssetBundleManager.UnloadExec();

        DestroyFullWindow();
    }

    void OnClickBanner(ParadeBannerCell cell)
    {
        SeManager.PlaySelect();
        // The dialog's close callback is empty.
        ParadeInfoWindow.Open(() =>
        {
        }, cell.Data);
    }
}
