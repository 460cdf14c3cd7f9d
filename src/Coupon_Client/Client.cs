/*
 * Keeps one coupon-server connection, sends coupon requests over it, and turns the replies into
 * UI_Coupon state. The constructor registers the game code, version and server list with
 * ServerInfo. startCouponServer then reuses a running connection or builds a new one through
 * makeServer, which moves the three event handlers onto the new instance. ServerReceive reads each
 * reply field by field in the order the server writes them: a success updates cash, gold and coin
 * totals, and a failure maps an error sub-code to a localized message. Connect failures go to
 * UI_Coupon and disconnects go to InGameManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Net.Sockets;
using System;
using Common;
using Server;

namespace Coupon_Client
{
	public class Client
	{
		/// <summary>
		/// The current connection. It is null until the first startCouponServer call and is
		/// replaced, not restarted, whenever it is no longer running.
		/// </summary>
		private ServerCoupon mCoupon = null;

		private string m_strGameID = string.Empty;
		public string GameID { get { return m_strGameID; } set { m_strGameID = value; } }

		// Sent to the coupon server as the first argument of a coupon request.
		public enum COUPON_VALIDATION_TYPE : byte { CUPON_VALIDATION_CHECK_COUPON_NUMBER = 1, CUPON_VALIDATION_CHECK_PROMOTION_CODE, CUPON_VALIDATION_CHECK_ALPHANUMERIC_CODE }

        protected static string DEBUG_TAG = "*** Client ***";
        protected static bool m_bFlagLog = true;

		public Client(string _game_id, bool _isTest)
		{
            GameID = _game_id;

            int nGameCode = 1001;
            int nVersion = 100;

            List<ServerInfo> GameServerInfos = new List<ServerInfo>();
            
            GameServerInfos.Add( new ServerInfo("coupon-test.example", 21004) );
            GameServerInfos.Add( new ServerInfo("192.168.1.99", 21004) );

            // This is a static registration, so it is in place before makeServer creates any
            // ServerCoupon that connects.
            ServerInfo.set(nGameCode, nVersion, GameServerInfos, _isTest);
		}
		
		/// <summary>
		/// This only interrupts the connection. mCoupon keeps its reference and handlers, so the
		/// next startCouponServer builds a new instance only once this one stops reporting
		/// isRunning.
		/// </summary>
		public void releaseServer()
		{
			if(mCoupon != null && mCoupon.isRunning() == true)
			{
				mCoupon.setInterrupt();
			}
		}
		
		private void makeServer()
		{
			// Handlers are detached from the old instance before it is replaced, so events from
			// the interrupted connection no longer reach this Client.
			if(mCoupon != null)
			{
				mCoupon.setInterrupt();
				mCoupon.onConnectFailedListener -= CouponServerConnectFailed;
				mCoupon.onDisconnectListener -= ServerDisconnect;
				mCoupon.onReceiveListener -= ServerReceive;
			}
			
			mCoupon = new ServerCoupon( GameID );
			mCoupon.onConnectFailedListener += CouponServerConnectFailed;
			mCoupon.onDisconnectListener += ServerDisconnect;
			mCoupon.onReceiveListener += ServerReceive;
		}
		
		/// <summary>
		/// Sends nothing itself. It returns true for E_COUPON and false for every other packet.
		/// </summary>
		public bool sendPacket(ClientPacket _packet)
		{
			switch(_packet)
			{
				case ClientPacket.E_COUPON:		{ return true; }
			}
			
			return false;
		}
		
		/// <summary>
		/// Returns false without doing anything while the current connection reports a packet
		/// already sent. Otherwise it sends through the running connection or a newly made one and
		/// returns true. A null _objs is logged as a count of 0 and passed on as is.
		/// </summary>
		public bool startCouponServer(ClientPacket _packet, params object [] _objs)
		{
			if(m_bFlagLog)
			{
				Debug.Log( string.Format("startCouponServer .. _packet {0}, _objs {1}", _packet, _objs == null ? 0 : _objs.Length) );
			}
			
			if(mCoupon != null)
			{
				if(mCoupon.isPacketSent() == true)
				{
					return false;
				}
				
				if(mCoupon.isRunning() == true)
				{
					mCoupon.startServer(_packet, _objs);
					return true;
				}
			}
			
			makeServer();
			mCoupon.startServer(_packet, _objs);
			return true;
		}

		private void CouponServerConnectFailed(Server.Server.Type _type, ClientPacket _packet, Exception e)
		{
			string strErrorMessage = string.Empty;

			if(e != null)
			{
				// With no exception the detail is empty, so the popup shows only the localized
				// text followed by a newline.
				strErrorMessage = e.ToString();
			}

			UI_Coupon.SetError(CDataManager.m_LocalText["network_error_popup"] + "\n" + strErrorMessage);
			
			switch(_packet)
			{
				case ClientPacket.E_COUPON:		break;
			}
		}
		
		private void ServerDisconnect(Server.Server.Type _type)
		{
			InGameManager.instance.CouponServerDisconnect();
		}

		private void ServerReceive(Server.Server.Type _type, PacketBuffer _packet)
		{
			// The first byte is the reply type. Unknown types are ignored and the rest of the
			// buffer is left unread.
			byte nRecvType = _packet.getPacket();
			switch(nRecvType)
			{
				case (byte)ServerPacket.C_COUPON: // 쿠폰 결과
				{
					int nCouponID = _packet.getInt32();
					byte count = _packet.getByte();
					// count is one byte, so a reply holds at most 255 entries. Each entry is a
					// short type, an int amount added and an int new total. The three fields are
					// read even for types not handled below, so the next entry starts at the right
					// place.
					for(byte i=0; i<count; ++i)
					{
						short nItemType = _packet.getShort();
						int addCount = _packet.getInt32();
						int totalCount = _packet.getInt32();

						// Types 1, 2 and 3 are cash, gold and coin. For example, an entry (2, 500,
						// 1500) sets GOLD to 1500 and recvGOLD to 500.
						if(nItemType == 1)
						{
							UI_Coupon.CASH = totalCount;
							UI_Coupon.recvCASH = addCount;
						}
						else if(nItemType == 2)
						{
							UI_Coupon.GOLD = totalCount;
							UI_Coupon.recvGOLD = addCount;
						}
						else if(nItemType == 3)
						{
							UI_Coupon.COIN = totalCount;
							UI_Coupon.recvCOIN = addCount;
						}
					}
					
					// Called once after all entries, so the UI sees every total already updated.
					UI_Coupon.SetSuccess();
					break;
				}
				
				case (byte)ServerPacket.E_COUPON_FAIL: // 실패
				{
					byte errorType = _packet.getByte();
					// Only Error.COUPON is handled. Any other error type reads nothing further and
					// shows no message.
					switch(errorType)
					{
						case (byte)Error.COUPON:
						{
							// Most sub-codes carry the coupon string, which fills {0} of the
							// localized text. COUPON_USER carries nothing, and the cases below
							// also read extra fields.
							switch(_packet.getByte())
							{
								case (byte)EError.COUPON_USER:
								{
									UI_Coupon.SetError(CDataManager.m_LocalText["no_user"]);
									break;
								}
								
								case (byte)EError.COUPON_NOT: // 쿠폰을 찾을 수 없다.
								{
									string str = _packet.getString();
									UI_Coupon.SetError(string.Format(CDataManager.m_LocalText["coupon_not"], str));
									break;
								}

								case (byte)EError.COUPON_ALREADY_USE: // 중복 사용
								{
									string str = _packet.getString();
									UI_Coupon.SetError(string.Format(CDataManager.m_LocalText["coupon_already_use"], str));
									break;
								}

								case (byte)EError.COUPON_VALIDITY_EXCEEDS: // 유효기간 초과
								{
									string str = _packet.getString();
									UI_Coupon.SetError(string.Format(CDataManager.m_LocalText["coupon_validity_exceeds"], str));
									break;
								}
								
								case (byte)EError.COUPON_COUNT_OVER: // 중복 제한 초과
								{
									string str = _packet.getString();
									// The count fills {1}. For example, coupon "ABC" with limit 3
									// gives a message built from ("ABC", 3).
									int nCount = _packet.getInt32();

									if(m_bFlagLog)
									{
										Log.i( DEBUG_TAG, "ServerReceive E_COUPON COUPON_COUNT_OVER .. '{0}' 쿠폰은 {1} 개까지만 중복 사용할 수 있습니다.", str, nCount );
									}
									
									UI_Coupon.SetError(string.Format(CDataManager.m_LocalText["coupon_count_over"], str, nCount));
									break;
								}
								
								case (byte)EError.COUPON_FAILED: // 사용 불가
								{
									string str = _packet.getString();
									UI_Coupon.SetError(string.Format(CDataManager.m_LocalText["coupon_failed"], str));
									break;
								}
								
								case (byte)EError.COUPON_DAY_NOT: // 매주 매달 사용불가
								{
									string str = _packet.getString();
									// This int is read so the buffer is consumed in order. The
									// message itself uses only the coupon string.
									int weekinfo = _packet.getInt32();
									UI_Coupon.SetError(string.Format(CDataManager.m_LocalText["coupon_day_not"], str));
									break;
								}
								
								case (byte)EError.COUPON_NOT_ALLOW: // 해당 기기 사용 할 수 없음.
								{
									string str = _packet.getString();
									UI_Coupon.SetError(string.Format(CDataManager.m_LocalText["coupon_not_allow"], str));
									break;
								}
							}
							break;
						}
					}
					break;
				}
			}
		}
	}
}
