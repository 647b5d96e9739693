///
/// CRI AtomをUnityで使うための機能群。
/// 
/// CriAtomSourceの生成にはcueSheetの設定が必須なため、未定義時には
/// 「Error] ACF has not been registered. (code: 118062)」とエラーが発生する。
///
using UnityEngine;
using System.IO;
using System;
using System.Collections.Generic;

public class CriAtomWrapper
{
#if UNITY_EDITOR_WIN
 	// Cue Sheetはダウンロード領域の Sounds に配置する
	const string	DATA_PATH		 = "Assets/Download/Sounds/"; // @@change EmbeddedResources
#else
	// Cue Sheetはダウンロード領域の Sounds に配置する
	const string	DATA_PATH		 = "Assets/Download/Sounds/"; // @@change EmbeddedResources

#endif // UNITY_EDITOR_WIN

	// Cue Sheet格納ファイル
	const string	EXT_ACB			 = ".acb";
	const string	EXT_AWB			 = ".awb";


#if !CRI_USE_ACB_DATA

	static bool mInitialiazed = false;

	static TextAsset s_acb_data_bgm = null; // CRI_USE_ACB_DATA時のbgmのマネージメント用
	static TextAsset s_acb_data_se = null; // CRI_USE_ACB_DATA時のseのマネージメント用

	// ROMサウンドとして流してよいCue一覧
	static List<string> m_rom_sound_cue = new List<string>();

	// プラットフォームごとのデータ格納フォルダ
	static string ENVNAME
	{
		get { return "Android/"; }
	}

	/// <summary>
	/// cute sheetの	初期化
	/// ・SEやBGMによってcacheをひとまとめにしてあるとメモリが足りないので、加工している。
	/// ・複数回読む込む必要があるので初期化時に設定できない。
	/// </summary>
	public static bool InitializeACF()
	{

		// INTERNET_RESOURCES
		if( !mInitialiazed )
		{
			string acf_path = ResourceLoader.GetRawFilePath("Assets/Download/Sounds/Jack_Audio.acf"); // @@change EmbeddedResources
			if(File.Exists( acf_path )){
				CriAtomEx.RegisterAcf(null, acf_path);
				mInitialiazed = true;
			}
		}

		return mInitialiazed;
	}

	public static void SetCurrentVolume()
	{
		SetSEMute(!OptionContext.enableSE);
		SetSEVolume(((float)OptionContext.volumeSE) / ((float)OptionContext.VOLUME_MAX));

		SetBGMMute(!OptionContext.enableBGM);
		SetBGMVolume(((float)OptionContext.volumeBGM) / ((float)OptionContext.VOLUME_MAX));
	}

	/// <summary>
	/// Cue Sheet の読込み
	/// <param name="bgm_name">Cue Sheetの名前</param>
	/// </summary>
	public static bool LoadBGM( string bgm_name )
	{   
		string cueSheetName = bgm_name;
		string acb_path = DATA_PATH + "Bgm/" + ENVNAME+ bgm_name + EXT_ACB;
		string awb_path = DATA_PATH + "Bgm/" + ENVNAME+ bgm_name + EXT_AWB;
		DownloadData dd = ABD.GetDataFullPath(acb_path);
		if(dd != null)
		{
			dd.CheckState();
			if (dd.Exists && CriAtom.GetCueSheet(cueSheetName) == null) 
			{
				string m_acb_path = ResourceLoader.GetRawFilePath(acb_path);
				string m_awb_path = ResourceLoader.GetRawFilePath(awb_path);
				CriAtom.AddCueSheet(cueSheetName, m_acb_path, m_awb_path,null);
			}
		}

		return (CriAtom.GetCueSheet(cueSheetName) != null);
	}
	
	/// <summary>
	/// bgmのアンロード
	/// </summary>
	public static void UnloadBGM( string bgm_name )
	{
		string cueSheetName = bgm_name;
		CriAtom.RemoveCueSheet(cueSheetName);
		s_acb_data_bgm = null;
	}
	
