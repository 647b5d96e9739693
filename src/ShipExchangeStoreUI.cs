/*
 * An exchange store screen with a top bar, a shipyard button and tab buttons that start at tab
 * value 4. InitUI creates the item and crew windows, binds the list callbacks and wires each tab
 * button, then selects the starting tab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShipExchangeStoreUI : ExchangeStoreUI
{
    [SerializeField] private UIButton m_ShipyardButton;
    
    public override void InitUI()
    {
        // ショップ交換ウィンドウ
        m_item_window = ItemInfoWindow.Create(null, false, true,"Assets/Resources/Prefabs/Interfaces/ExchangeStore/item_info_window_exchange_store.prefab");
 
        // クルー内容ウィンドウ
        m_crew_window = SimpleCrewInfoWindow.Create(null, false);
        // 交換ボタンのラベルは1行にしておく
        m_crew_window.SetButtonTextOneLine(Localization.Get("EXCHANGE_STORE_EXCHANGE"));

        var node = UIManager.Create("Assets/Resources/Prefabs/Interfaces/Common/common_full_window.prefab",this.transform, "bar_top");
        bar_top = node.GetComponent<FullWindow>();
        bar_top.BgVisible = false;
        bar_top.CloseButtonDelegate = OnClicked_BackSim;

        // The lambda passes null because the handler does not use its argument.
        EventDelegate.Set(m_ShipyardButton.onClick, () => { OnClicked_ShipyardButton(null); });

        // リスト生成
        m_list.Initialize(0, ScrollInEvent, ScrollOutEvent, 0, RefreshEvent);

        for (int i = 0; i < m_tab_buttons.Length ; ++i)
        {
            // Copied into a local so each lambda keeps its own tab; button 0 maps to tab 4 and
            // button 2 to tab 6.
            Tab tmp = (Tab)(i + 4);
            EventDelegate.Set(m_tab_buttons[i].onClick, () =>
            {
                OnClick_Tab(tmp);
            });
        }

        // The toggles are set first, then the tab's content is loaded.
        TabSelect(ExchangeStoreMain.s_tab);
        ChangeTab(ExchangeStoreMain.s_tab);
    }

    /// <summary>
    /// タブUIを選択してからタブ選択の処理
    /// </summary>
    /// <param name="tab">タブ</param>
    protected virtual void TabSelect(Tab tab)
    {
        for (int i = 0; i < m_tab_toggles.Length; ++i)
        {
            // Uses the same offset of 4 as the buttons, so tab 5 turns on toggle 1 and turns off
            // all the others.
            m_tab_toggles[i].value = (i == (int)(tab - 4));
        }
    }

    public void OnClicked_ShipyardButton(GameObject btn)
    {
        SeManager.PlaySelect();
        SceneManager.ChangeScene(SceneUtil.GetSceneChangeParam(Scene.shipyard));
    }
    
    public void OnClicked_BackSim(GameObject btn)
    {
        // Goes back to the "sim" scene with an empty argument array.
        SceneManager.ChangeScene("sim", SceneManager.Type.Object, argv: new KeyValuePair<string, object>[0]);
    }
}
