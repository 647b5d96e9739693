/*
 * A ship slot unlock condition: a required level plus an item id and an item count. The three ints
 * are written and read in the same fixed order. The item checks and the item subtraction look up
 * the player's stock under one category constant.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// 船スロット開放
/// </summary>
public class ShipSlotOpenData : BinaryData
{
	// 解放に使用するアイテムのカテゴリ
	private const int ITEM_CATEGORY_SMITH = 59;

	/// <summary>
	/// Level at which the slot can be opened.
	/// </summary>
	public int enable_level;	// 開放レベル

	public int item_id;			// 解放に使用するアイテム
	public int item_num;		// 使用する数
	
	public ShipSlotOpenData(int _enable_level, int _item_id, int _item_num)
	{
		enable_level = _enable_level;
		item_id = _item_id;
		item_num = _item_num;
	}
	
	/// <summary>
	/// 書き込み
	/// </summary>
	public override void TextWrite(TextWriter tw)
	{
		// The field order must match TextRead, or data that was written could not be read back.
		tw.WriteInt32(enable_level);
		tw.WriteInt32(item_id);
		tw.WriteInt32(item_num);
	}

	/// <summary>
	/// 読み出し
	/// </summary>
	public override void TextRead(TextReader tr)
	{
		enable_level = tr.ReadInt32();
		item_id = tr.ReadInt32();
		item_num = tr.ReadInt32();
	}

	public string GetItemName()
	{
		return ItemUtil.GetItemName(ITEM_CATEGORY_SMITH, item_id);
	}

	/// <summary>
	/// 引換ができるかどうか
	/// </summary>
	public bool HasEnoughItem()
	{
		SvItemData tmp = UserDataManager.GetItemData(ITEM_CATEGORY_SMITH, item_id);
		if (tmp != null)
		{
			// An item the player has no record of counts as not enough.
			return (item_num <= tmp.num);
		}
		return false;
	}

    /// <summary>
    /// 引換に使用する件数を減らす
    /// </summary>
    public void Subtract()
    {
	    SvItemData tmp = UserDataManager.GetItemData(ITEM_CATEGORY_SMITH, item_id);
        if (tmp != null)
        {
            // The count is clamped at zero: holding 3 with 5 required leaves 0, not -2.
            tmp.num -= item_num;
            if (tmp.num < 0)
            {
                tmp.num = 0;
            }
        }
    }
}
