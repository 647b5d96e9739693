/*
 * Receives the reply to the Game request and declares no fields. ParseResponse steps the parse
 * helper and, if a step throws, records the exception and stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameResponse : ServerWebResponse
{
    public GameResponse()
        : base()
    {
        __type = "Game";
    }

    public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator en = ServerResponseParseHelper.ParseClass_GameResponse(dictionary, this);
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
