/*
 * Opens the stamina recovery dialog when the button is clicked and carries out the reply. At click
 * time the first shop product whose item has category 19 and id 0 supplies the product id and gem
 * cost kept for OnDialogClosed. A UseCp reply buys that product with the stamina discount campaign
 * applied. A UsePotion reply requests the use of one item 8/0 when the user holds at least one.
 */
using UnityEngine;

public class StaminaButton : MonoBehaviour
{
    [SerializeField]
    private UIEventListener m_button = null;

    private int m_fill_cp;
    private int m_stamina_gem_full_id;
    private CpConsume m_cp_consumer;

    protected ConnectBase m_connecting;

    private void Awake()
    {
        if(m_button != null)
        {
            m_button.onClick = (go) =>
            {
                // Clicks do nothing during a tutorial.
                if (TutorialManager.IsTutorial) { return; }

                SvShopProduct[] list = BaseDataManager.GetBaseData().shopProductList;
                SvShopProduct shop_data = System.Array.Find(list, (a) => { return a.item.category == 19 && a.item.id == 0; });
                m_stamina_gem_full_id = shop_data.product_id;
                m_fill_cp = shop_data.req_gem;
                StaminaRecoveryDialog.Open(m_fill_cp, null, true, false, false, OnDialogClosed);
            };
        }
        // Disabling the component does not stop the click handler, which belongs to the listener.
        enabled = false;
    }

    private void OnDialogClosed(StaminaRecoveryDialog.Reply rep)
    {
        if (rep == StaminaRecoveryDialog.Reply.UseCp)
        {
            m_cp_consumer = new CpConsume();
            m_cp_consumer.SetConnection(GamePurchaseProductRequest.Create(m_stamina_gem_full_id, CampaignUtil.GetCampaignID(CampaignTypeDef.STAMINA_DISCOUNT_RATE)));
            // The charged cost is m_fill_cp after the campaign discount, and the request carries
            // the matching campaign id.
            m_cp_consumer.Consume(CampaignUtil.GetCost(m_fill_cp, CampaignTypeDef.STAMINA_DISCOUNT_RATE));
        }
        else if (rep == StaminaRecoveryDialog.Reply.UsePotion)
        {
            SvItemData stamina_potion = UserDataManager.GetItemData(8, 0);

            if (stamina_potion != null && stamina_potion.num > 0)
            {
                m_connecting = new ConnectBase();
                m_connecting.Request(GameUseItemRequest.Create(8, 0, 1), (success, res) =>
                {
                    // The local count is lowered in the callback once the request succeeded.
                    if (success)
                    {
                        stamina_potion.num--;
                    }
                });
            }
        }
    }
}
