/*
 * Defines the common tables loaded for the whole game, as file names mapped to record types.
 * DataTableLoader reads each file and parses it into records of that type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ゲーム全体で使用するテーブルロード
/// </summary>
public class CommonTblLoad : DataTableLoader
{
	/// <summary>
	/// Each key is a file under DataPath. Each type must be a BinaryData with a parameterless
	/// constructor, and a type may appear only once.
	/// </summary>
	private Dictionary<string, System.Type> datas = new Dictionary<string, System.Type>()
	{
		{ "ui_dialog_data.txt" , typeof(UIDialogData) } ,
		{ "character_data.txt" , typeof(CharacterData) } ,
		{ "voice_data.txt" , typeof(VoiceData) } ,
		{ "crew_accessory_data.txt" , typeof(CrewAccessoryData) } ,

		{ "map_series_data.txt" , typeof(MapSeries) } ,
		{ "landmark_data.txt", typeof(ClLandmarkData) },
		{ "landmark_level_data.txt", typeof(ClLandmarkLevelData) },

		{ "item_data.txt" , typeof(ClItemData) } ,
		{ "help_explain.txt" , typeof(HelpExplainTex) } ,
		{ "map_area_data.txt" , typeof(MapArea) } ,
		{ "ship_object_info_data.txt" , typeof(ShipObjectInfoData) } ,
		{ "tutorial_unlock_condition.txt" , typeof(TutorialUnlockCondition) } ,
		{ "tutorial_unlock_condition_2.txt" , typeof(TutorialUnlockCondition2) } ,
		{ "color_type_data.txt" , typeof(ColorTypeData) } ,
		{ "item_tagicon_name_data.txt" , typeof(IconTagData) } ,
		{ "league_data.txt" , typeof(ClLeagueData) } ,
		{ "tapjoy_settings_data.txt" , typeof(TapjoySettingsData) } ,
	};

	public override Dictionary<string, System.Type> DataDefine { get { return this.datas; } }

	protected override void Awake()
	{
		// Kept alive across scene loads. base.Awake then registers the loader with
		// DataTableManager.
		UnityEngine.Object.DontDestroyOnLoad( this );
		base.Awake();
	}
}
