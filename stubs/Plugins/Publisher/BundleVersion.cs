// Stands in for the publisher's native Android plug-in class BundleVersion (reached through the
// engine stand-in's Java bridge, see stubs/UnityEngine/Android.cs): the installed package's version
// and name, and the device's UUID. There is no device: a UUID is made fresh, as a new install would.
namespace AndroidJava
{
	public class BundleVersion
	{
		public static BundleVersion instance(object activity)
		{
			return new BundleVersion();
		}

		public string VersionName()
		{
			return "3.4.0";
		}

		public string PackageName()
		{
			return "com.example.game";
		}

		public string getUUID()
		{
			return System.Guid.NewGuid().ToString();
		}

		public string getRandomUUID()
		{
			return System.Guid.NewGuid().ToString();
		}
	}
}
