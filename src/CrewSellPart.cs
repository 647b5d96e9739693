/*
 * Controls the crew list's disposal mode. In Set mode the multi-select and auto-select buttons
 * show; in Sell mode the list allows multiple selections and the clear and sell buttons appear.
 * Setup must receive the CrewSettingCrewPart before any mode change, since both mode routines and
 * the selection check use its CrewList. Selling runs as a chain: OnSellButton collects the
 * selected ids, SellConfirm shows a price dialog, ConfirmHighRare adds a second dialog when a crew
 * reaches limit_rarity, and SellCrew sends the request. CompSellCrew then reports the price,
 * deletes the sold crews locally, refreshes the list, and returns to Set mode once its dialog is
 * answered.
 */
using UnityEngine;
using System;

/// <summary>
/// 乗組員の廃棄選択パーツ
/// </summary>
public class CrewSellPart : MonoBehaviour
{
    /// <summary>
    /// Set is the normal view and Sell turns on multi-selection for disposal; ChangeMode is where
    /// the switch happens.
    /// </summary>
    public enum SelectMode
    {
        Set,	//セット状態
        Sell	//廃棄選択状態
    }

    [SerializeField]
    private UIEventListener m_select_button;			// 複数選択ボタン
    [SerializeField]
    private UIEventListener m_auto_select_button;			// 一括選択ボタン
    [SerializeField]
    private UIButton m_clear_button;		// クリアボタン
    [SerializeField]
    private UIButton m_sell_button;		// 廃棄ボタン

    [SerializeField]
    private UILabel m_sell_title_label;
    [SerializeField]
    private UILabel m_select_label;
    [SerializeField]
    private UILabel m_auto_select_label;
    [SerializeField]
    private UILabel m_clear_label;
    [SerializeField]
    private UILabel m_sell_label;

    [SerializeField]
    private GameObject m_select_crew_count_root;
    [SerializeField]
    private UILabel m_select_crew_count_label;

    [SerializeField]
    private GameObject m_gray_obj;
    [SerializeField]
    private UILabel m_gray_label;
    /// <summary>
    /// 選択モード
    /// </summary>
    public SelectMode m_select_mode = SelectMode.Set;

    CrewSettingCrewPart m_crew_part;

    /// <summary>
    /// Carries the sell request sent in SellCrew.
    /// </summary>
    ConnectBase m_Connector = new ConnectBase();

    /// <summary>
    /// A rarity at or above this value triggers the extra confirmation in ConfirmHighRare; with 3,
    /// a rarity 3 crew triggers it and a rarity 2 crew does not.
    /// </summary>
    private int limit_rarity = 3;

    /// <summary>
    /// 複数選択ボタン
    /// </summary>
    public GameObject MultiSelectButton
    {
        get { return m_select_button.gameObject; }
    }
    /// <summary>
    /// 一括選択ボタン
    /// </summary>
    public GameObject AutoSelectButton
    {
        get { return m_auto_select_button.gameObject; }
    }

    /// <summary>
    /// 廃棄ボタン
    /// </summary>
    public GameObject SellButton
    {
        get { return m_sell_button.gameObject; }
    }

    /// <summary>
    /// ラベルとボタンの初期化
    /// </summary>
    void Awake()
    {
        m_sell_title_label.text = Localization.Get("CREW_SELL_TITLE");
        m_select_label.text = Localization.Get("CREW_SELL_MULTI_SELL");
        m_auto_select_label.text = Localization.Get("CREW_SELL_AUTO_SELECT_FILTERED");
        m_clear_label.text = Localization.Get("CREW_SELL_CLEAR");
        m_sell_label.text = Localization.Get("CREW_SELL_DISMISSAL");

        // The two selection fields are listeners and get their handlers assigned directly. The
        // clear and sell buttons are UIButtons, so their listener is fetched from the GameObject.
        // Assignment replaces any earlier handler rather than adding one.
        m_select_button.onClick = this.OnMultiSellButton;
        m_auto_select_button.onClick = this.OnAutoSelectButton;
        UIEventListener.Get(m_clear_button.gameObject).onClick = this.OnClearButton;
        UIEventListener.Get(m_sell_button.gameObject).onClick = this.OnSellButton;
    }
    

