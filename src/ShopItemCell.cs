/*
 * Shows one shop product. SetItem fills labels, badges and the texture by item type and decides
 * whether the cell can be clicked. OnCellClicked then passes the item to eventCellClicked only
 * when it is clickable.
 */
using UnityEngine;

public class ShopItemCell : MonoBehaviour
{
    public const string ASSETBUNDLE_FILE_PATH = "Assets/Download/Textures/Shop/";
    public const string OFFER_IMG_NAME = "shop_gem_free_img";

    [SerializeField]
    UILabel m_title;

    // 購入数
    [SerializeField]	
	UICustomLabel m_total_num;

    // お得数
    [SerializeField]
    UILabel m_breakdown;

    // 額
    [SerializeField]
    UILabel m_label_price;

    [SerializeField]
    UIEventListener m_button;

    [SerializeField]
    GameObject m_omake;
    [SerializeField]
    UILabel m_omake_name;
    [SerializeField]
    UICustomLabel m_omake_num;

    [SerializeField]
    GameObject m_sale;
    [SerializeField]
    UILabel m_sale_label;

    /// <summary>背景</summary>
    [SerializeField]
    UITexture m_texture;

    [SerializeField]
    UILabel m_time_left;

    public System.Action<Shop.ShopItem> eventCellClicked;

    /// <summary>
    /// The item from the last SetItem call, handed to eventCellClicked.
    /// </summary>
    Shop.ShopItem m_item;

    BoxCollider m_collider;

    /// <summary>
    /// Starts true; inside SetItem, only the monthly purchased case and the restock check change
    /// it.
    /// </summary>
    bool can_click = true;

    void Awake()
    {
        // Caches the first BoxCollider found among the children; SetColliderWidth resizes that
        // one.
        m_collider = GetComponentInChildren<BoxCollider>();
        m_button.onClick = OnCellClicked;

        m_omake.gameObject.SetActive(false);
        m_time_left.gameObject.SetActive(false);
    }

    /// <summary>
    /// Changes only the x size and keeps y and z.
    /// </summary>
    public void SetColliderWidth(float width)
    {
        Vector3 size = m_collider.size;
        size.x = width;
        m_collider.size = size;
    }

