// Stand-in for the Tapjoy SDK's TapjoyUnity.Tapjoy: no ad network is reached, so the user id given
// to it goes nowhere.
namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static void SetUserID(string userId)
		{
		}
	}
}
