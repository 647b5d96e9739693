/*
 * Builds a grid of GuildShopCell rows for either guild shop items or guild commands. An item click
 * opens an item or crew info window priced in guild points. Confirming checks points and crew
 * capacity, then buys through ResourceConsumeManager.Consume; on success it updates
 * Guild.ShopItemData and the cell. A command click asks for confirmation and buys the same way. A
 * successful command purchase stores the new active commands on Guild and on every cell, and
 * registers the returned campaign.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildShop : MonoBehaviour
{
    public UIGrid m_grid;
    public GameObject m_cell_prefab;
    public UIScrollView m_scroll_view;
    /// <summary>
    /// Both windows are created on each CreateCellItemShop call and reused for every item click.
    /// </summary>
    private ItemInfoWindow m_item_window;
    private SimpleCrewInfoWindow m_crew_window;
    private List<SvGuildShopItem> m_items;
    private List<SvGuildShopCommand> m_commands;
    /// <summary>
    /// Cells from both create methods accumulate here. The command purchase handler walks this
    /// list.
    /// </summary>
    private List<GuildShopCell> m_cells = new List<GuildShopCell>();
    /// <summary>
    /// Snapshot of Guild.ActiveCommands, replaced after each successful command purchase.
    /// </summary>
    private SvGuildCampagin[] m_active_commands;
    private System.Action m_thanks_voice_callback;

    public void CreateCellItemShop(List<SvGuildShopItem> items, System.Action thanks_voice_callback)
    {
        m_item_window = ItemInfoWindow.Create(
            data: null, 
            open_default: false, 
            show_confirm_button: true,
            prefab: "Assets/Resources/Prefabs/Interfaces/Common/item_info_window.prefab");
        m_crew_window = SimpleCrewInfoWindow.Create(null, false);

        m_items = items;

        m_thanks_voice_callback = thanks_voice_callback;

        Transform grid = m_grid.transform;
        // One cell per item, each reset to the grid's origin before the grid repositions them.
        for (int i = 0; i < items.Count; i++)
        {
            var cell_obj = (GameObject)SceneManager.Instantiate(m_cell_prefab);
            var cell_trans = cell_obj.transform;
            cell_trans.parent = grid;
            cell_trans.localPosition = Vector3.zero;
            cell_trans.localScale = Vector3.one;

            var cell = cell_obj.GetComponent<GuildShopCell>();
            cell.SetupItemShopCell(items[i], OnClickItemCell);
            m_cells.Add(cell);
        }
        m_grid.repositionNow = true;

        m_scroll_view.ResetPosition();
    }

    void OnClickItemCell(GuildShopCell cell)
    {
        ConnectBase connector = new ConnectBase();

        var item = cell.m_item;

        int category = item.item.category;
        int id = item.item.id;
        DataContainerWindowBase open_window = null;

        // Crews and unique crews open the crew window and go through the crew capacity check below.
        if(category == ItemDef.CREW ||
           category == ItemDef.UNIQ_CREW)
        {
            m_crew_window.m_window.TitleText = ItemUtil.GetItemName(category, id);
            m_crew_window.SetCrew(item.crew);
            open_window = m_crew_window;
        }
        else
        {
            m_item_window.SetItem(item.item, true); 
            open_window = m_item_window;
        }

        // The confirm button shows the point type and price.
        DataContainerWindowBase.SetButtonText_GuildShop(open_window, item.point_type, item.price);

        // Reassigned on each click, so the shared window only acts on the last clicked cell.
        open_window.eventWindowResponse =
            (WindowResponse.Reply reply, DataContainerWindowBase window) =>
            {
                ConsumeType consume_type = ResourceConsumeManager.ConvertConsumeTypeFromItemDef(item.point_type);
                if(!ResourceConsumeManager.HasEnough(consume_type, item.price))
                {
                    // point_type is used as an item category to fetch the currency's display name.
                    int hash = item.point_type;
                    var text = string.Format(Localization.Get("GUILD_SHOP_LESS_POINT"), ItemUtil.GetItemName(hash, 0));
                    SingletonBase<UIInstantMessage>.Instance.Add(text);
                    return;
                }

                // クルーのエントリーが空いているか
                if(category == ItemDef.CREW ||
                   category == ItemDef.UNIQ_CREW)
                {
                    // If unset crews already fill crew_max, the purchase stops. For example,
                    // crew_max 50 with 50 unset crews opens the CREW_MAX dialog.
                    int num = CrewUtil.GetUnsetCrewCount();
                    if (UserDataManager.Param.crew_max <= num)
                    {
                        DialogMessage.Open(DIALOG_KIND.CREW_MAX);
                        return;
                    }
                }

                // The first callback subtracts the price locally when it reports success, and
                // closes the window either way.
                ResourceConsumeManager.Consume(
                    consume_type,
                    item.price,
                    (bool b) => 
                    {
                        if (b)
                        { ResourceConsumeManager.Subtract(consume_type, item.price); }
                        open_window.Close();
                    },
                    true,
                    GamePurchaseGuildShopItemRequest.Create(cell.m_item.lineup_id),
                    (bool b, ServerWebResponse resp) =>
                    {
                        if (b)
                        {
                            var res_body = (GamePurchaseGuildShopItemResponse)resp;

                            // The stored entry with the same lineup_id is replaced by the server's
                            // result, but its old priority is kept so the list order is unchanged.
                            for (int i = 0; i < Guild.ShopItemData.Length; i++)
                            {
                                if (Guild.ShopItemData[i].lineup_id == res_body.result.lineup_id)
                                {
                                    var prev_priority = Guild.ShopItemData[i].priority;
                                    Guild.ShopItemData[i] = res_body.result;
                                    Guild.ShopItemData[i].priority = prev_priority;
                                    break;
                                }
                            }

                            // The cell is re-bound to the returned item so it shows its updated
                            // state.
                            cell.SetupItemShopCell(res_body.result, OnClickItemCell);

                            if (m_thanks_voice_callback != null)
                            { m_thanks_voice_callback(); }
                        }
                    },
                    null,
                    Guild.GuildErrorHandler);
            };
        open_window.Data = cell;
        open_window.Open();
    }

    public void CreateCellCommandShop(List<SvGuildShopCommand> commands, bool enable, System.Action thanks_voice_callback)
    {
        // Taken from Guild each time, so cells start with the current active commands.
        m_active_commands = Guild.ActiveCommands;
        m_commands = commands;
        m_thanks_voice_callback = thanks_voice_callback;

        Transform grid = m_grid.transform;
        for (int i = 0; i < commands.Count; i++)
        {
            var cell_obj = (GameObject)SceneManager.Instantiate(m_cell_prefab);
            var cell_trans = cell_obj.transform;
            cell_trans.parent = grid;
            cell_trans.localPosition = Vector3.zero;
            cell_trans.localScale = Vector3.one;

            var cell = cell_obj.GetComponent<GuildShopCell>();
            cell.SetupCommandShopCell(commands[i], m_active_commands, OnClickCommandCell, enable);
            m_cells.Add(cell);
        }
        m_grid.repositionNow = true;
        m_scroll_view.ResetPosition();
    }

    void OnClickCommandCell(GuildShopCell cell)
    {
        ConnectBase connector = new ConnectBase();
        var command = cell.m_command;
        // The confirm text appends the point icon and price to the start label.
        UIDialogData dialog = new UIDialogData(command.command_name, command.command_detail, DialogBase.Type.Confirm, Localization.Get("GUILD_SHOP_COMMAND_START") + "\n" + IconTagDef.Get_24(command.point_type) + command.price);

        DialogMessage.Open(dialog, null, delegate(WindowResponse.Reply rep)
        {
            if (rep == WindowResponse.Reply.YES)
            {
                ConsumeType consume_type = ResourceConsumeManager.ConvertConsumeTypeFromItemDef(command.point_type);
                if (!ResourceConsumeManager.HasEnough(consume_type, command.price))
                {
                    int hash = command.point_type;
                    var text = string.Format(Localization.Get("GUILD_SHOP_LESS_POINT"), ItemUtil.GetItemName(hash, 0));
                    SingletonBase<UIInstantMessage>.Instance.Add(text);
                    return;
                }

                // There is no window to close here; the first callback only subtracts on success.
                ResourceConsumeManager.Consume(
                    consume_type,
                    command.price,
                    (bool b) => 
                    {
                        if (b)
                        { ResourceConsumeManager.Subtract(consume_type, command.price); }
                    },
                    true,
                    GamePurchaseGuildShopCommandRequest.Create(command.command_id),
                    (bool b, ServerWebResponse resp) =>
                    {
                        if (b)
                        {
                            var res_body = (GamePurchaseGuildShopCommandResponse)resp;
                            
                            // 有効な指揮官任務
                            m_active_commands = res_body.active_commands;
                            Guild.ActiveCommands = m_active_commands;

                            // キャンペーン情報を AppMain側に登録
                            SvCampaignData[] camp = { res_body.occur_campaign };
                            // The single returned campaign is wrapped in an array for
                            // SetUserCampaign.
                            UserDataManager.SetUserCampaign(camp);

                            // 購入処理
                            cell.SetupCommandShopCell(res_body.result, m_active_commands, OnClickCommandCell, true);
                            foreach(GuildShopCell other_cell in m_cells)
                            {
                                if (other_cell == cell)
                                { continue; }

                                // 使用中の状態を更新
                                other_cell.m_timer = 10.0f;
                                other_cell.m_active_commands = m_active_commands;
                            }

                            if (m_thanks_voice_callback != null)
                            { m_thanks_voice_callback(); }
                        }
                    },
                    null,
                    Guild.GuildErrorHandler);
            }
        }, false);
    }
}
