/*
 * Sends one deck's settings to game/SetDeck.do and parses a reply with no fields of its own. The
 * seven constructor arguments are copied into public fields. RequestFactory_Common later writes
 * them to the form in a fixed order, converting the ints with ToString and passing the strings as
 * given. The response side follows the same delegate and ParseResponse pattern as the other calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/** リクエスト */
public class GameSetDeckRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// The "" and 0 defaults never reach the form, because the only constructor overwrites every
	/// field.
	/// </summary>
	public int no = 0;
	public int type = 0;
	public string name = "";
	public string user_ship_id_1 = "";
	public string user_hero_id_1 = "";
	public string sortie_index_1 = "";
	public int is_defense = 0;

	private GameSetDeckRequest( int no, int type, string name, string user_ship_id_1, string user_hero_id_1, string sortie_index_1, int is_defense )
	{
		this.ReqFactoryDelegate = new ServerWebRequestFunctions.ServerWebRequestFactoryDelegate(RequestFactory);
		this.RespFactoryDelegate = new ServerWebRequestFunctions.ServerResponseFactoryDelegate(ResponseFactory);
		this.no = no;
		this.type = type;
		this.name = name;
		this.user_ship_id_1 = user_ship_id_1;
		this.user_hero_id_1 = user_hero_id_1;
		this.sortie_index_1 = sortie_index_1;
		this.is_defense = is_defense;
	}

	public static GameSetDeckRequest Create( int no, int type, string name, string user_ship_id_1, string user_hero_id_1, string sortie_index_1, int is_defense )
	{
		return new GameSetDeckRequest( no, type, name, user_ship_id_1, user_hero_id_1, sortie_index_1, is_defense );
	}

	public ServerWebRequest RequestFactory_Common( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string url = stBaseURL + "game/SetDeck.do";
		// For example, no 2, type 1 and is_defense 0 become the form values "2", "1" and "0". The
		// name and the three _1 strings are added without conversion.
		WWWForm form = new WWWForm();
		form.AddField("no", no.ToString());
		form.AddField("type", type.ToString());
		// These strings reach the form exactly as the caller built them; no checking is done here.
		form.AddField("name", name);
		form.AddField("user_ship_id_1", user_ship_id_1);
		form.AddField("user_hero_id_1", user_hero_id_1);
		form.AddField("sortie_index_1", sortie_index_1);
		form.AddField("is_defense", is_defense.ToString());
		ServerWebRequest req = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GameSetDeck", funcs);
		req.sessionExist = true;
		req.ServerType = SERVER_TYPE.SIM;
		return req;
	}

	public ServerWebRequest RequestFactory( ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Reads NetworkContext.commonURL when invoked, so the base in effect at that moment is
		// used.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new GameSetDeckResponse();
	}
}

/** レスポンス */
public class GameSetDeckResponse : ServerWebResponse
{

	/* コンストラクタ */
	public GameSetDeckResponse()
	{
		__type = "GameSetDeck";
	}

	public override IEnumerator ParseResponse( Dictionary<string, object> dictionary )
	{
		IEnumerator enumerator = ServerResponseParseHelper.ParseClass_GameSetDeckResponse(dictionary, this);
		// Exceptions from the helper's MoveNext are passed to SetException and end the loop. yield
		// return stays outside the try because C# forbids it in a try with a catch.
		while(true) {
			try {
				if(!enumerator.MoveNext())
					break;
			}
			catch(System.Exception ex) {
				SetException(ex);
				break;
			}
			yield return enumerator;
		}
	}
}
