/*
 * Renders one entry of the guild shop list, either a guild item or a member command, and greys it
 * out while it cannot be bought. Each setup method stores the data and click callback, fills the
 * name, price, stock or effect-time, sale-period text and feature badge, then runs the matching
 * disable check. Update reruns both disable checks after each second of accumulated frame time.
 * Each check returns at once when its data field is null, so a cell set up only as an item runs
 * only the item check. Clicking the cell hands the cell itself to the stored callback.
 */
using UnityEngine;
using System;

public class GuildShopCell : MonoBehaviour
{
    /// <summary>
    /// Sprite name for the feature badge on item cells; command cells use COMMAND_SHOP_FEATURED_SPR
    /// instead.
    /// </summary>
    private const string ITEM_SHOP_FEATURED_SPR = "guild_shop_badge";
    private const string COMMAND_SHOP_FEATURED_SPR = "common_badge_01";

    /// <summary>
    /// X offset of the text root used by SetupCommandShopCell; item cells put the text root at 0.
    /// </summary>
    private const float ITEM_TEXT_ROOT_POS = -66.0f;

    /// <summary>
    /// Background colour of the period label when an entry has a start or end time.
    /// </summary>
    private Color LIMIT_COLOR = new Color(164f / 255f, 7f / 255f, 51f / 255f, 1.0f);
    /// <summary>
    /// Background colour of the period label when both term_start and term_end are 0.
    /// </summary>
    private Color NORMAL_COLOR = new Color(34f / 255f, 50f / 255f, 64f / 255f, 1.0f);

    public UIEventListener m_button_listener;       // セルに張り付けたボタンのイベントリスナ

    public Transform m_icon_root;                   // アイコンをセットの親
    public Transform m_text_root;                   // テキストの親
    public UILabel m_name;                          // 名称
    public UICustomLabel m_price;                   // 価格
    public GameObject m_stock_root;                 // 在庫の親
    public UILabel m_stock_caption;                 // 在庫のキャプション
    public UILabel m_stock_count;                   // 在庫
    public UILabel m_time_limit;                    // 期間限定
    public UISprite m_time_limit_bg;                // 期間限定の背景
    public GameObject m_feature_badge;              // 目玉バッジ(ONで表示)
    public UISprite m_feature_sprite;               // 目玉バッジスプライト
    public GameObject m_disable_bg;                 // ディセーブル背景
    public GameObject m_gotten;                     // 交換済み
    public UILabel m_gotten_label;                  // 交換済みのテキスト
    public UISprite m_gotten_sprite;                // メンバーコマンド交換済みのスプライト
    public UILabel m_resale_time;                   // 再販売可能の時間

    private Action<GuildShopCell> m_callback;       // コールバック
    public SvGuildShopItem m_item;                  // ギルドアイテム
    public SvGuildShopCommand m_command;            // メンバーコマンド
    /// <summary>
    /// Set by SetupCommandShopCell; while false, UpdateCommandDisable always greys the command
    /// cell.
    /// </summary>
    private bool m_enable;                          // ONの間だけセル等々を動作させる

    /// <summary>
    /// Read by GetMyCommand and GetGroupeCommand; UpdateCommandDisable sets it to null once this
    /// cell's own running command has expired.
    /// </summary>
    public SvGuildCampagin[] m_active_commands;     // 現在実行中のメンバーコマンド
    /// <summary>
    /// Accumulates Time.deltaTime and goes back to 0 after each periodic check.
    /// </summary>
    public float m_timer;                           // ディセーブルチェックタイマー

    /// <summary>
    /// ギルドショップ : ギルドアイテムセットアップ
    /// </summary>
    public void SetupItemShopCell( SvGuildShopItem item, Action<GuildShopCell> callback )
    {
        // onClick is assigned rather than added, so setting up a reused cell does not stack
        // handlers.
        m_button_listener.onClick = OnClickCell;
        m_callback = callback;
        m_item = item;

        // テキストをアイテムレイアウトへ
        m_text_root.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );

        // アイコンセット
        SetIcon( item );

        // 名称
        m_name.text = ItemUtil.GetItemName( item.item.category, item.item.id );

        // 値段
        m_price.SetTagText( IconTagDef.Get_24( item.point_type ) + item.price );

        // 限定在庫
        m_stock_root.SetActive( item.stock_count > 0 );

        // Remaining and total stock, e.g. stock_count 10 and buy_count 3 give "7/10"; the text is
        // set even when the stock root is hidden because stock_count is 0.
        m_stock_count.text = string.Empty + (item.stock_count - item.buy_count) + "/" + item.stock_count;

