/*
 * Applies one time-limited purchased boost to the game: speed, attack, defence or experience. The
 * constructor takes the boost kind from the purchase record and caches the local player's info.
 * Update is then called repeatedly to reapply the speed, attack or defence effect, while the
 * experience boost is copied once into a target IncreasementData through ExpUp. Reset undoes the
 * effect for the stored kind when the boost ends. Lock is a flag that FixedPriceManager reads and
 * writes to decide whether the boost is shown.
 */
using UnityEngine;
using blame_messages;

public class FixedPriceData : IncreasementData
{
    private const float RESTORE_TIMESCALE = 1f;

    private ShopPurchasedInfo m_kShopPurchasedInfo;
    private ShopData m_kShopData;
    private PlayerInfo m_kPlayerInfo;

    /// <summary>
    /// The constructor overwrites this initial value with the purchase's ticket index.
    /// </summary>
    private ShopData.eNITEM_TYPE a_eItemType = ShopData.eNITEM_TYPE.FIXED_PRICE_SPEEDUP;
    public FixedPriceData(ShopPurchasedInfo kShopPurchasedInfo, ShopData kShopData)
    {
        m_kShopPurchasedInfo = kShopPurchasedInfo;
        m_kShopData = kShopData;

        // The ticket index is cast straight to the enum. An index outside eNITEM_TYPE still casts
        // and simply matches no case in the switches below.
        a_eItemType = (ShopData.eNITEM_TYPE)m_kShopPurchasedInfo.flat_rate_ticket_index;

        switch (a_eItemType)
        {
            case ShopData.eNITEM_TYPE.FIXED_PRICE_EXPUP:
                IncreasementExp = GetEffectRatio();
                break;
        }

        PlayerManager a_kPlayerManager = PlayerManager.instance;
        m_kPlayerInfo = a_kPlayerManager.GetMyPlayerInfo();

        Lock = false;
    }

    public ShopData ShopData
    {
        get { return m_kShopData; }
    }

    public ShopData.eNITEM_TYPE ItemType
    {
        get { return a_eItemType; }
    }

    public long PurchasedTime
    {
        get { return m_kShopPurchasedInfo.purchased_time; }
    }

    public long FinishTime
    {
        get { return m_kShopPurchasedInfo.finish_time; }
    }

    public long RemainTime { get; set; }

    public string RemainTimeText
    {
        get { return UI_Menu.DisplayRemainTime(RemainTime); }
    }

    public int PotionSlotIndex
    {
        // ItemValue is treated as one-based here, so an ItemValue of 1 gives slot 0.
        get { return (int)m_kShopData.ItemValue - 1; }
    }

    public bool Lock { get; set; }

    public void Reset(IncreasementData kData)
    {
        // StartTime is cleared on the ShopData before the kind-specific undo, for every kind.
        m_kShopData.StartTime = 0;

        switch (a_eItemType)
        {
            case ShopData.eNITEM_TYPE.FIXED_PRICE_SPEEDUP:
                InvalidSpeedUp();
                break;

            case ShopData.eNITEM_TYPE.FIXED_PRICE_ATTACKUP:
                InvalidAttackUp();
                break;

            case ShopData.eNITEM_TYPE.FIXED_PRICE_EXPUP:
                InvalidExpUp(kData);
                break;

            case ShopData.eNITEM_TYPE.FIXED_PRICE_DEFENCEUP:
                InvalidDefenceUp();
                break;
        }
    }

    private void SetTimeScale(float fValue)
    {
        Time.timeScale = fValue;
    }

    public void Update()
    {
        // The experience kind has no case here, because its effect is set once at registration
        // rather than on each update.
        switch (a_eItemType)
        {
            case ShopData.eNITEM_TYPE.FIXED_PRICE_SPEEDUP:
                SpeedUp();
                break;

            case ShopData.eNITEM_TYPE.FIXED_PRICE_ATTACKUP:
                AttackUp();
                break;

            case ShopData.eNITEM_TYPE.FIXED_PRICE_DEFENCEUP:
                DefenceUp();
                break;
        }
    }

