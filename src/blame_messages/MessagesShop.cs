// Requests and replies of the game's protocol: the shop and gifts.
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	public class Check4v4PvpTicketTimeRepl : Extensible { }
	public class Check4v4PvpTicketTimeReq : Extensible { }
	public class FinishFlatRateShopItemRepl : Extensible { }
	public class FinishFlatRateShopItemReq : Extensible { }
	public class FreeGiftRepl : Extensible { }
	public class FreeGiftReq : Extensible { }
	public class PurchaseCoinBoxRepl : Extensible { }
	public class PurchaseCoinBoxReq : Extensible { }
	public class PurchaseGoldBoxRepl : Extensible { }
	public class PurchaseGoldBoxReq : Extensible { }
	public class PurchaseMultiTicketRepl : Extensible { }
	public class PurchaseMultiTicketReq : Extensible { }
	public class PurchaseShopItemRepl : Extensible { }
	public class PurchaseShopItemReq : Extensible { }
	public class PurchaseSkillPointRepl : Extensible { }
	public class PurchaseSkillPointReq : Extensible { }
	public class TakeFreeGiftRepl : Extensible { }
	public class TakeFreeGiftReq : Extensible { }
}
