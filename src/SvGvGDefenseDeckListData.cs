using System;
using LitJson;

// GvG ロケーション別デフェンスデッキデータ
[Serializable]
public class SvGvGDefenseDeckListData
{
	// ロケーションID
	public int location_id;

	// デッキ番号（1〜30）
    public int index;

	// デッキ配列（5体）
    public SvSortieShipData[] deck;
}
