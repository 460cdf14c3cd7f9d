/*
 * Adds a slide-out menu whose buttons open the Google Play Games leaderboard and achievement
 * screens. Each button first makes sure the indicator UI is shown and the player is signed in,
 * then runs its action. The action removes the indicator when it finishes. Achievements are
 * reported one at a time through a chain of callbacks before the achievements screen is opened.
 */
using UnityEngine;
using SOLVITIX;

public class UI_GPGSButton : BaseUIComponent
{
	/// <summary>
	/// 구글에 이미 등록되어 있는 리더보드 및 업적의 아이디 리스트
	/// </summary>
	public static string[]	ACHIEVEMENT_IDS = { string.Empty,
			"ACHIEVEMENT_ID_01", "ACHIEVEMENT_ID_02", "ACHIEVEMENT_ID_03", "ACHIEVEMENT_ID_04", "ACHIEVEMENT_ID_05", "ACHIEVEMENT_ID_06",
			"ACHIEVEMENT_ID_07", "ACHIEVEMENT_ID_08", "ACHIEVEMENT_ID_09", "ACHIEVEMENT_ID_10", "ACHIEVEMENT_ID_11", "ACHIEVEMENT_ID_12",
			"ACHIEVEMENT_ID_13", "ACHIEVEMENT_ID_14", "ACHIEVEMENT_ID_15" };

	public static string		LEADERBOARD_ID = "LEADERBOARD_ID";

	private bool	IsShowing;
	private TweenPosition	m_TweenPosition;

	void Awake()
	{
		IsShowing = false;
		Transform tr = transform;
		UIButton btn_Open = tr.FindChild("Button").GetComponent< UIButton >();
		EventDelegate.Set( btn_Open.onClick, ClickButton );
		Transform slide = tr.FindChild("Slide/Panel");
		// The panel starts inactive and is activated only when it slides in.
		m_TweenPosition = UI_Menu.GetTweener< TweenPosition >( slide );
		m_TweenPosition.gameObject.SetActive( false );
		UIButton btn_Leaderboard = slide.FindChild("leaderboard").GetComponent< UIButton >();
		EventDelegate.Set( btn_Leaderboard.onClick, ClickLeaderboard );
		UIButton btn_Achievement = slide.FindChild("ahievement").GetComponent< UIButton >();
		EventDelegate.Set( btn_Achievement.onClick, ClickAchievement );
	}

	/// <summary>
	/// Each press toggles the panel. The onFinished handler is replaced each time: opening sets an
	/// empty handler so the earlier hide-on-finish handler can't deactivate the panel after it
	/// slides in, and closing deactivates the panel once the reverse tween ends.
	/// </summary>
	void ClickButton()
	{
		IsShowing = !IsShowing;
		if( IsShowing )
		{
			m_TweenPosition.gameObject.SetActive( true );
			EventDelegate.Set( m_TweenPosition.onFinished, delegate
				{
				});
			m_TweenPosition.PlayForward();
		}
		else
		{
			EventDelegate.Set( m_TweenPosition.onFinished, delegate
				{
					m_TweenPosition.gameObject.SetActive( false );
				});
			m_TweenPosition.PlayReverse();
		}
	}

	void ClickLeaderboard()
	{
		InitGPGS(SendLeaderboard);
	}

	void ClickAchievement()
	{
		InitGPGS(SendAchievement);
	}

	/// <summary>
	/// Adds the indicator only if it isn't already there. If login fails, the indicator is removed
	/// and _onComplete is not run. If login succeeds, or the player is already signed in,
	/// _onComplete runs, and it is responsible for removing the indicator.
	/// </summary>
	void InitGPGS(System.Action _onComplete)
	{
		if( null == SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.Indicator ) )
		{
			SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Indicator);
		}

		if( false == CGPGS.Authenticated )
		{
			CGPGS.Login( delegate( bool _set )
					{
						if( _set )
						{
							_onComplete();
						}
						else
						{
							SceneManager.instance.DeleteUIComponent( SceneManager.eCOMPONENT.Indicator );
						}
					} );
		}
		else
		{
			_onComplete();
		}
	}

	void SendLeaderboard()
	{
		Debug.LogError( "===== SendLeaderboard() ====" + "GPGSIds.leaderboard == " + GPGSIds.leaderboard );
		PlayerInfo	info = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX];
		// Reports the local player's m_MaxFloor. The callback removes the indicator and opens the
		// leaderboard whatever the result flag says.
		CGPGS.ReportLeaderboard( GPGSIds.leaderboard, info.m_MaxFloor , delegate(bool b) {
			SceneManager.instance.DeleteUIComponent( SceneManager.eCOMPONENT.Indicator );
			CGPGS.ShowLeaderboardUI();
		});
	}

	void SendAchievement()
	{
		Debug.LogError( "===== SendAchievement ====  " );
		// CheckAchievements runs before the mission list is walked from index 0.
		UI_Achievement.CheckAchievements();
		SendAchievement( MissionManager.instance.m_AchievementMission.missionData, 0 );
	}

	/// <summary>
	/// Walks the list by recursion. A qualifying mission waits for the unlock callback before
	/// moving to _idx + 1, and any other mission moves on directly. Once _idx reaches the end, or
	/// if the list is null, the indicator is removed and the achievements screen opens.
	/// </summary>
	void SendAchievement( System.Collections.Generic.List<MissionData> _list, int _idx )
	{
		Debug.LogError( "SendAchievement ==== " + " _idx = " + _idx );
		if( null == _list || ( null != _list && _idx >= _list.Count ) )
		{
			// 업적 리스트를 전부 체크했으면 종료
			SceneManager.instance.DeleteUIComponent( SceneManager.eCOMPONENT.Indicator );
			CGPGS.ShowAchievementsUI();
			return;
		}

		MissionData	data = _list[_idx];
		Debug.LogError( "SendAchievement ==== " + " data.mission_Kind = " + data.mission_Kind );
		// Only level-reached achievement missions that are in any state other than eNOT_CLEAR are
		// unlocked.
		if( data.missionState != eMISSION_CLEAR_STATE.eNOT_CLEAR &&
			eMISSION_KIND.eREACHED_LEVEL == data.mission_Kind && eMISSION_TYPE.eACHIEVEMENT == data.mission_Type )
		{
			CGPGS.UnlockAchievement( ACHIEVEMENT_IDS[data.mission_Order % 100], delegate(bool b) {
				SendAchievement( _list, _idx + 1 );
			});
		}
		else
		{
			SendAchievement( _list, _idx + 1 );
		}
	}
}