    /// <summary>
    /// 初期化
    /// </summary>
    public void Setup(CrewSettingCrewPart crew_part)
    {
        m_crew_part = crew_part;
        // Starting in Set mode also closes the info dialog and turns off the list's multi-select.
        ChangeMode(SelectMode.Set);
    }

    /// <summary>
    /// Mode変更
    /// </summary>
    /// <param name="mode"></param>
    public void ChangeMode(SelectMode mode)
    {
        m_select_mode = mode;
        // The mode is stored before the switch, so it is already current while SetDefault or
        // SetMultiSell run.
        switch (mode)
        {
            //セットボタンがある状態
            case SelectMode.Set:
                SetDefault();
                break;
            //廃棄選択状態
            case SelectMode.Sell:
                SetMultiSell();
                break;
            default:
                break;
        }
    }

    private void SetDefault()
    {
        m_gray_obj.SetActive(false);
        m_select_button.gameObject.SetActive(true);
        m_auto_select_button.gameObject.SetActive(true);
        m_clear_button.gameObject.SetActive(false);
        m_sell_button.gameObject.SetActive(false);

        // Returning to Set turns off the list's multi-select limit and selection frames, hides the
        // counter and unlocks the filter button.
        m_crew_part.CrewList.ChangeSelectMax(false);
        m_crew_part.SetSelectFrame(false);
        m_select_crew_count_root.SetActive(false);
        m_crew_part.SetEnableFilterChangeButton(true);

        // Closes the crew info dialog that CheckSelectCount may have opened.
        CrewSettingWindow.Instance.Dialog.Close();
    }

    private void SetMultiSell()
    {
        m_gray_obj.SetActive(true);
        m_gray_label.text = Localization.Get("CREW_SELL_CANT_SELECT");

        m_select_button.gameObject.SetActive(false);
        m_auto_select_button.gameObject.SetActive(false);
        m_clear_button.gameObject.SetActive(true);
        m_sell_button.gameObject.SetActive(true);
        // The filter is reset to Unset, and filter changes stay locked for the whole Sell session.
        m_crew_part.ChangeCrewFilter(CrewSettingCrewPart.CrewFilterType.Unset);
        m_crew_part.SetEnableFilterChangeButton(false);

        m_crew_part.CrewList.ChangeSelectMax(true);
        m_crew_part.SetSelectFrame(true);
        m_select_crew_count_root.SetActive(true);

        // Refreshes the sell button, counter and dialog for whatever selection already exists.
        CheckSelectCount();
    }

    public void SelectCrewIcon(CrewIcon icon)
    {
        // The icon argument is unused; any selection change just recomputes the count-driven UI.
        CheckSelectCount();
    }

    /// <summary>
    /// チェック
    /// </summary>
    private void CheckSelectCount()
    {
        int count = m_crew_part.CrewList.SelectOpt.m_selected_crews.Count;
        if (count > 0)
        {
            m_sell_button.isEnabled = true;
        }
        else
        {
            m_sell_button.isEnabled = false;
        }
        string fmt = Localization.Get("CREW_SELL_SELECT_COUNT");
        int sell_max = m_crew_part.CrewList.SelectOpt.m_select_max;
        // The counter shows the selected count against the list's maximum, such as 3 of 10.
        m_select_crew_count_label.text = string.Format(fmt, count, sell_max);

        if (count > 0)
        {
            long show_user_crew_id = 0;
            foreach (var s in m_crew_part.CrewList.SelectOpt.m_selected_crews)
            {
                // Picks the entry whose SelectedNum equals the total count, so with three selected
                // the one numbered 3 is shown. If no entry matches, id 0 goes to the dialog.
                if (s.SelectedNum == m_crew_part.CrewList.SelectOpt.m_selected_crews.Count)
                {
                    show_user_crew_id = s.UserData.user_crew_id;
                    break;
                }
            }
            CrewSettingWindow.Instance.Dialog.OpenSellCrewInfo(show_user_crew_id);
        }
        else
        {
            CrewSettingWindow.Instance.Dialog.Close();
        }

    }

