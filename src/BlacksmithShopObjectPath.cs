/// <summary>
/// Collects string constants that locate the blacksmith shop's UI objects and effects as
/// slash-separated chains of node names. They are grouped by main menu, enchant screen,
/// decomposition screen, equipment and inventory panel, and two effects. Every path starts at one
/// of the roots UI_MainMenu, UI_Enchant, UI_Decomposition, UI_Blacksmith_Equipments or Effect and
/// spells out each parent in full. Renaming or moving a node therefore means editing every constant
/// whose text contains it. The class has no state or methods.
/// </summary>
public static class BlacksmithShopObjectPath
{
	//------------------------------------------------------------------------------
	// Menu
    public const string UI_MAIN_MENU = "UI_MainMenu";
    /// <summary>
    /// The enchant and decomposition entry buttons sit directly under the UI_MainMenu root, while
    /// the back button below is nested one level deeper in UI_Title.
    /// </summary>
    public const string BT_MAIN_ENCHANT = "UI_MainMenu/Bt_Menu_Enchant";
    public const string BT_MAIN_DECOMPOSITION = "UI_MainMenu/Bt_Menu_Decomposition";
	public const string BT_MAIN_MENU_BACK = "UI_MainMenu/UI_Title/Bt_Back";

	/// <summary>
	/// The NPC name and talk labels share the UI_MainMenu/UI_NPC parent.
	/// </summary>
	public const string LB_MAIN_MENU_NPC_NAME = "UI_MainMenu/UI_NPC/Lb_Name";
	public const string LB_MAIN_MENU_TALK = "UI_MainMenu/UI_NPC/Lb_Talk";

	//------------------------------------------------------------------------------
	// Enchant

	// Common
	public const string UI_ENCHANT = "UI_Enchant";
	
	public const string BT_ENCHANT = "UI_Enchant/UI_Enchant_Menu/Bt_Enchant";
	/// <summary>
	/// Sp_Disable is a child of the Bt_Enchant node, so this path must change whenever the button's
	/// path changes; the decomposition sprite further down is a sibling of its button instead.
	/// </summary>
	public const string SP_ENCHANT_DISABLE = "UI_Enchant/UI_Enchant_Menu/Bt_Enchant/Sp_Disable";
    /// <summary>
    /// The gold label lives under UI_TopInfo/UI_Gold rather than under the enchant menu, though it
    /// shares the UI_Enchant root.
    /// </summary>
    public const string LB_TOPINFO_GOLD = "UI_Enchant/UI_TopInfo/UI_Gold/Label";
	public const string LB_ENCHANT_NOT_ENOUGH_GOLD = "UI_Enchant/UI_Enchant_Menu/Lb_NotEnoughGold";

	/// <summary>
	/// Each of the four Orichalcon buttons (Bottom, Middle, High and Highest) has the same children
	/// Lb_Count, Lb_Cost, Lb_Rate and Sp_Disable, so the groups differ only in the button segment,
	/// and another tier would need five constants of the same shape.
	/// </summary>
	public const string BT_ORICHALCON_BOTTOM = "UI_Enchant/UI_Orichalcon/Bt_Orichalcon_Bottom";	
	public const string LB_ORICHALCON_BOTTOM_COUNT = "UI_Enchant/UI_Orichalcon/Bt_Orichalcon_Bottom/Lb_Count";
	public const string LB_ORICHALCON_BOTTOM_COST = "UI_Enchant/UI_Orichalcon/Bt_Orichalcon_Bottom/Lb_Cost";
	public const string LB_ORICHALCON_BOTTOM_RATE = "UI_Enchant/UI_Orichalcon/Bt_Orichalcon_Bottom/Lb_Rate";
	public const string SP_ORICHALCON_BOTTOM_DISABLE = "UI_Enchant/UI_Orichalcon/Bt_Orichalcon_Bottom/Sp_Disable";

