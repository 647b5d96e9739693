/*
 * Holds the entries parsed from one section of a download list, indexed five ways: in file order,
 * by full file name, and in lists per directory, per category and per tag. ResistText in
 * AssetBundleData fills all five together.
 */
using System.Collections.Generic;

using UnityEngine;

//===========================================================
//<summary>データパック情報</summary>
//===========================================================
public class PackData
{
	//-----------------------------------------------------------------------
	//	<summary>ファイル別管理リスト</summary>
	//-----------------------------------------------------------------------
	public List<DownloadData> data_list = new List<DownloadData>();
	//-----------------------------------------------------------------------
	//	<summary>ファイル辞書</summary>
	//-----------------------------------------------------------------------
	public Dictionary<string, DownloadData> data_dic = new Dictionary<string, DownloadData>();
	//-----------------------------------------------------------------------
	//	<summary>ディレクトリ辞書</summary>
	//-----------------------------------------------------------------------
	public Dictionary<string, List<DownloadData>> directory_dic = new Dictionary<string, List<DownloadData>>();
	//-----------------------------------------------------------------------
	//	<summary>カテゴリ辞書</summary>
	//-----------------------------------------------------------------------
	public Dictionary<string, List<DownloadData>> category_dic = new Dictionary<string, List<DownloadData>>();
	//-----------------------------------------------------------------------
	//	<summary>タグ辞書</summary>
	//-----------------------------------------------------------------------
	public Dictionary<string, List<DownloadData>> tag_dic = new Dictionary<string, List<DownloadData>>();

	//===========================================================
	// <summary>クリア</summary>
	//===========================================================
	public void Clear()
	{
		// All five collections are emptied together, so that no index keeps entries the others
		// have dropped. AssetBundleData clears the main pack this way before a retry, so the retry
		// registers no entry twice.
		data_list.Clear ();
		data_dic.Clear ();
		directory_dic.Clear ();
		category_dic.Clear ();
		tag_dic.Clear ();
	}
}
