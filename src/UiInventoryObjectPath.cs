/// <summary>
/// Holds constant object names, one a slash-separated path, for the inventory UI; because they are
/// const, their values are copied into callers at compile time, so callers in other assemblies keep
/// old values until rebuilt.
/// </summary>
public static class UiInventoryObjectPath
{
	public const string BUTTON_PURCHASE_INVENTORY_SLOT = "UI_Extend/Bt_PurchaseInventorySlot";
	public const string POPUP_PURCHASE_INVENTORY_SLOT = "UI_PurchaseInventorySlotPopup";
	public const string BUTTONS = "Buttons";
	public const string BUTTON_LEFT = "Bt_Left";
	public const string BUTTON_RIGHT = "Bt_Right";
	public const string LABEL_LEFT = "Lb_Left";
	public const string LABEL_RIGHT = "Lb_Right";
	public const string TITLE = "Title";
	public const string LABEL = "Label";
	public const string BACKGROUND = "Background";
	public const string COST = "Cost";
	public const string LABEL_VALUE = "Lb_Value";
	public const string LABEL_SLOT_COUNT = "Label_SlotCount";
}
