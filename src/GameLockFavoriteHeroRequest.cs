/// <summary>
/// Sets the lock flag of heroes; the two arrays pair up by index.
/// </summary>
public class GameLockFavoriteHeroRequest : ServerWebRequestFunctions
{
	public long[] user_hero_id;
	public int[] is_locked;

	private GameLockFavoriteHeroRequest(long[] user_hero_id, int[] is_locked)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.user_hero_id = user_hero_id;
		this.is_locked = is_locked;
	}

	public static GameLockFavoriteHeroRequest Create(long[] user_hero_id, int[] is_locked)
	{
		return new GameLockFavoriteHeroRequest(user_hero_id, is_locked);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string stUrl = stBaseURL + "game/LockFavoriteHero.do";
		UnityEngine.WWWForm qs = new UnityEngine.WWWForm ();
		// One field per element under the same key; a null or empty array sends nothing.
		if (user_hero_id != null) {
			foreach (var v in user_hero_id) {
				qs.AddField ("user_hero_id", v.ToString());
			}
		}
		// One field per element under the same key; a null or empty array sends nothing.
		if (is_locked != null) {
			foreach (var v in is_locked) {
				qs.AddField ("is_locked", v.ToString());
			}
		}
		ServerWebRequest sendreq = new ServerWebRequest (stUrl, qs, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameLockFavoriteHero", funcs);
		sendreq.sessionExist = true;
		sendreq.ServerType = SERVER_TYPE.SIM;
		return sendreq;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameLockFavoriteHeroResponse();
	}
}
