// Stand-in for the Tapjoy SDK's TapjoyUnity.TJPlacement: an ad placement. With no ad network no
// content ever arrives, so ShowContent shows nothing and no video completes or is dismissed.
using System;

namespace TapjoyUnity
{
	public class TJPlacement
	{
		public static event Action<TJPlacement> OnVideoComplete;
		public static event Action<TJPlacement> OnContentDismiss;

		string m_name;

		TJPlacement(string name)
		{
			m_name = name;
		}

		public static TJPlacement CreatePlacement(string name)
		{
			return new TJPlacement(name);
		}

		public void RequestContent()
		{
		}

		public void ShowContent()
		{
			UnityEngine.Debug.Log("TJPlacement " + m_name + ": no content to show");
		}
	}
}
