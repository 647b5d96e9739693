/*
 * Holds the reply to the DbgDbgUserShip request and declares no fields of its own. ParseResponse
 * steps the parse helper's enumerator, yields once per step, and turns any exception the helper
 * throws into a SetException call that ends the loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class DbgDbgUserShipResponse : ServerWebResponse
{
    public DbgDbgUserShipResponse()
        : base()
    {
        __type = "DbgDbgUserShip";
    }

    public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator en = ServerResponseParseHelper.ParseClass_DbgDbgUserShipResponse(dictionary, this);
        while (true)
        {
            try
            {
                if (!en.MoveNext()) {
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
