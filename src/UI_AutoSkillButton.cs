using UnityEngine;

// AutoSkill Use ON/OFF button
public class UI_AutoSkillButton : MonoBehaviour
{
	// 광고 리필 자동전투 남은 시간 갱신 함수명
	private const string UPDATE_COOLTIME_METHOD = "UpdateCoolTime";

	// 자동 스킬 사용 여부 키 값
	private const string USE_AUTO_SKILL = "UseAutoSkill";

	// 버튼
	private UIButton m_Button;
	// 활성 
	private GameObject m_goActivate;
	// 비활성
	private GameObject m_goDeactivate;
	// 보상 광고 아이콘
	private GameObject m_goAdsIcon;
	// 광고 리필 남은 시간
	private UILabel m_lbRemainTime;
	// 스킬 on 시 원 터지는 효과
	private GameObject m_goUsingEffect;
	// 광고 리필 남은 시간 처리 중 여부
	private bool m_bCoolTimeProcess;
	// 광고 리필 자동 전투시 받은 시작 시간
	private float m_fStartTime = 0.0f;

	/// <summary>
	/// 자동 스킬 사용 여부
	/// </summary>
	public bool IsUseAutoSkill
	{
		// Only a stored value of exactly 1 counts as on; a missing key reads as 0, so the default
		// is off.
		get { return (GetPlayerPrefUseAutoSkill() == 1) ? true : false; }
		set
		{
			// Persisted as 1 or 0 because PlayerPrefs stores ints, not bools.
			int storedValue = (value == true) ? 1 : 0;
			PlayerPrefs.SetInt(USE_AUTO_SKILL, storedValue);
		}
	}

	void Awake()
	{
		Transform tf = transform;
		m_Button = this.GetComponent<UIButton>();
		EventDelegate.Set(m_Button.onClick, ClickButton);


		m_goActivate = tf.FindChild("Lb_activate").gameObject;
		m_goDeactivate = tf.FindChild("Lb_deactivate").gameObject;

		m_goAdsIcon = tf.FindChild("Sp_icon_ads").gameObject;
		m_lbRemainTime = tf.FindChild("Lb_cooltime").GetComponent<UILabel>();
		m_goUsingEffect = tf.FindChild("eff_sub_btn_frame").gameObject;

		m_goUsingEffect.SetActive(false);
		m_goAdsIcon.SetActive(false);
		m_lbRemainTime.gameObject.SetActive(false);
		// Writes the read value back so the key exists from the first launch onward.
		IsUseAutoSkill = (GetPlayerPrefUseAutoSkill() == 1) ? true : false;

		// Pushes the saved state into PlayerManager and the on/off labels before any click.
		SetAutoSkillState(IsUseAutoSkill);
	}

	void OnApplicationPause(bool _pause)
	{
		// m_bCoolTimeProcess
		// -> Pause 직전 Invoke 호출 중이였는지
		if (_pause)
		{
			// Remembers whether the countdown was running so the resume path can tell it was
			// interrupted.
			m_bCoolTimeProcess = IsInvoking(UPDATE_COOLTIME_METHOD);
			// The countdown is stopped while paused; on resume it is recomputed rather than
			// continued.
			CancelInvoke(UPDATE_COOLTIME_METHOD);
		}
		else
		{
			UpdateCoolTime();
		}
	}

	void OnEnable()
	{
		UpdateCoolTime();
	}

	void OnDisable()
	{

	}

	/// <summary>
	/// 버튼 Enable 상태
	/// </summary>
	/// <param name="_b"></param>
	private void SetButtonEnable(bool _b)
	{
		// Only touches the button while its object is active itself.
		if (m_Button != null && m_Button.gameObject.activeSelf == true)
		{
			m_Button.isEnabled = _b;
		}
	}

	/// <summary>
	/// 버튼 클릭
	/// </summary>
	private void ClickButton()
	{
		bool bActive = true;
		// XOR with true flips the saved flag; the flipped value is saved, then applied.
		SetAutoSkillState(IsUseAutoSkill = IsUseAutoSkill ^ bActive);
	}

	/// <summary>
	/// 자동 스킬 활성화 여부와 스킬 사용 세팅
	/// </summary>
	/// <param name="bActive"></param>
	public void SetAutoSkillState(bool bActive)
	{
		// Saving again here keeps PlayerPrefs in step when this is called from outside.
		IsUseAutoSkill = bActive;
		m_goUsingEffect.SetActive(bActive);
		SetActivate(bActive);
		SetUseAutoSkill(bActive);
	}

	/// <summary>
	/// 광고 리필 남은 시간 갱신 함수
	/// </summary>
	private void UpdateCoolTime()
	{
	}

	/// <summary>
	/// 광고 리필 남은 시간 갱신 시 호출되는 함수
	/// </summary>
	/// <param name="_remain"></param>
	/// <param name="_cool"></param>
	private void OnUpdateCoolTimeAds(float _remain, float _cool)
	{
		// While remaining time is positive the button is locked and shown as inactive.
		if (_remain > 0.0f)
		{ // 광고로 자동전투 중일 경우
			SetButtonEnable(false);
			m_goAdsIcon.SetActive(true);
			SetActivate(false);

			// 남은 시간 표시 갱신
			ShowCoolTime((long)_remain, (long)_cool);
		}
		else
		{ // 다 쓴 경우
			m_goAdsIcon.SetActive(false);
			// Unsubscribes once the time runs out so later updates stop reaching this button.
			SOLVITIX.AdsMgr.OnUpdateCoolTime -= OnUpdateCoolTimeAds;

			UpdateCoolTime();
		}
	}

	/// <summary>
	/// 자동스킬 활성화 상태 표시
	/// </summary>
	/// <param name="_b"></param>
	public void SetActivate(bool _b)
	{
		m_goActivate.SetActive(_b);
		m_goDeactivate.SetActive(!_b);
	}

	/// <summary>
	/// 남은 시간 표시 갱신
	/// </summary>
	/// <param name="_remain"></param>
	/// <param name="_cool"></param>
	private void ShowCoolTime(long _remain, long _cool)
	{
		m_lbRemainTime.gameObject.SetActive(true);

		// The remainder is truncated to whole seconds before formatting.
		m_lbRemainTime.text = UI_Menu.SecToStrTimeClock(_remain);

		// temp 설정
		if (_remain < 60)
			m_lbRemainTime.fontSize = 32;
		else if(_remain < 3600)
			m_lbRemainTime.fontSize = 26;
		else
			m_lbRemainTime.fontSize = 20;

		m_lbRemainTime.color = Color.white;
		// Under 10 seconds the label turns red; the white set above resets it each update.
		if (_remain < 10)
		{ // 10초 미만일 경우 임박
			m_lbRemainTime.color = Color.red;
		}
	}

	private void SetUseAutoSkill(bool _b)
	{
		PlayerManager.instance.m_bAutoPlay_SKill = _b;
		PlayerManager.instance.SetCheckAuto(_b);
	}

	/// <summary>
	/// 자동 스킬 사용 여부
	/// </summary>
	/// <returns></returns>
	private int GetPlayerPrefUseAutoSkill()
	{
		bool bHas = PlayerPrefs.HasKey(USE_AUTO_SKILL);

		int nRet = 0;
		if (bHas)
		{
			nRet = PlayerPrefs.GetInt(USE_AUTO_SKILL);
		}

		return nRet;
	}

	public void SetShow(bool _b)
	{
		gameObject.SetActive(_b);
	}

	/// <summary>
	/// 광고 갱신
	/// </summary>
	public void Refresh()
	{
		UpdateCoolTime();
	}
}
