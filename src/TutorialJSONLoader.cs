/*
 * Loads tutorial JSON as a TextAsset from the downloaded data folder. GetSavePath builds the path,
 * so "intro" becomes Assets/Download/Data/Tutorial/intro.json. Load logs an error and returns null
 * when the resource is missing.
 */
using UnityEngine;

public static class TutorialJSONLoader
{
	/// <summary>
	/// チュートリアルのjsonデータが存在するパス
	/// </summary>
	const string TUTORIAL_JSON_PATH = "Assets/Download/Data/Tutorial";

	/// <summary>
	/// チュートリアルのjsonをロードする
	/// </summary>
	/// <param name="json">Json.</param>
	public static TextAsset Load(string json)
	{
		var path = GetSavePath(json);
		var resource = ResourceLoader.Load(path);

		if(resource == null){
			Debug.LogError(string.Format("[TutorialJSONLoader]jsonのロードに失敗しました.{0}",path));
			return null;
		}
		return (TextAsset)resource;
	}

	public static string GetSavePath(string json)
	{
		return string.Format("{0}/{1}.json",TUTORIAL_JSON_PATH, json);
	}
}
