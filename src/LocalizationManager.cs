/*
 * Maps a numeric language setting to a code for Localization and loads the localization CSV from a
 * text resource.
 */
using UnityEngine;

public static class LocalizationManager
{
	public static void SetLanguage(int gamedef_language)
	{
		var str = string.Empty;
		switch(gamedef_language) {
		case 0: str = "JA"; break;
		case 1: str = "EN"; break;
		}
		Localization.language = str;
	}

	public static void LoadAssetBundle()
	{
		TextAsset textAsset = ResourceLoader.Load( "Assets/Download/Data/Localization_AssetBundle.txt" ) as TextAsset;
		Localization.LoadCSV( textAsset );
	}
}
