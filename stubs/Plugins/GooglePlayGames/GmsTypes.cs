// Stand-ins for the Google Play Games plug-in's Java-binding classes (Com.Google.Android.Gms...)
// that the project's partial copy (src/Com/Google) names but does not hold. With no Play services
// nothing produces them.
namespace Com.Google.Android.Gms.Common.Api
{
	public class Status
	{
	}

	public class PendingResult<R>
	{
	}

	public class GoogleApiClient
	{
	}
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public class PlayerStats
	{
	}

	public class Stats_LoadPlayerStatsResultObject
	{
	}
}
