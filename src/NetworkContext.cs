/// <summary>
/// Static holder for the client's endpoint URLs, basic-auth credentials and network settings; each
/// string field stays empty until something assigns it. rootURL reads the GAME_SERVER_URL
/// environment variable first and falls back to its stored value, and the request builders in these
/// files build their URLs from commonURL. setAuthInfo replaces the user name and password together.
/// </summary>
public class NetworkContext
{
	public static bool expect100ContinueFlg;

	public static long rebootTime;

	public NetworkContext()
	{
	}

	public static string rootURL
	{
		// GAME_SERVER_URL, when set, takes the place of the fixed hosts the scenes assign.
		get { return System.Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? m_rootURL; }
		// The setter only changes m_rootURL, so while GAME_SERVER_URL is defined, a value set here
		// is not what the getter returns.
		set { m_rootURL = value; }
	}

	static string m_rootURL = string.Empty;

	/// <summary>
	/// Every request factory here appends its relative path to this value, so it must end with a
	/// slash; left empty, the URLs stay relative.
	/// </summary>
	public static string commonURL = string.Empty;

	public static string baseURL = string.Empty;

	public static string auctionURL = string.Empty;

	public static string chatURL = string.Empty;

	public static string assetURL = string.Empty;

	public static string noticeWebURL = string.Empty;

	public static string helpWebURL = string.Empty;

	public static string bannerWebURL = string.Empty;

	public static string tokushouWebURL = string.Empty;

	public static string policyWebURL = string.Empty;

	public static string bannerAssetURL = string.Empty;

	public static string pictureBookURL = string.Empty;

	public static string inviteURL = string.Empty;

	public static string contactURL = string.Empty;

	public static string updateURL = string.Empty;

	public static string creditURL = string.Empty;

	public static string pirateRankingURL = string.Empty;

	public static string publishment = string.Empty;

	public static string privacyPolicyWebURL = string.Empty;

	public static string adUseWebURL = string.Empty;

	public static string authUser = string.Empty;

	public static string authPassword = string.Empty;

	/// <summary>
	/// In milliseconds, so 45000 is 45 seconds.
	/// </summary>
	public static int timeoutMsec = 45000;

	/// <summary>
	/// Overwrites both credentials in one call, so a user name is never paired with a password from
	/// an earlier call.
	/// </summary>
	public static void setAuthInfo(string stUser, string stPassword)
	{
		NetworkContext.authUser = stUser;
		NetworkContext.authPassword = stPassword;
	}
}
