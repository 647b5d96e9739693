/// <summary>
/// Holds string constants for server access: a service root address, a URL scheme, a version, two
/// user-agent strings and a login digest salt.
/// </summary>
public class ServerDef
{
	public const string rootURL_Service = "https://sim.example/socialsv/";

	public const string simSchema = "https://";

	public const string version = "3.4.0";

	public const string userAgent_SIM = "DORBETOR Web Client for SEN 2015";

	public const string userAgent_CHAT = "DORBETOR Web Client for SEN 2015";

	public const string simLoginDigestSalt = "xxxx";
}
