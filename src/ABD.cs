using System;
using System.Collections.Generic;
using UnityEngine;

public class ABD
{
	//저장할 Key와 data
	static int m_MajorVer	 = 0;				//!< Majorバージョン
	static int m_MinorVer	 = 0;				//!< Minorバージョン
	static int m_RevisionVer = 0;				//!< Revisionバージョン

	static PackData m_PackData = new PackData();	//!< パックデータ（デフォルトのパックデータ
	public static void Clear ()
	{
		m_PackData.Clear ();
		m_PackDictionary.Clear ();
		m_FileMD5.Clear();
		m_FileRevision.Clear();
	}

	public enum PHASE
	{
		NONE = 0,
		START,
		WAIT,
		SUCCESS,
		ERROR,
		FINISH
	}
	//string
	public const string	PATCH_SERVER_ID = "<PATCH_SERVER_ID>";			//!< URIアクセスID
	public const string	PATCH_SERVER_PW = "<PATCH_SERVER_PW>";			//!< URIアクセスPW
	public const string	PATCH_SERVER_INDIVIDUAL = "";	//!< アセットバンドルフォルダが特殊な場合 通常""

	public const string PATCH_SERVER_LANGUAGE_JAPANESE = "jp";	//!< 日本語ファイル
	public const string PATCH_SERVER_LANGUAGE_ENGLISH = "en";		//!< 英語ファイル

	public static string PATCH_SERVER_LANGUAGE
	{
		get
		{
			switch (SaveContext.language)
			{
				case 0: return PATCH_SERVER_LANGUAGE_JAPANESE;	//!< 日本語ファイル
				case 1: return PATCH_SERVER_LANGUAGE_ENGLISH;		//!< 英語ファイル
				default: return PATCH_SERVER_LANGUAGE_JAPANESE;
			}
		}
	}

	public const string PATCH_SERVER_PLATFORM_WINDOWS = "Windows";	//!< Windows
	public const string PATCH_SERVER_PLATFORM_OSX = "OSX";			//!< Mac OS X
	public const string PATCH_SERVER_PLATFORM_ANDROID = "Android";	//!< Android
	public const string PATCH_SERVER_PLATFORM_IOS = "iOS";			//!< Apple IOS
	public const string PATCH_SERVER_PLATFORM_WEBPLAYER = "WebPlayer";//!< WebPlayer
	public const string PATCH_SERVER_PLATFORM_WEBGL = "WebGL";		//!< WebGL

	public static string PATCH_SERVER_PLATFORM
	{
		get
		{
#if UNITY_EDITOR || UNITY_STANDALONE
			return PATCH_SERVER_PLATFORM_WINDOWS;
#elif UNITY_IPHONE
			return PATCH_SERVER_PLATFORM_IOS;
#elif UNITY_ANDROID
			return PATCH_SERVER_PLATFORM_ANDROID;
#elif UNITY_WEBPLAYER
			return PATCH_SERVER_PLATFORM_WEBPLAYER;
#elif UNITY_WEBGL
			return PATCH_SERVER_PLATFORM_WEBGL;
#else
			return PATCH_SERVER_PLATFORM_WINDOWS;
#endif
		}
	}
	public static string PATCH_SERVER_URL
	{
		get
		{
			if (string.IsNullOrEmpty(ABD.PATCH_SERVER_INDIVIDUAL))
			{
				return NetworkContext.assetURL 
					+ ABD.PATCH_SERVER_LANGUAGE + "/"
					+ ABD.PATCH_SERVER_PLATFORM + "/" 
					+ BuildTime.ASSETBUNDLE_VERSION + "/";
			}
			return NetworkContext.assetURL  
				+ ABD.PATCH_SERVER_INDIVIDUAL + "/" 
				+ ABD.PATCH_SERVER_LANGUAGE + "/" 
				+ ABD.PATCH_SERVER_PLATFORM + "/";
		}
	}
	public const string VERSION_TEXT_FILE = "VersionAssetBundleFiles.txt";	//!< 旧バージョンファイル
	public static string[] DOWNLOAD_TEXT_FILE = { "DownloadAssetBundleFiles", "DownloadAssetBundleFilesSub" };	//!< 更新ファイル
	public const string FILE_TYPE_ASSET		 = "asset";		//!< アセットバンドル
	public const string FILE_TYPE_RAWDATA	 = "rawdata";	//!< テキストデータバンドル
	public const string FILE_TYPE_SCENE		 = "scene";		//!< シーンバンドル
	public const string FILE_TYPE_PACK		 = "pack"; 		//!< バングルされてるデータ

