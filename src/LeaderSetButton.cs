/*
 * A reusable button that lets the player choose the leader hero. A click, ignored during the
 * tutorial, lists crew heroes in a tab menu with the current leader marked. Choosing an entry
 * sends a set-leader request and closes the menu at once. Only when the response succeeds are the
 * local hero leader flags rewritten, a completion message shown and mCompSetLeaderDelegate
 * invoked.
 */
using UnityEngine;

/// <summary>
/// リーダー設定共通部品
/// </summary>
public class LeaderSetButton : MonoBehaviour
{
    [SerializeField] private UIEventListener m_leader_button = null;            // リーダーボタン
    /// <summary>
    /// Invoked only after a successful server response and the local flag update; a failed request
    /// never calls it.
    /// </summary>
    public System.Action mCompSetLeaderDelegate = null;                         // リーダー設定完了時のデリゲート

    private SelectTabMenu m_select_tab_menu = null;         // タブメニュー

    private ConnectBase m_Connector = new ConnectBase();    // 通信コネクタ

    private void Awake()
    {
        m_leader_button.onClick = this.OnLeader;
    }

    /// <summary>
    /// リーダーボタン
    /// </summary>
    private void OnLeader(GameObject go)
    {
        // チュートリアル中にボタンを押せてしまうので無効化
        if (TutorialManager.IsTutorial == true)
            return;

        if (null == m_select_tab_menu)
        {
            // The menu is created on the first click and reused by later clicks.
            m_select_tab_menu = SelectTabMenu.CreateTabMenu(this.gameObject, PANEL_TYPE.UI_MAIN);    // SelectTabMenuは、脱出されると一覧が出っ放しになる為、UI_MAINに登録
        }

        // Stays -1 when no hero is flagged as leader; the first flagged hero found wins.
        long current_leader_id = -1;
        foreach (SvUserHeroData data in UserDataManager.Heroes.Values)
        {
            if (1 == data.is_leader)
            {
                current_leader_id = data.user_hero_id;    // 現在のドラゴンメダル所有者ID
                break;
            }
        }

        m_select_tab_menu.SetCrewSettingHeroList(current_leader_id, this.OnSelectItem, this.OnInfoButton, null, null, true);
    }

    /// <summary>
    /// アイテム選択
    /// </summary>
    private void OnSelectItem(SelectTabItemPart item)
    {
        // Choosing an unselectable rental hero does nothing and leaves the menu open.
        if (true == SelectTabMenu.IsUnableSelectRentalHero(item))
            return;     // 選択不可

        //  設定通信
        this.SetLeader(item.m_tab_item_data.personal_id);
        // The menu closes right after the request is sent, before the response arrives.
        m_select_tab_menu.CloseAndDestroy();
    }

    /// <summary>
    /// 情報ボタン
    /// </summary>
    private void OnInfoButton(SelectTabItemPart item)
    {
        ChatHeroWindow.CreateAndOpen(item.m_tab_item_data.personal_id,true);
    }

    /// <summary>
    /// リーダー設定
    /// </summary>
    private void SetLeader(long new_leader_id)
    {
        m_Connector.Request(
            GameSetLeaderRequest.Create(new_leader_id),
            (is_success, new_response) =>
            {
                if(is_success)
                {
                    // On failure the local leader flags stay as they were.
                    ChangeLeader(new_leader_id);
                }
            }
        );
    }

    private void ChangeLeader(long new_leader_id)
    {
        // Afterwards only the hero with the new id has is_leader 1; if no hero has that id, every
        // hero ends at 0.
        foreach(SvUserHeroData data in UserDataManager.Heroes.Values)
        {
            if (data.user_hero_id == new_leader_id)
            {
                data.is_leader = 1;
                continue;
            }
            data.is_leader = 0;
        }
        SingletonBase<UIInstantMessage>.Instance.Add(Localization.Get("LEADER_SET_COMPLETE"), ColorType.InstMessage_Accept);

        if (null != mCompSetLeaderDelegate)
        {
            mCompSetLeaderDelegate();
        }
    }

}
