// Requests and replies of the game's protocol: friends and mail.
using System.Collections.Generic;
using ProtoBuf;

namespace blame_messages
{
	public class AcceptFriendMailRepl : Extensible { }
	public class AcceptFriendMailReq : Extensible { }
	public class BroadCastRestApiMailRepl : Extensible { }
	public class CheatMailRepl : Extensible { }
	public class CheatMailReq : Extensible { }
	public class DeleteFriendRepl : Extensible { }
	public class DeleteFriendReq : Extensible { }
	public class DeleteMailRepl : Extensible { }
	public class DeleteMailReq : Extensible { }
	public class FindFriendRepl : Extensible { }
	public class FindFriendReq : Extensible { }
	public class FriendListRepl : Extensible { }
	public class FriendListReq : Extensible { }
	public class FriendMailListRepl : Extensible { }
	public class MailBoxNewRepl : Extensible { }
	public class MailBoxNewReq : Extensible { }
	public class MailListRepl : Extensible { }
	public class MailListReq : Extensible { }
	public class ReceiveMailRepl : Extensible { }
	public class ReceiveMailReq : Extensible { }
	public class SendFriendMailRepl : Extensible { }
	public class SendFriendMailReq : Extensible { }
	public class SendFriendShipMailRepl : Extensible { }
	public class SendFriendShipMailReq : Extensible { }
	public class ShowFriendInfoRepl : Extensible { }
	public class ShowFriendInfoReq : Extensible { }
}
