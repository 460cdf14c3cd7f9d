/*
 * Timed coin-shop offer button. After a hidden wait, it keeps waiting until no other offer button
 * or popup is up and the player's rebirth count is nonzero. It then slides in and counts down
 * SHOW_DELAY seconds before hiding and restarting the wait. All timing uses real time, so
 * Time.timeScale does not affect it. Clicking opens the gold shop popup with the first POPUP_COIN
 * entry from CDataManager.ShopDatas, and that popup's callback restarts the wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_CoinShopButton : BaseUIComponent
{
	/// <summary>
	/// Seconds the button stays visible once shown.
	/// </summary>
	private const float SHOW_DELAY = 180f;

	/// <summary>
	/// Seconds of hidden wait before the button may show.
	/// </summary>
	private const float WAIT_SHOW_DELAY = 480f;

	private TweenPosition m_TweenPositionButton;

	private UILabel m_lbRemainTime;

	private float m_fShowStartTime;

	private ShopData m_ShopData;

	private float m_fDelay;

	/// <summary>
	/// Real time when the current wait started. Together with m_fDelay, it lets ResetTimer resume
	/// an unfinished wait instead of restarting it.
	/// </summary>
	private float m_fDelayStart;

	private List<ShopData> m_ShopDataLists = new List<ShopData>();

	public bool IsShowing
	{
		get;
		private set;
	}

	private void Awake()
	{
		this.IsShowing = false;
		this.m_fShowStartTime = 0f;
		Transform panel = base.transform.FindChild("Panel");
		UIButton button = panel.FindChild("Button").GetComponent<UIButton>();
		EventDelegate.Set(button.onClick, delegate
		{
			this.ClickButton();
		});
		this.m_TweenPositionButton = UI_Menu.GetTweener<TweenPosition>(button.transform);
		this.m_lbRemainTime = panel.FindChild("Button/Label").GetComponent<UILabel>();
		this.m_TweenPositionButton.gameObject.SetActive(false);
		for (int i = 0; i < CDataManager.ShopDatas.Count; i++)
		{
			ShopData shopData = CDataManager.ShopDatas[i];
			if (shopData.ShopType == ShopData.eNSHOP_TYPE.POPUP_COIN)
			{
				this.m_ShopDataLists.Add(shopData);
			}
		}
		this.ResetTimer(WAIT_SHOW_DELAY);
	}

	/// <summary>
	/// If a wait is still running, its remaining part replaces _delay. For example, a 480 s wait
	/// started at t=100 and reset at t=400 continues with 180 s. Otherwise, a fresh wait of _delay
	/// starts now.
	/// </summary>
	private void ResetTimer(float _delay = WAIT_SHOW_DELAY)
	{
		if (this.m_fDelayStart > 0f && Time.realtimeSinceStartup - this.m_fDelayStart < this.m_fDelay)
		{
			_delay = this.m_fDelay - (Time.realtimeSinceStartup - this.m_fDelayStart);
		}
		else
		{
			this.m_fDelay = _delay;
			this.m_fDelayStart = Time.realtimeSinceStartup;
		}
		this.IsShowing = false;
		base.StopAllCoroutines();
		base.StartCoroutine(this.WaitForShow(_delay));
	}

	private IEnumerator WaitForShow(float _delay)
	{
		this.IsShowing = false;
		this.m_ShopData = null;
		this.m_TweenPositionButton.gameObject.SetActive(false);
		yield return new WaitForSecondsRealtime(_delay);
		// Polls every 0.1 s until the free gift and gold shop buttons are hidden, no risen popup
		// is flagged, the menu is active, warp-in is finished and m_MaxRebirthTimes is nonzero.
		while (InGameManager.instance.m_uiFreeGiftButton.IsShowing || InGameManager.instance.m_bRisenPopup || !UI_Menu.IsActive || !InGameManager.instance.m_WarpInFinish || InGameManager.instance.m_uiGoldShopButton.IsShowing || PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_MaxRebirthTimes == 0u)
		{
			yield return new WaitForSecondsRealtime(0.1f);
		}
		// The countdown starts only now, so time spent polling does not shorten the visible
		// period.
		this.m_fShowStartTime = Time.realtimeSinceStartup;
		base.StartCoroutine(this.UpdateCoolTime());
		yield break;
	}

	private int GetRemainTime()
	{
		// Whole seconds left in the visible period. The result goes negative past SHOW_DELAY; at
		// 181.4 s after showing, it gives (int)(-1.4) = -1.
		float elapsed = Time.realtimeSinceStartup - this.m_fShowStartTime;
		return (int)(SHOW_DELAY - elapsed);
	}

	private IEnumerator UpdateCoolTime()
	{
		this.IsShowing = true;
		this.m_TweenPositionButton.gameObject.SetActive(true);
		this.m_TweenPositionButton.enabled = true;
		for (;;)
		{
			int remain = this.GetRemainTime();
			this.m_lbRemainTime.text = UI_Menu.SecToStrTimeClock(remain);
			InGameManager.instance.m_uiGoldShopPopup.SetTextRemainTime(remain);
			// The label refreshes twice per second. At zero or below, ResetTimer restarts the
			// hidden wait, which hides the button.
			if (remain <= 0)
			{
				break;
			}
			yield return new WaitForSecondsRealtime(0.5f);
		}
		this.ResetTimer(WAIT_SHOW_DELAY);
		yield break;
	}

	private void ClickButton()
	{
		// The first POPUP_COIN entry is used, so m_ShopDataLists must hold at least one.
		if (this.m_ShopData == null)
		{
			this.m_ShopData = this.m_ShopDataLists[0];
		}
		InGameManager.instance.m_uiGoldShopPopup.SetPopup(this.m_ShopData.ShopType);
		// The callback passed here clears the chosen offer and restarts the hidden wait.
		InGameManager.instance.m_uiGoldShopPopup.CoinPopupShow(this.m_ShopData, delegate
		{
			this.m_ShopData = null;
			this.ResetTimer(WAIT_SHOW_DELAY);
		}, false);
		int remainTime = this.GetRemainTime();
		InGameManager.instance.m_uiGoldShopPopup.SetTextRemainTime(remainTime);
	}

	/// <summary>
	/// Stops any wait or countdown and hides the button. On re-activation while showing, the
	/// countdown resumes from the original m_fShowStartTime; otherwise the wait resumes through
	/// ResetTimer.
	/// </summary>
	public void SetActive(bool _active)
	{
		base.StopAllCoroutines();
		this.m_TweenPositionButton.gameObject.SetActive(false);
		if (_active)
		{
			if (this.IsShowing)
			{
				base.StartCoroutine(this.UpdateCoolTime());
			}
			else
			{
				this.ResetTimer(WAIT_SHOW_DELAY);
			}
		}
	}
}