    public void SpeedUp()
    {
        float fValue = GetEffectRatio();

        UI_PotionButtons a_kPotionButtons = InGameManager.instance.m_uiPotionButtons;
        if (a_kPotionButtons != null)
        {
            // The potion buttons may rewrite fValue through the ref argument before it is applied.
            a_kPotionButtons.IsUsingUpPoion(PotionData.ePOTION_KIND.GAME_SPEED, ref fValue);
        }

        
        // The time scale is written only while the slow-time flag is off and one of two things
        // holds: no boss cutscene exists, or one exists that is not playing and no Talk component
        // is open. Otherwise the current scale is left alone.
        if (!InGameManager.instance.m_SlowTimeScale_Flag &&  EventTriggerManager.instance.Cutscene_Boss == null)
        {
            
            SetTimeScale(fValue);
        }
        else if(EventTriggerManager.instance.Cutscene_Boss != null && EventTriggerManager.instance.Cutscene_Boss.State != CinemaDirector.Cutscene.CutsceneState.Playing && !InGameManager.instance.m_SlowTimeScale_Flag && SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Talk) == null)
        {
            
            SetTimeScale(fValue);
        }
        
    }

    private void InvalidSpeedUp()
    { 
        SetTimeScale(RESTORE_TIMESCALE);
    }

    public void AttackUp()
    {
        float fValue = GetEffectRatio();

        CharacterBase a_kCharacterBase = m_kPlayerInfo.playerCharBase;
        // Attack, defence and their undo methods all return without effect while the player has no
        // CharacterBase.
        if (a_kCharacterBase == null)
        {
            return;
        }

        DamageCalculationData a_kDamageCalculationData = a_kCharacterBase.damageCalculationData;

        UI_PotionButtons a_kPotionButtons = InGameManager.instance.m_uiPotionButtons;
        if (a_kPotionButtons != null)
        {
            a_kPotionButtons.IsUsingUpPoion(PotionData.ePOTION_KIND.ATTACK, ref fValue);
        }

        a_kDamageCalculationData.AttackUp(fValue);
    }

    private void InvalidAttackUp()
    {
        CharacterBase a_kCharacterBase = m_kPlayerInfo.playerCharBase;
        if (a_kCharacterBase == null)
        {
            return;
        }

        DamageCalculationData a_kDamageCalculationData = a_kCharacterBase.damageCalculationData;
        a_kDamageCalculationData.InvalidAttackUp();
    }

    public void ExpUp(IncreasementData kData)
    {
        kData.IncreasementExp = IncreasementExp;
    }

    private void InvalidExpUp(IncreasementData kData)
    {
        kData.Reset();
    }

    /// <summary>
    /// Turns the shop's EffectRatio into a multiplier by scaling it by 0.01. For example, an
    /// EffectRatio of 150 gives 1.5.
    /// </summary>
    private float GetEffectRatio()
    {
        return (m_kShopData.EffectRatio * 0.01f);
    }

    /// <summary>
    /// The defence value goes straight from the shop ratio to the damage data, with no potion
    /// adjustment.
    /// </summary>
    private void DefenceUp()
    {
        float fValue = GetEffectRatio();

        CharacterBase a_kCharacterBase = m_kPlayerInfo.playerCharBase;
        if (a_kCharacterBase == null)
        {
            return;
        }

        DamageCalculationData a_kDamageCalculationData = a_kCharacterBase.damageCalculationData;
        a_kDamageCalculationData.DefenceUp(fValue);
    }

    private void InvalidDefenceUp()
    {
        CharacterBase a_kCharacterBase = m_kPlayerInfo.playerCharBase;
        if (a_kCharacterBase == null)
        {
            return;
        }

        DamageCalculationData a_kDamageCalculationData = a_kCharacterBase.damageCalculationData;
        a_kDamageCalculationData.InvalidDefenceUp();
    }
}
