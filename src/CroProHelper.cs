/*
 * A static pass-through to CroPro. SendConfig stores the pid that the shorter SendShares overload
 * reuses, so SendConfig must run first. SendShares replaces the single callback slot on
 * CroProBehavior.Instance and passes that object's name to CroPro.
 */
using UnityEngine;

public static class CroProHelper {
    const string DEFINE_ERROR_CODE = "-1";
	static string Pid;

    public static void SendEvent()
	{
        CroPro.SendEvent();
    }

	public static void SendConfig(string pid)
	{
		Pid = pid;
        CroPro.SendConfig(Pid);
    }

	public static void SendPurchase(double price, string currency = "JPY")
	{
        CroPro.SendPurchase(price, currency);
    }

	public static void SendShares(string cpn, bool visibleDialog, System.Action<string, bool> callback)
	{
        SendShares(Pid, cpn, visibleDialog, callback);
    }

    public static void SendShares(string pid, string cpn, bool visibleDialog, System.Action<string, bool> callback)
	{
        // Assigning the slot replaces any earlier callback, so only the most recent SendShares
        // caller is notified.
        CroProBehavior.Instance.OnCroProCallback = (code, is_success) =>
        {
            if (callback != null)
            {
                callback(code, is_success);
            }
        };

        CroPro.SendShares(pid, cpn, visibleDialog, true, CroProBehavior.Instance.gameObject.name);
    }
}
