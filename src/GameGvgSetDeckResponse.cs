/*
 * Receives the updated GvG deck and defenders. update_deck starts as a fresh SvGvGDefenseDeckData,
 * so it is not null before parsing, while update_defenders starts null. Parsing steps the
 * generated helper and records any exception through SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class GameGvgSetDeckResponse : ServerWebResponse
{
	public SvGvGDefenseDeckData update_deck;
	public SvGvGDefender[] update_defenders;
	public GameGvgSetDeckResponse()
	{
		this.update_deck = new SvGvGDefenseDeckData();
		this.update_defenders = null;
		this.__type = "GameGvgSetDeck";
	}
	public override IEnumerator ParseResponse(Dictionary<string, object> dictionary)
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGvgSetDeckResponse(dictionary, this);
		while (true)
		{
			bool move;
			try
			{
				move = en.MoveNext();
			}
			catch (Exception ex)
			{
				Exception e = ex;
				base.SetException(e);
				break;
			}
			if (!move)
			{
				break;
			}
			yield return en;
		}
		yield break;
	}
}
