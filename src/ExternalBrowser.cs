using UnityEngine;

/// <summary>
/// 外部ブラウザ起動用クラス
/// </summary>
public class ExternalBrowser
{
	private static AndroidJavaObject sm_AndroidPlugin = null;

	private static AndroidJavaObject AndroidPlugin
	{
		get
		{
			if (sm_AndroidPlugin == null)
			{
				AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				AndroidJavaClass androidPluginFactory = new AndroidJavaClass("jp.co.dorbetor.lanvania.jack.ExternalBrowserInterface");
				sm_AndroidPlugin = androidPluginFactory.CallStatic<AndroidJavaObject>("instance", activity);
			}
			return sm_AndroidPlugin;
		}
	}

	/// <summary>
	/// 外部ブラウザを起動する
	/// </summary>
	/// <param name="url"></param>
	public static bool OpenURL(string url)
	{
		// Always returns true; the result of the native call is not checked.
		AndroidPlugin.Call("openURL", url);
		return true;
	}

	/// <summary>
	/// 指定URLが開けるかどうかを判定する
	/// </summary>
	/// <param name="url"></param>
	/// <returns></returns>
	public static bool CanOpenURL(string url)
	{
		// Always true, whatever the URL.
		return true;
	}

	/// <summary>
	/// Android 用の ストア起動のURLを生成して ExternalBrowserを起動する
	/// </summary>
	/// <returns></returns>
	public static void LaunchAppDownloadPage()
	{
		// A market scheme URL opens the store listing for this package.
		string url = "market://details?id=" + BundleInfo.GetBundleIdentifier();
		ExternalBrowser.OpenURL(url);
	}
}