	public const string BT_ORICHALCON_MIDDLE = "UI_Enchant/UI_Orichalcon/Bt_Orichalcon_Middle";	
	public const string LB_ORICHALCON_MIDDLE_COUNT = "UI_Enchant/UI_Orichalcon/Bt_Orichalcon_Middle/Lb_Count";
	public const string LB_ORICHALCON_MIDDLE_COST = "UI_Enchant/UI_Orichalcon/Bt_Orichalcon_Middle/Lb_Cost";
	public const string LB_ORICHALCON_MIDDLE_RATE = "UI_Enchant/UI_Orichalcon/Bt_Orichalcon_Middle/Lb_Rate";
	public const string SP_ORICHALCON_MIDDLE_DISABLE = "UI_Enchant/UI_Orichalcon/Bt_Orichalcon_Middle/Sp_Disable";

	public const string BT_ORICHALCON_HIGH = "UI_Enchant/UI_Orichalcon/Bt_Orichalcon_High";	
	public const string LB_ORICHALCON_HIGH_COUNT = "UI_Enchant/UI_Orichalcon/Bt_Orichalcon_High/Lb_Count";
	public const string LB_ORICHALCON_HIGH_COST = "UI_Enchant/UI_Orichalcon/Bt_Orichalcon_High/Lb_Cost";
	public const string LB_ORICHALCON_HIGH_RATE = "UI_Enchant/UI_Orichalcon/Bt_Orichalcon_High/Lb_Rate";
	public const string SP_ORICHALCON_HIGH_DISABLE = "UI_Enchant/UI_Orichalcon/Bt_Orichalcon_High/Sp_Disable";

	public const string BT_ORICHALCON_HIGHEST = "UI_Enchant/UI_Orichalcon/Bt_Orichalcon_Highest";	
	public const string LB_ORICHALCON_HIGHEST_COUNT = "UI_Enchant/UI_Orichalcon/Bt_Orichalcon_Highest/Lb_Count";
	public const string LB_ORICHALCON_HIGHEST_COST = "UI_Enchant/UI_Orichalcon/Bt_Orichalcon_Highest/Lb_Cost";
	public const string LB_ORICHALCON_HIGHEST_RATE = "UI_Enchant/UI_Orichalcon/Bt_Orichalcon_Highest/Lb_Rate";
	public const string SP_ORICHALCON_HIGHEST_DISABLE = "UI_Enchant/UI_Orichalcon/Bt_Orichalcon_Highest/Sp_Disable";

	// Menu Item
	public const string SP_ENCHANT_ITEM = "UI_Enchant/UI_Enchant_Menu/UI_Item/UI_Icon/Sp_Item";
	public const string LB_ENCHANT_ITEM_NAME = "UI_Enchant/UI_Enchant_Menu/UI_Item/UI_Icon/Lb_Name";
	/// <summary>
	/// This constant points at a node named Lb_EnchantCount, so the constant name and the node name
	/// do not match.
	/// </summary>
	public const string LB_ENCHANT_ITEM_LEVEL = "UI_Enchant/UI_Enchant_Menu/UI_Item/UI_Icon/Lb_EnchantCount";

	/// <summary>
	/// Attack, defense and HP each have a UI_ container plus a Lb_Value and a Lb_Value_After label;
	/// the result section repeats the containers but has only Lb_Value.
	/// </summary>
	public const string UI_ENCHANT_ITEM_ATT = "UI_Enchant/UI_Enchant_Menu/UI_Item/UI_Status/UI_Att";
	public const string LB_ENCHANT_ITEM_ATT_VALUE = "UI_Enchant/UI_Enchant_Menu/UI_Item/UI_Status/UI_Att/Lb_Value";
	public const string LB_ENCHANT_ITEM_ATT_AFTER = "UI_Enchant/UI_Enchant_Menu/UI_Item/UI_Status/UI_Att/Lb_Value_After";

	public const string UI_ENCHANT_ITEM_DEF = "UI_Enchant/UI_Enchant_Menu/UI_Item/UI_Status/UI_Def";
	public const string LB_ENCHANT_ITEM_DEF_VALUE = "UI_Enchant/UI_Enchant_Menu/UI_Item/UI_Status/UI_Def/Lb_Value";
	public const string LB_ENCHANT_ITEM_DEF_AFTER = "UI_Enchant/UI_Enchant_Menu/UI_Item/UI_Status/UI_Def/Lb_Value_After";