        // 在庫のキャプション
        m_stock_caption.text = Localization.Get("GUILD_SHOP_STOCK");

        // 期間限定
        if (item.term_start == 0 && item.term_end == 0)
        {
            // 通常品
            m_time_limit_bg.color = NORMAL_COLOR;
            // Both bounds being 0 marks a regular item with no sale period.
            m_time_limit.text = Localization.Get("GUILD_SHOP_REGULAR_ITEM");
        }
        else
        {
            // 期間限定
            m_time_limit_bg.color = LIMIT_COLOR;
            // A bound of 0 fills its slot with an empty string; set bounds are formatted as
            // "yyyy/M/d H:mm".
            m_time_limit.text = string.Format(
                Localization.Get("GUILD_SHOP_LIMIT_ITEM"),
                item.term_start == 0 ? string.Empty : TimeUtil.GetDateTime(item.term_start).ToString("yyyy/M/d H:mm")
                , item.term_end == 0 ? string.Empty : TimeUtil.GetDateTime(item.term_end).ToString("yyyy/M/d H:mm")
            );
        }

        // 目玉
        m_feature_badge.SetActive(item.is_feature == 1);
        m_feature_sprite.spriteName = ITEM_SHOP_FEATURED_SPR;

        // アイテムのディセーブル判定
        UpdateItemDisable();
    }

    // アイテムのディセーブル判定
    private void UpdateItemDisable()
    {
        // Update calls both disable checks whatever the cell holds, so a cell without an item
        // stops here.
        if (m_item == null) return;

        bool active_flag = false;

        // An invalid entry shows the server's invalid_msg, coloured as LessResource, in the resale
        // label, hides the obtained marker and is greyed; the stock, restock and period checks are
        // skipped.
        if (m_item.invalid == 1)
        {
            // 購入済みトラップ
            m_resale_time.gameObject.SetActive( true );
            m_resale_time.text = ColorCode.GetTextColorCode( m_item.invalid_msg, ColorType.LessResource );

            m_gotten.SetActive(false);

            active_flag = true;
        }
        else
        {
            // 在庫なしトラップ
            if (m_item.stock_count > 0 && m_item.buy_count >= m_item.stock_count)
            {
                m_gotten.SetActive(true);
                m_gotten_label.text = Localization.Get("GUILD_SHOP_NO_STOCK");

                active_flag = true;
            }
            else
            {
                m_gotten.SetActive(false);
            }

            // 再販売可能時間
            if (m_item.tm_restock > 0)
            {
                System.DateTime time = TimeUtil.Now;
                System.DateTime restock_time = TimeUtil.GetDateTime( m_item.tm_restock );
                if ( time < restock_time )
                {
                    m_resale_time.gameObject.SetActive( true );
                    m_resale_time.text = SimFunc.GetTimeString( (int)(restock_time-time).TotalSeconds );

                    active_flag = true;
                }
                else
                {
                    m_resale_time.gameObject.SetActive( false );
                }
            }
            else
            {
                m_resale_time.gameObject.SetActive( false );
            }

            // 期間限定
            if (m_item.term_start != 0 || m_item.term_end != 0)
            {
                System.DateTime start = TimeUtil.GetDateTime( m_item.term_start );
                // A term_end of 0 is open-ended and is treated as long.MaxValue; a term_start of 0
                // is converted as it is.
                System.DateTime end = TimeUtil.GetDateTime(m_item.term_end == 0 ? long.MaxValue : m_item.term_end);
                System.DateTime time = TimeUtil.Now;

                // Being outside the sale window only greys the cell; the period label text set
                // during setup stays as it is.
                if (time < start || time > end)
                {
                    active_flag = true;
                }
            }
        }

        // 販売対象外、再販売可能時間、期間切れチェック
        m_disable_bg.SetActive(active_flag);
    }

    /// <summary>
    /// ギルドショップ : メンバーコマンドセットアップ
    /// </summary>
    public void SetupCommandShopCell( SvGuildShopCommand command, SvGuildCampagin[] active_commands, Action<GuildShopCell> callback, bool enable )
    {
        m_button_listener.onClick = OnClickCell;
        m_callback = callback;
        m_command = command;
        m_enable = enable;
        m_active_commands = active_commands;

        // テキストをコマンドレイアウトへ
        m_text_root.localPosition = new Vector3(ITEM_TEXT_ROOT_POS, 0.0f, 0.0f);

        // 名称
        m_name.text = command.command_name;

        // 値段
        m_price.SetTagText(IconTagDef.Get_24(command.point_type) + command.price);

        // 在庫数 or 効果時間
        m_stock_count.text = string.Empty; 
        // Limited commands show remaining and total stock; others show the effect duration, e.g.
        // affect_hour 3 followed by the localized unit.
        if (command.stock_count > 0)
        {
            m_stock_caption.text = Localization.Get("GUILD_SHOP_STOCK");       
            m_stock_count.text = string.Empty + (command.stock_count - command.buy_count) + "/" + command.stock_count;
        }
        else
        {
            m_stock_caption.text = Localization.Get("GUILD_SHOP_COMMAND_AFFECT_TIME");        
            m_stock_count.text = string.Empty + command.affect_hour + Localization.Get("GUILD_SHOP_COMMAND_AFFECT_UNIT");       
        }


        // 期間限定
        if (command.term_start == 0 && command.term_end == 0)
        {
            // 通常品
            m_time_limit_bg.color = NORMAL_COLOR;
            m_time_limit.text = Localization.Get("GUILD_SHOP_REGULAR_ITEM");
        }
        else
        {
            // 期間限定
            m_time_limit_bg.color = LIMIT_COLOR;
            m_time_limit.text = string.Format(
                Localization.Get("GUILD_SHOP_LIMIT_ITEM"),
                command.term_start == 0 ? string.Empty : TimeUtil.GetDateTime(command.term_start).ToString("yyyy/M/d H:mm")
                , command.term_end == 0 ? string.Empty : TimeUtil.GetDateTime(command.term_end).ToString("yyyy/M/d H:mm")
            );
        }

        // 目玉
        m_feature_badge.SetActive(command.is_feature == 1);
        m_feature_sprite.spriteName = COMMAND_SHOP_FEATURED_SPR;

        // This check may overwrite the stock labels just set when the command is running or sold
        // out.
        UpdateCommandDisable();
    }

    // アイコンのセット
    private void SetIcon( SvGuildShopItem guild_shop_item )
    {
        Transform icon = null;

        // Branches on the item's category to choose which icon type is built.
        switch (guild_shop_item.item.category)
        {
            // Crews and unique crews get a crew icon built from item.crew; every other category gets
            // a plain item icon without a collider.
            case ItemDef.CREW:   // クルー
            case ItemDef.UNIQ_CREW:
                CrewIcon crewIcon = CrewIcon.Create();
                crewIcon.SetCrew(guild_shop_item.crew, false);
                icon = crewIcon.transform;
                break;

            default:
                ItemIcon iconBase = IconBase.Create<ItemIcon>(IconType.Item);
                iconBase.SetItem(guild_shop_item.item);
                iconBase.SetActiveCollider(false);
                icon = iconBase.transform;
                break;
        }

        // The icon is reparented under m_icon_root and reset to its origin at unit scale.
        icon.parent = m_icon_root;
        icon.localPosition = Vector3.zero;
        icon.localScale = Vector3.one;
    }

    // 自分が現在発動しているメンバーコマンドを取得
    private SvGuildCampagin GetMyCommand()
    {
        // Null when no active list was passed or after UpdateCommandDisable cleared it.
        if (m_active_commands == null)
        {
            return null;
        }

        foreach (var data in m_active_commands)
        {
            // Entries with command_id 0 are skipped as empty slots.
            if (data.command_id == 0)
            {
                continue;
            }

            var expire_time = TimeUtil.GetDateTime( data.expire_time );

            // Expired entries are skipped; an entry expiring exactly now still counts because the
            // test is strict.
            if (TimeUtil.Now > expire_time)
            {
                continue;
            }
            // Returns the first live entry whose id matches this cell's command.
            if (m_command.command_id == data.command_id)
            {
                return data;
            }
        }
        return null;
    }
    // 同じグループのメンバーコマンドが発動しているものを取得
    private SvGuildCampagin GetGroupeCommand()
    {
        if (m_active_commands == null)
        {
            return null;
        }

        foreach (var data in m_active_commands)
        {
            if (data.command_id == 0)
            {
                continue;
            }

            var expire_time = TimeUtil.GetDateTime( data.expire_time );

            if (TimeUtil.Now > expire_time)
            {
                continue;
            }
            SvGuildShopCommand hit_data = null;
            // Looks up the running command's definition in Guild.ShopCommandData to read its
            // group; if no definition is found the entry is skipped.
            foreach (var com_data in Guild.ShopCommandData)
            {
                if (com_data.command_id == data.command_id)
                {
                    hit_data = com_data;
                    break;
                }
            }
            // Matches any live command in the same group, this cell's own command included.
            if (hit_data != null && m_command.group_id == hit_data.group_id)
            {
                return data;
            }
        }
        return null;
    }

    // メンバーコマンドのディセーブル判定
    private void UpdateCommandDisable()
    {
        // Update calls this check for item cells too; they stop here.
        if (m_command == null) return;

        bool active_flag = false;

        // 開催期間チェック
        if (!m_enable)
        {
            active_flag = true;
        }

        // 発動中チェック
        var my_command = GetMyCommand();
        var group_command = GetGroupeCommand();

        // Whether anything is running is judged from the first entry only, by a non-zero
        // command_id.
        if (m_active_commands != null && m_active_commands.Length > 0 && m_active_commands[0].command_id != 0)
        {
            // 既に何か発動している時

            // 自分が現在発動しているメンバーコマンド
            if (my_command != null)
            {
                m_gotten.SetActive(true);
                m_gotten_label.text = Localization.Get("GUILD_SHOP_EXCUTE");
                m_gotten_sprite.alpha = 0.1f;
            }
            else

            // 在庫なしトラップ
            if ( m_command.stock_count > 0 && m_command.buy_count >= m_command.stock_count )
            {
                m_gotten.SetActive( true );
                m_gotten_label.text = Localization.Get( "GUILD_SHOP_NO_STOCK" );
                m_gotten_sprite.alpha = 0.5f;

                m_stock_caption.text = Localization.Get( "GUILD_SHOP_STOCK" );
                m_stock_count.text = string.Empty + ( m_command.stock_count - m_command.buy_count ) + "/" + m_command.stock_count;

                active_flag = true;
            }
            else
            {
                // Another live command of the same group greys the cell without showing a marker.
                if (group_command != null)
                {
                    active_flag = true;
                }
                m_gotten.SetActive(false);
                m_gotten_sprite.alpha = 0.5f;
            }
        }
        else
        {
            // 何も発動していない時

            // 在庫なしトラップ
            if (m_command.stock_count > 0 && m_command.buy_count >= m_command.stock_count)
            {
                m_gotten.SetActive(true);
                m_gotten_label.text = Localization.Get("GUILD_SHOP_NO_STOCK");

                active_flag = true;
            }
            else
            {
                m_gotten.SetActive(false);
                m_gotten_sprite.alpha = 0.5f;
            }
        }

        // 再販売可能時間
        if (my_command != null)
        {
            System.DateTime time = TimeUtil.Now;
            System.DateTime expire_time = TimeUtil.GetDateTime(my_command.expire_time);
            m_resale_time.gameObject.SetActive(false);
            if ( time < expire_time )
            {
                m_stock_caption.text = Localization.Get( "GUILD_SHOP_COMMAND_AFFECT_TIME" );
                m_stock_count.text = string.Empty + SimFunc.GetTimeString( (int)(expire_time - time).TotalSeconds);

                active_flag = true;
            }
            else
            {
                m_stock_caption.text = string.Empty;
                m_stock_count.text = string.Empty ;
                // Once the command's expiry has passed, the stored list is dropped so later checks
                // find no running command.
                m_active_commands = null;
            }
        }
        else
        if (m_command.tm_restock > 0)
        {
            System.DateTime time = TimeUtil.Now;
            System.DateTime restock_time = TimeUtil.GetDateTime(m_command.tm_restock);
            if ( time < restock_time )
            {
                m_resale_time.gameObject.SetActive( true );
                m_resale_time.text = Localization.Get("GUILD_SHOP_RESALE_TIME") + SimFunc.GetTimeString((int)(restock_time-time).TotalSeconds);

                active_flag = true;
            }
            else
            {
                m_resale_time.gameObject.SetActive( false );
            }
        }
        else
        {
            m_resale_time.gameObject.SetActive( false );
        }

        // 期間限定
        if (m_command.term_start != 0 || m_command.term_end != 0)
        {
            var start = TimeUtil.GetDateTime( m_command.term_start );
            // Same open-ended end handling as in the item check.
            var end = TimeUtil.GetDateTime(m_command.term_end == 0 ? long.MaxValue : m_command.term_end);
            var time = TimeUtil.Now;

            if (time < start || time > end)
            {
                active_flag = true;
            }
        }

        // 販売対象外、再販売可能時間、期間切れチェック
        m_disable_bg.SetActive(active_flag);
    }

    // タッチイベント
    private void OnClickCell(GameObject go)
    {
        // Nothing happens when no callback was supplied.
        if (m_callback != null)
        {
            m_callback(this);
        }
    }

    // 更新処理
    void Update()
    {
        // Time accumulates across frames; resetting to 0 drops the leftover, e.g. 0.6 + 0.5 = 1.1
        // runs the checks and restarts at 0.
        m_timer += Time.deltaTime;
        if (m_timer >= 1.0f)
        {
            UpdateCommandDisable();
            UpdateItemDisable();
            m_timer = 0;
        }
    }
}
