/*
 * Shows a timed gold-shop offer button and opens the gold-shop popup when it is tapped.
 * WaitForShow hides the button and waits a delay in real time. It then polls until no other popup
 * or game state blocks it, stamps the start time and hands off to UpdateCoolTime. UpdateCoolTime
 * keeps the button visible and counts SHOW_DELAY seconds down on both the button and the popup. A
 * tap picks one POPUP_GOLD offer and keeps it until the popup's buy callback or the next
 * WaitForShow clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_GoldShopButton : BaseUIComponent {
    
    /// <summary>
    /// Seconds the button stays up once shown; GetRemainTime counts down from this value.
    /// </summary>
    const float SHOW_DELAY = 60.0f;
    const float WAIT_START_SHOW_DELAY = 180.0f;
    const float WAIT_SHOW_DELAY = 420.0f;

    TweenPosition m_TweenPositionButton;
    UILabel m_lbRemainTime;
    /// <summary>
    /// Real time at which showing began, set in WaitForShow; every remaining-time value is measured
    /// from it.
    /// </summary>
    float m_fShowStartTime;
    /// <summary>
    /// Offer chosen on the first tap and reused on later taps during the same showing.
    /// </summary>
    ShopData m_ShopData;

    public bool IsShowing { get; private set; }

    float m_fDelay;
    float m_fDelayStart;

    /// <summary>
    /// Filled in Awake with only the POPUP_GOLD entries from the shop data.
    /// </summary>
    List<ShopData> m_ShopDataLists = new List<ShopData>();

    void Awake() {
        IsShowing = false;

        m_fShowStartTime = 0.0f;
        Transform panel = transform.FindChild( "Panel" );
        UIButton bt = panel.FindChild( "Button" ).GetComponent<UIButton>();
        EventDelegate.Set( bt.onClick, ClickButton );
        m_TweenPositionButton = UI_Menu.GetTweener<TweenPosition>( bt.transform );
        m_lbRemainTime = panel.FindChild( "Button/Label" ).GetComponent<UILabel>();

        // The button starts hidden until a countdown shows it.
        m_TweenPositionButton.gameObject.SetActive( false );

        for( int i = 0; i < CDataManager.ShopDatas.Count; i++ ) {
            ShopData _data = CDataManager.ShopDatas[i];
            if( _data.ShopType == ShopData.eNSHOP_TYPE.POPUP_GOLD )
                m_ShopDataLists.Add( _data );
        }

        ResetTimer( WAIT_START_SHOW_DELAY );
    }

    void ResetTimer(float _delay = WAIT_SHOW_DELAY) {
    }

    IEnumerator WaitForShow( float _delay ) {

        IsShowing = false;
        m_ShopData = null;
        m_TweenPositionButton.gameObject.SetActive( false );

        // WaitForSecondsRealtime ignores Time.timeScale, so pausing or slowing the game does not
        // stretch this wait.
        yield return new WaitForSecondsRealtime( _delay );

        // Polls every 0.1 s while any blocker holds: the free-gift button is showing, a risen
        // popup is up, the menu is inactive, warp-in has not finished, the player has never
        // rebirthed, or the player is on the first rebirth cycle below floor 2.
        while( InGameManager.instance.m_uiFreeGiftButton.IsShowing 
            || InGameManager.instance.m_bRisenPopup || !UI_Menu.IsActive 
            || !InGameManager.instance.m_WarpInFinish
            || (PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_MaxRebirthTimes == 1 && PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor < 2)
            || PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_MaxRebirthTimes == 0){
            yield return new WaitForSecondsRealtime( 0.1f );
        }

        // Stamped after the blockers clear, so the full SHOW_DELAY is spent on screen.
        m_fShowStartTime = Time.realtimeSinceStartup;

        StartCoroutine( UpdateCoolTime() );
    }

    /// <summary>
    /// Casting truncates toward zero. With 15.4 s elapsed, 60 - 15.4 = 44.6 gives 44. With 61.2 s
    /// elapsed the result is -1, so the value can go negative.
    /// </summary>
    int GetRemainTime() {
        float _current = Time.realtimeSinceStartup;
        float _elapsed = _current - m_fShowStartTime;
        return   (int)(SHOW_DELAY - _elapsed);
    }

    IEnumerator UpdateCoolTime() {

        IsShowing = true;
        m_TweenPositionButton.gameObject.SetActive( true );
        m_TweenPositionButton.enabled = true;

        while( true ) {
            int remain = GetRemainTime();
            m_lbRemainTime.text = UI_Menu.SecToStrTimeClock( remain );
            InGameManager.instance.m_uiGoldShopPopup.SetTextRemainTime( remain );

            // Stops on zero or below, after one last label update.
            if( remain <= 0 ) {
                break;
            }
            yield return new WaitForSecondsRealtime( 0.5f );
        }

        ResetTimer( WAIT_SHOW_DELAY );
    }

    void ClickButton() {
        if(m_ShopData == null)
            m_ShopData = m_ShopDataLists[Random.Range(0, m_ShopDataLists.Count)];
        
        InGameManager.instance.m_uiGoldShopPopup.Show( m_ShopData,
            () => {
                m_ShopData = null;
                ResetTimer(WAIT_SHOW_DELAY);
            } );

        // The popup label is set at once because UpdateCoolTime only refreshes it every half
        // second.
        InGameManager.instance.m_uiGoldShopPopup.SetTextRemainTime( GetRemainTime() );
    }
    /// <summary>
    /// Stops both the waiting and the countdown coroutines. Deactivating leaves IsShowing
    /// unchanged. On reactivation the countdown resumes from the original start time, so time spent
    /// inactive still counts: after 70 s away, remain is already at or below 0 and the loop ends at
    /// once.
    /// </summary>
    public void SetActive(bool _active)
    {
        StopAllCoroutines();
        m_TweenPositionButton.gameObject.SetActive( false );

        if (_active)
        {
            if (IsShowing) {
                StartCoroutine( UpdateCoolTime() );
            }
            else {
                ResetTimer( WAIT_SHOW_DELAY );
            }
        }
    }
}
