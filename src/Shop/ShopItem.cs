/*
 * Plain data holder for one shop entry, filled by ShopWindow from purchase product info plus an
 * optional offer and read back to build cells, confirmation text and purchases.
 */
using UnityEngine;

namespace Shop
{
	public class ShopItem
	{
		public CpShopItemDef type;
		public string price;
		public int num_pay;
		public int num_free;
		public string name;
		public string product_id;
		public SvCpPrizepackData[] prizes;
		public SvCpShopItemLimited limited_item;
		public string img_name;
		public int priority;
		public bool display_shop;
		public SvUserCpShopOfferItem offer;
		public int restock_hour;
		public long restock_time;
		public int add_daily_cp;
		public int day_count;
		public bool is_purchased;
		public int remaining_days;
		public int add_total_cp;
		public long buy_again_start_ts;
	}
}
