/// <summary>
/// Shows the enchant outcome popup for a BlacksmithShopState_Enchant. Result fills the item icon,
/// name and level, sets the banner colour and text for success or failure, and on success shows
/// stat values for the item's current enchant level; it then replays the banner, text and light
/// tweens. Close hides the popup, refreshes the shop UI and sends the state to READY once the item
/// has reached its max level, or to ITEM_SELECTED otherwise. The tween components are looked up
/// once in the constructor, so the objects must carry them by then.
/// </summary>
public class BlacksmithShopEnchantResult
{
    #region define
    /// <summary>
    /// Each channel is 255/255, so the success colour is white.
    /// </summary>
    private UnityEngine.Color COLOR_SUCCESS = new UnityEngine.Color(255f / 255f, 255f / 255f, 255f / 255f);
    private UnityEngine.Color COLOR_FAIL = new UnityEngine.Color(0.9333f, 0.2705f, 0.1548f);

    /// <summary>
    /// NONE matches neither case in Result, so only the shared item fields are filled and the
    /// tweens played.
    /// </summary>
    public enum EEnchantResult
    {
        NONE,
        FAILED,
        SUCCESS,
    }
    #endregion

    private BlacksmithShopState_Enchant m_kState;
    private TweenWidth m_kBackgroundTweenWidth;
    private TweenScale m_kTextTweenScale;
    private TweenScale m_kLightTweenScale;
    private TweenColor m_kLightTweenColor;

    public BlacksmithShopEnchantResult(BlacksmithShopState_Enchant kState)
    {
        m_kState = kState;

        UnityEngine.GameObject kTargetObect = null;

        kTargetObect = m_kState.GetObject(EBlacksmithShopObject.SP_ENCHANT_RESULT_BG);
        m_kBackgroundTweenWidth = kTargetObect.GetComponent<TweenWidth>();

        kTargetObect = m_kState.GetObject(EBlacksmithShopObject.LB_ENCHANT_RESULT_TEXT);
        m_kTextTweenScale = kTargetObect.GetComponent<TweenScale>();

        kTargetObect = m_kState.GetObject(EBlacksmithShopObject.SP_ENCHANT_RESULT_LIGHT);
        m_kLightTweenScale = kTargetObect.GetComponent<TweenScale>();
        m_kLightTweenColor = kTargetObect.GetComponent<TweenColor>();
    }

    public void Result(EEnchantResult eEnchantResult, ItemData kItemData)
    {
        float fData = 0.0f;
        m_kState.SetActive(EBlacksmithShopObject.UI_ENCHANT_RESULT, true);
        m_kState.SetSprite(EBlacksmithShopObject.SP_ENCHANT_RESULT_ITEM, kItemData.AtlasName, kItemData.SpriteName);
        m_kState.SetLabel(EBlacksmithShopObject.LB_ENCHANT_RESULT_ITEM_NAME, kItemData.ItemNameId, kItemData.Grade);
        m_kState.SetLabelEnchantLevel(EBlacksmithShopObject.LB_ENCHANT_RESULT_ITEM_LEVEL, kItemData.enchantLevel);

        switch (eEnchantResult)
        {
            case EEnchantResult.SUCCESS:
                m_kState.SetSpriteColor(EBlacksmithShopObject.SP_ENCHANT_RESULT_BG, COLOR_SUCCESS);
                m_kState.SetLabel(EBlacksmithShopObject.LB_ENCHANT_RESULT_TEXT, "SUCCESS!!");
                m_kState.SetActive(EBlacksmithShopObject.UI_ENCHANT_RESULT_ITEM_STATUS, true);

                // Only the two hand kinds and the five armour kinds set stat rows; any other sub
                // kind shows the status panel with its rows as they were left.
                switch (kItemData.ItemSubKind)
                {
                    case ItemData.eITEM_SUB_KIND.HAND_RIGHT:
                    case ItemData.eITEM_SUB_KIND.HAND_LEFT:
                        // The attack shown is computed at the enchant level stored in kItemData.
                        fData = InGameItemManager.instance.GetLevelUp_WeaponAttack(kItemData.ItemSubKind, kItemData.enchantLevel, kItemData.baseItemAttack, kItemData.Grade);
                        m_kState.SetLabelNumber(EBlacksmithShopObject.LB_ENCHANT_RESULT_ITEM_ATT_VALUE, fData);

                        m_kState.SetActive(EBlacksmithShopObject.SP_ENCHANT_RESULT_ITEM, true);
                        m_kState.SetActive(EBlacksmithShopObject.UI_ENCHANT_RESULT_ITEM_ATT, true);
                        // The defence and HP rows are hidden so a row from an earlier armour
                        // result does not stay visible.
                        m_kState.SetActive(EBlacksmithShopObject.UI_ENCHANT_RESULT_ITEM_DEF, false);
                        m_kState.SetActive(EBlacksmithShopObject.UI_ENCHANT_RESULT_ITEM_HP, false);
                        break;
                    case ItemData.eITEM_SUB_KIND.HELMET:
                    case ItemData.eITEM_SUB_KIND.CHEST:
                    case ItemData.eITEM_SUB_KIND.GLOVES:
                    case ItemData.eITEM_SUB_KIND.PANTS:
                    case ItemData.eITEM_SUB_KIND.SHOES:
                        fData = InGameItemManager.instance.GetLevelUp_Defense(kItemData.ItemSubKind, kItemData.enchantLevel, kItemData.baseItemDefense, kItemData.Grade);
                        m_kState.SetLabelNumber(EBlacksmithShopObject.LB_ENCHANT_RESULT_ITEM_DEF_VALUE, fData);
                        fData = InGameItemManager.instance.GetLevelUp_HP(kItemData.ItemSubKind, kItemData.enchantLevel, kItemData.baseItemMaxHP, kItemData.Grade);
                        m_kState.SetLabelNumber(EBlacksmithShopObject.LB_ENCHANT_RESULT_ITEM_HP_VALUE, fData);

                        m_kState.SetActive(EBlacksmithShopObject.SP_ENCHANT_RESULT_ITEM, true);
                        m_kState.SetActive(EBlacksmithShopObject.UI_ENCHANT_RESULT_ITEM_ATT, false);
                        m_kState.SetActive(EBlacksmithShopObject.UI_ENCHANT_RESULT_ITEM_DEF, true);
                        m_kState.SetActive(EBlacksmithShopObject.UI_ENCHANT_RESULT_ITEM_HP, true);
                        break;
                }
                break;
            case EEnchantResult.FAILED:
                m_kState.SetSpriteColor(EBlacksmithShopObject.SP_ENCHANT_RESULT_BG, COLOR_FAIL);
                m_kState.SetLabel(EBlacksmithShopObject.LB_ENCHANT_RESULT_TEXT, "FAILED");
                m_kState.SetActive(EBlacksmithShopObject.UI_ENCHANT_RESULT_ITEM_STATUS, false);
                break;
        }
        // Tweens replay for every outcome, including NONE.
        ResetTweenComponent();
    }

