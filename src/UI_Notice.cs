/*
 * Shows two timed pop-up notices: a summon-death message that scales in and out, and a
 * skill-acquired banner that slides in and out. Awake caches the child widgets and their tween
 * arrays, where index 0 is the opening tween and index 1 the closing tween. Each notice has a
 * countdown and an end flag. The opening tween's callback sets the countdown to 3 seconds and
 * clears the flag. Update then ticks both countdowns and starts the closing tween when one reaches
 * zero. The text setters only change label contents and do not show anything.
 */
using UnityEngine;

public class UI_Notice : BaseUIComponent
{
	public string[] name = new string[100];
	#region Pet_NoticeVariable
	public GameObject m_SummonDie;
	UILabel 	m_LbSummonDie;
	float       m_SummonNotice_Time;
	TweenScale[]	m_tweenStartScale;
	TweenScale		m_tweenEndScale;
	readonly Vector3		START_SCALE = new Vector3(0.0f, 0.0f, 1.0f);
	readonly Vector3		END_SCALE = new Vector3(1.0f, 1.0f, 1.0f);
	/// <summary>
	/// True while the summon notice is idle or already closing. Only the opening tween's callback
	/// clears it, which lets Update_PetDieNotic count down.
	/// </summary>
	bool				m_TweenScaleEndFlag;
	#endregion
	#region Skill_NoticeVariable
	public GameObject m_SkillAcquire;
	UISprite m_SpSkillicon;
	UILabel m_Lb_SkillName;
	UILabel m_Lb_SkillNotice;
	float		m_SkillNotice_Time;
	TweenPosition[]	m_tweenStartPosition;
	/// <summary>
	/// Slide path for the skill banner: only x changes, moving 555 units from -980 to -425 at a
	/// fixed y of -191.
	/// </summary>
	readonly Vector3		START_POS = new Vector3(-980.0f, -191.0f, 0.0f);
	readonly Vector3		END_POS = new Vector3(-425.0f, -191.0f, 0.0f);
	bool			m_TweenPositionEndFlag;
	#endregion

