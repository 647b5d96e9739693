/*
 * Receives the reply to GamePurchaseDecorationPointShopItem and declares no fields. ParseResponse
 * advances the parse helper one step per yield and stops at its end or at the first exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GamePurchaseDecorationPointShopItemResponse : ServerWebResponse
{
    public GamePurchaseDecorationPointShopItemResponse()
        : base()
    {
        __type = "GamePurchaseDecorationPointShopItem";
    }

    public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator en = ServerResponseParseHelper.ParseClass_GamePurchaseDecorationPointShopItemResponse(dictionary, this);
        while (true)
        {
            try
            {
                if (!en.MoveNext())
                {
                    break;
                }
            }
            catch (Exception e)
            {
                SetException(e);
                // Breaking after SetException ends the coroutine normally, so a caller learns of a
                // failed parse only from the recorded exception.
                break;
            }
            yield return en;
        }
    }
}