	//Get Dictionary/////////////////////////////////////////////////////////////
	public static PackData Pack
	{	
		get
		{
			return m_PackData;
		}
	}
	public static List<DownloadData> Data
	{
		get{return m_PackData.data_list;}
		set{m_PackData.data_list = value;}
	}
	public static int MajorVer
	{
		get{return ABD.m_MajorVer;}
		set{ABD.m_MajorVer = value;}
	}
	public static int MinorVer
	{
		get{return ABD.m_MinorVer;}
		set{ABD.m_MinorVer = value;}
	}
	public static int RevisionVer
	{
		get{return ABD.m_RevisionVer;}
		set{ABD.m_RevisionVer = value;}
	}
	public static Dictionary<string, DownloadData> DataDictionary
	{
		get{return m_PackData.data_dic;}
		set{m_PackData.data_dic = value;}
	}
	public static Dictionary<string, List<DownloadData> > DirectoryDictionary
	{
		get{return m_PackData.directory_dic;}
		set{m_PackData.directory_dic = value;}
	}
	public static Dictionary<string, List<DownloadData> > CategoryDictionary
	{
		get{return m_PackData.category_dic;}
		set{m_PackData.category_dic = value;}
	}
	public static Dictionary<string, List<DownloadData> > TagDictionary
	{
		get{return m_PackData.tag_dic;}
		set{m_PackData.tag_dic = value;}
	}
	static Dictionary<string, PackData> m_PackDictionary = new Dictionary<string, PackData> ();
	public static Dictionary<string, PackData> PackDictionary
	{
		get{ return ABD.m_PackDictionary; }
		set{ ABD.m_PackDictionary = value; }
	}
	static Dictionary<string, string> m_FileMD5 = new Dictionary<string, string> ();
	public static Dictionary<string, string> FileMD5
	{
		get{ return ABD.m_FileMD5; }
		set{ ABD.m_FileMD5 = value;}
	}
	static Dictionary<string, int> m_FileRevision = new Dictionary<string, int> ();
	public static Dictionary<string, int> FileRevision
	{
		get{ return ABD.m_FileRevision; }
		set{ ABD.m_FileRevision = value;}
	}

	//戻り値ありメソッド///////////////////////////////////////////////////////
	//! パスからDictionaryを指してもらう
	//! @param	key (string)	指定したいPATH
	//! @retval	(DownloadData)	ここに返ってくる
	public static DownloadData GetDataFullPath( string path )
	{
		if ( DataDictionary.ContainsKey( path ) )
		{
			return DataDictionary[path];
		}

		foreach( PackData pack in PackDictionary.Values )
		{
			if ( pack.data_dic.ContainsKey( path ) )
			{
				return pack.data_dic[path];
			}
		}
		return null;
	}

	//! パスからDictionaryを指してもらう
	//! @param	key (string)	指定したいPATH
	//! @retval	(DownloadData)	ここに返ってくる
	public static bool IsDataExist( string path )
	{
		if ( DataDictionary.ContainsKey( path ) )
		{
			return true;
		}

		foreach( PackData pack in PackDictionary.Values )
		{
			if ( pack.data_dic.ContainsKey( path ) )
			{
				return true;
			}
		}
		return false;
	}

	// ダウンロードテキストファイルを指すパス
	public static string GetDownloadTextDirPath()
	{
		return "Assets/Resources/";
	}

	// DataPath
	static string m_DataPath = null;
	static string m_ReadDataPath = null;

	static public void ClearDataPath()
	{
		m_DataPath = null;
	}
	
	// Dataパス取得
	// ダウンロードしたファイルの格納場所
	static string GetDownloadRelPath()
	{
		if (m_DataPath != null) {
			return m_DataPath;
		}

		switch ( Application.platform ){
		case RuntimePlatform.OSXEditor:
		default:
			m_DataPath = "/../AssetBundles/";
			break;
		case RuntimePlatform.OSXWebPlayer:
		case RuntimePlatform.WindowsWebPlayer:
			m_DataPath = "/StreamingAssets/";
			break;
		case RuntimePlatform.OSXPlayer:
		case RuntimePlatform.WindowsPlayer:
			m_DataPath = Application.persistentDataPath + "/StreamingAssets/";
			break;
			// iPhone
		case RuntimePlatform.IPhonePlayer:
			m_DataPath = Application.temporaryCachePath+ "/";
			break;
			// Android
		case RuntimePlatform.Android:
			m_DataPath = Application.temporaryCachePath+ "/";
			break;
		}
		
		return m_DataPath;
	}
	