	/// <summary>
	/// Cue Sheet の読込み
	/// <param name="se_name">Cue Sheetの名前</param>
	/// </summary>
	public static bool LoadSE( string se_name )
	{   
		string cueSheetName = se_name;
		string acb_path = DATA_PATH + "Se/" + ENVNAME+ se_name + EXT_ACB;
		string awb_path = DATA_PATH + "Se/" + ENVNAME+ se_name + EXT_AWB;

		DownloadData dd = ABD.GetDataFullPath(acb_path);
		if(dd != null)
		{
			dd.CheckState();
			if (dd.Exists && CriAtom.GetCueSheet(cueSheetName) == null) 
			{
				string m_acb_path = ResourceLoader.GetRawFilePath(acb_path);
				string m_awb_path = ResourceLoader.GetRawFilePath(awb_path);
				CriAtom.AddCueSheet(cueSheetName, m_acb_path, m_awb_path,null);
			}
		}

		return (CriAtom.GetCueSheet(cueSheetName) != null);
	}
	
	/// <summary>
	/// seのアンロード
	/// </summary>
	public static void UnloadSE( string se_name )
	{
		string cueSheetName = se_name;
		CriAtom.RemoveCueSheet(cueSheetName);
		s_acb_data_se = null;
	}

	/// <summary>
	/// ROMサウンドの読込み※指定数しか流さない想定
	/// <param name="rom_name">Cue Sheetの名前</param>
	/// </summary>
	public static bool LoadROM( string rom_name )
	{   
		string cueSheetName = rom_name;
		if(CriAtom.GetCueSheet(cueSheetName) == null){
			// BGM用であるが流れる音楽を限定するため管理しやすいように別ファイル
			string acb_path = "Sounds/" + rom_name + EXT_ACB;
			string awb_path = "Sounds/" + rom_name + EXT_AWB;
			CriAtom.AddCueSheet(cueSheetName, acb_path, awb_path,null);
			
			// 流してよいCue一覧
			m_rom_sound_cue.Clear();
			m_rom_sound_cue.Add("MAIN_01"); // タイトル画面
			m_rom_sound_cue.Add("BTL_34"); // 初回戦闘サウンド
			// ガチャ・スカウト演出 用音楽 
			m_rom_sound_cue.Add("SIM_09");
			m_rom_sound_cue.Add("SIM_10");
			m_rom_sound_cue.Add("SIM_13");
			m_rom_sound_cue.Add("SIM_15");
			m_rom_sound_cue.Add("SIM_18");
		}
		return (CriAtom.GetCueSheet(cueSheetName) != null);
	}

	/// <summary>
	/// ROM サウンド判定 ※シートと名前系指定した時のみ
	/// </summary>
	public static bool IsRomSound(string que_name){
		return m_rom_sound_cue.Contains(que_name);
	}

	/// <summary>
	/// ROMサウンドのアンロード
	/// </summary>
	public static void UnloadROM( string se_name )
	{
		string cueSheetName = se_name;
		CriAtom.RemoveCueSheet(cueSheetName);
	}

	/// cue sheetを設定しないCriAtomSourceの音量コントロール
	/// Unity側ですでにmain channelのコントロールをしてしまっている
	/// ため別で呼ぶ必要がなくなった。 
	/// 
	public static void SetSEVolume(float volume) 
	{
		// https://game.criware.jp/manual/atom_wrapper/jp/ManagerMap/ExCategoryManager/ExCategoryManager.html#SetVolume
		CriAtomExCategory.SetVolume("SE", volume);
	}

	public static void SetBGMVolume(float volume) 
	{
		// https://game.criware.jp/manual/atom_wrapper/jp/ManagerMap/ExCategoryManager/ExCategoryManager.html#SetVolume
		CriAtomExCategory.SetVolume("BGM", volume);
	}

	/// <summary>
	/// SEトラックのミュートを制御
	/// </summary>
	public static void SetSEMute(bool mute) 
	{
		// https://game.criware.jp/manual/atom_wrapper/jp/ManagerMap/ExCategoryManager/ExCategoryManager.html#Mute
		CriAtomExCategory.Mute("SE", mute);
	}

	/// <summary>
	/// BGMトラックのミュートを制御
	/// </summary>
	public static void SetBGMMute(bool mute)   
	{
		// https://game.criware.jp/manual/atom_wrapper/jp/ManagerMap/ExCategoryManager/ExCategoryManager.html#Mute
		CriAtomExCategory.Mute("BGM", mute);
	}

#endif // CRI_USE_ACB_DATA
}
