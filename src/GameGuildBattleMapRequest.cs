/*
 * Builds the web request that posts a guild id to the GuildBattleMap endpoint on the SIM server,
 * and supplies the matching response object. Create stores the id and binds RequestFactory and
 * ResponseFactory to the base class delegates. RequestFactory adds the common base URL, and
 * RequestFactory_Common builds the form and the request.
 */
using UnityEngine;

public class GameGuildBattleMapRequest : ServerWebRequestFunctions
{
	public int guild_id;

	private GameGuildBattleMapRequest( int guild_id )
	{
		ReqFactoryDelegate = new ServerWebRequestFactoryDelegate( RequestFactory );
		RespFactoryDelegate = new ServerResponseFactoryDelegate( ResponseFactory );

		this.guild_id = guild_id;
	}

	public static GameGuildBattleMapRequest Create( int guild_id )
	{
		return new GameGuildBattleMapRequest( guild_id );
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate,
	ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs,
		string stBaseURL )
	{
		string url = stBaseURL + "game/GuildBattleMap.do";
		WWWForm fields = new WWWForm();
		// The id is sent as its decimal string, so guild 42 becomes the form field guild_id=42.
		fields.AddField( "guild_id", guild_id.ToString() );

		ServerWebRequest req = new ServerWebRequest( url, fields, rspDelegate, rspErrDelegate,
			errmsgHandler, errmsgHandlerFatal, "GameGuildBattleMap", funcs );
		// Marks the request as needing an existing session.
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;

		return req;
	}

	public ServerWebRequest RequestFactory( ServerResponseDelegate rspDelegate,
		ServerResponseDelegate rspErrDelegate,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
		ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
		ServerWebRequestFunctions funcs )
	{
		return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs,
			NetworkContext.commonURL );
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameGuildBattleMapResponse();
	}
}
