using System.Text.RegularExpressions;
using Xunit;

// Jewel sockets of an item in the bag.
public class SocketTests
{
    // A new character's sword has one socket of a random kind; with a jewel of each kind in the bag (the Power Stone
    // every character gets, and the two others given in the save), tapping the empty socket lists the jewel of its
    // kind; the one picked goes in, and taking it out (after the confirmation) empties the socket again.
    [Fact]
    public void JewelGoesIntoAnEmptySocketAndComesOut()
    {
        LocalServer save = LocalServer.Playing("jeweller");
        save.Give(200012);
        save.Give(200013);
        LocalDBManager.instance.SaveAccount(save.Account);
        const string Socket = "UIRoot/Camera/UI_ItemPopup/Sp_Jewels/UI_Socket0/";
        const string Change = "UIRoot/Camera/UI_ChangeJewelPopup/";
        string output = Player.PlayIn(UnityEngine.EngineLoop.persistentDataPath, new[] { "--account", "jeweller" },
            "click UIRoot/Camera/UI_Title/UI_LoginPopup/Bt_Login", "frames 60",
            "click UIRoot/Camera/UI_MyLobby/UI_Buttons/UI_Left/Bt_Inventory", "frames 10",
            "click UIRoot/Camera/UI_InventoryItems/UI_Table/ScrollView/Grid/Row0/UI_Inventory_Content0/Bt_Background", "frames 10",
            "click " + Socket + "UI_UnEquiped/Bt", "frames 10", "show",
            "click " + Change + "UI_Table/ScrollView/Grid/Item_0/Bt_Background", "click " + Change + "UI_Button/Bt_Ok", "frames 10", "show",
            "click UIRoot/Camera/UI_PopupOneButton/Panel/Bt_Center",
            "click " + Socket + "UI_Equiped/Bt", "frames 5", "show", "click UIRoot/Camera/UI_PopupTwoButton/Panel/Bt_Right", "frames 10", "show");
        Match listed = Regex.Match(output, Regex.Escape(Change + "UI_Table/ScrollView/Grid/Item_0/UI_Info/Lb_Name") + " \"\\[FFFFFFFF\\](\\w+ Stone)\\[-\\]\"");
        Assert.True(listed.Success);
        Assert.Contains(Socket + "UI_Equiped/Lb_jewel \"" + listed.Groups[1].Value + "\"", output);
        string afterTakingOut = output.Substring(output.LastIndexOf("UI_PopupTwoButton/Panel/Lb_Message"));
        Assert.Matches(Regex.Escape(Socket + "UI_UnEquiped/Lb \"") + ".+ : Available\"", afterTakingOut);
        Assert.DoesNotContain(Socket + "UI_Equiped/", afterTakingOut);
    }
}
