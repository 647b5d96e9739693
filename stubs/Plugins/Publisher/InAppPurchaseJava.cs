// Stands in for the publisher's native Android billing class InAppPurchase (reached through the
// engine stand-in's Java bridge, see stubs/UnityEngine/Android.cs), which InAppPurchaseControlJack
// creates before the store is used. There is no store: creating it sets nothing up; the C# bridge
// InAppPurchase answers every purchase unpaid.
namespace AndroidJava
{
	public static class InAppPurchase
	{
		public static void Create()
		{
		}
	}
}