    public void ResetTweenComponent()
    {
        // Each tween is reset to its start and played forward, so a repeated result restarts its
        // animation. The background narrows from 10000 to 1400 in 0.7s, the text shrinks from 100x
        // to 1x in 0.3s, and the light grows from zero in 0.45s while fading to a dark translucent
        // colour in 0.55s.
        m_kBackgroundTweenWidth.enabled = true;
        m_kBackgroundTweenWidth.from = 10000;
        m_kBackgroundTweenWidth.to = 1400;
        m_kBackgroundTweenWidth.duration = 0.7f;
        m_kBackgroundTweenWidth.ResetToBeginning();
        m_kBackgroundTweenWidth.PlayForward();

        m_kTextTweenScale.enabled = true;
        m_kTextTweenScale.from = new UnityEngine.Vector3(100f, 100f, 100f);
        m_kTextTweenScale.to = new UnityEngine.Vector3(1f, 1f, 1f);
        m_kTextTweenScale.duration = 0.3f;
        m_kTextTweenScale.ResetToBeginning();
        m_kTextTweenScale.PlayForward();

        m_kLightTweenScale.enabled = true;
        m_kLightTweenScale.from = new UnityEngine.Vector3(0f, 0f, 0f);
        m_kLightTweenScale.to = new UnityEngine.Vector3(1f, 1f, 1f);
        m_kLightTweenScale.duration = 0.45f;
        m_kLightTweenScale.ResetToBeginning();
        m_kLightTweenScale.PlayForward();

        m_kLightTweenColor.enabled = true;
        m_kLightTweenColor.from = new UnityEngine.Color(1f, 1f, 1f, 1f);
        m_kLightTweenColor.to = new UnityEngine.Color(0f, 0f, 0f, 0.539f);
        m_kLightTweenColor.duration = 0.55f;
        m_kLightTweenColor.ResetToBeginning();
        m_kLightTweenColor.PlayForward();
    }

    public void Close()
    {
        // The selected item is read before hiding and refreshing, then its level decides the next
        // enchant state.
        ItemData kData = m_kState.CurrentSelectedItem;

        m_kState.SetActive(EBlacksmithShopObject.UI_ENCHANT_RESULT, false);
        InGameManager.instance.m_uiBlacksmithShop.Refresh();

        // At or above MaxLevel the item cannot go further, so the state goes back to READY instead
        // of keeping it selected.
        if (kData.enchantLevel >= kData.MaxLevel)
        {
            m_kState.SetEnchantState(EBlacksmithShopEnchantState.READY, false);
        }
        else
        {
            m_kState.SetEnchantState(EBlacksmithShopEnchantState.ITEM_SELECTED, false);
        }
    }
}
