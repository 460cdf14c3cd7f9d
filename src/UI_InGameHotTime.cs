/*
 * Shows a hot-time event banner with a live countdown and an info panel that can be expanded.
 * SetHotEvent reads the event type, bonus value and end time from UserManager. It fills the info
 * label, refreshes the countdown and fades the banner in, then sets m_bHotTimeIStart so that
 * Update starts doing work. Each frame, Update rewrites the countdown and advances whichever clip
 * animation the show and hide buttons have flagged; both animations share m_clipOffset and the
 * background sprite height. When the countdown reaches zero the banner fades out and Update goes
 * idle.
 */
using UnityEngine;
using System;


//-------------------------------- ##### Class 개요 ##### --------------------------------
// 인게임에 핫타임 이벤트의 경우가 되면 실행되는 UI클래스
// 
//-------------------------------- ##### Class 개요 ##### --------------------------------
public class UI_InGameHotTime : BaseUIComponent {

    #region [Define Parameter]
    /// <summary>
    /// Extra clip travel and background height while the info panel is open: offset y moves from
    /// 303 to 303 - 37 = 266, and height from 42 to 42 + 37 = 79.
    /// </summary>
    private const	int	CLIPPINGOHEIGHT_ADDVALIE = 37;
    private const	int	CLIPPINGOHEIGHT_SIZE = 82;
    /// <summary>
    /// Clip offset y with the info panel closed; UpdateClipingHide stops once the offset climbs
    /// back to this value.
    /// </summary>
    private const	int	CLIPPINGOFFSET_START_Y = 303;
    private const	int	BACKGROUNDVERTICAL_NORMALSIZE = 42;
    private const	int ADAYATTENDREWARD_COUNT = 28;

	#endregion [Define Parameter] 

	#region [Variable]

	UIPanel				m_Panel;
	TweenAlpha			m_TweenAlpha;

	GameObject			m_GameObjectHoTimeEvent;				// 핫타임이벤트 UI
	UISprite			m_SpHotEventBackGround;					// 핫타임이벤트 백그라운드
	UIButton			m_BtShowHotTimeInfo;					// 버튼
	UIButton			m_BtHideHotTimeInfo;					// 핫타임정보 버튼
	UILabel				m_LbHotTimeCount;						// 핫타임 남은 시간

	GameObject			m_GameObjectHoTimeInfo;					// 핫타임정보 UI
	UILabel				m_LbHotTimeInfo;						// 핫타임 정보
	/// <summary>
	/// Gates Update: it is false until SetHotEvent finishes and is set back to false as soon as the
	/// event ends, so nothing counts or animates outside the event.
	/// </summary>
	bool				m_bHotTimeIStart;						// 핫타임 정보 UI열림가능 체크 bool값
	/// <summary>
	/// Only one of the two clip flags is set at a time; ClickShowHotTimeInfo clears the opposite
	/// flag, so a click during an animation reverses its direction.
	/// </summary>
	bool				m_bHotTimeInfoClipingShow;				// 핫타임 정보 UI가 열릴때 클리핑처리 체크값
	bool				m_bHotTimeInfoClipingHide;				// 핫타임 정보 UI가 닫힐대 클리핑처리 체크값



	readonly Vector3	START_POS	= new Vector3(-800, 0, 0);
	readonly Vector3	END_POS		= Vector3.zero;
	/// <summary>
	/// UpdateHotTimeEvent reads this as the Unix time at which the event ends and converts it with
	/// FromUnixTime on every frame.
	/// </summary>
	long				m_lHotTimeCount;
	long				m_lHotTimeStartTicks;
	/// <summary>
	/// Working copy of the panel clip offset; the clip animations step its y value and write it
	/// back to m_Panel.
	/// </summary>
	Vector2				m_clipOffset;




	
	#endregion [Variable]


//> Public Method ===========================================================================================================
		 

    //≫ ComponentInitialize()
    //-------------------------------------------------------------------------------------
    public override void ComponentInitialize()
    {
		m_Panel					    = gameObject.GetComponent<UIPanel>();
		m_TweenAlpha			    = gameObject.GetComponent<TweenAlpha>();


		// 핫타임 이벤트 UI
		m_GameObjectHoTimeEvent	    = transform.FindChild("Go_HotTimeEvent").gameObject;
		m_SpHotEventBackGround	    = transform.FindChild("Go_HotTimeEvent/Sp_BackGround").GetComponent<UISprite>();
		m_BtShowHotTimeInfo		    = transform.FindChild("Go_HotTimeEvent/Bt_ShowEvent").GetComponent<UIButton>();
		m_BtHideHotTimeInfo			= transform.FindChild("Go_HotTimeEvent/Bt_HideEvent").GetComponent<UIButton>();
		m_LbHotTimeCount		    = transform.FindChild("Go_HotTimeEvent/Lb_EvenHotTimeText").GetComponent<UILabel>();

		// 핫타임 정보 UI 버튼 이벤트 등록
		EventDelegate.Set(m_BtShowHotTimeInfo.onClick		, () => { ClickShowHotTimeInfo(true);	});
		EventDelegate.Set(m_BtHideHotTimeInfo.onClick		, () => { ClickShowHotTimeInfo(false);	});
		
		// 핫타임 정보 UI
		m_GameObjectHoTimeInfo		= transform.FindChild("Go_HotTimeEvent/HotTimeInfo_0").gameObject;
		m_LbHotTimeInfo				= transform.FindChild("Go_HotTimeEvent/HotTimeInfo_0/Lb_Name").GetComponent<UILabel>();

		m_clipOffset = new Vector2(0, 0);

    }