	// Dataパス取得 読み込みディレクトリ取得
	// ダウンロードしたファイルの格納場所
	static string GetDataReadRelPath()
	{
		if (m_ReadDataPath != null) {
			return m_ReadDataPath;
		}

		switch ( Application.platform ){
		case RuntimePlatform.OSXEditor:
		default:
			m_ReadDataPath = "/../AssetBundles/";
			break;
		case RuntimePlatform.OSXWebPlayer:
		case RuntimePlatform.WindowsWebPlayer:
			m_ReadDataPath = "/StreamingAssets/";
			break;
		case RuntimePlatform.OSXPlayer:
		case RuntimePlatform.WindowsPlayer:
			m_ReadDataPath = "/StreamingAssets/";
			break;
			// iPhone
		case RuntimePlatform.IPhonePlayer:
			m_ReadDataPath = Application.temporaryCachePath+ "/";
			break;
			// Android
		case RuntimePlatform.Android:
			m_ReadDataPath = Application.temporaryCachePath+ "/";
			break;
		}
		
		return m_ReadDataPath;
	}

	// 書き出しパス取得
	// サーバからダウンロード時の書き出し場所
	public static string GetAssetDownloadPath()
	{
		if ( Application.platform == RuntimePlatform.WindowsEditor ||
		     Application.platform == RuntimePlatform.OSXEditor )
		{
			return Application.dataPath + GetDownloadRelPath();
		}
		return GetDownloadRelPath();
	}

	//ロードで指すパス取得
	public static string GetFileLoadPath()
	{
		if ( Application.platform == RuntimePlatform.WindowsEditor ||
		    Application.platform == RuntimePlatform.OSXEditor )
		{
			return Application.dataPath + GetDownloadRelPath();
		}
		else if (Application.platform == RuntimePlatform.WindowsPlayer ||
		         Application.platform == RuntimePlatform.OSXPlayer)
		{
			return Application.persistentDataPath + ABD.GetDataReadRelPath();
		}
		return GetDataReadRelPath();
	}
	
	//WWW専用　データのパスを取得
	public static string GetWWWDataPath()
	{
		if (Application.platform == RuntimePlatform.WindowsWebPlayer ||
		         Application.platform == RuntimePlatform.OSXWebPlayer)
		{
			return Application.persistentDataPath + GetDataReadRelPath();
		}
		else if ( Application.platform == RuntimePlatform.WindowsEditor ||
		          Application.platform == RuntimePlatform.OSXEditor )
		{
			return "file://" + Application.dataPath + GetDataReadRelPath();
		}
		else if ( Application.platform == RuntimePlatform.WindowsPlayer )
		{
			return "file:///" + Application.persistentDataPath + GetDataReadRelPath();
		}
		else if ( Application.platform == RuntimePlatform.OSXPlayer )
		{
			return "file://" + Application.persistentDataPath + GetDataReadRelPath();
		}
		return "file://" + GetDataReadRelPath();
	}
	
	// 自動でパスのプラットフォーム制御を行います
	public static string ConvertPlatformName( string path )
	{
		switch ( Application.platform ){
			// Windows
		case RuntimePlatform.OSXEditor:
		case RuntimePlatform.WindowsEditor:
		case RuntimePlatform.WindowsPlayer:
		case RuntimePlatform.WindowsWebPlayer:
		case RuntimePlatform.OSXPlayer:
		case RuntimePlatform.XBOX360:
		case RuntimePlatform.PS3:
		default:
			return path.Replace("{platform}","Win");
			// iPhone
		case RuntimePlatform.IPhonePlayer:
			return path.Replace("{platform}",ABD.PATCH_SERVER_PLATFORM_IOS);
			// Android
		case RuntimePlatform.Android:
			return path.Replace("{platform}",ABD.PATCH_SERVER_PLATFORM_ANDROID);
		}
	}
}
