// Requests and replies of the game's protocol: the shop and gifts.
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	public class Check4v4PvpTicketTimeRepl : Extensible
	{
		public ErrorCode error_code;
		public bool finish_charge;
		public bool finish_chargeSpecified;
		public int remain_pvp_ticket;
		public bool remain_pvp_ticketSpecified;
		public long ticket_charge_finish_time;
		public bool ticket_charge_finish_timeSpecified;
	}
	public class Check4v4PvpTicketTimeReq : Extensible { }
	public class FinishFlatRateShopItemRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class FinishFlatRateShopItemReq : Extensible
	{
		public long shop_code;
	}
	public class FreeGiftRepl : Extensible
	{
		public FreeGiftInfo drop_info;
		public ErrorCode error_code;
		public long popup_type;
	}
	public class FreeGiftReq : Extensible { }
	public class PurchaseCoinBoxRepl : Extensible
	{
		public ErrorCode error_code;
		public double max_coin;
		public bool max_coinSpecified;
		public double remain_cash;
		public bool remain_cashSpecified;
		public double remain_coin;
		public bool remain_coinSpecified;
	}
	public class PurchaseCoinBoxReq : Extensible { }
	public class PurchaseGoldBoxRepl : Extensible
	{
		public double add_gold;
		public bool add_goldSpecified;
		public ErrorCode error_code;
		public double remain_cash;
		public bool remain_cashSpecified;
	}
	public class PurchaseGoldBoxReq : Extensible
	{
		public long shop_code;
		public double total_gold;
	}
	public class PurchaseMultiTicketRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class PurchaseMultiTicketReq : Extensible
	{
		public MultiMode mode;
	}
	public class PurchaseShopItemRepl : Extensible
	{
		public ErrorCode error_code;
		public List<ShopPurchasedInfo> flat_rate_info = new List<ShopPurchasedInfo>();
		public long immortality_stone;
		public bool is_receipt_validate;
		public bool is_receipt_validateSpecified;
		public bool mailbox_tap_new_0;
		public bool mailbox_tap_new_0Specified;
		public bool mailbox_tap_new_1;
		public bool mailbox_tap_new_1Specified;
		public bool mailbox_tap_new_2;
		public bool mailbox_tap_new_2Specified;
		public long max_coin;
		public bool max_coinSpecified;
		public long p_cash;
		public long p_coin;
		public int p_petcode;
		public bool p_petcodeSpecified;
		public List<PotionInfo> p_potion = new List<PotionInfo>();
		public int p_skillpoint;
		public bool p_skillpointSpecified;
		public List<MyShopInfo> p_stats = new List<MyShopInfo>();
		public long purchase_time;
		public long shopindex;
		public long total_remain_cash;
		public long total_remain_coin;
		public long total_skillpoint;
	}
	public class PurchaseShopItemReq : Extensible
	{
		public string market_type;
		public string os_product;
		public string os_signdata;
		public string os_txid;
		public string p_id;
		public string p_tocken;
		public long shopindex;
	}
	public class PurchaseSkillPointRepl : Extensible
	{
		public ErrorCode error_code;
		public long purchase_skillpoint;
	}
	public class PurchaseSkillPointReq : Extensible
	{
		public long skillPoint_num;
	}
	public class TakeFreeGiftRepl : Extensible
	{
		public long add_gold;
		public ErrorCode error_code;
		public PotionInfo p_potion;
		public long remain_cash;
		public long remain_coin;
		public long type;
		public double value;
	}
	public class TakeFreeGiftReq : Extensible
	{
		public FreeGiftInfo gift_info;
	}
}
