/*
 * Resolves asset paths to objects. A path under Assets/Resources/ is turned into a Resources.Load
 * name; any other path goes to AssetBundleData.Load, because NeedDownloadData always returns true.
 * Instantiate and GetRawFilePath reuse the same prefix test.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// リソースデータがResourcesにあるかAssetBundleにあるかなので
/// 。あるほうから読み込んできてくれる便利君
/// </summary>
public class ResourceLoader{
	
    const string resourcePath_ = "Assets/Resources/";
	
	/// ダウンロードモードかを取得する. true: モバイルデータDL利用 false: RAWデータビルド使用
	public static bool NeedDownloadData{
		get{ return true; }
	}
	
	/// ファイルを判定する. （ true： AssetBundleから読み込む / false：Resourcesから読み込む ）
	public static bool IsAssetBundle( string file ){
		if( !file.StartsWith(resourcePath_) && NeedDownloadData ){
			return true;
		}
		return false;
	}
	
	public static UnityEngine.Object Load( string file ){
			
		UnityEngine.Object ret;
		
		if( file.StartsWith(resourcePath_) ){
			
			// Worked example: "Assets/Resources/ui/icon.png" has directory "Assets/Resources/ui",
			// which is longer than the 17-character prefix, so dir is "ui" and the name is
			// "ui/icon". For "Assets/Resources/icon.png" the directory is not longer, so dir stays
			// empty and the name is "icon".
			string path = Path.GetDirectoryName( file );
			string dir = ( !string.IsNullOrEmpty(path) && path.Length > resourcePath_.Length ) ?
					 		path.Substring( resourcePath_.Length ) : string.Empty;
			string filename = Path.GetFileNameWithoutExtension( file );
			string name = ( dir.Length > 0 ) ? dir + "/" + filename : filename;

			ret = Resources.Load( name, typeof(UnityEngine.Object) );
			
		}else if(!NeedDownloadData){
			
			ret = null;
			
		}else{
			
			ret = AssetBundleData.Load(file);
		}
		
		return ret;
	}
	
	public static UnityEngine.Object Instantiate( string file ){
		
		UnityEngine.Object ret = Load(file);
		
		if( ret == null ){
			return null;	
		}
		
		return UnityEngine.Object.Instantiate(ret);
	}
	
	// path をアセットパス( Assets/Resources/xxxx.txt 等 ) から File.ReadAllBytes に渡せるパスに変換する.
	public static string GetRawFilePath( string path ){
		
		string rawpath = string.Empty;
		
		// For Resources paths this returns the same extensionless, Resources-relative name that
		// Load builds, not a file path.
		if( path.StartsWith(resourcePath_) ){
			
			string dirpath = Path.GetDirectoryName(path);
			string dir = ( !string.IsNullOrEmpty(dirpath) && dirpath.Length > resourcePath_.Length ) ?
					 		dirpath.Substring( resourcePath_.Length ) : string.Empty;
			string filename = Path.GetFileNameWithoutExtension(path);
			rawpath = ( dir.Length > 0 ) ? dir + "/" + filename : filename;
			
		}else if(!NeedDownloadData){
		
			rawpath = Application.dataPath+"/../"+path;
			
		}else{
			
			rawpath = ABD.GetFileLoadPath() + path;
			
		}
		
		return rawpath;
	}
}
