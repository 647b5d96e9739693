using UnityEngine;

/// <summary>
/// バンドル情報クラス
/// </summary>
public class BundleInfo
{
	private static UnityEngine.AndroidJavaObject sm_AndroidPlugin;
	
	private static UnityEngine.AndroidJavaObject AndroidPlugin
	{
		get {
			if (sm_AndroidPlugin == null) {
				UnityEngine.AndroidJavaClass unityPlayer = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer");
				UnityEngine.AndroidJavaObject activity = unityPlayer.GetStatic<UnityEngine.AndroidJavaObject>("currentActivity");
				UnityEngine.AndroidJavaClass androidPluginFactory = new UnityEngine.AndroidJavaClass("jp.co.dorbetor.lanvania.jack.BundleVersion");
				sm_AndroidPlugin = androidPluginFactory.CallStatic<UnityEngine.AndroidJavaObject>("instance", activity);
			}
			return sm_AndroidPlugin;
		}
	}

	public enum DateStyle
	{
		FULL,
		LONG,
		MEDIUM,
		SHORT,
	}

	static string	uuid_key = "__uuid__";

	/// <summary>
	/// VARにセットされている現在のビルドバージョンを取得
	/// </summary>
	/// <returns></returns>
	public static string GetBuildVersion()
	{
		return AndroidPlugin.Call<string>("VersionName");
	}

	/// <summary>
	/// 現在のUUIDを取得
	/// </summary>
	/// <returns></returns>
	public static string GetUUID()
	{
		string v = SystemFunction.LoadString(uuid_key, string.Empty);
		if(string.IsNullOrEmpty(v))
		{
			v = AndroidPlugin.Call<string>("getUUID").ToUpper();									// UUIDを大文字にして取得する
			SystemFunction.SaveString(uuid_key, v);
		}
		return v;
	}
	
	/// <summary>
	/// 引き受けられないユーザーは別のUUIDを発行して登録し直し
	/// </summary>
	/// <returns></returns>
	public static string GetAnotherUUID()
	{
		string v = AndroidPlugin.Call<string>("getRandomUUID").ToUpper();						// ランダム文字列
		SystemFunction.SaveString(uuid_key, v);
		return v;
	}

	/// <summary>
	/// 現在のバンドル識別子を取得
	/// </summary>
	/// <returns></returns>
	public static string GetBundleIdentifier()
	{
		return AndroidPlugin.Call<string>("PackageName");
	}

	/// <summary>
	/// 現在のバンドル名を取得
	/// </summary>
	/// <returns></returns>
	public static string GetBundleName()
	{
		string bi = GetBundleIdentifier();
		return bi.Substring(bi.LastIndexOf('.') + 1);
	}

	/// <summary>
	/// 登録されたUUID情報を削除（ＡＤＢ専用バージョン対応）
	/// </summary>
	public static void DeleteUUID()
	{
	}

	/// <summary>
	/// 現在のビルドリビジョンを取得
	/// </summary>
	public static string GetBuildRevision()
	{
		return BuildTime.BUILD_REVISION;
	}

	/// <summary>
	/// 現在のビルドブランチ名を取得
	/// </summary>
	public static string GetBuildBranch()
	{
#if UNITY_EDITOR
		return "UNITY_EDITOR";
#else	//UNITY_EDITOR
		return BuildTime.BUILD_BRANCH;
#endif	//UNITY_EDITOR
	}
}