	//-------------------------------- ##### public ##### --------------------------------
	// 핫타임 이벤트 세팅
	//-------------------------------- ##### public ##### --------------------------------
	public void SetHotEvent() 
	{
		string	strKey		= "hottime_type_"	+ (int)UserManager.instance.m_HotTimeInfo.type;
		// The bonus is cast to int before it widens to long, then fills the {0} slot of the
		// localized text chosen by event type.
		long	lBonusValue	= (int)UserManager.instance.m_HotTimeInfo.value;

		m_lHotTimeCount = UserManager.instance.m_HotTimeInfo.remain_time;	// 핫타임 남은 시간

		m_LbHotTimeInfo.text = string.Format(CDataManager.m_LocalText[strKey], lBonusValue);		// 핫타임 정보 세팅	
		

		// Refreshing before the fade-in means the first visible frame already shows the countdown.
		UpdateHotTimeEvent();																		// 핫타임 시간 업데이트		
		Start_EndHotTime(true);																	// 핫타임 시작 

		 // 핫타임 정보개방/닫힘 Clipping 실행 조건 셋팅
		m_clipOffset		= m_Panel.clipOffset;
		// The cached offset starts at the closed position.
		m_clipOffset.y		= CLIPPINGOFFSET_START_Y;
		
		// Set last, so Update only runs once the labels, tween and offset are ready.
		m_bHotTimeIStart = true;
	}

	
//< Public Method ===========================================================================================================
	




	//-------------------------------- ##### private ##### --------------------------------
	// 핫타임 이벤트 정보 열림/닫힘
	//-------------------------------- ##### private ##### --------------------------------
	void ClickShowHotTimeInfo(bool bShow) 
	{
		// 창이 열릴때
		if (bShow) 
		{
			// Starts from the panel's live offset rather than a fixed value, so opening during a
			// hide animation continues from where the panel stopped.
			m_clipOffset				= m_Panel.clipOffset;

			m_bHotTimeInfoClipingShow	= true;
			m_bHotTimeInfoClipingHide	= false;

			GameObjectActive(m_BtShowHotTimeInfo.gameObject , false);
			GameObjectActive(m_BtHideHotTimeInfo.gameObject , true);
			GameObjectActive(m_GameObjectHoTimeInfo			, bShow);			
		}
		// 창이 닫힐때 
		else 
		{
			m_clipOffset					= m_Panel.clipOffset;

			m_bHotTimeInfoClipingHide	= true;
			m_bHotTimeInfoClipingShow	= false;
			
			
			// Unlike opening, this does not touch the info object; UpdateClipingHide deactivates
			// it once the clip reaches the closed offset.
			GameObjectActive(m_BtShowHotTimeInfo.gameObject , true );
			GameObjectActive(m_BtHideHotTimeInfo.gameObject , false);
		}
	}

	// ≫ MonoBehaviour.Update()
    //-------------------------------------------------------------------------------------
    void Update()
    {
		if (!m_bHotTimeIStart)	return;

		// The countdown runs first; if it ends the event, the clip steps below still run this
		// frame.
		UpdateHotTimeEvent();
		UpdateClipingShow();
		UpdateClipingHide();
	}

	//-------------------------------- ##### private ##### --------------------------------
	// 핫타임 시간 업데이트
	//-------------------------------- ##### private ##### --------------------------------
	void UpdateHotTimeEvent() 
	{
		long lTarTicks		= 0;
		long l2TarSec		= 0;
		long lCur2Ticks;

		string str2HHMMSS;

		DateTime t2Now		= DateTime.Now;	// 현재
		lCur2Ticks			= t2Now.Ticks;
		// Both values are in 100 ns ticks, so their difference is the time left until the event
		// ends.
		lTarTicks			= UtilManager.instance.FromUnixTime(m_lHotTimeCount).Ticks;	// 핫타임 종료시간 Ticks

		// The difference goes negative once the end time has passed, and it is used as is.
		l2TarSec			= UI_Menu.TicksToSec(lTarTicks - lCur2Ticks);							// 핫타임 종료시간 - 현재시간 남은시간((-)마이너스도 포함)
		str2HHMMSS			= UI_Menu.SecToStrTimeClock(l2TarSec);

		// 핫타임이벤트 남은시간 출력
		m_LbHotTimeCount.text = string.Format("[E64568FF]{0} [-] [FFFFFFFF]{1}[-]", CDataManager.m_LocalText["HotTimeEvent"], str2HHMMSS);


		// 핫이벤트 남은시간이 0보다 같거나 작아지면 
		if (l2TarSec <= 0) 
		{
			// Ending clears m_bHotTimeIStart, so Update reaches this branch only once per event.
			Start_EndHotTime(false);
		}
	}