    /// <summary>
    /// One id formats rarity, name and sell price; several ids format the count and total price; an
    /// empty array leaves the text empty.
    /// </summary>
    public void SellConfirm(long[] user_crew_ids)
    {
        string texts = string.Empty;
        if (user_crew_ids.Length == 1)
        {
            string text = Localization.Get("CREW_SELL_CONFIRM_TEXT");
            //資源回収量
            int sell_price = CrewUtil.GetSellPrice(user_crew_ids);
            SvUserCrewData crew_data = UserDataManager.Crews[user_crew_ids[0]];
            texts = string.Format(text, crew_data.rarity, crew_data.name, sell_price);
        }
        else if (user_crew_ids.Length > 1)
        {
            string text = Localization.Get("CREW_SELL_MULTI_SELL_CONFIRM_TEXT");//{0}:廃棄人数　{1}:売却額
            //資源回収量
            int sell_price = CrewUtil.GetSellPrice(user_crew_ids);
            texts = string.Format(text, user_crew_ids.Length, sell_price);
        }

        UIDialogData data = new UIDialogData(
            string.Empty,
            texts,
            DialogBase.Type.Confirm,
            Localization.Get("CREW_SELL_DISMISSAL"),
            Localization.Get("CREW_SELL_DISMISSAL")
        );
        Action<WindowResponse.Reply> call = (rep) =>
        {
            // Only a Confirm reply moves on to the rarity check; any other reply ends the flow.
            if (rep == WindowResponse.Reply.Confirm)
            {
                ConfirmHighRare(user_crew_ids);
            }
        };
        var window = DialogMessage.Open(
            data,
            null,
            call,
            true,
            UIAnchor.Side.Center,
            PANEL_TYPE.UI_DIALOG,
            true
        );

        // The confirm button's normal sprite is swapped on the returned window after it opens.
        UIButton button = window.m_confirm.m_button_confirm.GetComponentInChildren<UIButton>();
        button.normalSprite = "common_button_05";
    }

    /// <summary>
    /// 高レアリティ売却確認
    /// </summary>
    /// <param name="user_crew_ids"></param>
    private void ConfirmHighRare(long[] user_crew_ids)
    {
        //レアリティチェック
        bool is_high_rare = false;
        foreach (long id in user_crew_ids)
        {
            // Ids missing from UserDataManager.Crews are skipped, and the loop stops at the first
            // crew at or above limit_rarity.
            if (UserDataManager.Crews.ContainsKey(id) && UserDataManager.Crews[id].rarity >= limit_rarity)
            {
                is_high_rare = true;
                break;
            }
        }

        if (is_high_rare)
        {
            string texts = string.Empty;
            if (user_crew_ids.Length == 1)
            {
                texts = Localization.Get("CREW_SELL_CONFIRM_HIGH_RARE_TEXT");
            }
            else if (user_crew_ids.Length > 1)
            {
                texts = Localization.Get("CREW_SELL_MULTI_SELL_CONFIRM_HIGH_RARE_TEXT");
            }

            UIDialogData data = new UIDialogData(
                string.Empty,
                texts,
                DialogBase.Type.Confirm,
                Localization.Get("CREW_SELL_DISMISSAL"),
                Localization.Get("CREW_SELL_DISMISSAL")
            );
            Action<WindowResponse.Reply> call = (rep) =>
            {
                if (rep == WindowResponse.Reply.Confirm)
                {
                    SellCrew(user_crew_ids);
                }
            };
            var window = DialogMessage.Open(
                data,
                null,
                call,
                true,
                UIAnchor.Side.Center,
                PANEL_TYPE.UI_DIALOG,
                true
            );

            UIButton button = window.m_confirm.m_button_confirm.GetComponentInChildren<UIButton>();
            button.normalSprite = "common_button_05";
        }
        else
        {
            // With no high-rarity crew, the second dialog is skipped and the sale is requested at
            // once.
            this.SellCrew(user_crew_ids);
        }
    }

    /// <summary>
    /// 売却リクエスト
    /// </summary>
    /// <param name="user_crew_ids"></param>
    private void SellCrew(long[] user_crew_ids)
    {
        // On failure the callback does nothing, so this class stays in Sell mode.
        m_Connector.Request(
            GameSellUserCrewsRequest.Create(user_crew_ids),
            (bool success, ServerWebResponse response) =>
            {
                if (success)
                {
                    GameSellUserCrewsResponse responseCast = (GameSellUserCrewsResponse)response;
                    // The completion dialog shows the server's total_price, not the locally
                    // computed price from SellConfirm.
                    CallbackSellCrew(user_crew_ids, responseCast.total_price);
                }
            },
            false,
            true,
            null,
            null
        );
    }

