/*
 * Loads the formation tables into DataTableManager and turns one formation into battle ship data.
 * Initialize adds this loader to DataTableManager.Instance, yields once a frame until IsLoading
 * clears, and then sets IsInitialized. DataDefine maps each file name to its record type, and
 * DataPath gives the folder for the base loader. ConvertShipAllData fills its ref outputs and
 * returns one ship per formation entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 試作戦闘(PrototypeTitle)の陣形テーブル: 編成エディットのデータ (Tool/EditFormation/Data/GameConst/) から
/// 陣形を読み, 陣形から戦闘用の艦データ (SvShipAllData) を作る.
/// </summary>
public class FormationData : DataTableLoader
{
	private const string DATA_PATH = "Assets/Tool/EditFormation/Data/GameConst/";

	Dictionary<string, Type> load_tables = new Dictionary<string, Type>() {
		{ "formation_data.txt" , typeof(BtlShipFormationData) }
		,{ "formation_debug_data.txt" , typeof(BtlShipFormationDebugData) }
	};

	public override Dictionary<string, Type> DataDefine { get { return this.load_tables; } }
	protected override string DataPath { get { return DATA_PATH; } }

	/// <summary>
	/// Stays false until the loop in Initialize has finished.
	/// </summary>
	public static bool IsInitialized { get; private set; }

	/// <summary>
	/// 陣形テーブルを DataTableManager に読み込む.
	/// </summary>
	public static IEnumerator Initialize()
	{
		FormationData loader = DataTableManager.Instance.AddComponent<FormationData>();
		while (loader.IsLoading)
		{
			yield return null;
		}
		IsInitialized = true;
	}

	/// <summary>
	/// 陣形の各艦 (艦船ファイルID, 配置ID, 座標) を出撃順に艦データにする. 陣形の初期位置・向き, 出撃順, 配置IDも返す.
	/// </summary>
	public static SvShipAllData[] ConvertShipAllData(ref Vector3 formation_positon, ref float formation_direction, ref int[] ordering_queue, ref int[] after_layout_positon, BtlShipFormationData befd)
	{
		// The formation's init_y becomes world z; height is fixed at 0.
		formation_positon = new Vector3(befd.init_x, 0.0f, befd.init_y);
		formation_direction = befd.init_dir;

		// An empty formation yields empty ship, queue and placement arrays.
		int num = befd.ship_formation_one.Length;
		SvShipAllData[] ships = new SvShipAllData[num];
		ordering_queue = new int[num];
		after_layout_positon = new int[num];
		for (int i = 0; i < num; i++)
		{
			BtlShipFormationOneData one = befd.ship_formation_one[i];
			SvShipAllData ship = new SvShipAllData();
			// Keys start at 1 while sortie_index and ordering_queue start at 0; e.g. the third
			// entry gets key 3, sortie_index 2 and queue value 2.
			ship.key = i + 1;
			ship.ship_id = one.file_id;
			ship.level = 1;
			ship.placement_id = one.placement_id;
			ship.pos_x = one.x;
			ship.pos_y = one.y;
			// The attack position starts equal to the placement cell.
			ship.atk_pos_x = one.x;
			ship.atk_pos_y = one.y;
			ship.sortie_index = i;
			// Empty arrays rather than null, so code that walks the soldiers or objects finds
			// nothing to do.
			ship.soldiers = new SvSoldierTeamObj[0];
			ship.objdata = new SvShipObjectOne[0];
			ships[i] = ship;

			ordering_queue[i] = i;
			after_layout_positon[i] = one.placement_id;
		}
		return ships;
	}
}
