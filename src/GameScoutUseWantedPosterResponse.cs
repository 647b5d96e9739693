/*
 * Receives the reply to GameScoutUseWantedPoster through hero and used_item. ParseResponse passes
 * this object to the parse helper and records any exception through SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameScoutUseWantedPosterResponse : ServerWebResponse
{
    public SvUserHeroData hero;
    public SvItemData used_item;

    public GameScoutUseWantedPosterResponse()
        : base()
    {
        // Both objects exist before parsing starts, so neither is null even when a parse fails
        // partway.
        hero = new SvUserHeroData();
        used_item = new SvItemData();

        __type = "GameScoutUseWantedPoster";
    }

    public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
        IEnumerator en = ServerResponseParseHelper.ParseClass_GameScoutUseWantedPosterResponse(dictionary, this);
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
