using System;
using LitJson;

// GvG ロケーション内デフェンスデッキデータ
[Serializable]
public class SvGvGDefenseDeckData
{
	// デッキ番号
	public int index;

	// GvGのデフェンスデッキ
    public SvSortieShipData[] deck;
}
