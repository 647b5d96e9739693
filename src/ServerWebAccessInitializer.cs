/*
 * Builds the network objects once at startup. It creates a facade object under this object's
 * parent. Under the facade it adds one GameObject per server type, carrying a
 * ServerWebAccessControl and a ServerWebAccessManager wired together. Then this initializer
 * destroys itself.
 */
using UnityEngine;

// 通信クラスの初期化クラス
public class ServerWebAccessInitializer : MonoBehaviour {

	void Awake()
	{
		GameObject oWWWAccessFacadeObject = new GameObject("webaccess_facade");
		ServerWebRequestFacade oWWWAccessFacade = oWWWAccessFacadeObject.AddComponent<ServerWebRequestFacade>();
		oWWWAccessFacadeObject.transform.parent = transform.parent;

		// MAX_CLIENT equals INVALUE, which is 2, so the loop creates objects only for SIM and
		// CHAT.
		for(int i = 0; i < (int)SERVER_TYPE.MAX_CLIENT; ++i)
		{

			GameObject webAccessObject = new GameObject("webaccess_manager_"+((SERVER_TYPE)i).ToString());
			ServerWebAccessManager.ConfigParam configParam = new ServerWebAccessManager.ConfigParam();
			ServerWebAccessControl.ConfigParam controlConfigParam = new ServerWebAccessControl.ConfigParam();

			switch((SERVER_TYPE)i){
			case SERVER_TYPE.SIM:
				configParam.verbose = true;
				controlConfigParam.encryptParam = true;
				controlConfigParam.stUserAgent = "DORBETOR Web Client for SEN 2015";
				break;
			case SERVER_TYPE.CHAT:
				configParam.verbose = false;
				controlConfigParam.encryptParam = false;
				controlConfigParam.stUserAgent = "DORBETOR Web Client for SEN 2015";
				break;
			}


			// The control is initialised first because the manager's Init takes it as its
			// controller.
			ServerWebAccessControl webAccessControl = webAccessObject.AddComponent<ServerWebAccessControl>().Init((SERVER_TYPE)i, controlConfigParam);
			ServerWebAccessManager webAccessManager = webAccessObject.AddComponent<ServerWebAccessManager>().Init((SERVER_TYPE)i, webAccessControl, configParam);
			webAccessObject.transform.parent = oWWWAccessFacadeObject.transform;
		}
		Destroy( gameObject );
	}
}
