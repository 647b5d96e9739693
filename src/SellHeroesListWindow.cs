/*
 * Window for choosing heroes to sell. A SellHeroesList component holds the selection, and this
 * class wires the sort, reset and sell buttons around it. Selling is a chain of OK-only dialogs. A
 * summary comes first, then a high-rarity warning for heroes, then one for crews, and only after
 * that the sell request. setDialogInformation fills the count, price and flag fields once per sell
 * press. Both the summary and the completion message read those same values. On a successful
 * response, the sold heroes are deleted from UserDataManager and the list is rebuilt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SellHeroesListWindow : FullWindowBase
{
    /// <summary>
    /// Bit flags that are combined with |, so both warnings can be pending at once (value 3).
    /// </summary>
    public enum ConfirmationDialogFlags
    {
        None = 0,
        HighRarityInHeroes = 1,
        HighRarityInCrews = 1 << 1
    };

    // player currently have
    [SerializeField]
    private SellHeroesList m_sell_heroes_list;

    // sort button
    [SerializeField]
    private UIEventListener m_sort_button_listener;

    // clear button
    [SerializeField]
    private UIEventListener m_reset_button;

    // sold button
    [SerializeField]
    private UIEventListener m_sell_button;

    // sort setting dialog
    private HeroSortSetting m_sort_heroes;

    [SerializeField]
    private UILabel m_sort_button_label;

    private UIButton m_sort_button;

    private ConnectBase m_Connector = new ConnectBase();

    /// <summary>
    /// Rebuilt by setDialogInformation; it decides which warning dialogs come between the summary
    /// and the request.
    /// </summary>
    private ConfirmationDialogFlags confirmationDialogFlag;
    private int numberOfSoldCrews;
    private int numberOfSoldHeroes;
    private int totalSoldPriceForHeroes;
    private int totalSoldPriceForCrews;

    public static SellHeroesListWindow Create()
    {
        SellHeroesListWindow window = (SellHeroesListWindow)CreateContentAndFullWindow(
                "Assets/Resources/Prefabs/Interfaces/SellHeroes/sell_hero_list_part.prefab",
                PANEL_TYPE.UI_DIALOG);

        return window;
    }

    public void SetActiveSellButton(bool isActive)
    {
        m_sell_button.gameObject.GetComponent<UIButton>().isEnabled = isActive;
    }

    public void OpenWindow()
    {
        // Setup order: delegates and the full window first, then the list with its click handler,
        // and last the hero data, which loads asynchronously and resets the list when it arrives.
        SetDelegate();
        this.SetActiveFullWindow(true);

        m_full_window.m_hint_button.SetPlaceID(HintPlacementDef.HERO_LIST_REST);

        Open();

        m_sell_heroes_list.gameObject.SetActive(true);
        m_sell_heroes_list.Setup(OnHeroIconClicked);

        // The list is filled only when the callback runs, not when this call returns.
        RestHeroManager.LoadRestHero(() =>
        {
            m_sell_heroes_list.Reset(false);
        });

        // 並び変えの情報取得
        if (m_sort_heroes == null)
        {
            m_sort_heroes = UIManager.Create(
                "Assets/Resources/Prefabs/Interfaces/Sim/hero_sort_setting.prefab",
                transform, "hero_sort_setting")
                .GetComponent<HeroSortSetting>();

            m_sort_heroes.Init();
        }

        m_sort_heroes.transform.position = Vector3.zero;
        m_sort_heroes.gameObject.SetActive(false);

        m_sort_button_listener.onClick = (go) =>
        {
            m_sort_heroes.m_window.transform.localPosition = Vector3.zero;

            /// ソートと条件を設定し表示
            m_sort_heroes.OpenWindow(
                m_sell_heroes_list.m_key,
                ref m_sell_heroes_list.m_sorthero_condition,
                m_sell_heroes_list.m_filter,
                () =>
                {
                    m_sell_heroes_list.Sort();
                },
                ResetForFilterDormitory);
        };

        // Must be fetched before setSortButtonStatus below, which sets this button's sprite.
        m_sort_button = m_sort_button_listener.gameObject.GetComponent<UIButton>();

        m_reset_button.onClick = OnClicked_Reset;
        m_sell_button.onClick = OnClicked_Sell;
        // Selecting in the list enables the sell button; the reset and sell handlers disable it
        // again.
        m_sell_heroes_list.SelectOpt.ActiveSellButtonAction = () =>
        {
            SetActiveSellButton(true);
        };

        this.setSortButtonStatus();
    }

    /// <summary>
    /// Builds a two-line label, with the sort caption, a newline and then FILTER_ON or FILTER_OFF.
    /// The button sprite changes along with the filter state.
    /// </summary>
    private void setSortButtonStatus()
    {
        m_sort_button_label.text = Localization.Get("SORT_SETTING_SORT") + "\n";
        if (m_sell_heroes_list.m_filter.IsActiveFilter())
        {
            m_sort_button_label.text += Localization.Get("FILTER_ON");
            m_sort_button.normalSprite = "common_button_28";
        }
        else
        {
            m_sort_button_label.text += Localization.Get("FILTER_OFF");
            m_sort_button.normalSprite = "common_button_27";
        }
    }

    override protected void OnClose()
    {
        base.OnClose();
    }

    private void OnHeroIconClicked(HeroIcon icon)
    {
        // -1 ignores clicks entirely. 0 still shows the hero's info but only posts the REST_FULL
        // message, with no selection.
        if (m_sell_heroes_list.MaximumNumberOfSold == -1)
        {
            return;
        }

        var listControl = m_sell_heroes_list;
        var text = Localization.Get("REST_FULL");

        if (listControl.MaximumNumberOfSold == 0)
        {
            SingletonBase<UIInstantMessage>.Instance.Add(text);
            SetHeroInfo(icon.UserData.user_hero_id);
        }
        else if (listControl.SelectOpt.OnIconClicked(icon))
        {
             SetHeroInfo(icon.UserData.user_hero_id);
        }
        else
        {
            if (listControl.SelectOpt.m_selected_heros.Count == 0)
            {
               RemoveHeroInfo();
            }
            else
            {
                SetHeroInfo(listControl.SelectOpt.m_selected_heros[listControl.SelectOpt.m_selected_heros.Count - 1].UserData.user_hero_id);
            }
        }
    }

    private void SetHeroInfo(long user_hero_id)
    {
      
    }
    public void RemoveHeroInfo()
    {
       
    }
    

    private void OnSendClicked()
    {
        List<SvSoldierTeamObj> selectedSoldiers = new List<SvSoldierTeamObj>();
        List<HeroList.HeroListIcon> listHeroIcon = m_sell_heroes_list.SelectOpt.m_selected_heros;
        IEnumerable<SvSoldierTeamObj> allSoldiers = UserDataManager.Soldiers.Values;
        // Each selected icon is matched to the first soldier whose hero is the same UserData.
        foreach (HeroList.HeroListIcon heroIcon in listHeroIcon)
        {
            foreach (SvSoldierTeamObj soldier in allSoldiers)
            {
                if (soldier.hero == heroIcon.UserData)
                {
                   selectedSoldiers.Add(soldier);
                    break;
                }
            }
        }
    }

    override protected void OnFullWindowCloseButton(GameObject go)
    {
        base.OnFullWindowCloseButton(go);
    }

    protected void CrewSlotClosed(long id)
	{
      
	}

    protected void OnArrowButton(HeroList.HeroListIcon hero)
    {
        m_sell_heroes_list.SelectOpt.OnIconClicked(hero);
    }

    private void OnClicked_Reset(GameObject obj)
    {
        SwitchList();
    }

    private void OnClicked_Sell(GameObject obj)
    {
        // A press with an empty selection only disables the button and opens no dialog.
        if (m_sell_heroes_list.SelectOpt.m_selected_heros.Count <= 0)
        {
            SetActiveSellButton(false);
            return;
        }
        this.ShowSoldHeroesConfirmationDialog();
    }

    /// <summary>
    /// Clears the selection, updates the send button caption and disables selling until something
    /// is selected again.
    /// </summary>
    public void SwitchList()
    {
        m_sell_heroes_list.SelectOpt.OnClearClicked(gameObject);
        m_sell_heroes_list.SetSendButtonText();
        SetActiveSellButton(false);
    }

    private void ShowSoldHeroesConfirmationDialog()
    {
        this.setDialogInformation();
        string text = string.Empty;
        string format = string.Empty;
        // The format follows the crew count. With 2 heroes carrying 3 crews, the crew format gets
        // 2, 3, the hero total and the crew total; with no crews, it gets just the hero count and
        // hero total.
        if (this.numberOfSoldCrews > 0)
        {
            format = Localization.Get("SELL_HEROES_CONFIRM_CONTAIN_CREWS");
            text += string.Format(format, this.numberOfSoldHeroes, this.numberOfSoldCrews,
                    SimFunc.GetResourcesStr(this.totalSoldPriceForHeroes), SimFunc.GetResourcesStr(this.totalSoldPriceForCrews));
        }
        else
        {
            format = Localization.Get("SELL_HEROES_CONFIRM");
            text += string.Format(format, this.numberOfSoldHeroes, SimFunc.GetResourcesStr(this.totalSoldPriceForHeroes));
        }

        // The hero warning is checked first. If both flags are set, the crew warning follows it
        // inside showHighRarityDialogForHeroes, so the player confirms up to three dialogs before
        // the request.
        if ((this.confirmationDialogFlag & ConfirmationDialogFlags.HighRarityInHeroes) == ConfirmationDialogFlags.HighRarityInHeroes)
        {
            this.openConfirmationDialog(text, () =>
            {
                this.showHighRarityDialogForHeroes();
            }
            );
        }
        else if ((this.confirmationDialogFlag & ConfirmationDialogFlags.HighRarityInCrews) == ConfirmationDialogFlags.HighRarityInCrews)
        {
            this.openConfirmationDialog(text, () =>
            {
                this.showHighRarityDialogForCrews();
            }
            );
        }
        else
        {
            this.openConfirmationDialog(text, () =>
            {
                this.sendSoldRequest();
            });
        }
    }

    /// <summary>
    /// The action runs only on an Ok reply; a null action makes a message-only dialog, as used for
    /// the completion notice.
    /// </summary>
    private void openConfirmationDialog(string context, System.Action onAction = null)
    {
        var data = new UIDialogData(string.Empty, context, DialogBase.Type.Confirm, Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK"));
        System.Action<WindowResponse.Reply> onResult = rep =>
        {
            if (rep == WindowResponse.Reply.Ok)
            {
                if (onAction != null)
                {
                    onAction();
                }
            }
        };
        DialogMessage.Open(data, null, onResult, true);
    }

    /// <summary>
    /// Resets every counter and flag, then adds up prices per selected hero and per crew attached
    /// to it. Example: hero A with crews of rarity 1 and 4, and hero B with none, give 2 heroes, 2
    /// crews and the HighRarityInCrews flag. The hero flag is set when a hero's RarityStarCount is
    /// 3 or more.
    /// </summary>
    private void setDialogInformation()
    {
        this.numberOfSoldHeroes = m_sell_heroes_list.SelectOpt.m_selected_heros.Count;
        this.totalSoldPriceForHeroes = 0;
        this.totalSoldPriceForCrews = 0;
        this.numberOfSoldCrews = 0;
        bool hasHighRarityForCrews = false;
        bool hasHighRarityForHeroes = false;
        this.confirmationDialogFlag = 0;
        for (int i = 0; i < this.numberOfSoldHeroes; i++)
        {
            long heroId = m_sell_heroes_list.SelectOpt.m_selected_heros[i].UserData.user_hero_id;
            // Dictionary indexers throw when the key is missing, so every selected id must be
            // present in UserDataManager.Soldiers.
            SvSoldierTeamObj hero = UserDataManager.Soldiers[heroId];

            int sellCrewPrice = 0;
            for (int j = 0; j < hero.crew_list.Length; j++)
            {
                SvUserCrewData crew = hero.crew_list[j];
                sellCrewPrice += CrewUtil.GetSellPrice(crew.user_crew_id);
                this.numberOfSoldCrews++;
                // The local bools only keep the flag from being set again; the flag value would be
                // the same either way.
                if (!hasHighRarityForCrews && crew.rarity >= 3)
                {
                    hasHighRarityForCrews = true;
                    this.confirmationDialogFlag = this.confirmationDialogFlag | ConfirmationDialogFlags.HighRarityInCrews;
                }
            }
            int sellHeroPrice = HeroUtil.GetSellPrice(heroId);
            this.totalSoldPriceForHeroes += sellHeroPrice;
            this.totalSoldPriceForCrews += sellCrewPrice;
            var numberOfStarForHero = HeroUtil.RarityStarCount(UserDataManager.Heroes[heroId].rarity);
            if (!hasHighRarityForHeroes && numberOfStarForHero >= 3)
            {
                hasHighRarityForHeroes = true;
                this.confirmationDialogFlag = this.confirmationDialogFlag | ConfirmationDialogFlags.HighRarityInHeroes;
            }
        }
    }

    private void sendSoldRequest()
    {
        this.OnSendClicked();

        var listControl = m_sell_heroes_list;
        var selectedCount = listControl.SelectOpt.m_selected_heros.Count;
        // The ids are taken before the request, and the callback deletes these same ids rather
        // than reading the selection again.
        long[] ids = new long[selectedCount];
        for (int i = 0; i < selectedCount; ++i)
        {
            long id = listControl.SelectOpt.m_selected_heros[i].UserData.user_hero_id;
            ids[i] = id;
        }

        m_Connector.Request(GameSellUserHeroesRequest.Create(ids), (success, response) =>
        {
            // Nothing in the callback handles an unsuccessful reply.
            if (success)
            {
                var gameSellHeroResponse = (GameSellUserHeroesResponse)response;

                foreach (var id in ids)
                {
                    UserDataManager.DeleteHero(id);
                }

                // The list is rebuilt after the local deletions, so the sold heroes no longer
                // appear.
                this.ResetHeroList();

                string text = string.Empty;
                string format = string.Empty;
                // Reuses the totals from the setDialogInformation call that the summary dialog was
                // built from.
                if (this.numberOfSoldCrews > 0)
                {
                    format = Localization.Get("SELL_HEROES_COMPLETE_CONTAIN_CREWS");
                    text += string.Format(format, this.numberOfSoldHeroes, this.numberOfSoldCrews,
                                    SimFunc.GetResourcesStr(this.totalSoldPriceForHeroes), SimFunc.GetResourcesStr(this.totalSoldPriceForCrews));
                }
                else
                {
                    format = Localization.Get("SELL_HEROES_COMPLETE");
                    text += string.Format(format, this.numberOfSoldHeroes, SimFunc.GetResourcesStr(this.totalSoldPriceForHeroes));
                }
                this.openConfirmationDialog(text);
            }
        }, false, true, null, null);
    }

    private void showHighRarityDialogForHeroes()
    {
        string text = string.Empty;
        text = Localization.Get("SELL_HEROES_CONFIRM_HIGH_RARITY");
        // Chains on to the crew warning when crews also qualify; otherwise confirming here sends
        // the request.
        if ((this.confirmationDialogFlag & ConfirmationDialogFlags.HighRarityInCrews) == ConfirmationDialogFlags.HighRarityInCrews)
        {
            this.openConfirmationDialog(text, () =>
            {
                this.showHighRarityDialogForCrews();
            }
            );

        }
        else
        {
            this.openConfirmationDialog(text, () =>
            {
                this.sendSoldRequest();
            }
            );
        }
    }

    /// <summary>
    /// Last warning in the chain; confirming it sends the request.
    /// </summary>
    private void showHighRarityDialogForCrews()
    {
        string text = string.Empty;
        text = Localization.Get("SELL_HEROES_CONFIRM_HIGH_RARITY_CONTAIN_CREWS");
        this.openConfirmationDialog(text, () =>
        {
            this.sendSoldRequest();
        }
        );
    }

    public void ResetHeroList()
    {
        m_sell_heroes_list.Reset(false);
    }

    public void ResetForFilterRest()
    {
        m_sell_heroes_list.ReNumberHero();
    }

    /// <summary>
    /// Callback for a filter change in the sort dialog: rebuilds the list, updates the filter-state
    /// label and then renumbers the heroes.
    /// </summary>
    public void ResetForFilterDormitory()
    {
        m_sell_heroes_list.Reset(true);

        this.setSortButtonStatus();
        m_sell_heroes_list.ReNumberHero();
    }
}
