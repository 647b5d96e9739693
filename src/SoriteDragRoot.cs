using UnityEngine;

/// <summary>
/// ドラッグ用Rootオブジェクト
/// </summary>
public class SoriteDragRoot : SortieSelectAddOnBase
{
	/// <summary>
	/// 初期化処理
	/// </summary>
	/// <param name="sortie_select"></param>
	/// <param name="situation"></param>
	/// <returns></returns>
	public override bool Init(SortieSelectWindow sortie_select, SITUATION situation)
	{
		return base.Init(sortie_select, situation);
	}

	/// <summary>
	/// 活動
	/// </summary>
	/// <param name="sortie_select"></param>
	public override void Activate(SortieSelectWindow sortie_select)
	{
		base.Activate(sortie_select);

		// 親に登録
		this.m_sortie_select.DragDummyNode = gameObject.transform;
	}
}
