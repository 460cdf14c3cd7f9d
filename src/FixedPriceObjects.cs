/// <summary>
/// Object names for the fixed-price view; UI_GRID's path begins with SCROLL_VIEW.
/// </summary>
public static class FixedPriceObjects
{
    public const string INVALID = "invalid";
    public const string SCROLL_VIEW = "ScrollView";
    public const string UI_GRID = "ScrollView/UIGrid";
    public const string CONTENTS = "FixedPriceContents";
}
