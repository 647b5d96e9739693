/*
 * Static helpers that read a pack's two states, state_1 and state_2. GetPlayableNumPerResource
 * divides the user's holdings by a state's cost, and UseGachaType2 uses that result to choose
 * state_2 when it is affordable. GetPrimaryState_BetweenG1G2 and GetPrice follow that choice,
 * GetMatomeNum works out the batch size, and CanGacha opens a shortage dialog or a resource prompt
 * and returns false when a draw should not proceed.
 */
using UnityEngine;

public static class GachaUtil
{
    //-------------------------------------------
    private const int MULTI_MAX_NUM = 10;

    // DM3ガチャの消費アイテムと、DM4ガチャの消費アイテムを見比べて、最終的に使用するガチャの番号(1/2)を返す
    public static SvGachaState GetPrimaryState_BetweenG1G2(SvGachaPack pack)
    {
        if (UseGachaType2(pack))
        {
            return pack.state_2;
        }
        return pack.state_1;
    }

    // まとめ数を取得する
    public static int GetMatomeNum(SvGachaPack pack)
    {
        // The single-play base is clamped to 0 or 1.
        int num = GetPlayableNumPerResource(pack.state_1);
        num = Mathf.Clamp(num, 0, 1);
        
        // With has_matome at 1 and state_2.multi_num above 1, the batch size becomes multi_num,
        // whatever state_1 allows. For Box packs it is capped by the remaining draws; for example,
        // multi_num 10 with left_num 4 gives 4.
        if (pack.has_matome == 1 && 1 < pack.state_2.multi_num)
        {
            num = pack.state_2.multi_num;

            // ハーレムガチャの場合、残り回数で上限を決める
            if (pack.gacha_type == (int)GachaTypeDef.Box && num > pack.box_gacha.left_num)
            {
                num = pack.box_gacha.left_num;
            }
        }

        return num;
    }

    //-------------------------------------------
    // ガチャが何回引けるか検査
    public static int GetPlayableNumPerResource(SvGachaState state)
    {
        int usedItemType = state.item_category;
        int discounted_point = state.discounted_point;
        int playNum = 0;

        // point_type 5 reads the held count of the exact item; other types read a user parameter
        // chosen by item_category.
        if (state.point_type == 5)
        {
            SvItemData item = UserDataManager.GetItemData(usedItemType, state.item_id);
            // An item the user does not hold means 0 plays.
            if (item == null)
            {
                playNum = 0;    // 0回
            }
            else
            {
                int itemNum = item.num;

                // Integer division, so 25 held at a cost of 10 gives 2. A cost of 0 or less leaves
                // the count at 0.
                if (0 < discounted_point)
                {
                    playNum = Mathf.Max(itemNum / discounted_point, 0);
                }
            }
        }
        else
        {
            int itemNum = CommonUtil.GetUserParam(usedItemType);

            if (0 < discounted_point)
            {
                playNum = Mathf.Max(itemNum / discounted_point, 0);
            }
        }
        return playNum;
    }

    // 価格取得
    public static int GetPrice(SvGachaPack pack)
    {
        int price = 0;
        // Uses the same state choice as GetPrimaryState_BetweenG1G2, so price and state always
        // agree.
        if (UseGachaType2(pack))
        {
            price = pack.state_2.discounted_point;
        }
        else
        {
            price = pack.state_1.discounted_point;
        }
        return price;
    }

    // まとめガチャか
    public static bool IsMatomeGacha(SvGachaPack pack)
    {
        if (pack.has_matome == 1) return true;
        return false;
    }

    // DM4のガチャを使用するか
    public static bool UseGachaType2(SvGachaPack pack)
    {
        // A state_2 with point_type 0 or 4 is never chosen. Otherwise state_2 is used only when
        // the holdings cover at least one play of it, and state_1 is the fallback.
        if (0 == pack.state_2.point_type || 4 == pack.state_2.point_type)
        {
            return false;
        }

        // ノーマルガチャなら、DM3,4を比較する
        int playNum = GetPlayableNumPerResource(pack.state_2);
        if (playNum > 0)
        {
            return true;
        }
        return false;
    }

