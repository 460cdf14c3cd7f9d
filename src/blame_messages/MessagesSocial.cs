// Requests and replies of the game's protocol: friends and mail.
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// Each class here pairs a request (Req) with its reply (Repl). Every one derives from
	/// protobuf-net's Extensible, which keeps fields it does not know when a message is read.
	/// </summary>
	public class AcceptFriendMailRepl : Extensible
	{
		public ErrorCode error_code;
		public long friendmailuid;
	}
	public class AcceptFriendMailReq : Extensible
	{
		public long friendmailuid;
		public bool is_accept;
	}
	/// <summary>
	/// Holds the same three per-tab new-mail flags as MailBoxNewReq, but has no error_code.
	/// </summary>
	public class BroadCastRestApiMailRepl : Extensible
	{
		public bool mailbox_tap_new_0;
		public bool mailbox_tap_new_1;
		public bool mailbox_tap_new_2;
	}
	public class CheatMailRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class CheatMailReq : Extensible
	{
		public int character_uid;
		public string reason;
		public RewardType rewardtype;
		public string send_name;
		public int value;
	}
	public class DeleteFriendRepl : Extensible
	{
		public ErrorCode error_code;
		public long frienduid;
	}
	public class DeleteFriendReq : Extensible
	{
		public long frienduid;
	}
	public class DeleteMailRepl : Extensible
	{
		public ErrorCode error_code;
		public long mailuid;
	}
	public class DeleteMailReq : Extensible
	{
		public long mailuid;
	}
	public class FindFriendRepl : Extensible
	{
		public ErrorCode error_code;
		public FriendMailInfo friend;
	}
	public class FindFriendReq : Extensible
	{
		public string cname;
	}
	public class FriendListRepl : Extensible
	{
		public ErrorCode error_code;
		public List<FriendInfo> friends = new List<FriendInfo>();
	}
	/// <summary>
	/// Has no fields, so the message type alone is the whole friend-list request; MailListReq works
	/// the same way for mail.
	/// </summary>
	public class FriendListReq : Extensible { }
	public class FriendMailListRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class MailBoxNewRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class MailBoxNewReq : Extensible
	{
		public bool mailbox_tap_new_0;
		public bool mailbox_tap_new_1;
		public bool mailbox_tap_new_2;
	}
	public class MailListRepl : Extensible
	{
		public ErrorCode error_code;
		public List<MailBoxInfo> mails = new List<MailBoxInfo>();
	}
	public class MailListReq : Extensible { }
	public class ReceiveMailRepl : Extensible
	{
		public long add_cash;
		public long add_coin;
		/// <summary>
		/// Optional fields use a private backing value plus a public Specified flag. The flag
		/// starts false, and the property setter always sets it to true, even when the value is
		/// zero. So a field that was set to 0 can still be told apart from one that was never set.
		/// </summary>
		double _add_enchant_stone; public bool add_enchant_stoneSpecified;
		public double add_enchant_stone { get { return _add_enchant_stone; } set { _add_enchant_stone = value; add_enchant_stoneSpecified = true; } }
		long _add_gold; public bool add_goldSpecified;
		public long add_gold { get { return _add_gold; } set { _add_gold = value; add_goldSpecified = true; } }
		double _add_immotal_stone; public bool add_immotal_stoneSpecified;
		public double add_immotal_stone { get { return _add_immotal_stone; } set { _add_immotal_stone = value; add_immotal_stoneSpecified = true; } }
		/// <summary>
		/// add_cash, add_coin and add_material_count have no Specified flag, so they are always
		/// plain values. The same holds for the remain_*_stone and remain_ticket_boss_dg doubles
		/// further down.
		/// </summary>
		public long add_material_count;
		double _add_rebirth_stone; public bool add_rebirth_stoneSpecified;
		public double add_rebirth_stone { get { return _add_rebirth_stone; } set { _add_rebirth_stone = value; add_rebirth_stoneSpecified = true; } }
		double _add_ticket_boss_dg; public bool add_ticket_boss_dgSpecified;
		public double add_ticket_boss_dg { get { return _add_ticket_boss_dg; } set { _add_ticket_boss_dg = value; add_ticket_boss_dgSpecified = true; } }
		public ErrorCode error_code;
		/// <summary>
		/// The reply's lists start out empty rather than null, so code can loop over them without a
		/// null check unless they are replaced.
		/// </summary>
		public List<BaseMaterialInfo> get_material = new List<BaseMaterialInfo>();
		public List<ItemInfo> getitem = new List<ItemInfo>();
		public List<long> mailuids = new List<long>();
		public List<PetInfo> pet_info = new List<PetInfo>();
		public long pet_star_count;
		/// <summary>
		/// Unlike the remain_*_stone fields below, remain_cash and remain_coin carry a Specified
		/// flag.
		/// </summary>
		long _remain_cash; public bool remain_cashSpecified;
		public long remain_cash { get { return _remain_cash; } set { _remain_cash = value; remain_cashSpecified = true; } }
		long _remain_coin; public bool remain_coinSpecified;
		public long remain_coin { get { return _remain_coin; } set { _remain_coin = value; remain_coinSpecified = true; } }
		public double remain_enchant_stone;
		public double remain_immotal_stone;
		public double remain_rebirth_stone;
		public double remain_ticket_boss_dg;
	}
	public class ReceiveMailReq : Extensible
	{
		/// <summary>
		/// Takes a list of mail uids, so one request can name several mails; the list is empty
		/// until filled.
		/// </summary>
		public List<long> mailuids = new List<long>();
	}
	public class SendFriendMailRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class SendFriendMailReq : Extensible
	{
		public string cname;
	}
	public class SendFriendShipMailRepl : Extensible
	{
		public ErrorCode error_code;
		/// <summary>
		/// Returns a list of friend uids together with a WalletInfo, unlike the other friend
		/// replies here, which carry only a single uid or just the error code.
		/// </summary>
		public List<long> frienduids = new List<long>();
		public WalletInfo wallet;
	}
	public class SendFriendShipMailReq : Extensible
	{
		/// <summary>
		/// Like ReceiveMailReq, this request carries a list of uids, so one message can address
		/// several friends.
		/// </summary>
		public List<long> frienduids = new List<long>();
	}
	public class ShowFriendInfoRepl : Extensible
	{
		public ErrorCode error_code;
	}
	public class ShowFriendInfoReq : Extensible
	{
		public string cname;
	}
}
