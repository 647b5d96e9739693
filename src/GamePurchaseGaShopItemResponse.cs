/*
 * Receives the reply to GamePurchaseGaShopItem and declares no fields of its own. ParseResponse
 * runs the parse helper as a coroutine and records any exception it throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GamePurchaseGaShopItemResponse : ServerWebResponse
{
    public GamePurchaseGaShopItemResponse()
        : base()
    {
        __type = "GamePurchaseGaShopItem";
    }

    public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator en = ServerResponseParseHelper.ParseClass_GamePurchaseGaShopItemResponse(dictionary, this);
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
                break;
            }
            // This yield sits outside the try because C# forbids yield return inside a try block
            // that has a catch clause.
            yield return en;
        }
    }
}