	void Awake()
	{
		#region PetNotice
		m_SummonDie = transform.FindChild("UI_SummonDie").gameObject;
		m_LbSummonDie = transform.FindChild("UI_SummonDie/Lb_SummonDie").GetComponent<UILabel>();
		m_tweenStartScale = UI_Menu.GetTweeners<TweenScale>(m_SummonDie.transform);
		m_TweenScaleEndFlag = true;
		#endregion
		#region SkillNotice
		m_SkillAcquire = transform.FindChild("UI_SkillAcquire").gameObject;
		m_SpSkillicon = transform.FindChild("UI_SkillAcquire/Sp_IconBack/Sp_Icon").GetComponent<UISprite>();
		m_Lb_SkillName = transform.FindChild("UI_SkillAcquire/Lb_SkillName").GetComponent<UILabel>();
		m_Lb_SkillNotice = transform.FindChild("UI_SkillAcquire/Lb_SkillNotice").GetComponent<UILabel>();
		// The fixed caption is localized once here. Set_SkillAcquireNotic only swaps the icon and
		// the skill name.
		m_Lb_SkillNotice.text = CDataManager.m_LocalText["new_skill"];
		m_tweenStartPosition = UI_Menu.GetTweeners<TweenPosition>(m_SkillAcquire.transform);
		m_TweenPositionEndFlag = true;
		#endregion
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		Update_PetDieNotic ();
		Update_SkillAcquireNotic ();
	}
	#region PetNotice
	/// <summary>
	/// Activates the notice and plays tween 0 from zero scale to full scale. Its callback arms a
	/// 3-second hold that Update_PetDieNotic consumes.
	/// </summary>
	public void SetActive_SummonDie(bool bActive)
	{
		m_SummonDie.SetActive (bActive);
		UI_Menu.PlayTweenScale (m_tweenStartScale [0], START_SCALE, END_SCALE
		                        , () => {
			m_SummonNotice_Time = 3.0f; m_TweenScaleEndFlag = false;
		}
		, m_tweenStartScale [0].duration);
	}
	public void Set_SummonDieNotic(string name)
	{
		System.Text.StringBuilder sbText = new System.Text.StringBuilder ();
		// The name is wrapped in an NGUI colour tag that "[-]" closes, so only the name is tinted.
		// The localized suffix follows it after a space.
		sbText.AppendFormat ("{0} {1} {2} {3}", "[1AEEE2FF]", name, "[-]", CDataManager.m_LocalText["summon_die"]);
		m_LbSummonDie.text = sbText.ToString();
	}
	void Set_SummonDieEndTween()
	{
		UI_Menu.PlayTweenScale (m_tweenStartScale [1], m_tweenStartScale [1].from, m_tweenStartScale [1].to
		                        , () => {
			m_TweenScaleEndFlag = false;
			SetActive_SummonDie(false);
		}
		, m_tweenStartScale [1].duration);
	}
	public void Update_PetDieNotic()
	{
		// The countdown only runs while the notice object is active, the flag is clear and time
		// remains. Once the end tween starts, none of these conditions can restart it.
		if (!m_TweenScaleEndFlag 
				&& m_SummonDie.activeSelf == true
				&& m_SummonNotice_Time > 0.0f) {
			// At 60 frames per second, deltaTime is about 0.0167, so the 3-second hold lasts
			// roughly 180 frames.
			m_SummonNotice_Time -= Time.deltaTime;
			if (m_SummonNotice_Time <= 0.0f) {
				// The flag is set before the closing tween starts, so later frames skip this block
				// and the close is never triggered twice.
				m_TweenScaleEndFlag = true;
				Set_SummonDieEndTween ();
			}
		}
	}
	#endregion
	#region SkillNotice
	public void SetActive_SkillAcquire(bool bActive)
	{
		// Acts only when the visibility actually changes. Hiding an already hidden banner does
		// nothing.
		if (m_SkillAcquire.activeSelf != bActive) {
			m_SkillAcquire.SetActive(bActive);
			UI_Menu.PlayTweenPosition (m_tweenStartPosition [0], START_POS, END_POS
										, () => {
				// Snaps to the exact end position in case the tween stopped short. It then arms
				// the 3-second hold.
				m_tweenStartPosition[0].transform.localPosition = END_POS;
				m_SkillNotice_Time = 3.0f; m_TweenPositionEndFlag = false;
			}
			, m_tweenStartPosition [0].duration);
		}
		else if(bActive == true)
		{
			// The banner is already showing and is asked to show again, so the hold restarts at 3
			// seconds without replaying the slide. A second skill therefore keeps the banner up
			// longer.
			m_TweenPositionEndFlag = false;
			m_SkillNotice_Time = 3.0f;
		}
	}
	void Set_SkillAcquirEndTween()
	{
		UI_Menu.PlayTweenPosition (m_tweenStartPosition [1], m_tweenStartPosition [1].from, m_tweenStartPosition [1].to
																, () => {
			m_tweenStartPosition[1].transform.localPosition = m_tweenStartPosition[1].to;
			m_TweenPositionEndFlag = false;
			SetActive_SkillAcquire(false);
		}
		, m_tweenStartPosition [1].duration);
	}
	void Update_SkillAcquireNotic()
	{
		if (!m_TweenPositionEndFlag 
		    && m_SkillAcquire.activeSelf == true 
		    		&& m_SkillNotice_Time > 0.0f) {
			m_SkillNotice_Time -= Time.deltaTime;
			if (m_SkillNotice_Time <= 0.0f) {
				m_TweenPositionEndFlag = true;

				Set_SkillAcquirEndTween ();
			}
		}
	}
	public void Set_SkillAcquireNotic(string SkillName, string SkillIconName)
	{
		m_SpSkillicon.spriteName = SkillIconName;
		m_Lb_SkillName.text = SkillName;
	}
	#endregion

}
