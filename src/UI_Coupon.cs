/*
 * Shows a coupon entry popup and checks the entered code against a coupon server through
 * Coupon_Client.Client. Network progress is kept in static fields, so the static SetSuccess and
 * SetError can report a result without holding an instance. ClickOK calls Connect, which resets
 * that state, starts the WaitForRecv polling coroutine and then sends the request. WaitForRecv
 * reacts once m_NetState leaves 0.
 */
using UnityEngine;
using System.Text;

public class UI_Coupon : BaseUIComponent {
	
	/// <summary>
	/// Upper limit, in real-time seconds, for WaitForRecv to wait for a reply before it shows the
	/// network error popup.
	/// </summary>
	private const float NET_WAIT_SEC = 150.0f;
	private static UI_Coupon m_Inst = null;
	
	private TweenScale m_TweenScale = null;
	private UIInput m_Input = null;

	/// <summary>
	/// 0 while waiting, 1 after SetSuccess, 2 after SetError. WaitForRecv polls this value.
	/// </summary>
	private static byte m_NetState = 0;
	/// <summary>
	/// Created lazily in Connect. SetSuccess, SetError and OnDestroy release it and set it to null,
	/// so each later request gets a new client.
	/// </summary>
	private static Coupon_Client.Client mClient = null;
	private static string m_strError = string.Empty;
	
	public static int CASH = 0;
	public static int GOLD = 0;
	public static int COIN = 0;
	
	public static int recvCASH = 0;		// 보상된 캐쉬
	public static int recvGOLD = 0;		// 보상된 골드
	public static int recvCOIN = 0;		// 보상된 코인
	
	private bool IsTest = false;
	
	// 기본
	
	void Awake() {
		
		m_Inst = this;
		m_NetState = 0;
		
		Transform PanelEX = base.transform.FindChild("Panel");
		
		// 팝업씬 연출 + 타이틀 셋팅
		m_TweenScale = UI_Menu.GetTweener< TweenScale >( PanelEX );
		GameObject Title = PanelEX.FindChild("Title").gameObject;
		Title.AddComponent< UI_MenuTitle >().Set( CDataManager.m_LocalText["input_coupon_en"], CDataManager.m_LocalText["input_coupon"], true, true );
		
		// 닫기
		UIButton Bt_Close = PanelEX.FindChild("Bt_Close").GetComponent< UIButton >();
		EventDelegate.Set( Bt_Close.onClick , delegate(){ this.Hide(); } );
		
		// 입력 UI 셋팅
		Transform INPUT = PanelEX.FindChild("UI_Input");
		m_Input = INPUT.FindChild("Input").GetComponent< UIInput >();
		INPUT.FindChild("Bt_Ok/Label").GetComponent< UILabel >().text = CDataManager.m_LocalText["ok"];
		UIButton Bt_Ok = INPUT.FindChild("Bt_Ok").GetComponent< UIButton >();
		EventDelegate.Set( Bt_Ok.onClick , delegate() { this.ClickOK(); } );
	}
	
	/// <summary>
	/// Clears the static state and releases the client, so a later instance does not start with an
	/// old result or connection.
	/// </summary>
	void OnDestroy() {
		
		m_Inst = null;
		m_NetState = 0;
		m_strError = string.Empty;
		
		Disconnect();
	}
	
	// 인풋 관련
	
	private void SetDefaultInput() {
		
		m_Input.value = string.Empty;
		m_Input.label.color = new Color32( (byte)59, (byte)60, (byte)61, (byte)255 );
		m_Input.label.text = CDataManager.m_LocalText["input_coupon_num"];
	}
	
	// 버튼
	
	private void ClickOK() {
		
		if ( InGameManager.instance.CanAccessState() == false ) {
			return;
		}
		
		string _num = m_Input.value;
		if ( string.IsNullOrEmpty( _num ) ) {
			return;
		}
		
		Connect( _num );
	}
	
