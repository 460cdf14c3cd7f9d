/*
 * Offers one potion kind two ways: a free copy for watching a rewarded ad, and the next tier
 * bought from the shop. Show gathers every PotionData of that kind and sorts it by cooldown. The
 * shortest becomes the free item and the second the purchase, which is matched to a ShopData entry
 * by potion code. While the shop item cools down, a coroutine counts down and swaps the lock back
 * to the buy button. ClickFree plays the ad and, on success, opens the free gift popup in GET mode
 * with this popup's callbacks.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.Advertisements;

using PathologicalGames;


public class UI_FreePotionPopup : UI_Shop {

    TweenScale m_TweenScale;    //팝업 트윈

    UILabel m_lbFreeItemName;   //무료 아이템 이름
    UILabel m_lbBuyItemName;    //구매 아이템 이름
    UISprite m_spFreeItem;      //무료 아이템 스프라이트
    UISprite m_spBuyItem;       //구매 아이템 스프라이트
    GameObject m_goAutoSkill;   //자동스킬 오브젝트
    UIButton m_btBuy;           //버튼
    UILabel m_lbCost;           //버튼 가격텍스트
    GameObject m_goBuyLock;     //잠금 오브젝트
    UILabel m_lbRemainTime;     //잠금 텍스트



    PotionData.ePOTION_KIND m_ePotionKind;
    System.Action m_onOK;
    System.Action m_onCancel;

    void Awake() {
        IsAutoHide = true;
        Transform tfPanel = transform.FindChild("Panel");
       

        //닫기
        Transform tf = tfPanel;
        // The close handler hides the popup and fires the cancel callback once.
        UIButton bt = tfPanel.FindChild("Bt_Close").GetComponent<UIButton>();
        EventDelegate.Set(bt.onClick, ClickClose);

        m_TweenScale = UI_Menu.GetTweener<TweenScale>(tfPanel);

        //title
        tfPanel.FindChild("Title/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["view_ads_ment"];

        //공짜 아이템
        tf = tfPanel.FindChild("FreeItem");

        m_lbFreeItemName = tf.FindChild("Item/Lb_name").GetComponent<UILabel>();
        m_spFreeItem = tf.FindChild("Item/Sp_Icon").GetComponent<UISprite>();

        bt = tf.FindChild("Button").GetComponent<UIButton>();
        EventDelegate.Set(bt.onClick, ClickFree);
        tf.FindChild("Button/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["free_receive"];
        m_goAutoSkill = tf.FindChild("Item/AutoSkill").gameObject; 

        //구매 아이템
        tf = tfPanel.FindChild("BuyItem");

        m_lbBuyItemName = tf.FindChild("Item/Lb_name").GetComponent<UILabel>();
        m_spBuyItem = tf.FindChild("Item/Sp_Icon").GetComponent<UISprite>();

        m_btBuy = tf.FindChild("Button").GetComponent<UIButton>();
        tf.FindChild("Button/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["buy"];
        m_lbCost = tf.FindChild("Button/Lb_value").GetComponent<UILabel>();

        // From here tf points at BuyLock, whose label and timer stand in for the buy button while
        // it cools down.
        tf = tf.FindChild("BuyLock");
        m_goBuyLock = tf.gameObject;
        tf.FindChild("Lb_LeftTime").GetComponent<UILabel>().text = CDataManager.m_LocalText["remain_time"];
        m_lbRemainTime = tf.FindChild("Lb_Time").GetComponent<UILabel>();

        gameObject.SetActive(false);
    }

    /// <summary>
    /// The cancel callback is cleared after it runs, so a second close before the next Show does
    /// nothing extra.
    /// </summary>
    void ClickClose() {
        Hide();
        if (m_onCancel != null) {
            m_onCancel();
        }
        m_onCancel = null;
    }

    /// <summary>
    /// Nothing happens unless the game state allows access, or while the ad cooldown is running and
    /// CheckEnoughAdsView returns false. The potion kind then selects the ad and drop types. Kinds
    /// other than the three checked keep the attack defaults, and AUTO_SKILL uses drop type NONE.
    /// </summary>
    void ClickFree() {
        //필드가 있는 상태가 아니면
        if (InGameManager.instance.CanAccessState() == false) {
            return;
        }

        //광고 쿨타임이 남았고, 오토스킬팝업에서 버튼 누른 게 아니면
        if (SOLVITIX.AdsMgr.Instance.RemainCoolTime > 0.0f && UI_Menu.CheckEnoughAdsView() == false) {
            return;
        }

        SOLVITIX.AdsMgr.eTYPE eAdsType = SOLVITIX.AdsMgr.eTYPE.POTION_ATTACK;
        eDROP_TYPE dropType = eDROP_TYPE.POTION_ATTACK;
        if (m_ePotionKind == PotionData.ePOTION_KIND.ATTACK) {
            eAdsType = SOLVITIX.AdsMgr.eTYPE.POTION_ATTACK;
            dropType = eDROP_TYPE.POTION_ATTACK;
        } else if (m_ePotionKind == PotionData.ePOTION_KIND.GAME_SPEED) {
            eAdsType = SOLVITIX.AdsMgr.eTYPE.POTION_SPEED;
            dropType = eDROP_TYPE.POTION_GAME_SPD;
        } else if (m_ePotionKind == PotionData.ePOTION_KIND.AUTO_SKILL) {
            eAdsType = SOLVITIX.AdsMgr.eTYPE.AUTO_SKILL;
            dropType = eDROP_TYPE.NONE;
        }

        // The popup closes whatever the ad result. Only on success is the free gift shown, with
        // amount 1 and the stored callbacks, and an analytics event tagged by the potion kind
        // recorded.
        SOLVITIX.AdsMgr.Instance.Show(eAdsType, delegate(bool bSuccess) {
            Hide();

            if (bSuccess) {
                InGameManager.instance.m_uiFreeGiftPopup.Show(UI_FreeGiftPopup.eTYPE.GET, dropType, 1, eAdsType,  m_onOK, m_onCancel);

                if (m_ePotionKind == PotionData.ePOTION_KIND.ATTACK) {
                    SOLVITIX.TapjoyMgr.Instance.TrackEvent(SOLVITIX.TapjoyMgr.eCATEORY.retention.ToString(), SOLVITIX.TapjoyMgr.eACTIVITY.ad_PP.ToString());
                }
                else if (m_ePotionKind == PotionData.ePOTION_KIND.GAME_SPEED) {
                    SOLVITIX.TapjoyMgr.Instance.TrackEvent(SOLVITIX.TapjoyMgr.eCATEORY.retention.ToString(), SOLVITIX.TapjoyMgr.eACTIVITY.ad_SP.ToString());
                }
                else if (m_ePotionKind == PotionData.ePOTION_KIND.AUTO_SKILL) {
                    SOLVITIX.TapjoyMgr.Instance.TrackEvent(SOLVITIX.TapjoyMgr.eCATEORY.retention.ToString(), SOLVITIX.TapjoyMgr.eACTIVITY.ad_Auto.ToString());
                }
            }
        });
    }

    /// <summary>
    /// 0 shows the buy button and 1 shows the lock; any other value hides both.
    /// </summary>
    public void SetButtonState(int _state) {
        m_btBuy.gameObject.SetActive(_state == 0);
        m_goBuyLock.SetActive(_state == 1);
    }

    //구매 물품 쿨타임 코루틴
    IEnumerator UpdateCoolTime(ShopData _shopdata) {
        while (true) {
            yield return new WaitForSecondsRealtime(0.5f);
            int remain = (int)UI_Shop.GetTotalRemainCoolTime(_shopdata);
            if (remain <= 0) {
                break;
            }
            m_goBuyLock.SetActive(true);
            m_lbRemainTime.text = UI_Menu.SecToStrTimeClock(remain);
        }

        //UI갱신
        SetButtonState(0);
    }

    /// <summary>
    /// Left empty because this popup fills its contents in Show instead.
    /// </summary>
    protected override void RefreshShopContents() {
    }

    /// <summary>
    /// Rebuilds the whole popup for the given kind on every call.
    /// </summary>
    public void Show(PotionData.ePOTION_KIND _kind, System.Action _onOK, System.Action _onCancel = null) {
        gameObject.SetActive(true);

        m_ePotionKind = _kind;
        m_onOK = _onOK;
        m_onCancel = _onCancel;

        // Index into UnityAdsMgr.ZONE_IDS: 1 for ATTACK, 0 for GAME_SPEED, 2 for AUTO_SKILL and 0
        // for any other kind.
        int ads_zone = 0;

        Transform tfPanel = transform.FindChild("Panel");
        Transform tf = tfPanel;

        if (_kind == PotionData.ePOTION_KIND.ATTACK) {
            ads_zone = 1;
        }
        // 효과
        else if (_kind == PotionData.ePOTION_KIND.GAME_SPEED) {
            ads_zone = 0;
        }
        // 자동스킬
        else if (_kind == PotionData.ePOTION_KIND.AUTO_SKILL) {
            ads_zone = 2;
        }

        // When no ad is ready, the free section is hidden and the NoAds label is shown, leaving
        // only the purchase.
        bool isAdsReady = Advertisement.IsReady(UnityAdsMgr.ZONE_IDS[ads_zone]);
        if (!isAdsReady) {
            //광고 없음
            tfPanel.FindChild("NoAds").GetComponent<UILabel>().text = CDataManager.m_LocalText["no_ads"];
            tfPanel.FindChild("NoAds").GetComponent<UILabel>().gameObject.SetActive(true);
            //Free 목록은 비활성화
            tf = tfPanel.FindChild("FreeItem");
            tf.gameObject.SetActive(false);
        }
        else {
            tfPanel.FindChild("NoAds").GetComponent<UILabel>().gameObject.SetActive(false);
            //Free 목록은 활성화
            tf = tfPanel.FindChild("FreeItem");
            tf.gameObject.SetActive(true);
        }

        //종류에 따른 쿨타임 종류 순서대로 정렬
        List<PotionData> potionDataList = new List<PotionData>();
        foreach (PotionData tPotionData in CDataManager.m_PotionDataDic.Values) {
            if (tPotionData.PotionKind == _kind) {
                potionDataList.Add(tPotionData);
            }
        }
        // Sorts ascending by cooldown; for example, cooldowns 300, 30 and 60 give 30 as the free
        // item and 60 as the purchase. The kind needs at least two potions, or indexing [1]
        // throws.
        potionDataList.Sort(( _a, _b) => { return _a.PotionCoolTime < _b.PotionCoolTime ? -1 : 1; });

        //무료 포션, 구매 포션 추출
        PotionData firstPotionData = potionDataList[0];
        PotionData nextPotionData = potionDataList[1];

        List<ShopData> shopDataList = new List<ShopData>();

        m_goAutoSkill.SetActive(false);        
        m_spFreeItem.gameObject.SetActive(true);

        //이름 설정
        if (firstPotionData.PotionCoolTime < 100.0f) {
            m_lbFreeItemName.text = string.Format("{0} ({1}{2})", firstPotionData.PotionHistoryId, firstPotionData.PotionCoolTime, CDataManager.m_LocalText["sec"]);
        }
        else {
            m_lbFreeItemName.text = string.Format("{0} ({1})", firstPotionData.PotionHistoryId, UI_Menu.SecToStrTime((long)firstPotionData.PotionCoolTime));
        }

        if (nextPotionData.PotionCoolTime < 100.0f) {
            // NGUI colour tags show the name in yellow and the cooldown in green, and [-] closes
            // each colour.
            m_lbBuyItemName.text = string.Format("[ffff00]{0}[-] [00ff00]({1}{2})[-]", nextPotionData.PotionHistoryId, nextPotionData.PotionCoolTime, CDataManager.m_LocalText["sec"]);
        }
        else {
            m_lbBuyItemName.text = string.Format("[ffff00]{0}[-] [00ff00]({1})[-]", nextPotionData.PotionHistoryId, UI_Menu.SecToStrTime((long)nextPotionData.PotionCoolTime));
        }

        //공격형 포션이면
        if (_kind == PotionData.ePOTION_KIND.ATTACK) {
            m_spFreeItem.spriteName = firstPotionData.PotionIcon;
            shopDataList = UI_Menu.GetUserShopData(ShopData.eNITEM_TYPE.POTION_ATTACK);
        }
        //효과형 포션이면
        else if (_kind == PotionData.ePOTION_KIND.GAME_SPEED) {
            m_spFreeItem.spriteName = firstPotionData.PotionIcon;
            shopDataList = UI_Menu.GetUserShopData(ShopData.eNITEM_TYPE.POTION_SPEED);
        }
        //자동 스킬이면
        else if (_kind == PotionData.ePOTION_KIND.AUTO_SKILL) {
            // Auto skill shows its own object in place of a sprite icon, so the free sprite is
            // hidden.
            m_goAutoSkill.SetActive(true);
            m_spFreeItem.gameObject.SetActive(false);
            shopDataList = UI_Menu.GetUserShopData(ShopData.eNITEM_TYPE.POTION_AUTOSKILL);
        }
        // Falls back to the first shop entry when none has ItemValue equal to the purchase
        // potion's code. Only the three handled kinds fill shopDataList; for any other kind it
        // stays empty and [0] throws.
        ShopData shopdata = shopDataList[0];
        for (int i = 0; i < shopDataList.Count; i++) {
            if (shopDataList[i].ItemValue == nextPotionData.PotionCode) {
                shopdata = shopDataList[i];
                break;
            }
        }


        m_spBuyItem.spriteName = shopdata.ItemIcon;
        m_lbCost.text = UI_Shop.GetShopDataCostStr(shopdata);
        // Set replaces the previous handler, so repeated Show calls do not stack purchase
        // handlers; the delegate captures this call's shopdata.
        EventDelegate.Set(m_btBuy.onClick, delegate { ClickBuy(shopdata); });

        //쿨타임 세팅
        StopAllCoroutines();
        if (UI_Shop.GetRemainCoolTime(shopdata) <= 0) {
            SetButtonState(0);
        }
        else {
            SetButtonState(1);
            //초단위 토탈 쿨타임 표시
            m_lbRemainTime.text = UI_Menu.SecToStrTimeClock((int)UI_Shop.GetTotalRemainCoolTime(shopdata));
            //코루틴 시작
            StartCoroutine(UpdateCoolTime(shopdata));
        }

        // Plays the scale tween and snaps the scale to one when it completes.
        UI_Menu.PlayTweener(m_TweenScale, delegate { m_TweenScale.transform.localScale = Vector3.one; });
    }

    /// <summary>
    /// Deactivation also stops the countdown coroutine; unlike ClickClose, this neither runs nor
    /// clears the cancel callback.
    /// </summary>
    public override void Hide() {
        gameObject.SetActive(false);
    }
}
