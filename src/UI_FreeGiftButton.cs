/*
 * Shows a free-gift button after a real-time countdown and sends a gift request when it is
 * clicked. Update advances the countdown only while no risen popup is up, the menu is active,
 * warp-in has finished and ads can be shown. When the countdown runs out on floor 11 or higher, a
 * scale effect plays, then the button slides in, and IsShowing pauses the countdown. TimerInit,
 * passed to the gift popup, restarts it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_FreeGiftButton : BaseUIComponent
{
    private const int DATA_INDEX            = 10000;
    private const float SHOW_DELAY_SEC_MIN  = 240f;
    private const float SHOW_DELAY_SEC_MAX  = 70f;
    private TweenPosition m_TweenPositionButton;
    private TweenScale m_TweenScaleEffect;
    private float m_fLastTickTime;
    private float m_fRemainDelay;
    private List<NpcInfo.NpcDropData> m_DropDatas = new List<NpcInfo.NpcDropData>();

    public bool IsShowing { get; private set; }

    private void Awake()
    {
        IsShowing = false;
        Transform panel = base.transform.FindChild("Panel");
        // The drop data comes from the table entry keyed DATA_INDEX; the dictionary indexer throws
        // if that key is missing.
        m_DropDatas = CDataManager.m_NpcDropDataDic[DATA_INDEX];
        UIButton buttonGift = panel.FindChild("Button").GetComponent<UIButton>();
        EventDelegate.Set(buttonGift.onClick, new EventDelegate.Callback(ClickButton));

        m_TweenPositionButton = UI_Menu.GetTweener<TweenPosition>(buttonGift.transform);
        m_TweenPositionButton.gameObject.SetActive(false);

        m_TweenScaleEffect = UI_Menu.GetTweener<TweenScale>(panel.FindChild("Sp_effect"));
        m_TweenScaleEffect.gameObject.SetActive(false);
        TimerInit();
    }

    private void Update()
    {
        if (InGameManager.instance.m_bRisenPopup || !UI_Menu.IsActive || !InGameManager.instance.m_WarpInFinish || !SOLVITIX.AdsMgr.Instance.IsEnableViewAds)
        {
            return;
        }

        if (!IsShowing)
        {
            ResetTimer();
        }
    }

    private void ShowFreeGiftButton()
    {
        IsShowing = true;
        m_TweenScaleEffect.gameObject.SetActive(true);
        UI_Menu.PlayTweener(m_TweenScaleEffect, delegate
        {
            m_TweenScaleEffect.gameObject.SetActive(false);
            m_TweenPositionButton.gameObject.SetActive(true);
            UI_Menu.PlayTweener(m_TweenPositionButton, null);
        });
    }

    public void TimerInit()
    {
        m_fRemainDelay = SHOW_DELAY_SEC_MIN;
        // m_fLastTickTime holds the time of the last tick, not a length of time.
        m_fLastTickTime = Time.realtimeSinceStartup;
        IsShowing = false;
    }

    private void ResetTimer()
    {
        // Elapsed time is measured from the last tick, and the tick time moves only when this
        // runs. Time spent while Update was gated is therefore subtracted in one step: with 240
        // seconds left and 100 seconds gated, 140 remain on the next call.
        m_fRemainDelay -= Time.realtimeSinceStartup - m_fLastTickTime;
        m_fLastTickTime = Time.realtimeSinceStartup;
        // Below floor 11 the countdown is held at 240 seconds, so it starts only once the player
        // reaches floor 11.
        if (PlayerManager.instance.playerInfoList[PlayerManager.MYPLAYER_INDEX].m_CurFloor < 11)
        {
            m_fRemainDelay = SHOW_DELAY_SEC_MIN;
        }
        else if (m_fRemainDelay <= 0f)
        {
            // If the gift popup is open when time runs out, the countdown restarts at 240 seconds
            // instead.
            if (!InGameManager.instance.m_uiFreeGiftPopup.gameObject.activeSelf)
            {
                ShowFreeGiftButton();
            }
            else
            {
                m_fRemainDelay = SHOW_DELAY_SEC_MIN;
            }
        }
    }

    private System.Collections.IEnumerator WaitForShow(float _delay)
    {
        IsShowing = false;
        m_TweenPositionButton.gameObject.SetActive(false);
        m_TweenScaleEffect.gameObject.SetActive(false);
        yield return new WaitForSecondsRealtime(_delay);
        while (InGameManager.instance.m_bRisenPopup || !UI_Menu.IsActive || !InGameManager.instance.m_WarpInFinish)
        {
            yield return new WaitForSecondsRealtime(0.1f);
        }
        if (InGameManager.instance.m_uiGoldShopButton.IsShowing)
        {
            ResetTimer();
        }
        else
        {
            IsShowing = true;
            m_TweenScaleEffect.gameObject.SetActive(true);
            UI_Menu.PlayTweener(m_TweenScaleEffect, delegate
            {
                m_TweenScaleEffect.gameObject.SetActive(false);
                m_TweenPositionButton.gameObject.SetActive(true);
                UI_Menu.PlayTweener(m_TweenPositionButton, null);
            });
        }
    }

    private void ClickButton()
    {
        // IsShowing stays true here, so Update does not restart the countdown until TimerInit
        // runs.
        m_TweenPositionButton.gameObject.SetActive(false);
        m_TweenScaleEffect.gameObject.SetActive(false);
        NetworkManager.instance.networkSender.SendFreeGiftReq();
    }

    public void SetFreeGiftPopup(UI_FreeGiftPopup.eTYPE popup_type, eDROP_TYPE dropType, double value)
    {
        // TimerInit is passed for both Action arguments, so the countdown restarts at 240 seconds
        // whichever one the popup calls.
        InGameManager.instance.m_uiFreeGiftPopup.ShowInit(popup_type, dropType, value, SOLVITIX.AdsMgr.eTYPE.FREE_GIFT, new Action(TimerInit), new Action(TimerInit));
    }

    private double GetRewardValue(NpcInfo.NpcDropData _data)
    {
        // Group ID 0 returns the raw roll. Otherwise GOLD types are scaled by the max equip
        // upgrade price over 100, and COIN types by the min stat-item price over 250; a roll of 5
        // with a max price of 2000 gives 100 gold. Other drop types keep the roll, and any result
        // at or below 0 becomes 1.
        double result = UnityEngine.Random.Range(_data.ValueCnt_Min, _data.ValueCnt_Max);
        if (_data.DropRewardGroupID == 0)
        {
            return result;
        }
        switch (_data.DropType)
        {
            case eDROP_TYPE.GOLD:
                result *= (double)UI_Menu.GetEquipUpgradePriceMax();
                result /= 100.0;
                break;
            case eDROP_TYPE.GOLD_AD:
                result *= (double)UI_Menu.GetEquipUpgradePriceMax();
                result /= 100.0;
                break;
            case eDROP_TYPE.COIN:
                result *= UI_Menu.GetUserShopDataPriceMinStatItem();
                result /= 250.0;
                break;
            case eDROP_TYPE.COIN_AD:
                result *= UI_Menu.GetUserShopDataPriceMinStatItem();
                result /= 250.0;
                break;
        }
        if (result <= 0.0)
        {
            result = 1.0;
        }
        return result;
    }

    public void Hide()
    {
        m_TweenPositionButton.gameObject.SetActive(false);
        m_TweenScaleEffect.gameObject.SetActive(false);
    }

    public void SetActive(bool bActive)
    {
        // Coroutines are stopped and the visuals hidden first. When activating, a button that was
        // already showing comes back at once without the scale effect, provided the gift popup is
        // closed; otherwise one countdown tick runs. Deactivating leaves IsShowing unchanged.
        StopAllCoroutines();
        Hide();
        if (bActive)
        {
            if (IsShowing && !InGameManager.instance.m_uiFreeGiftPopup.gameObject.activeSelf)
            {
                m_TweenScaleEffect.gameObject.SetActive(false);
                m_TweenPositionButton.gameObject.SetActive(true);
                m_TweenPositionButton.enabled = true;
                return;
            }
            ResetTimer();
        }
    }
}
