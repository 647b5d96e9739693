/*
 * Tells the loader which battle master-data text files to read and which model type each file
 * fills, through the overridden DataDefine property. A static Instance always points at the newest
 * loader: Awake destroys any earlier one and takes its place, and OnDestroy clears Instance only
 * when it still holds this loader.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// ========================
// マスタデータ(txtファイル)をモデルクラスに読み込むロードクラス
// 全クラス共通の基本的な受け取りのみ実装。個別の処理はモデルクラスに実装(txt読み込み時にDataListTemplateで実行)
// ========================

// バトル用にデータ読み込みを定義
public class BtlTblLoad : DataTableLoader {


	/// <summary>
	/// Each key is a file name and each value is the model type for that file. The collection
	/// initializer adds entries one by one, so a repeated file name would throw when the loader is
	/// constructed.
	/// </summary>
	Dictionary< string, Type > load_tables = new Dictionary<string,Type>() {
		{ "effect_data.txt" , typeof(EffectData) }
		,{ "effect_play_data.txt" , typeof(EffectPlayData) }
		,{ "attack_data.txt" , typeof(AttackData) }
		,{ "attack_hit_data.txt" , typeof(AttackHitData) }
		,{ "attack_fly_data.txt" , typeof(AttackFlyData) }
		,{ "camera_data.txt" , typeof(BtlCameraData) }
		,{ "unit_type_data.txt" , typeof(ClUnitTypeData) }
		,{ "crew_data.txt" , typeof(ClCrewData) }
		,{ "ship_data.txt" , typeof(ClShipData) }
		,{ "ship_cannon_data.txt" , typeof(ClShipCannonData) }
		,{ "ship_object_data.txt" , typeof(ClShipObjectData) }

		,{ "ship_object_wepn_data.txt" , typeof(ShipObjectWeaponData) }
		,{ "ship_object_trap_data.txt" , typeof(ShipObjectTrapData) }
		,{ "ship_object_res_data.txt" , typeof(ShipObjectResourceData) }
		,{ "ship_object_ram_data.txt" , typeof(ShipObjectRamData) }
		,{ "ship_object_fly_data.txt" , typeof(ShipObjectFlyData) }
		,{ "ship_motion_data.txt" , typeof(ShipMotionData) }
		,{ "motion_data.txt" , typeof(BtlMotionData) }
		,{ "status_change_data.txt" , typeof(StatusChangeData) }
		,{ "battle_data.txt" , typeof(BattleData) }
		,{ "recover_data.txt" , typeof(RecoverData) }
		,{ "hero_skill_data.txt" , typeof(ClHeroSkillData) }
		,{ "ui_dialog_data.txt" , typeof(UIDialogData) }
		,{ "ship_level_data.txt" , typeof(ClShipLevelData) }
		,{ "ship_object_level_data.txt" , typeof(ClShipObjectLevelData) }
		,{ "monster_attack_pattern_data.txt" , typeof(MonsterAttackPatternData) }
		,{ "ship_cannon_level_data.txt" , typeof(ClShipCannonLevelData) }
		,{ "ship_equip_data.txt" , typeof(CLShipEquipData) }
		,{ "stage_effect_data.txt" , typeof(StageEffectData) }
		
	};

	// ロードを行う場合のインスタンス
	public static BtlTblLoad Instance {
		get;
		private set;
	}

	public override Dictionary< string, Type > DataDefine { get { return this.load_tables; } }	// ロードテーブル全体


	// ========================
	protected override void Awake() {
		if ( Instance == null ) {}
		else {
			// This destroys the older loader component so that the newest one wins.
			GameObject.Destroy( Instance );
		}
		// Instance is set before base.Awake, so it already points here while the base setup runs.
		Instance = this;
		base.Awake();
	}
	// 削除時の処理
	protected override void  OnDestroy() {
		// The check matters because of the replacement in Awake. The destroyed older loader runs
		// OnDestroy afterwards, and without this check it would null the newer Instance.
		if ( Instance == this ) {
			Instance = null;
		}
		base.OnDestroy();
	}
}
