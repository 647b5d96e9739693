/*
 * Receives the reply to GameScoutUserItem and declares no fields of its own. ParseResponse runs
 * the parse helper one step per yield until the helper ends or throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameScoutUserItemResponse : ServerWebResponse
{
    public GameScoutUserItemResponse()
        : base()
    {
        __type = "GameScoutUserItem";
    }

    public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator en = ServerResponseParseHelper.ParseClass_GameScoutUserItemResponse(dictionary, this);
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
                // After recording, the loop ends quietly, so the failure reaches callers only
                // through the recorded exception.
                SetException(e);
                break;
            }
            yield return en;
        }
    }
}
