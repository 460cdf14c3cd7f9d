/*
 * Holds the single in-memory platform account, game account and mail reward record, all created in
 * the constructor. Lookups by ID compare against the one stored ID and return that object or null.
 * CreateAccountFromTemplate resets the existing account in place and returns it.
 */
using System;
using syraVex;

namespace syraVex
{
	public class DsSchema
	{
		
		private DsPlatFormAccount						m_kPlatformAccount = null;
		public 	DsAccount								m_kAccount = null;
		private DsMailRewardInfo						m_kMailRewardInfo = null;

		public DsSchema ()
		{
			m_kPlatformAccount = new DsPlatFormAccount ();

			m_kAccount = new DsAccount ();
			m_kMailRewardInfo = new DsMailRewardInfo ();
		}
		
		public DsPlatFormAccount PlatformAccount
		{
			get{return m_kPlatformAccount;}
		}


		public DsAccount Account
		{
			get{return m_kAccount;}
			set{m_kAccount = value;}
		}
		
		public DsAccount Account_Fetch ()
		{
			return m_kAccount;
		}
		
		public DsMailRewardInfo MailRewardInfo_FetchByKey (string strKey)
		{		
			return m_kMailRewardInfo;
		}
		
		
		/// <summary>
		/// Overwrites the ID of the one existing platform account. No new object is made.
		/// </summary>
		public DsPlatFormAccount PlatFormAccount_Create(string strID)
		{
			m_kPlatformAccount.SetID (strID);
			return m_kPlatformAccount;
		}
		
		public DsAccount Account_FetchByID(string strID)
		{
			bool bSuccess = m_kAccount.GetID ().Equals (strID);

			if (bSuccess)
			{
				return m_kAccount;
			}
			return null;
		}
		
		
		public DsPlatFormAccount PlatFormAccount_FetchByID(string strID)
		{
			bool bSuccess = m_kPlatformAccount.GetID ().Equals (strID);

			if (bSuccess)
			{
				return m_kPlatformAccount;
			}
			return null;
		}
		
		
	
		
		public DsAccount CreateAccountFromTemplate (string lId)
		{
			m_kAccount.SetObjectId (boost_uuids_nil_uuid());
			m_kAccount.SetID ( lId );
			m_kAccount.SetFreeCash (0);
			m_kAccount.SetRealCash (0);
			m_kAccount.SetLastLoginTime (0);
			m_kAccount.SetCreatedDate (CurrentTime(0.0f));
			
			return m_kAccount;
		}


		public static string boost_uuids_nil_uuid()
		{
			// Each call returns a newly generated GUID string and writes it to the Unity log.
			System.Guid kNilObjectId = System.Guid.NewGuid ();
			string temp = kNilObjectId.ToString ();
			UnityEngine.Debug.Log ("boost_uuids_nil_uuid() === " + kNilObjectId.ToString ());
			return temp;
		}
		
		public double CurrentTime (double dValue)
		{
			return 0;
		}
		
	}
}