    /// <summary>
    /// データをセット
    /// </summary>
    /// <param name="item">データ</param>
    public void SetItem(Shop.ShopItem item)
    {
        m_item = item;

        // 文言
        m_label_price.text = item.price;

        // タイトル
        m_title.gameObject.SetActive(false);

        // おまけ
        m_omake.SetActive(false);

        // Offer items return early with a fixed image, so they skip the restock check, the
        // clickable colouring and the img_name texture.
        if(item.type == CpShopItemDef.NOAH_OFFER)
        {
            m_total_num.SetTagText(string.Empty);
            m_total_num.inspectorText = string.Empty;
            m_breakdown.text = string.Empty;

            m_texture.mainTexture = ResourceLoader.Load(ASSETBUNDLE_FILE_PATH + OFFER_IMG_NAME + ".png") as Texture2D;
            return;
        }
        else
        {
            //sale
            m_sale.SetActive(false);

            // Any non-empty limited message shows the sale badge with that text.
            if (item.limited_item.message != string.Empty)
            {
                m_sale.SetActive(true);
                m_sale_label.text = item.limited_item.message;
            }

            // Paid and free counts are summed, so 100 paid and 20 free display as 120.
            string total_text = string.Format(Localization.Get("SHOP_GEM_UNIT"), SimFunc.GetResourcesStr(item.num_pay + item.num_free));
            if (item.type == CpShopItemDef.CP)
            {
                string text = "<icon=font_gem_icon_24>" + total_text;
                m_total_num.SetTagText(text);
                m_total_num.inspectorText = text;

                // お得内訳
                text = string.Format("({0}+{1}{2})", item.num_pay, item.num_free, Localization.Get("SHOP_OMAKE"));
                m_breakdown.text = text;

                // おまけ
                if (item.prizes != null && 0 < item.prizes.Length)
                {
                    m_omake.SetActive(true);

                    SvCpPrizepackData prize = item.prizes[0];
                    m_omake_name.text = prize.prize_name;
                    string prize_tag = IconTagDef.Get_20(prize.prize_type, prize.prize_id);
                    m_omake_num.SetTagText("+" + prize_tag + prize.prize_num);
                }
            }
            else if (item.type == CpShopItemDef.ITEM_PACK)
            {

                // お得内訳は表示しない
                m_breakdown.gameObject.SetActive(false);

                // 購入数
                string text = "<icon=font_gem_icon_20>" + total_text;
                if (item.prizes != null && 0 < item.prizes.Length)
                {
                    text += "\n<icon=font_item_itemset_icon_20>" + Localization.Get("SHOP_ITEMSET");
                }
                m_total_num.SetTagText(text);
                m_total_num.inspectorText = text;
                // The total label takes the place of the hidden breakdown label.
                m_total_num.transform.localPosition = m_breakdown.transform.localPosition;

                if (item.type == CpShopItemDef.ITEM_PACK)
                {
                    m_title.gameObject.SetActive(true);
                    m_title.text = item.name;
                }

            }
            else if (item.type == CpShopItemDef.OMAKE)
            {
                // お得内訳は表示しない
                m_breakdown.gameObject.SetActive(false);

                // 購入数
                string text = string.Empty;

                int num = item.num_pay + item.num_free;
                // The gem line is left out when the item grants no gems.
                if(0 < num)
                {
                    text += "<icon=font_gem_icon_24>" + total_text + "\n";
                }

                if (item.prizes != null && 0 < item.prizes.Length)
                {
                    // One prize is shown with its icon and count; two or more are shown as a
                    // generic item set line.
                    if (item.prizes.Length == 1)
                    {
                        SvCpPrizepackData prize = item.prizes[0];
                        text += IconTagDef.Get_20(prize.prize_type, prize.prize_id) + string.Format(Localization.Get("SHOP_GEM_UNIT"), prize.prize_num);
                        text += "\n";
                    }
                    else
                    {
                        text += "\n<icon=font_item_itemset_icon_20>" + Localization.Get("SHOP_ITEMSET");
                    }
                }

                // Drops the trailing newlines left by the appended lines.
                text = text.TrimEnd('\n');
                m_total_num.SetTagText(text);
                m_total_num.inspectorText = text;
                m_total_num.transform.localPosition = m_breakdown.transform.localPosition;

            }
            else if (item.type == CpShopItemDef.SHOP_OFFER)
            {
                m_breakdown.text = string.Empty;
                m_total_num.SetTagText(string.Empty);
            }
            else if(item.type == CpShopItemDef.MONTHLY)
            {
                m_title.gameObject.SetActive(true);
                m_title.text = item.name;

                int add_daily_cp = item.add_daily_cp;
                int day_count = item.day_count;

                string tex = Localization.Get("SHOP_MONTHLY");
                // The first placeholder gets the gem icon with the daily amount, and the second
                // gets the day count.
                tex = string.Format(tex,
                "<icon=font_gem_icon_20>" + add_daily_cp.ToString(), day_count.ToString());


                m_total_num.SetTagText(tex);
                m_total_num.inspectorText = tex;
                m_total_num.transform.localPosition = m_breakdown.transform.localPosition;
                m_breakdown.text = string.Empty;

                UIButton btn = m_button.GetComponent<UIButton>();
                if (btn != null)
                {
                    btn.isEnabled = true;
                }
                if (item.is_purchased == true)
                {
                    string rem = Localization.Get("SHOP_MONTHLY_NOKORI");
                    rem = string.Format(rem, item.remaining_days.ToString());

                    m_time_left.gameObject.SetActive(true);
                    m_time_left.text = rem;

                    // While the purchased pass is running, it can be bought again only after
                    // buy_again_start_ts has passed.
                    if (TimeUtil.GetDateTime(item.buy_again_start_ts) < TimeUtil.Now)
                    {
                        can_click = true;
                    }
                    else
                    {
                        can_click = false;
                    }
                }
            }
        }

        // 残り時間表示
        if (TimeUtil.Now < TimeUtil.GetDateTime(item.restock_time))
        {
            can_click = false;

            System.DateTime rest_time = TimeUtil.ServerTime2DateTime(item.restock_time);

            System.TimeSpan span = rest_time - TimeUtil.Now;

            m_time_left.gameObject.SetActive(true);
            m_time_left.text = string.Format(Localization.Get("SHOP_RESTOCK_TIME_LEFT"),
                span.Days, span.Hours, span.Minutes);
            m_time_left.color = Color.white;
        }
        else
        {
            // A restock time that has passed is zeroed on the item.
            item.restock_time = 0;
        }

        UIButtonColor uibtncolor = m_button.GetComponent<UIButtonColor>();
        var widgets = m_button.GetComponentsInChildren<UIWidget>();
        // The child widgets are coloured by hand to look enabled or disabled, because the button's
        // own colour and scale effects are turned off below when the cell cannot be clicked.
        foreach(var widget in widgets)
        {
            if (can_click)
                widget.color = uibtncolor.defaultColor;
            else
                widget.color = uibtncolor.disabledColor;

        }
        m_button.GetComponent<UIButtonColor>().enabled = can_click;
        m_button.GetComponent<UIButtonScale>().enabled = can_click;

        // テクスチャ指定

        m_texture.mainTexture = ResourceLoader.Load(ASSETBUNDLE_FILE_PATH + item.img_name + ".png") as Texture2D;
    }

    void OnCellClicked(GameObject go)
    {
        // Clicks on an unavailable cell make no sound and raise no event.
        if (!can_click)
        {
            return;
        }

        if (eventCellClicked != null)
        {
            // The select sound plays only when a listener is attached.
            SeManager.PlaySelect();
            eventCellClicked(m_item);
        }
    }

}
