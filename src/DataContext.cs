/// <summary>
/// Static holders for server and client data version strings.
/// </summary>
public class DataContext
{
	public static string svDataVer = null;
	public static string clDataVer = null;
}
