// Stand-in for the Tapjoy SDK's TapjoyUnity.Tapjoy: the user id given to the ad network is kept;
// no ad network is reached.
namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static string UserID { get; private set; }

		public static void SetUserID(string userId)
		{
			UserID = userId;
		}
	}
}
