/*
 * Result panel that fills the player's name, level and experience bar from the local PlayerInfo,
 * shows time, exp and gold, then reveals three stars one by one and hides itself. Awake caches the
 * labels and stars, so SetData must run after Awake; Start begins the star sequence.
 */
using UnityEngine;
using System.Collections;

public class UI_BattleResult_Alpha : BaseUIComponent
{
	private UILabel m_lbGold;
	private UILabel m_lbExp;
	private UILabel m_lbTime;
	
	private GameObject[] m_goStars = new GameObject[3];

	public void SetData(int nTime, int nExp, int nGold)
	{
		PlayerInfo Info = PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX];

		UILabel lbName = transform.Find("UI_ResultInfo/UI_CharacterInfo/Lb_Name").GetComponent<UILabel>();
		string strName = Info.strName;
		long Lev = Info.level;


		lbName.text = string.Format("[FFAA17]Lv.{0}[-]  [FFFFFF]{1}[-]", Lev, strName);

		UISlider slExp = transform.FindChild("UI_ResultInfo/UI_CharacterInfo/Pb_Exp").GetComponent<UISlider>();

		long CurExp = Info.exp;
		float fMaxExp = PlayerManager.instance.GetFactorInfoMaxExp(PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX]);


		// A long divided by a float gives a float ratio; for example 300 exp of 1200 sets the
		// slider to 0.25.
		slExp.value = CurExp / fMaxExp;

		string.Format("{0 : 0}", fMaxExp);
		m_lbExp.text = nExp.ToString();
		m_lbGold.text = nGold.ToString();
		// TimeSpan prints hh:mm:ss and Substring(3) drops the hours: 125 seconds gives 00:02:05,
		// shown as 02:05.
		m_lbTime.text = System.TimeSpan.FromSeconds(nTime).ToString().Substring(3);
	}

	void Awake()
	{
		for (int i = 0; i < 3; ++i)
		{
			m_goStars[i] = transform.Find("UI_StarRank/Sp_Star" + i).gameObject;
			m_goStars[i].SetActive(false);
			GameObject goEffect = transform.Find("UI_StarRank/FX_UI_REWARD_STAR_" + i).gameObject;
			UtilManager.instance.SetEffectRenderQueue(goEffect, 3500);

			// Each star's rotation tween, when it finishes, turns on that star's effect; goEffect
			// is declared inside the loop, so each delegate captures its own effect.
			EventDelegate.Set(m_goStars[i].GetComponent<TweenRotation>().onFinished, delegate()
			{
				ShowStarEffect(goEffect);
			});

			goEffect.SetActive(false);
		}

		m_lbTime = transform.Find("UI_ResultInfo/UI_Info0/Lb_ItemValue0").GetComponent<UILabel>();
		m_lbExp = transform.Find("UI_ResultInfo/UI_Info1/Lb_ItemValue1").GetComponent<UILabel>();
		m_lbGold = transform.Find("UI_ResultInfo/UI_Info2/Lb_ItemValue2").GetComponent<UILabel>();
	}

	void Start()
	{
		StartCoroutine(ShowStar(m_goStars));
	}

	private IEnumerator ShowStar(GameObject[] goStars)
	{
		yield return new WaitForSeconds(1.5f);
		goStars[0].SetActive(true);

		yield return new WaitForSeconds(0.2f);
		goStars[1].SetActive(true);

		yield return new WaitForSeconds(0.2f);
		goStars[2].SetActive(true);

		yield return new WaitForSeconds(2.0f);

		yield return new WaitForSeconds(1.0f);

		gameObject.SetActive(false);
	}

	private void ShowStarEffect(GameObject goStarEffect)
	{
		goStarEffect.SetActive(true);
	}
}
