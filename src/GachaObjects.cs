/// <summary>
/// Names and paths for gacha UI objects: popup parts, summon card parts, the cash display, buttons
/// and cost labels. Entries that contain a slash hold a parent name and a child name together.
/// UI_GRID therefore repeats SCROLL_VIEW and must change along with it.
/// </summary>
public static class GachaObjects
{
    /// <summary>
    /// INVALID and the two scroll entries match the values in FixedPriceObjects.
    /// </summary>
    public const string INVALID = "invalid";
    public const string SCROLL_VIEW = "ScrollView";
    public const string UI_GRID = "ScrollView/UIGrid";
    public const string GACHA_CONTENTS = "GachaContents";
    public const string POPUP_OBJECT = "GachaItem_DetailInfoPopup";
    public const string POPUP_TITLE = "Lb_Title";
    public const string POPUP_DESC = "Lb_Desc";
    public const string POPUP_DESCUPGRADE = "Lb_DescUpgrade";
    public const string POPUP_CONTENTS = "Contents";
    public const string POPUP_STAR = "Sp_Star";
    public const string POPUP_TEXT = "Lb_Text";
    public const string UI_GACHA = "UI_Gacha";
    public const string UI_RANDOMBOX = "UI_RandomBox";
    public const string UI_SUMMONCARDS = "SummonCards";
    /// <summary>
    /// GACHA_CAMERA starts with GachaSystem, the last segment of GachaPrefabs.GACHA_SYSTEM.
    /// </summary>
    public const string GACHA_CAMERA = "GachaSystem/CameraFX";
    public const string SUMMONCARD_PORTRAIT = "Portrait";
    public const string SUMMONCARD_STAR = "Sprite_Star";
    public const string SUMMONCARD_FACE = "Sprite_Face";
    /// <summary>
    /// The three SUMMONCARD_ text names hold the current, gained and next-grade card counts.
    /// </summary>
    public const string SUMMONCARD_CURRENTCOUNT = "Text_CurrentCardCount";
    public const string SUMMONCARD_GAINCOUNT = "Text_GainCardCount";
    public const string SUMMONCARD_NEXTGRADECOUNT = "Text_NextGradeCount";
    public const string UI_CASH = "UI_Cash";
    public const string UI_CASH_LABEL = "Lb_Value";
    public const string BUTTON_OPEN = "Button_Open";
    public const string BUTTON_SUMMONMENU = "Button_SummonMenu";
    public const string BUTTON_RETRY = "Button_Retry";
    public const string BUTTON_CLOSE = "Button_Close";
    public const string COST_TITLE = "Cost_Title";
    public const string COST_ICON = "Cost_Icon";
    public const string COST_TEXT = "Cost_Text";
    public const string TEXT = "Text";
}
