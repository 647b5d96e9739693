/*
 * Copies a string to the device clipboard through an Android plugin object. The property fetches
 * the plugin from the UnityPlayer's current activity on first use, caches it in the static field,
 * and every later call reuses it.
 */
using UnityEngine;

/// <summary>
/// クリップボード制御用クラス（インスタンスなし/static のみでの運用とする）
/// </summary>
public class Clipboard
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
				AndroidJavaClass androidPluginFactory = new AndroidJavaClass("jp.co.dorbetor.lanvania.jack.ClipboardInterface");
				sm_AndroidPlugin = androidPluginFactory.CallStatic<AndroidJavaObject>("instance", activity);
			}
			return sm_AndroidPlugin;
		}
	}

	/// <summary>
	/// クリップボードに文字列を保存する
	/// </summary>
	public static void SetTextToClipboard(string str)
	{
		AndroidPlugin.Call("setTextToClipBoard", str);
	}
}
