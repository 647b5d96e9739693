// Stand-in for the publisher's native bridge AppPreference: hands settings (store key, push and
// Atom reward settings) to the native plug-ins. There are no native plug-ins, so nothing is kept.
public static class AppPreference
{
	public static void SetIAPDef(string licenseKey)
	{
	}

	public static void SetPnoteDef(string appId, string senderId, string secretKey, string noahId)
	{
	}

	public static void SetAtomDef(string customScheme, string playbitScheme, string prefsKey, string delimiter)
	{
	}
}
