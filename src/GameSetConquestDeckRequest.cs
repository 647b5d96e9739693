/*
 * Builds the request that saves a conquest deck. It sends ship ids, hero ids, a sortie index, a
 * base number, a fighting power value and a defense flag. Create captures all six values. The
 * constructor registers RequestFactory and ResponseFactory in the inherited delegates.
 * RequestFactory passes NetworkContext.commonURL to RequestFactory_Common, which writes every
 * field into the form for game/SetConquestDeck.do. ResponseFactory creates the field-less
 * GameSetConquestDeckResponse.
 */
using UnityEngine;

public class GameSetConquestDeckRequest : ServerWebRequestFunctions {

    /// <summary>
    /// These three are strings and are sent exactly as given. Any joining of several ids into one
    /// value must happen before Create is called.
    /// </summary>
    public string user_ship_id;
    public string user_hero_id;
    public string sortie_index;
    public int base_no;
    public int fighting_power;
    public int is_defense;

    /// <summary>
    /// The constructor is private; Create is the sole entry point. The public fields can still be
    /// changed before the factory reads them.
    /// </summary>
    private GameSetConquestDeckRequest(string user_ship_id, string user_hero_id, string sortie_index, int base_no, int fighting_power, int is_defense) {
		ReqFactoryDelegate	= RequestFactory;
		RespFactoryDelegate	= ResponseFactory;
        this.user_ship_id = user_ship_id;
        this.user_hero_id = user_hero_id;
        this.sortie_index = sortie_index;
        this.base_no = base_no;
        this.fighting_power = fighting_power;
        this.is_defense = is_defense;
    }
    public static GameSetConquestDeckRequest Create(string user_ship_id, string user_hero_id, string sortie_index, int base_no, int fighting_power, int is_defense) {
        return new GameSetConquestDeckRequest(user_ship_id, user_hero_id, sortie_index, base_no, fighting_power, is_defense);
    }

    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate 		rspDelegate,
	                               				  ServerResponseDelegate 		rspErrDelegate,
	                               				  ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	                               				  ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
	                               				  ServerWebRequestFunctions	    funcs,
                                                  string stBaseURL)
    {
		// With a base of "api/", this gives "api/game/SetConquestDeck.do". No separator is
		// inserted.
		string urlCmd = stBaseURL + "game/SetConquestDeck.do"; 

		WWWForm form = new WWWForm();
        // The string fields are added as they are, and the three int fields follow as decimal
        // text. For example, fighting_power 1500 is sent as "1500" and is_defense 1 as "1".
        form.AddField("user_ship_id", user_ship_id);
        form.AddField("user_hero_id", user_hero_id);
        form.AddField("sortie_index", sortie_index);
        form.AddField("base_no", base_no.ToString());
        form.AddField("fighting_power", fighting_power.ToString());
        form.AddField("is_defense", is_defense.ToString());

        // The name "GameSetConquestDeck" matches the __type set in GameSetConquestDeckResponse.
        ServerWebRequest req = new ServerWebRequest
		(
			urlCmd, form, 
			rspDelegate, 
			rspErrDelegate, 
			errmsgHandler, 
			errmsgHandlerFatal,
			"GameSetConquestDeck",
			funcs
		);
        req.sessionExist = true;
        req.ServerType = SERVER_TYPE.SIM;
        return req;
    }
    public ServerWebRequest RequestFactory(ServerResponseDelegate 		rspDelegate,
	                                       ServerResponseDelegate 		rspErrDelegate,
	                                       ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
	                                       ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
	                                       ServerWebRequestFunctions	funcs)
    {
        return RequestFactory_Common( rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL );
    }

    public static ServerWebResponse ResponseFactory() {
        return new GameSetConquestDeckResponse();
    }
}
