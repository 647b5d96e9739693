/*
 * Lists the common text files for DataTextLoader, and keeps the loader alive across scene loads.
 */
using UnityEngine;
using System;

/// <summary>
/// ゲーム全体で使用するテキストロード
/// </summary>
public class CommonTextLoad : DataTextLoader
{
	/// <summary>
	/// Returns the array below itself, not a copy.
	/// </summary>
	public override string[] FileNames{ get{ return loadData;} }

	private string[] loadData = new string[]
	{ 
		"character_name_data.txt" ,
		"hero_levelup_shout_data.txt" ,
		"crew_skill_name_data.txt" ,
		"crew_skill_explanation_data.txt" ,
		"quest_achive_cond_data.txt" ,

		"landmark_text_data.txt" ,
		"map_title_data.txt" ,
		"ship_name_data.txt" ,
		"ship_explanation_data.txt" ,
		"ship_object_explanation_data.txt" ,
		"ship_type_text_data.txt" ,
		"unit_commu_serif_data.txt" ,
		"cl_opening_text_data.txt", 
		"chat_data.txt", 
		"cl_poster_get_method_text_data.txt",
	};

	protected override void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad( this );
		base.Awake();
	}
}
