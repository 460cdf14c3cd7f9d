/*
 * Counts down a 90-second PvP battle timer shown as minutes and seconds. Init must run first to
 * find the label and reset the time. GetStartTime starts or stops ticking. Once time drops below
 * zero, the 4v4 result is sent and ticking stops.
 */
using UnityEngine;

public class UI_IngamePvpTimeCount : BaseUIComponent
{
	private UILabel m_lbCountDown;
    private double m_dTime;
    private float m_fTime;
	private bool m_BattleStart = false;
	static float PVPBATTLETIMELIMIT = 90;

	public void Init()
	{
        m_lbCountDown = transform.Find("CountDown/Lb_CountDown").GetComponent<UILabel>();
        m_dTime = PVPBATTLETIMELIMIT;
		m_BattleStart = false;
        DoTimer();
	}

    void Update()
    {
		if (m_BattleStart)
		{
			SetRemainingTime();
		}
    }

    /// <summary>
    /// 레이드 남은 시간을 설정하는 함수
    /// </summary>
    void SetRemainingTime()
    {
        m_dTime -= Time.deltaTime;
        DoTimer();
    }

    void DoTimer()
    {
        System.TimeSpan ts = System.TimeSpan.FromSeconds(m_dTime);
        if (m_dTime >= 0)
        {
            // Each part is split into two digits, so 75.4 seconds shows as "01 : 15".
            m_lbCountDown.text = ((ts.Minutes / 10)) + "" + ((ts.Minutes % 10)) + " : "
                + ((ts.Seconds / 10) + "" + ((ts.Seconds % 10)));
        }
        else
        {
            // Clamps to zero, restores normal time scale and sets the pause-all flag. Clearing the
            // start flag stops later frames from sending the result again.
            m_dTime = 0;
            Time.timeScale = 1;
            InGameManager.instance.m_bPauseAll = true;
			m_BattleStart = false;
			NetworkManager.instance.networkSender.Send4v4PvpResult();
        }
    }

	public void GetStartTime(bool TimeRemain)
	{
		m_BattleStart = TimeRemain;
	}
}
