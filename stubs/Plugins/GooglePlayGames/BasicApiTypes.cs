// Stand-ins for the Google Play Games plug-in's BasicApi types that the project's partial copy of
// the plug-in (src/GooglePlayGames) names but does not hold. Nothing calls into them: with no
// Play Games service, no status, stats, event or invitation is ever produced.
namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes
	{
	}

	public enum ResponseStatus
	{
	}

	public class PlayerStats
	{
	}
}

namespace GooglePlayGames.BasicApi.Events
{
	public interface IEvent
	{
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation
	{
	}
}

namespace GooglePlayGames.Native.PInvoke
{
	public class PlatformConfiguration
	{
	}
}
