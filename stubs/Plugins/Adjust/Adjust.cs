// Stand-in for the Adjust SDK's com.adjust.sdk.Adjust: the tracker component with its settings.
// No tracking service is reached; tracked events are logged.
using UnityEngine;

namespace com.adjust.sdk
{
	public class Adjust : MonoBehaviour
	{
		public bool startManually;
		public bool eventBuffering;
		public bool sendInBackground;
		public bool launchDeferredDeeplink;
		public string appToken;
		public bool printAttribution;
		public AdjustLogLevel logLevel;
		public AdjustEnvironment environment;

		public static void trackEvent(AdjustEvent adjustEvent)
		{
			Debug.Log("Adjust.trackEvent " + adjustEvent.eventToken + " revenue " + adjustEvent.revenue + " " + adjustEvent.currency + " " + adjustEvent.transactionId);
		}
	}
}