	public const string UI_ENCHANT_ITEM_HP = "UI_Enchant/UI_Enchant_Menu/UI_Item/UI_Status/UI_Hp";
	public const string LB_ENCHANT_ITEM_HP_VALUE = "UI_Enchant/UI_Enchant_Menu/UI_Item/UI_Status/UI_Hp/Lb_Value";
	public const string LB_ENCHANT_ITEM_HP_AFTER = "UI_Enchant/UI_Enchant_Menu/UI_Item/UI_Status/UI_Hp/Lb_Value_After";

	// Menu rate
	public const string LB_ENCHANT_RATE_TEXT = "UI_Enchant/UI_Enchant_Menu/UI_Rate/Lb_Text";
	/// <summary>
	/// Rate text and rate value are separate labels under UI_Rate.
	/// </summary>
	public const string LB_ENCHANT_RATE = "UI_Enchant/UI_Enchant_Menu/UI_Rate/Lb_Rate";

	// Result
	public const string UI_ENCHANT_RESULT = "UI_Enchant/UI_Result";
	public const string SP_ENCHANT_RESULT_BG = "UI_Enchant/UI_Result/Sp_Background";

	/// <summary>
	/// The result item paths mirror the menu item paths, with UI_Result in place of
	/// UI_Enchant_Menu.
	/// </summary>
	public const string UI_ENCHANT_RESULT_ITEM_STATUS = "UI_Enchant/UI_Result/UI_Item/UI_Status";
	public const string SP_ENCHANT_RESULT_ITEM = "UI_Enchant/UI_Result/UI_Item/UI_Icon/Sp_Item";
	public const string LB_ENCHANT_RESULT_ITEM_NAME = "UI_Enchant/UI_Result/UI_Item/UI_Icon/Lb_Name";
	public const string LB_ENCHANT_RESULT_ITEM_LEVEL = "UI_Enchant/UI_Result/UI_Item/UI_Icon/Lb_EnchantCount";
	
	public const string UI_ENCHANT_RESULT_ITEM_ATT = "UI_Enchant/UI_Result/UI_Item/UI_Status/UI_Att";
	public const string LB_ENCHANT_RESULT_ITEM_ATT_VALUE = "UI_Enchant/UI_Result/UI_Item/UI_Status/UI_Att/Lb_Value";

	public const string UI_ENCHANT_RESULT_ITEM_DEF = "UI_Enchant/UI_Result/UI_Item/UI_Status/UI_Def";
	public const string LB_ENCHANT_RESULT_ITEM_DEF_VALUE = "UI_Enchant/UI_Result/UI_Item/UI_Status/UI_Def/Lb_Value";
	
	public const string UI_ENCHANT_RESULT_ITEM_HP = "UI_Enchant/UI_Result/UI_Item/UI_Status/UI_Hp";
	public const string LB_ENCHANT_RESULT_ITEM_HP_VALUE = "UI_Enchant/UI_Result/UI_Item/UI_Status/UI_Hp/Lb_Value";

	public const string LB_ENCHANT_RESULT_TEXT = "UI_Enchant/UI_Result/Lb_Text";
	public const string SP_ENCHANT_RESULT_LIGHT = "UI_Enchant/UI_Result/Sp_Light";
	/// <summary>
	/// Confirm button of the result panel, alongside Sp_Background, Lb_Text and Sp_Light under
	/// UI_Result.
	/// </summary>
	public const string BT_ENCHANT_RESULT_CONFIRM = "UI_Enchant/UI_Result/Bt_Confirm";
	
	/// <summary>
	/// The enchant back button uses UI_Title, like the main menu and decomposition back buttons.
	/// </summary>
	public const string BT_ENCHANT_BACK = "UI_Enchant/UI_Title/Bt_Back";

	//------------------------------------------------------------------------------
	// Decomposition

	public const string UI_DECOMPOSITION = "UI_Decomposition";
	public const string UI_DECOMPOSITION_MENU = "UI_Decomposition/UI_Decomposition_Menu";

