// Stand-in for the publisher's native bridge CroPro (cross-promotion). No promotion service is
// reached: events, config and purchases are dropped, and a share request is answered with a
// failure code (anything but "0") to the named object's onCroProCallBack.
using UnityEngine;

public static class CroPro
{
	const string ERROR_CODE = "-1";

	public static void SendEvent()
	{
	}

	public static void SendConfig(string pid)
	{
	}

	public static void SendPurchase(double price, string currency)
	{
	}

	public static void SendShares(string pid, string cpn, bool visibleDialog, bool callback, string listenerName)
	{
		GameObject listener = GameObject.Find(listenerName);
		if (listener != null)
		{
			listener.SendMessage("onCroProCallBack", ERROR_CODE);
		}
	}
}
