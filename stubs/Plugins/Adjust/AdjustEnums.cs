// Stand-in for the Adjust SDK's com.adjust.sdk.AdjustLogLevel and AdjustEnvironment settings.
namespace com.adjust.sdk
{
	public enum AdjustLogLevel
	{
		Suppress,
	}

	public enum AdjustEnvironment
	{
		Production,
	}
}
