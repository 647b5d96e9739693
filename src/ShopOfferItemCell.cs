/*
 * Cell for one purchase offer. The button and text stay hidden until the banner image downloads. A
 * click passes the cell itself back to the handler supplied in Set.
 */
using UnityEngine;
using System.Collections;

public class ShopOfferItemCell : MonoBehaviour
{
    public delegate void ClickEventHandler(ShopOfferItemCell cell);

    public UILabel m_message;
    public WWWTexture m_dl_texture;
    public UIEventListener m_button;
    public UICustomLabel m_btn_label;

    public GameObject m_spinner;

    private SvUserCpShopOfferItem data;
    private ClickEventHandler onClick;


    public SvUserCpShopOfferItem Data { get { return data; } }


	// Use this for initialization
	void Awake()
    {
        // The button stays hidden until the download finishes, so no purchase can start from a
        // cell with no image.
        m_button.gameObject.SetActive(false);

        m_message.text = string.Empty;

        m_button.onClick = OnClick_Purchase;
	}


    public void Set(SvUserCpShopOfferItem data, ClickEventHandler click)
    {
        this.data = data;
        this.onClick = click;

        m_dl_texture.SetUrl(NetworkContext.bannerAssetURL);
        // The image name is downloaded from the banner asset base URL.
        m_dl_texture.StartDownLoad(data.img_name);

        StartCoroutine(Coroutine_WaitforDl());
    }

    IEnumerator Coroutine_WaitforDl()
    {//ダウンロード待ち
        // Checks once per frame.
        while (!m_dl_texture.IsDone)
        { yield return null; }

        m_spinner.SetActive(false);
        m_button.gameObject.SetActive(true);

        m_message.text = data.message;
        m_btn_label.SetTagText(data.btn_msg);
    }

    void OnClick_Purchase(GameObject go)
    {
        if (onClick != null)
        {
            onClick(this);
        }
    }

}
