/*
 * Holds the guild battle map result: phase, end time, both guilds and the two map names.
 * ParseResponse steps the shared parse helper one item at a time and yields after each one.
 */
using System.Collections;
using System.Collections.Generic;

public class GameGuildBattleMapResponse : ServerWebResponse
{
	public int phase_id = 0;
	public long end_time = 0L;
	public SvGvGGuild my_guild;
	public SvGvGGuild enmy_guild;
	public string defence_map_name = string.Empty;
	public string attack_map_name = string.Empty;

	public GameGuildBattleMapResponse()
	{
		phase_id = 0;
		end_time = 0L;
		my_guild = new SvGvGGuild();
		enmy_guild = new SvGvGGuild();
		defence_map_name = string.Empty;
		attack_map_name = string.Empty;
		__type = "GameGuildBattleMap";
	}

	public override IEnumerator ParseResponse( Dictionary<string, object> dictionary )
	{
		IEnumerator en = ServerResponseParseHelper.ParseClass_GameGuildBattleMapResponse( dictionary, this );
		while ( true )
		{
			try
			{
				if ( !en.MoveNext() )
				{
					break;
				}
			}
			catch ( System.Exception e )
			{
				System.Exception ex = e;
				// A failure is stored on the response, not rethrown, because C# forbids a yield
				// inside a try that has a catch.
				SetException( ex );
				break;
			}
			yield return en;
		}
	}
}
