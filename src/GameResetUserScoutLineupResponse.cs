/*
 * Receives the reply to GameResetUserScoutLineup in two arrays and an int. ParseResponse passes
 * this object, with the reply dictionary, to the parse helper and records any exception through
 * SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameResetUserScoutLineupResponse : ServerWebResponse
{
    public SvUserScoutItemData[] scout_items;
    public SvUserCrewData[] scout_crew_datas;
    public int reset_cp;

    public GameResetUserScoutLineupResponse()
        : base()
    {
        // Unlike the single-object responses, both arrays start as null, so readers need a null
        // check whenever the helper has not assigned them.
        scout_items = null;
        scout_crew_datas = null;
        reset_cp = 0;

        __type = "GameResetUserScoutLineup";
    }

    public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator en = ServerResponseParseHelper.ParseClass_GameResetUserScoutLineupResponse(dictionary, this);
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