    /// <summary>
    /// 売却コールバック
    /// </summary>
    /// <param name="user_crew_ids"></param>
    /// <param name="total_price"></param>
    private void CallbackSellCrew(long[] user_crew_ids, int total_price)
    {
        CompSellCrew(user_crew_ids, total_price);
    }

    /// <summary>
    /// 売却完了
    /// </summary>
    /// <param name="user_crew_ids"></param>
    /// <param name="price"></param>
    private void CompSellCrew(long[] user_crew_ids, int price)
    {
        // The single-crew text reads rarity and name from UserDataManager.Crews, so it must be
        // built before the deletion loop below removes those entries.
        string texts = string.Empty;
        if (user_crew_ids.Length == 1)
        {
            string fmt = Localization.Get("CREW_SELL_COMP_TEXT");
            SvUserCrewData crew_data = UserDataManager.Crews[user_crew_ids[0]];
            int r = crew_data.rarity;
            string n = crew_data.name;
            texts = string.Format(fmt, r, n, price);
        }
        else if (user_crew_ids.Length > 1)
        {
            string fmt = Localization.Get("CREW_SELL_MULTI_SELL_COMP_TEXT");
            texts = string.Format(fmt, user_crew_ids.Length, price);
        }
        UIDialogData data = new UIDialogData(
            string.Empty,
            texts,
            DialogBase.Type.Confirm,
            Localization.Get("DIALOG_BUTTON_OK"),
            Localization.Get("DIALOG_BUTTON_OK")
        );
        Action<WindowResponse.Reply> call = (rep) =>
        {
            // Any reply to the completion dialog returns to Set mode.
            ChangeMode(SelectMode.Set);
        };
        DialogMessage.Open(
            data,
            null,
            call,
            true,
            UIAnchor.Side.Center,
            PANEL_TYPE.UI_DIALOG,
            true
        );
        // Each sold crew is removed from the local cache after the dialog opens; then the crew
        // setting window rebuilds its lists.
        foreach (long id in user_crew_ids)
        {
            UserDataManager.DeleteCrew(UserDataManager.Crews[id]);
        }
        CrewSettingWindow.Instance.ResetCrews();
    }
    #region ボタン

    /// <summary>
    /// 複数選択ボタンを押した
    /// </summary>
    /// <param name="go"></param>
    private void OnMultiSellButton(GameObject go)
    {
        ChangeMode(SelectMode.Sell);
    }

    /// <summary>
    /// 一括選択ボタンを押した
    /// </summary>
    /// <param name="go"></param>
    private void OnAutoSelectButton(GameObject go)
    {
        // Switching to Sell first turns on multi-select, so the clicks below can pick more than
        // one crew.
        ChangeMode(SelectMode.Sell);
        int select_max = m_crew_part.CrewList.SelectOpt.m_select_max;
        int count = 0;
        foreach (var c in m_crew_part.CrewList.Crews)
        {
            // Simulates a click on each crew whose user_hero_id is 0, in list order, and stops
            // once select_max clicks are made. The count tracks clicks made here, not the list's
            // resulting selection.
            if (c.UserData.user_hero_id == 0)
            {
                c.eventClicked(c);
                count++;
                if (count >= select_max)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// クリアボタンを押した
    /// </summary>
    /// <param name="go"></param>
    private void OnClearButton(GameObject go)
    {
        // Clearing is simply a return to Set mode through ChangeMode.
        ChangeMode(SelectMode.Set);
    }

    /// <summary>
    /// 売却ボタンを押した
    /// </summary>
    /// <param name="go"></param>
    private void OnSellButton(GameObject go)
    {
        // The selection is copied to an array, so the ids keep the selection list's order at the
        // moment of pressing.
        CrewSettingCrewList.CrewListIcon[] selects = m_crew_part.CrewList.SelectOpt.m_selected_crews.ToArray();
        long[] user_crew_ids = new long[selects.Length];
        for (int i = 0; i < selects.Length; ++i)
        {
            user_crew_ids[i] = selects[i].UserData.user_crew_id;
        }
        this.SellConfirm(user_crew_ids);
    }

    #endregion
}