	// 비동기
	
	private System.Collections.IEnumerator WaitForRecv() {
		
		float sec = Time.realtimeSinceStartup;
		while( m_NetState <= 0 ) {
			yield return new WaitForSecondsRealtime( 0.1f );
			if ( (Time.realtimeSinceStartup - sec) >= NET_WAIT_SEC ) {
				UI_Menu.HideIndicator();
				UI_Menu.ShowPopupOK( CDataManager.m_LocalText["network_error_popup"] , null );
				yield break;
			}
		}
		
		UI_Menu.HideIndicator();
		
		// 종료데이터 : 쓰레드에서 체크
		if ( m_NetState == 1 ) {
			UI_Menu.ShowPopupOK( CDataManager.m_LocalText["coupon_success"], delegate() { 
				// 보상에 대한 UI처리
				
				InGameManager.instance.m_uiInGameTopInfo.RefleshAll();
				SetDefaultInput();
			} );
		}
		// 실패 메시지
		else {
			
			UI_Menu.ShowPopupOK( m_strError, null );
		}
	}
	
	// 퍼블릭
	
	public void Show() {
		
		bool isAreadyActive = base.gameObject.activeSelf;
		base.gameObject.SetActive(true);
		
		// 디폴트 인풋
		SetDefaultInput();
		
		// 연출 (처음 활성화시에만 재생)
		if ( isAreadyActive == false ) {
			UI_Menu.PlayTweener( m_TweenScale, delegate() { m_TweenScale.transform.localScale = Vector3.one; } );
		}
	}
	
	public void Hide() {
		
		base.gameObject.SetActive(false);
	}
	
	
	
	// 통신
	
	
	public void SetTestCouponServer() {
		
		IsTest = NetworkManager.instance.m_bCouponTestServer;
	}
	
	/// <summary>
	/// The state is reset and the coroutine started before the request is sent, so a reply reported
	/// at once is still seen.
	/// </summary>
	private void Connect( string _num ) {
		
		UI_Menu.ShowIndicator();
		
		// 셋팅
		m_NetState = 0;
		m_strError = string.Empty;
		
		StartCoroutine( this.WaitForRecv() );
		
		if ( mClient == null ) {
			mClient = new Coupon_Client.Client( PlayerPrefs.GetString("ID"), NetworkManager.instance.m_bCouponTestServer );			
		}
		
		// The validation type is chosen by code length: 12 characters means a coupon number, 5
		// means a promotion code, and any other length is sent as an alphanumeric code.
		if ( _num.Length == 12 ) {
			mClient.startCouponServer( Common.ClientPacket.coupon, ((byte)Coupon_Client.Client.COUPON_VALIDATION_TYPE.CUPON_VALIDATION_CHECK_COUPON_NUMBER), _num);
		}
		else if ( _num.Length == 5 ) {
			mClient.startCouponServer( Common.ClientPacket.coupon, ((byte)Coupon_Client.Client.COUPON_VALIDATION_TYPE.CUPON_VALIDATION_CHECK_PROMOTION_CODE), _num);			
		}
		else {
			mClient.startCouponServer( Common.ClientPacket.coupon, ((byte)Coupon_Client.Client.COUPON_VALIDATION_TYPE.CUPON_VALIDATION_CHECK_ALPHANUMERIC_CODE), _num);
		}
	}
	
	private static void Disconnect() {
		
		if ( mClient != null ) {
			mClient.releaseServer();
		}
		mClient = null;
	}
	
	/// <summary>
	/// Releases the client before setting the state that WaitForRecv is polling.
	/// </summary>
	public static void SetSuccess() {
		
		Disconnect();
		
		m_NetState = 1;
	}
	
	/// <summary>
	/// The error text is stored for WaitForRecv, which shows it in the failure popup.
	/// </summary>
	public static void SetError( string _error ) {
		
		Disconnect();
		
		m_NetState = 2;
		m_strError = _error;
	}
}
