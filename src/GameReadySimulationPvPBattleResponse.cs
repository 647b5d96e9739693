/*
 * Holds the parsed reply for readying a simulation PvP battle. Before parsing, opponent_data is an
 * empty object, and the shared parse helper fills it.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

public class GameReadySimulationPvPBattleResponse : ServerWebResponse
{
    public SvPvPBattleData opponent_data;

    public GameReadySimulationPvPBattleResponse()
    {
        opponent_data = new SvPvPBattleData();

        __type = "GameReadySimulationPvPBattle";
    }

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {
        // Only MoveNext is guarded, because yield return cannot sit in a try block with a catch.
        IEnumerator e = ServerResponseParseHelper.ParseClass_GameReadySimulationPvPBattleResponse(dictionary, this);
        while (true) {
            try {
                if (!e.MoveNext())
                    break;
            } catch (System.Exception ex) {
                SetException(ex);
                break;
            }
            yield return e;
        }
    }
};
