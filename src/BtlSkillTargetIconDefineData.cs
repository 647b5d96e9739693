/*
 * Holds tunable layout values for skill target icons as an asset. CreateDefault builds an instance
 * with the same numbers as the field initializers, and it is used when the asset cannot be loaded.
 */
using UnityEngine;

public class BtlSkillTargetIconDefineData : ScriptableObject
{
	//アイコンの大きさ
	public float IconX = 0.04f;
	/// <summary>
	/// IconX and IconY are viewport sizes per grid cell. GroupData.Bounds scales them by
	/// IconBaseCameraSize divided by the camera's orthographic size.
	/// </summary>
	public float IconY = 0.1f;

	//アイコンを大きさの基準にするカメラサイズ
	public float IconBaseCameraSize = 75f;

	//アイコンと矢印の間隔
	public int IconAndArrowSpaceY = 10;

	//アイコン描画位置。キャラ頭上からのオフセット値
	public float OffsetPosY_Live = 7f;
	public float OffsetPosY_Dead = 0f;
	//矢印が重なった時に１つだけ表示する関係で、OffsetPosY_Deadを使うと不都合出たので追加
	public float OffsetPosY_OverlapArrow = 1f;

	//グリッドの高さ
	public int GridCellHeight = 7;
	//Repositionを叩くまでに待つフレーム数。モバイルだとRepositionが2フレーム後にされないことがある
	public int GridRepostionWaitFrame = 15;

	public static BtlSkillTargetIconDefineData CreateDefault()
	{
		var instance = new BtlSkillTargetIconDefineData();
		instance.IconX = 0.04f;
		instance.IconY = 0.1f;
		instance.IconBaseCameraSize = 75f;
		instance.IconAndArrowSpaceY = 10;
		instance.OffsetPosY_Live = 7f;
		instance.OffsetPosY_Dead = 0f;
		instance.OffsetPosY_OverlapArrow = 1f;
		instance.GridCellHeight = 7;
		instance.GridRepostionWaitFrame = 15;
		return instance;
	}
}