    // 消費アイテムを必要とするガチャか
    public static bool IsItemUseRequire(SvGachaPack pack)
    {
        // 有料なら
        if (pack.state_2.point_type == 5) return true;
        
        // state_1 with point_type 5 counts only when state_2 cannot be used (point_type 0 or 4).
        // Any other state_2 type gives false.
        if (pack.state_1.point_type == 5)
        {
            // state1が有料でも、state2が無料ならtrue
            if (0 == pack.state_2.point_type || 4 == pack.state_2.point_type)
            {
                return true;
            }
        }
        return false;
    }

    // ガチャが引ける条件を満たしているか（何個引けるかの判定ではない。）
    public static bool CanGacha(SvGachaPack pack, int count)
    {
        // 消費アイテム不足条件判定
        if (count <= 0)
        {
            // Checks happen only when count is 0 or less; a positive count returns true at once.
            // An item-type state whose held count reaches the cost also falls through to true.
            SvGachaState state = GetPrimaryState_BetweenG1G2(pack);
            if (state.point_type == 5)
            {
                // オタクメダル否定
                SvItemData item = UserDataManager.GetItemData(state.item_category, state.item_id);
                if (item == null)
                {
                    if (state.item_category == ItemDef.GACHA_TICKET)
                        DialogMessage.Open(DIALOG_KIND.GACHA_TICKET_SHORTAGE, null, null);
                    else
                        DialogMessage.Open(DIALOG_KIND.GACHA_ITEM_SHORTAGE, null, null);
                    return false;
                }
                
                // The item is held but too few. Ticket items open the travel-point dialog when
                // their ticket data has is_travel_point at 1, and the ticket-shortage dialog
                // otherwise.
                if (item.num < state.discounted_point)
                {
                    if (state.item_category == ItemDef.GACHA_TICKET)
                    {
                        SvItemGachaTicketData itemGachaTicketData = BaseDataManager.GetGachaTicketData(state.item_category, state.item_id);
                        if (itemGachaTicketData != null && itemGachaTicketData.is_travel_point == 1)
                        {
                            DialogMessage.Open(DIALOG_KIND.GACHA_TRAVEL_POINT_SHORTAGE, null, null);
                        }
                        else
                        {
                            DialogMessage.Open(DIALOG_KIND.GACHA_TICKET_SHORTAGE, null, null);
                        }
                    }
                    else
                    {
                        DialogMessage.Open(DIALOG_KIND.GACHA_ITEM_SHORTAGE, null, null);
                    }
                    return false;
                }
            }
            else //不足条件判定(ドリーム,スタミナ)
            {
                // Each known category opens its own shortage dialog or resource prompt and returns
                // false; any other category returns true.
                int category = GetPrimaryState_BetweenG1G2(pack).item_category;
                if (category == ItemDef.FREE_GACHA_POINT)
                {
                    DialogMessage.Open(DIALOG_KIND.GACHA_NORMAL_POINT_SHORTAGE, null, null);
                    return false;
                }
                else if (category == ItemDef.TRAVEL_POINT)
                {
                    DialogMessage.Open(DIALOG_KIND.GACHA_TRAVEL_POINT_SHORTAGE, null, null);
                    return false;
                }
                else if (category == ItemDef.CP)
                {
                    int price = GetPrice(pack);
                    // For both currency categories, s_ask_use_cp is cleared before the prompt; the
                    // Gold and Food branches leave it as is.
                    ResourceConsumeOption.s_ask_use_cp = false;
                    ResourceConsumeManager.PlayInstruction(ConsumeType.CP, price);
                    return false;
                }
                else if (category == 3000)  // ITEM_CATEGORY.BUY_CP
                {
                    int price = GetPrice(pack);
                    ResourceConsumeOption.s_ask_use_cp = false;
                    ResourceConsumeManager.PlayInstruction(ConsumeType.BUY_CP, price);
                    return false;
                }
                else if (category == ItemDef.GOLD)
                {
                    int price = GetPrice(pack);
                    ResourceConsumeManager.PlayInstruction(ConsumeType.Gold, price);
                    return false;
                }
                else if (category == ItemDef.FOOD)
                {
                    int price = GetPrice(pack);
                    ResourceConsumeManager.PlayInstruction(ConsumeType.Food, price);
                    return false;
                }
            }
        }
        return true;
    }
}
