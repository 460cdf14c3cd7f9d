/*
 * Wraps the Tapjoy SDK as one persistent object: connecting, the push setting, event and purchase
 * tracking, virtual currency balance and spend, and the offerwall. SDK results arrive through
 * static events that are subscribed while the component is enabled. Each result goes to the single
 * callback stored by the request that started it. Callbacks are one-shot and are cleared before
 * being invoked.
 */
using UnityEngine;

using System;

using TapjoyUnity;

namespace SOLVITIX
{
	public class TapjoyMgr : MonoBehaviour
	{
		public enum eCATEORY
		{
			first_time_experience,
			retention,
		}

		// UI_Shop adds the shop item order to spell_enchant, gem_15000 and gacha_cat; the members that
		// follow them are not known here, so those three start their own ranges.
		public enum eACTIVITY
		{
			/// <summary>
			/// Members before spell_enchant take the values 0, 1, 2 and onward in declaration
			/// order.
			/// </summary>
			newcharater_male, newcharater_female, characterlevel_, reborn_level_, stageclear_,
			ad_PP, ad_SP, ad_Auto, ad_CPI,
			popup_gold, popup_inven_gold, popup_coin,
			special_immortalbox, special_jewelbox, special_gold_summonbox_3, special_boss_summonbox_2,
			pack_travelbox,
			gold_10M, gold_50M, gold_90M, magic_ruin_1, magic_wing_1, magic_healingpotion_100, enchantstone_200, rebirthstone_150, magic_ruin_3, magic_wing_3, magic_healingpotion_200,
			pack_enchant_1, pack_enchant_2, pack_enchant_3, pack_starter, pack_master, pack_premium, pack_event5, pack_event7, pack_immortalbox,
			pack_speed1_5x, pack_power2x, pack_defence2x, pack_exp2x_7, pack_speed1_5xlight, pack_power2xlight, pack_defence2xlight, pack_exp2x,
			spell_enchant = 100,
			gem_15000 = 200,
			gacha_cat = 300,
		}

		const string OFFERWALL_PLACEMENT	= "offerwall";
		const string CURRENCY_CODE			= "KRW";

		static TapjoyMgr m_inst = null;
		public static TapjoyMgr Instance
		{
			get
			{
				// The first access creates a new GameObject; AddComponent runs Awake at once,
				// which also stores this instance.
				if( m_inst == null )
				{
					GameObject go	= new GameObject("TapjoyMgr");
					m_inst			= go.AddComponent<TapjoyMgr>();
				}

				return m_inst;
			}
		}

		TJPlacement		m_offerwall			= null;
		Action			m_onOfferwallClose	= null;
		// One currency request (balance or spend) is answered at a time: (balance, error).
		Action<int, string> m_onCurrency	= null;

		void	Awake()
		{
			// A TapjoyMgr placed in a scene also becomes the instance, and the last one to wake
			// replaces the earlier reference.
			m_inst	= this;
			DontDestroyOnLoad( gameObject );
		}

		void	OnEnable()
		{
			// The events are static, so subscribing here and removing in OnDisable keeps a
			// disabled or destroyed manager from receiving them; balance and spend share the same
			// handlers.
			Tapjoy.OnGetCurrencyBalanceResponse			+= OnCurrencyResponse;
			Tapjoy.OnGetCurrencyBalanceResponseFailure	+= OnCurrencyFailure;
			Tapjoy.OnSpendCurrencyResponse				+= OnCurrencyResponse;
			Tapjoy.OnSpendCurrencyResponseFailure		+= OnCurrencyFailure;
			TJPlacement.OnRequestFailure				+= OnOfferwallRequestFailure;
			TJPlacement.OnContentReady					+= OnOfferwallReady;
			TJPlacement.OnContentDismiss				+= OnOfferwallDismiss;
		}

		void	OnDisable()
		{
			Tapjoy.OnGetCurrencyBalanceResponse			-= OnCurrencyResponse;
			Tapjoy.OnGetCurrencyBalanceResponseFailure	-= OnCurrencyFailure;
			Tapjoy.OnSpendCurrencyResponse				-= OnCurrencyResponse;
			Tapjoy.OnSpendCurrencyResponseFailure		-= OnCurrencyFailure;
			TJPlacement.OnRequestFailure				-= OnOfferwallRequestFailure;
			TJPlacement.OnContentReady					-= OnOfferwallReady;
			TJPlacement.OnContentDismiss				-= OnOfferwallDismiss;
		}

		public void		Init()
		{
			// Connect is skipped when already connected, so Init can be called repeatedly.
			if( !Tapjoy.IsConnected )
				Tapjoy.Connect();
		}

		public void		SetEnablePush( bool _enable )
		{
			// The SDK takes a disabled flag, so the value is inverted.
			Tapjoy.SetPushNotificationDisabled( !_enable );
		}

		public void		TrackEvent( string _category, string _name )
		{
			// Every event tracked through this method carries a value of 1.
			Tapjoy.TrackEvent( _category, _name, 1 );
		}

		// _type (gemstone, package, fpackage) is the event category of the purchase.
		public void		Purchase( string _productId, string _name, long _cost, string _type )
		{
			// The cost is recorded both as the purchase price in the fixed currency and as the
			// event value under the purchase type category.
			Tapjoy.TrackPurchase( _productId, CURRENCY_CODE, _cost, null );
			Tapjoy.TrackEvent( _type, _name, _cost );
		}

		public void		GetCurrency( Action<int, string> _callback )
		{
			// A new request overwrites any callback still waiting, so an earlier request's answer
			// goes to the newer callback.
			m_onCurrency	= _callback;
			Tapjoy.GetCurrencyBalance();
		}

		public void		SpendCurrency( int _amount, Action<int, string> _callback )
		{
			m_onCurrency	= _callback;
			Tapjoy.SpendCurrency( _amount );
		}

		public void		ShowOfferwall( Action _onClose )
		{
			m_onOfferwallClose	= _onClose;

			if( m_offerwall == null )
				m_offerwall	= TJPlacement.CreatePlacement( OFFERWALL_PLACEMENT );

			m_offerwall.RequestContent();
		}

		void	OnCurrencyResponse( string _currencyName, int _balance )
		{
			AnswerCurrency( _balance, null );
		}

		void	OnCurrencyFailure( string _error )
		{
			// Failures report a balance of 0 with the error text; successes pass a null error.
			AnswerCurrency( 0, _error );
		}

		void	AnswerCurrency( int _balance, string _error )
		{
			Action<int, string> callback	= m_onCurrency;
			// Cleared before invoking, so a callback that starts a new request keeps its new
			// callback.
			m_onCurrency					= null;

			if( callback != null )
				callback( _balance, _error );
		}

		void	OnOfferwallReady( TJPlacement _placement )
		{
			// Placements other than the offerwall are ignored.
			if( _placement == m_offerwall )
				_placement.ShowContent();
		}

		void	OnOfferwallRequestFailure( TJPlacement _placement, string _error )
		{
			// A failed request is handled as a close, so the caller's close callback still runs.
			OnOfferwallDismiss( _placement );
		}

		void	OnOfferwallDismiss( TJPlacement _placement )
		{
			// The close callback runs at most once for each ShowOfferwall call.
			if( _placement != m_offerwall || m_onOfferwallClose == null )
				return;

			Action onClose		= m_onOfferwallClose;
			m_onOfferwallClose	= null;
			onClose();
		}
	}
}
