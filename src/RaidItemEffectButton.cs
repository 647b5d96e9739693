/*
 * A button that confirms using one item and sends the use request. On success it decrements both
 * the user data count and the local count, disables itself when none remain, and shows a message.
 * The button is hidden in Awake.
 */
using UnityEngine;

public class RaidItemEffectButton : MonoBehaviour
{
    [SerializeField]
    private UIButton m_button;

    private int m_item_def;
    private int m_item_id;
    private int m_item_num;

    private string explanation_key;

    private void Awake()
    {
        m_button.onClick.Clear();
        EventDelegate.Add(m_button.onClick, OnClicked);

        m_button.gameObject.SetActive(false);
    }

    private void OnClicked()
    {
        UIDialogData data = DataTableManager.GetData<UIDialogData>((int)DIALOG_KIND.DIALOG_CONFIRM_USE_ITEM);
        // The explanation text is set as the dialog's format string before the dialog opens.
        DialogBase.SetContextFormatStrings(new string[] { Localization.Get(explanation_key) + "\n<icon=font_item_fever_drink_24>x1" });

        DialogPossessResource.Open(data, null, (r) =>
        {
            // Only a YES reply sends the request; any other reply does nothing.
            if(r == WindowResponse.Reply.YES)
            {
                new ConnectBase()
                .Request
                (
                    GameUseItemRequest.Create(m_item_def, m_item_id, 1)
                    , (bool success, ServerWebResponse resp) =>
                    {
                        if(success)
                        {
                            // Mirrors the single item consumed by the request in the local user
                            // data.
                            UserDataManager.Items[m_item_def][m_item_id].num--;
                            m_item_num--;
                            // The button becomes unclickable once the local count reaches zero.
                            m_button.isEnabled = (m_item_num > 0);

                            SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("$アイテムを使用しました"), ColorType.InstMessage_Accept);
                        }
                    }
                );
            }
        }, m_item_def, 0, m_item_num, true);
    }
}
