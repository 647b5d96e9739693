/*
 * Receives the reply to GameScoutUserHero in hero. ParseResponse passes this object to the parse
 * helper and, if a step throws, records the exception and ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameScoutUserHeroResponse : ServerWebResponse
{
    public SvUserHeroData hero;

    public GameScoutUserHeroResponse()
        : base()
    {
        hero = new SvUserHeroData();

        __type = "GameScoutUserHero";
    }

    public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator en = ServerResponseParseHelper.ParseClass_GameScoutUserHeroResponse(dictionary, this);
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

            // Yields the helper's enumerator object itself on each step, not its Current value.
            yield return en;
        }
    }
}
