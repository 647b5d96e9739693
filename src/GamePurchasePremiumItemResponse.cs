/*
 * Receives the reply to GamePurchasePremiumItem and exposes it through result. ParseResponse hands
 * this object to the parse helper and records any exception through SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GamePurchasePremiumItemResponse : ServerWebResponse
{
    public SvUserPremiumItemData result;

    public GamePurchasePremiumItemResponse()
        : base()
    {
        // Created up front, so result is not null right after construction, even if parsing fails
        // before reaching it.
        result = new SvUserPremiumItemData();
        __type = "GamePurchasePremiumItem";
    }

    public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator en = ServerResponseParseHelper.ParseClass_GamePurchasePremiumItemResponse(dictionary, this);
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
            yield return en;
        }
    }
}
