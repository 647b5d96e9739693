/*
 * Receives the reply to GameScoutUserCrew in crew. ParseResponse hands this object to the parse
 * helper and advances it until the helper ends or throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameScoutUserCrewResponse : ServerWebResponse
{
    public SvUserCrewData crew;

    public GameScoutUserCrewResponse()
        : base()
    {
        // Allocated in the constructor, so crew is not null even if parsing stops early.
        crew = new SvUserCrewData();

        __type = "GameScoutUserCrew";
    }

    public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator en = ServerResponseParseHelper.ParseClass_GameScoutUserCrewResponse(dictionary, this);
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
