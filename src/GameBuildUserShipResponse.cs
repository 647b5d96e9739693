/*
 * Receives the reply to GameBuildUserShip. ParseResponse hands this object to the parse helper,
 * advances it step by step, and records any exception through SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameBuildUserShipResponse : ServerWebResponse
{
    /// <summary>
    /// Stays 0 unless the parse helper assigns it, so a value of 0 can also mean that nothing was
    /// read.
    /// </summary>
    public long user_ship_id;

    public GameBuildUserShipResponse()
        : base()
    {
        user_ship_id = 0;

        __type = "GameBuildUserShip";
    }

    public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator en = ServerResponseParseHelper.ParseClass_GameBuildUserShipResponse(dictionary, this);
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