	public const string BT_DECOMPOSITION = "UI_Decomposition/UI_Decomposition_Menu/Bt_Decomposition";
	public const string SP_DECOMPOSITION = "UI_Decomposition/UI_Decomposition_Menu/Sp_Decomposition";
	public const string BT_DECOMPOSITION_BACK = "UI_Decomposition/UI_Title/Bt_Back";

	// Menu
	public const string LB_DECOMPOSITION_NOTICE = "UI_Decomposition/UI_Decomposition_Menu/Lb_Notice";
	
	/// <summary>
	/// The decomposition item icon and name sit under Bt_Icon, whereas the enchant item uses
	/// UI_Icon.
	/// </summary>
	public const string SP_DECOMPOSITION_ITEM = "UI_Decomposition/UI_Decomposition_Menu/UI_Item/Bt_Icon/Sp_Item";
	public const string LB_DECOMPOSITION_ITEM_NAME = "UI_Decomposition/UI_Decomposition_Menu/UI_Item/Bt_Icon/Lb_Name";

	public const string UI_DECOMP_RESULT = "UI_Decomposition/UI_Decomposition_Menu/UI_Result";
	/// <summary>
	/// Within UI_Materials/UI_Slot the icon and count are children of Bt_Item, but the material
	/// name label is a direct child of UI_Slot.
	/// </summary>
	public const string SP_DECOMP_RESULT_ITEM_ICON = "UI_Decomposition/UI_Decomposition_Menu/UI_Result/UI_Materials/UI_Slot/Bt_Item/Sp_Item";
	public const string LB_DECOMP_RESULT_ITEM_NAME = "UI_Decomposition/UI_Decomposition_Menu/UI_Result/UI_Materials/UI_Slot/Lb_MatName";
	public const string LB_DECOMP_RESULT_ITEM_COUNT = "UI_Decomposition/UI_Decomposition_Menu/UI_Result/UI_Materials/UI_Slot/Bt_Item/Lb_Number";

	public const string UI_DECOMP_GAINABLE = "UI_Decomposition/UI_Decomposition_Menu/UI_Gainable";
	/// <summary>
	/// Lb_Gainable and Lb_Warn share the UI_Gainable parent.
	/// </summary>
	public const string LB_DECOMP_GAINABLE = "UI_Decomposition/UI_Decomposition_Menu/UI_Gainable/Lb_Gainable";
	public const string LB_DECOMP_GAINABLE_WARN = "UI_Decomposition/UI_Decomposition_Menu/UI_Gainable/Lb_Warn";

	//------------------------------------------------------------------------------
	public const string UI_EQUIPMENTS = "UI_Blacksmith_Equipments";
	public const string UI_EQUIPMENTS_PARTY_SLOT = "UI_Blacksmith_Equipments/UI_Blacksmith_PartySlots";
	public const string UI_EQUIPMENTS_INVENTORYITEMS = "UI_Blacksmith_Equipments/UI_Blacksmith_InventoryItems";
	
	/// <summary>
	/// Nested one level under the party slots path above.
	/// </summary>
	public const string UI_EQUIPMENTS_PARTY_SLOT_EQUIPMENTS = "UI_Blacksmith_Equipments/UI_Blacksmith_PartySlots/UI_Equipments";

	public const string BT_EQUIPMENTS_SUBMENU_EQUIPMENTS = "UI_Blacksmith_Equipments/UI_SubMenu/Bt_Equipments";
	public const string BT_EQUIPMENTS_SUBMENU_INVENTORYITEMS = "UI_Blacksmith_Equipments/UI_SubMenu/Bt_InventoryItems";

	/// <summary>
	/// The decompose-all button lives under the equipment panel's inventory list, not under the
	/// UI_Decomposition root.
	/// </summary>
	public const string BT_DECOMPOSITION_ALL = "UI_Blacksmith_Equipments/UI_Blacksmith_InventoryItems/Bt_DecompositionAll";

	//------------------------------------------------------------------------------
	public const string FX_DECOMPOSITION = "Effect/FX_Decomposition";
	/// <summary>
	/// Like FX_DECOMPOSITION, this path is rooted at Effect rather than at a UI_ node.
	/// </summary>
	public const string FX_ENCHANT = "Effect/FX_Enchant";
}
