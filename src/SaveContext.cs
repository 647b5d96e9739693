/*
 * Static properties that save and load the login account, login world and language through
 * SystemFunction, each under its own string key.
 */
using UnityEngine;

public class SaveContext
{
	public static System.Action<string> onLoginAccountUpdated;

	private static readonly string keyLoginAccount = "login_account";
	
	private static readonly string keyLoginWorld = "login_world";

	private static readonly string keyLanguage = "use_language";

	public static string loginAccount
	{
		get
		{
			return SystemFunction.LoadString(keyLoginAccount, string.Empty);
		}

		set
		{
			SystemFunction.SaveString(keyLoginAccount, value);

			// Subscribers are told after the value is saved, on every set, even when the value did
			// not change.
			if (onLoginAccountUpdated != null) {
				onLoginAccountUpdated(value);
			}
		}

	}
	
	public static int loginWorld
	{
		get
		{
			// -1 means no world has been saved yet.
			return SystemFunction.LoadInt(keyLoginWorld, -1);
		}

		set
		{
			SystemFunction.SaveInt(keyLoginWorld, value);
		}
	}

	public static int language {
		get {
			int def = 0;
			// Both listed languages map to 0, the same as the initial value, so the default is 0
			// for every system language.
			switch(Application.systemLanguage) {
			case SystemLanguage.English:			def = 0;	break;
			case SystemLanguage.Japanese:			def = 0;	break;
			}
			return SystemFunction.LoadInt(keyLanguage, def);
		}

		set {
			SystemFunction.SaveInt(keyLanguage, value);
		}
	}
}
