/*
 * Combo counter overlay. DoCombo shows the incremented hit count with its fade and scale tweens
 * restarted. It also shows two bonus lines whose percentage grows with the count up to the
 * stance's cap. Update counts m_comboTime down each frame while the number is visible and hides
 * the display at zero. Setting the public m_comboProcFlag pauses that countdown.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_Combo : BaseUIComponent
{
	private int m_nCombo;

	private UILabel m_lbNumber;

	private UILabel m_lbNumberEff;

	private TweenAlpha m_lbNumberAlpha;

	private TweenScale[] m_lbNumberScales;

	private TweenAlpha m_lbNumberEffAlpha;

	private GameObject m_goCombo;

	private GameObject m_goComboOption;

	private UILabel m_goComboOptionTxt;

	private UILabel m_goComboOptionTxt1;

	/// <summary>
	/// Seconds left before the display hides. Every DoCombo refills it from the local player's
	/// stance-0 combo duration.
	/// </summary>
	public float m_comboTime;

	public bool m_comboProcFlag;

	private void Awake()
	{
		this.m_lbNumber = base.transform.Find("Number_Label").GetComponent<UILabel>();
		this.m_lbNumberEff = base.transform.Find("Number_Label/Number_Label_fx").GetComponent<UILabel>();
		this.m_lbNumberAlpha = this.m_lbNumber.GetComponent<TweenAlpha>();
		// Gets every TweenScale on the label, so all of them restart on each hit.
		this.m_lbNumberScales = this.m_lbNumber.GetComponents<TweenScale>();
		this.m_lbNumberEffAlpha = this.m_lbNumberEff.GetComponent<TweenAlpha>();
		this.m_lbNumber.gameObject.SetActive(false);
		this.m_lbNumberEff.gameObject.SetActive(false);
		this.m_goCombo = base.transform.FindChild("Sp_Combo").gameObject;
		this.m_goCombo.SetActive(false);
		this.m_goComboOption = base.transform.FindChild("Sp_ComboOption").gameObject;
		this.m_goComboOptionTxt = this.m_goComboOption.transform.FindChild("Option_Label_0").GetComponent<UILabel>();
		this.m_goComboOptionTxt1 = this.m_goComboOption.transform.FindChild("Option_Label_1").GetComponent<UILabel>();
		this.m_goComboOption.SetActive(false);
		this.m_comboTime = 0f;
		this.m_comboProcFlag = false;
	}

	private void OnDisable()
	{
		base.StopAllCoroutines();
	}

	public void ComboInit()
	{
		this.m_lbNumber.gameObject.SetActive(false);
		this.m_goCombo.SetActive(false);
		this.m_goComboOption.SetActive(false);
		this.m_nCombo = 0;
	}

	public void DoCombo(List<AffectData> AffectDatalist, PlayerStanceInfo ComboStanceInfo, int ComboCount)
	{
		// While the overlay object is inactive, hits are not shown and the timer is not refilled.
		if (!base.gameObject.activeSelf)
		{
			return;
		}
		// The caller's count is shown one higher: ComboCount 4 displays 5.
		ComboCount++;
		this.m_lbNumber.text = ComboCount.ToString();
		this.m_lbNumber.gameObject.SetActive(true);
		this.m_lbNumberEff.text = this.m_lbNumber.text;
		this.m_lbNumberEff.gameObject.SetActive(true);
		this.m_lbNumberAlpha.ResetToBeginning();
		this.m_lbNumberAlpha.PlayForward();
		for (int i = 0; i < this.m_lbNumberScales.Length; i++)
		{
			this.m_lbNumberScales[i].ResetToBeginning();
			this.m_lbNumberScales[i].PlayForward();
		}
		this.m_lbNumberEffAlpha.ResetToBeginning();
		this.m_lbNumberEffAlpha.PlayForward();
		this.m_goCombo.SetActive(true);
		this.m_goComboOption.SetActive(true);
		// Caps the count used for the bonus at m_nStanceComboEffect_Max, while the label keeps the
		// uncapped number. For example, with value 0.5, max 10 and count 14, the bonus is 0.5 ×
		// 10, shown as "5.0%".
		ComboCount = ((ComboCount <= ComboStanceInfo.m_nStanceComboEffect_Max) ? ComboCount : ComboStanceInfo.m_nStanceComboEffect_Max);
		float bonusPerHit = ComboStanceInfo.m_nStanceComboEffect_Value;
		string bonusText = (bonusPerHit * ComboCount).ToString("n1") + "%";
		// AffectDatalist needs at least two entries. Each line is that affect's text followed by
		// the same percentage.
		this.m_goComboOptionTxt.text = AffectDatalist[0].text + bonusText;
		this.m_goComboOptionTxt1.text = AffectDatalist[1].text + bonusText;
		// The duration comes from the local player's stance info, not from ComboStanceInfo.
		this.m_comboTime = PlayerManager.instance.GetPlayerStanceInfo(PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].playerCharBase, 0).m_nStanceComboDuration;
	}

	public void ResetCombo()
	{
		this.m_lbNumber.gameObject.SetActive(false);
		this.m_goCombo.SetActive(false);
		this.m_goComboOption.SetActive(false);
		this.m_nCombo = 0;
	}

	private void Update()
	{
		// The countdown runs only while the number label is visible.
		if (this.m_lbNumber.gameObject.activeSelf)
		{
			if (!this.m_comboProcFlag)
			{
				this.m_comboTime -= Time.deltaTime;
				if (this.m_comboTime <= 0f)
				{
					this.ResetCombo();
				}
			}
		}
	}
}
