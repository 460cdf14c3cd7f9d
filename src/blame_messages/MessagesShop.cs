// Requests and replies of the game's protocol: the shop and gifts.
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// Reply with an error code and three optional values. Each property's setter also sets its
	/// matching *Specified flag, so the flag turns true on any assignment, even of 0 or false. Only
	/// a direct write to the public flag can clear it again.
	/// </summary>
	public class Check4v4PvpTicketTimeRepl : Extensible
	{
		public ErrorCode error_code;
		bool _finish_charge; public bool finish_chargeSpecified;
		public bool finish_charge { get { return _finish_charge; } set { _finish_charge = value; finish_chargeSpecified = true; } }
		int _remain_pvp_ticket; public bool remain_pvp_ticketSpecified;
		public int remain_pvp_ticket { get { return _remain_pvp_ticket; } set { _remain_pvp_ticket = value; remain_pvp_ticketSpecified = true; } }
		long _ticket_charge_finish_time; public bool ticket_charge_finish_timeSpecified;
		public long ticket_charge_finish_time { get { return _ticket_charge_finish_time; } set { _ticket_charge_finish_time = value; ticket_charge_finish_timeSpecified = true; } }
	}
	/// <summary>
	/// Request with no fields of its own; anything it carries comes through the Extensible base.
	/// </summary>
	public class Check4v4PvpTicketTimeReq : Extensible { }
	public class FinishFlatRateShopItemRepl : Extensible
	{
		public ErrorCode error_code;
	}
	/// <summary>
	/// Names the item only by shop_code, and its reply returns nothing but an error code.
	/// </summary>
	public class FinishFlatRateShopItemReq : Extensible
	{
		public long shop_code;
	}
	/// <summary>
	/// drop_info has the same FreeGiftInfo type as TakeFreeGiftReq.gift_info.
	/// </summary>
	public class FreeGiftRepl : Extensible
	{
		public FreeGiftInfo drop_info;
		public ErrorCode error_code;
		public long popup_type;
	}
	public class FreeGiftReq : Extensible { }
	/// <summary>
	/// Every amount here is a double with its own *Specified flag, unlike PurchaseShopItemRepl,
	/// which holds coin and cash as long values.
	/// </summary>
	public class PurchaseCoinBoxRepl : Extensible
	{
		public ErrorCode error_code;
		double _max_coin; public bool max_coinSpecified;
		public double max_coin { get { return _max_coin; } set { _max_coin = value; max_coinSpecified = true; } }
		double _remain_cash; public bool remain_cashSpecified;
		public double remain_cash { get { return _remain_cash; } set { _remain_cash = value; remain_cashSpecified = true; } }
		double _remain_coin; public bool remain_coinSpecified;
		public double remain_coin { get { return _remain_coin; } set { _remain_coin = value; remain_coinSpecified = true; } }
	}
	public class PurchaseCoinBoxReq : Extensible { }
	public class PurchaseGoldBoxRepl : Extensible
	{
		double _add_gold; public bool add_goldSpecified;
		public double add_gold { get { return _add_gold; } set { _add_gold = value; add_goldSpecified = true; } }
		public ErrorCode error_code;
		double _remain_cash; public bool remain_cashSpecified;
		public double remain_cash { get { return _remain_cash; } set { _remain_cash = value; remain_cashSpecified = true; } }
	}
	/// <summary>
	/// Unlike the coin box request, which has no fields, this one sends a shop_code and a
	/// total_gold amount.
	/// </summary>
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
	/// <summary>
	/// The three lists start empty on a new instance, so reading them before assignment gives no
	/// null. max_coin here is a long, although PurchaseCoinBoxRepl declares it as a double. Only
	/// the fields with *Specified flags record whether they were set; the plain long fields read 0
	/// either way.
	/// </summary>
	public class PurchaseShopItemRepl : Extensible
	{
		public ErrorCode error_code;
		public List<ShopPurchasedInfo> flat_rate_info = new List<ShopPurchasedInfo>();
		public long immortality_stone;
		bool _is_receipt_validate; public bool is_receipt_validateSpecified;
		public bool is_receipt_validate { get { return _is_receipt_validate; } set { _is_receipt_validate = value; is_receipt_validateSpecified = true; } }
		bool _mailbox_tap_new_0; public bool mailbox_tap_new_0Specified;
		public bool mailbox_tap_new_0 { get { return _mailbox_tap_new_0; } set { _mailbox_tap_new_0 = value; mailbox_tap_new_0Specified = true; } }
		bool _mailbox_tap_new_1; public bool mailbox_tap_new_1Specified;
		public bool mailbox_tap_new_1 { get { return _mailbox_tap_new_1; } set { _mailbox_tap_new_1 = value; mailbox_tap_new_1Specified = true; } }
		bool _mailbox_tap_new_2; public bool mailbox_tap_new_2Specified;
		public bool mailbox_tap_new_2 { get { return _mailbox_tap_new_2; } set { _mailbox_tap_new_2 = value; mailbox_tap_new_2Specified = true; } }
		long _max_coin; public bool max_coinSpecified;
		public long max_coin { get { return _max_coin; } set { _max_coin = value; max_coinSpecified = true; } }
		public long p_cash;
		public long p_coin;
		int _p_petcode; public bool p_petcodeSpecified;
		public int p_petcode { get { return _p_petcode; } set { _p_petcode = value; p_petcodeSpecified = true; } }
		public List<PotionInfo> p_potion = new List<PotionInfo>();
		int _p_skillpoint; public bool p_skillpointSpecified;
		public int p_skillpoint { get { return _p_skillpoint; } set { _p_skillpoint = value; p_skillpointSpecified = true; } }
		public List<MyShopInfo> p_stats = new List<MyShopInfo>();
		public long purchase_time;
		public long shopindex;
		public long total_remain_cash;
		public long total_remain_coin;
		public long total_skillpoint;
	}
	/// <summary>
	/// Every string field stays null until assigned; shopindex is the only numeric field.
	/// </summary>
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
		public WalletInfo wallet;
	}
	public class PurchaseSkillPointReq : Extensible
	{
		public long skillPoint_num;
	}
	/// <summary>
	/// None of its fields has a *Specified flag, so a field sent as zero reads the same as one
	/// never set.
	/// </summary>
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
