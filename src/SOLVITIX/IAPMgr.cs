/*
 * Wraps the Prime31 Google in-app billing plugin as a single persistent component: each call
 * starts a plugin request, and the plugin's static events later reach handlers that pass the
 * result to the callbacks stored by the latest request. Billing starts disabled and is enabled
 * only when the plugin reports support, so any request made before that fails at once through its
 * error callback. A purchase builds its PurchaseInfo in steps: the request resets it, the
 * awaiting-verification event fills it from JSON, and the success event adds the order id and raw
 * JSON before the caller receives the product id.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using Prime31;

namespace SOLVITIX
{
	public class IAPMgr : MonoBehaviour
	{
		#region CONSTANT_FIELD
		const string	PUBLIC_KEY		= "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		#endregion //CONSTANT_FIELD

		#region EDITOR_FIELD
		#endregion //EDITOR_FIELD
		//==================================================================================================================================================
		#region METHOD_AND_PROPERTY
		static IAPMgr m_inst = null;
		/// <summary>
		/// Lazily creates a host object when none exists; AddComponent runs Awake at once, which
		/// also assigns m_inst and starts plugin init.
		/// </summary>
		public static IAPMgr Instance
		{
			get
			{
				if( m_inst == null )
				{
					GameObject go	= new GameObject("IAPMgr");
					m_inst			= go.AddComponent<IAPMgr>();
				}
				
				return m_inst;
			}
		}
		
		public bool IsEnable			{ get; private set; }
		
		/// <summary>
		/// Static and a struct, so readers get a copy; it is replaced whole at each purchase step
		/// rather than edited in place.
		/// </summary>
		public static PurchaseInfo mPurchaseInfo { get; private set; }
		
		/// <summary>
		/// One pending callback per kind, shared by whichever request ran last; none are cleared
		/// after firing, and every request kind overwrites the error callback.
		/// </summary>
		System.Action< List<PurchaseInfo> > mQueryCallback		= null;
		System.Action< string > mPurchaseCallback				= null;
		System.Action< string > mConsumeCallback				= null;
		System.Action< string > mErrorCallback					= null;
		
		public UInt32 m_PurchasedShopItemIndex { get; set; }
		#endregion //METHOD_AND_PROPERTY
		//==================================================================================================================================================
		#region INTERNAL_FIELD
		#endregion //INTERNAL_FIELD
		//==================================================================================================================================================
		#region UNITY_MESSAGE
		void	Awake()
		{
			// Setting the instance here covers a component placed in a scene as well as one
			// created through Instance.
			m_inst			= this;
			IsEnable		= false;
			
			// Surviving scene loads keeps the event subscriptions and stored callbacks alive
			// between scenes.
			DontDestroyOnLoad( gameObject );
			Init();
		}
		#endregion //UNITY_MESSAGE
		//==================================================================================================================================================
		#region USER_FUNCTION
		public void		Init()
		{
			GoogleIAB.init( PUBLIC_KEY );
		}
		
		public void		QueryInventory( string[] _PIDS, System.Action< List<PurchaseInfo> > _onSuccess, System.Action< string > _onError )
		{
			if( !IsEnable )
			{
				_onError("Billing Not Supported!!!");
				return;
			}
			
			mQueryCallback	= _onSuccess;
			mErrorCallback	= _onError;
			
			GoogleIAB.queryInventory( _PIDS );			
		}
		
		public void		PurchaseProduct( string _pid, System.Action< string > _onSuccess, System.Action< string > _onError )
		{
			if( !IsEnable )
			{
				_onError("Billing Not Supported!!!");
				return;
			}
			
			mPurchaseCallback	= _onSuccess;
			mErrorCallback		= _onError;
			
			mPurchaseInfo		= new PurchaseInfo();

			GoogleIAB.purchaseProduct( _pid );
		}
		
		public void		ConsumeProduct( string _pid, System.Action< string > _onSuccess = null, System.Action< string > _onError = null )
		{
			if( !IsEnable )
			{
				_onError("Billing Not Supported!!!");
				return;
			}
			
			mConsumeCallback	= _onSuccess;
			mErrorCallback		= _onError;
			
			GoogleIAB.consumeProduct( _pid );
		}
		#endregion //USER_FUNCTION
		//==================================================================================================================================================
		#region GOOGLEIAB_EVENT
		void	OnEnable()
		{
			// The manager events are static, so the handlers are removed again in OnDisable to
			// keep a disabled or destroyed component from being called.
			GoogleIABManager.billingSupportedEvent				+= billingSupportedEvent;
			GoogleIABManager.billingNotSupportedEvent			+= billingNotSupportedEvent;
			GoogleIABManager.queryInventorySucceededEvent		+= queryInventorySucceededEvent;
			GoogleIABManager.queryInventoryFailedEvent			+= queryInventoryFailedEvent;
			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent			+= purchaseCompleteAwaitingVerificationEvent;
			GoogleIABManager.purchaseSucceededEvent				+= purchaseSucceededEvent;
			GoogleIABManager.purchaseFailedEvent				+= purchaseFailedEvent;
			GoogleIABManager.consumePurchaseSucceededEvent		+= consumePurchaseSucceededEvent;
			GoogleIABManager.consumePurchaseFailedEvent			+= consumePurchaseFailedEvent;
		}
		
		void	OnDisable()
		{
			GoogleIABManager.billingSupportedEvent				-= billingSupportedEvent;
			GoogleIABManager.billingNotSupportedEvent			-= billingNotSupportedEvent;
			GoogleIABManager.queryInventorySucceededEvent		-= queryInventorySucceededEvent;
			GoogleIABManager.queryInventoryFailedEvent			-= queryInventoryFailedEvent;
			GoogleIABManager.purchaseCompleteAwaitingVerificationEvent			-= purchaseCompleteAwaitingVerificationEvent;
			GoogleIABManager.purchaseSucceededEvent				-= purchaseSucceededEvent;
			GoogleIABManager.purchaseFailedEvent				-= purchaseFailedEvent;
			GoogleIABManager.consumePurchaseSucceededEvent		-= consumePurchaseSucceededEvent;
			GoogleIABManager.consumePurchaseFailedEvent			-= consumePurchaseFailedEvent;
		}
		#endregion //GOOGLEIAB_EVENT
		//==================================================================================================================================================
		#region GOOGLEIAB_EVENT_HANDLER
		void	billingSupportedEvent()
		{
			// Supported!!!
			IsEnable	= true;
			// Plugin logging and automatic signature checks are turned off; the signature is kept
			// in PurchaseInfo instead.
			GoogleIAB.enableLogging( false );
			GoogleIAB.setAutoVerifySignatures( false );
		}
		
		/// <summary>
		/// IsEnable stays false, so requests keep failing with the billing message.
		/// </summary>
		void	billingNotSupportedEvent( string _error )
		{
			// not supported...
		}
		
		void	queryInventorySucceededEvent( List<GooglePurchase> _purchases, List<GoogleSkuInfo> _skus )
		{
			// An empty purchase list reaches the callback as null, while a non-empty one yields a
			// list that can still be empty when no entry is in the Purchased state.
			if( _purchases.Count <= 0 )
			{
				// No Purchases
				if( mQueryCallback != null )
				{
					mQueryCallback( null );
				}
			}
			else
			{
				List<PurchaseInfo> purchases	= new List<PurchaseInfo>();
				
				for( int i = 0; i < _purchases.Count; ++i )
				{
					GooglePurchase purchase		= _purchases[i];
					if( purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased )
					{
						purchases.Add( new PurchaseInfo( purchase.orderId, purchase.productId, purchase.purchaseToken, purchase.signature, purchase.purchaseTime, purchase.originalJson, purchase.purchaseState ) );
					}
				}
				
				if( mQueryCallback != null )
				{
					mQueryCallback( purchases );
				}
			}
		}
		
		void	queryInventoryFailedEvent( string _error )
		{
			if( mErrorCallback != null )
			{
				mErrorCallback( _error );
			}
		}
		
		void	purchaseCompleteAwaitingVerificationEvent( string _purchaseData, string _signature )
		{
			// JsonUtility fills only the fields whose names match keys in the purchase data; the
			// signature arrives as a separate argument and is set afterwards.
			var purchase	= JsonUtility.FromJson<PurchaseInfo>(_purchaseData);
			purchase.signature = _signature;
			mPurchaseInfo	= purchase;
		}
		
		void	purchaseSucceededEvent( GooglePurchase _purchase )
		{
			// Copy, modify and reassign is needed because the fields of a struct returned by a
			// property can't be assigned in place.
			PurchaseInfo	purchaseInfo	= mPurchaseInfo;
			purchaseInfo.orderId			= _purchase.orderId;
			purchaseInfo.originalJson		= _purchase.originalJson;
			mPurchaseInfo					= purchaseInfo;
			
			if( mPurchaseCallback != null )
			{
				mPurchaseCallback( _purchase.productId );
			}
		}
		
		void	purchaseFailedEvent( string _error, int _response )
		{
			if( mErrorCallback != null )
			{
				// Error text and response code are joined, e.g. "failed" and 5 give "failed(5)".
				mErrorCallback( string.Format( "{0}({1})", _error, _response ) );
			}
		}
		
		void	consumePurchaseSucceededEvent( GooglePurchase _purchase )
		{
			if( mConsumeCallback != null )
			{
				mConsumeCallback( _purchase.productId );
			}
		}
		
		void	consumePurchaseFailedEvent( string _error )
		{
			if( mErrorCallback != null )
			{
				mErrorCallback( _error );
			}
		}
		#endregion //GOOGLEIAB_EVENT_HANDLER
		//==================================================================================================================================================
		#region STRUCT
		public struct	PurchaseInfo
		{
			public string orderId;
			public string productId;
			public string purchaseToken;
			public string signature;
			public long purchaseTime;
			public GooglePurchase.GooglePurchaseState purchaseState;
			public string originalJson;
			
			/// <summary>
			/// The query path passes every field including the state; when the state is omitted it
			/// defaults to the enum value cast from -1.
			/// </summary>
			public PurchaseInfo( string _orderId, string _productId, string _purchaseToken, string _signature, long _purchaseTime, string _originalJson, GooglePurchase.GooglePurchaseState _purchaseState = (GooglePurchase.GooglePurchaseState)(-1) )
			{
				orderId			= _orderId;
				productId		= _productId;
				purchaseToken	= _purchaseToken;
				signature		= _signature;
				purchaseTime	= _purchaseTime;
				purchaseState	= _purchaseState;
				originalJson	= _originalJson;
			}
		}
		#endregion //STRUCT
	}
}