	//-------------------------------- ##### public ##### --------------------------------
	// 핫타임 이벤트 시작/종료
	//-------------------------------- ##### public ##### --------------------------------
	public void Start_EndHotTime(bool bStart) 
	{
		if (bStart) 
		{
			GameObjectActive(gameObject					, bStart);
			GameObjectActive(m_GameObjectHoTimeEvent	, bStart);
			GameObjectActive(m_BtShowHotTimeInfo.gameObject ,bStart);
			

			// 핫타임카운트 시작 
			UI_Menu.PlayTweenAlpha(m_TweenAlpha, 0f, 1f, null, m_TweenAlpha.duration);
		}
		else 
		{
			// Cleared before the fade, so Update stops counting at once while the objects stay
			// active.
			m_bHotTimeIStart = false;
			
			// 핫타임카운트 시간이 0이되었을때 
			UI_Menu.PlayTweenAlpha(m_TweenAlpha, 1f, 0f, () => 
				{
					GameObjectActive(gameObject					, bStart);
					GameObjectActive(m_GameObjectHoTimeEvent	, bStart);
					GameObjectActive(m_BtShowHotTimeInfo.gameObject ,bStart);
					GameObjectActive(m_BtHideHotTimeInfo.gameObject ,bStart);
					
					m_bHotTimeInfoClipingShow	= false;
					m_bHotTimeInfoClipingHide	= false;
				}, 
			m_TweenAlpha.duration);
		}
	}

	// 핫타임 이벤트 UI 보기/숨기기
	public void SHowHideUITimeEvent(bool bActive) 
	{
		// Toggles only the root object and leaves the event state untouched; Unity calls no Update
		// on an inactive object.
		GameObjectActive(gameObject, bActive);
	}


	//-------------------------------- ##### private ##### --------------------------------
	// 핫타임 이벤트 정보 개방
	//-------------------------------- ##### private ##### --------------------------------
	void UpdateClipingShow() 
	{
		if (m_bHotTimeInfoClipingShow) 
		{
			// 크기 조절
			m_clipOffset.y = m_clipOffset.y - 3;
			m_SpHotEventBackGround.height = m_SpHotEventBackGround.height + 3;

			m_Panel.clipOffset = m_clipOffset;

			if(m_Panel.clipOffset.y <= CLIPPINGOFFSET_START_Y - CLIPPINGOHEIGHT_ADDVALIE)
			{
				// Both values are clamped exactly because 37 is not a multiple of 3, and the last
				// step overshoots by 2.
				m_clipOffset.y							= CLIPPINGOFFSET_START_Y - CLIPPINGOHEIGHT_ADDVALIE;
				m_SpHotEventBackGround.height		= BACKGROUNDVERTICAL_NORMALSIZE + CLIPPINGOHEIGHT_ADDVALIE;
				m_Panel.clipOffset					= m_clipOffset;

				m_bHotTimeInfoClipingShow			= false;
			}
		}
	}
	
	//-------------------------------- ##### private ##### --------------------------------
	// 핫타임 이벤트 정보 닫힘
	//-------------------------------- ##### private ##### --------------------------------
	void UpdateClipingHide() 
	{
		if (m_bHotTimeInfoClipingHide) 
		{
			// 크기 조절
			m_clipOffset.y = m_clipOffset.y + 3;
			m_SpHotEventBackGround.height = m_SpHotEventBackGround.height - 3;

			m_Panel.clipOffset = m_clipOffset;

			if(m_Panel.clipOffset.y >= CLIPPINGOFFSET_START_Y)
			{
				m_clipOffset.y						= CLIPPINGOFFSET_START_Y;
				m_Panel.clipOffset				= m_clipOffset;
				m_SpHotEventBackGround.height	= BACKGROUNDVERTICAL_NORMALSIZE;

				m_bHotTimeInfoClipingHide		= false;
				// The info object is hidden only after the clip has closed over it.
				GameObjectActive(m_GameObjectHoTimeInfo, false);
			}
		}
	}

	void GameObjectActive(GameObject goTarget, bool bActive) 
	{
		// Calls SetActive only when the state actually changes.
		if (goTarget.activeSelf != bActive) goTarget.SetActive(bActive);
	}
}
