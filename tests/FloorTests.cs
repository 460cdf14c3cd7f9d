using System;
using System.Linq;
using blame_messages;
using syraVex;
using Xunit;

// Floors and dungeons as a player plays them. Where a job needs long play (floor 31, a rebirth record, level 10),
// the test prepares the save folder in the game's own format: the local server makes the account and character as
// the creation screen does and saves what long play would have reached; the start then loads that save.
public class FloorTests
{
    const string Stage = "UIRoot/Camera/UI_InGameMenu/UI_ButtonGroup/";
    const string Floor = "UIRoot/Camera/UI_InGameFloor/Sp_CirCle";

    static string Play(string account, Action<DsCharacter> reached, params string[] job)
    {
        // long play has passed floor 10, where the basic tutorial is completed (selecting the character makes its entries)
        LocalServer server = LocalServer.Playing(account);
        server.Hero.FetchTutorials()[(int)TutorialType.BASIC].SetIsComplete(true);
        reached(server.Hero);
        LocalDBManager.instance.SaveAccount(server.Account);
        string[] enterStage =
        {
            "click UIRoot/Camera/UI_Title/UI_LoginPopup/Bt_Login", "frames 60",
            "click UIRoot/Camera/UI_MyLobby/UI_Buttons/UI_Right/Bt_Advanture", "frames 10",
            "click UIRoot/Camera/UI_NChapter_1/UI_Stage00/Sp_StageOn0", "frames 10",
            "click UIRoot/Camera/UI_StageNewLobby/UI_Buttons/Bt_Start", "frames 100",
        };
        return Player.PlayIn(UnityEngine.Application.persistentDataPath, new[] { "--account", account }, enterStage.Concat(job).ToArray());
    }

    // At floor 31 the rebirth window opens with the reward of a rebirth there; the rebirth saves floor 1, loads it,
    // shows the result and mails the coins, which are credited when the mail is taken (500 to start + 67).
    [Fact]
    public void RebirthAtFloor31StartsAgainAtFloor1WithTheRewardMailed()
    {
        string output = Play("reborn", hero => { hero.SetCurrentStage(31); hero.SetMaxCurrentStage(31); }, "show",
            "click " + Stage + "Bt_Rebirth", "frames 10", "show", "click UIRoot/Camera/UI_Rebirth/Bt_Rebirth", "frames 200", "show",
            "click UIRoot/Camera/UI_RebirthNotice/Panel/Bt_OK", "click " + Stage + "Bt_Mail", "frames 30", "show",
            "click UIRoot/Camera/UI_Mail/UI_Table3/ScrollView/Grid/Item_0/Bt_Get", "frames 30", "show",
            "click UIRoot/Camera/UI_ReceiveMail/Panel/Bt_Close", "frames 10", "click UIRoot/Camera/UI_Mail/Bt_Close", "frames 30", "show");
        string before = output.Substring(0, output.IndexOf("UIRoot/Camera/UI_Rebirth/"));
        string after = output.Substring(output.LastIndexOf("UIRoot/Camera/UI_Rebirth/"));
        Assert.Contains(Floor + "1/Lb_Floor \"31\"", before);
        Assert.Contains("UI_Rebirth/Bt_Rebirth/Lb_Name \"Rebirth\"", output);
        Assert.Contains("UI_Rebirth/UI_Reward/UI_Reward0/Lb_Reward \"74 EXP\"", output);
        Assert.Contains("UI_Rebirth/UI_Reward/UI_Reward1/Lb_Reward \"67 Coins\"", output);
        Assert.Contains(Floor + "0/Lb_Floor \"1\"", after);
        Assert.Contains("UI_RebirthNotice/Panel/RewardPopup/Sp_IconBox_0/Lb_RewardTxt \"+74\"", after);
        Assert.Contains("UI_RebirthNotice/Panel/RewardPopup/Sp_IconBox_1/Lb_RewardTxt \"67 Coins\"", after);
        Assert.Contains("UI_Mail/UI_Table3/ScrollView/Grid/Item_0/Lb_Name \"Rebirth reward\"", after);
        Assert.Contains("UI_Mail/UI_Table3/ScrollView/Grid/Item_0/Lb_Info \"Received 67 Coins\"", after);
        Assert.Contains("UI_ReceiveMail/Panel/RewardPopup/Lb_RewardTxt \"67 Coins\"", after);
        Assert.Contains("UI_InGameTopInfo/Bt_Coin/Label \"567\"", output.Substring(output.LastIndexOf("UI_ReceiveMail/")));
    }

    // With a rebirth record of floor 500 (jumps reach 70% of it) and rebirth stones, two steps up jump to floor 3.
    [Fact]
    public void FloorJumpMovesToTheChosenFloor()
    {
        const string Jump = "UIRoot/Camera/UI_JumpFloor/Panel/UI_Popup/";
        string output = Play("jumper", hero => { hero.SetRebirthFloor(500); hero.SetRebirthStone(3); },
            "click UIRoot/Camera/UI_Menu/Panel/Bt_Show", "frames 30",
            "click UIRoot/Camera/UI_Menu/Panel/UI_ScrollView/UI_Menu/Tb_Menu/ScrollView/Grid/Bt_Menu6", "frames 30",
            "click " + Jump + "UI_Buttons/Btn_plus", "click " + Jump + "UI_Buttons/Btn_plus", "frames 5", "show",
            "click " + Jump + "UI_Buttons/Btn_Ok", "frames 200", "show");
        Assert.Contains(Jump + "UI_SlideBar/lb_FloorMax \"350F\"", output);
        Assert.Contains(Jump + "UI_Contents/Sp_FloorBg/Lb_Floor \"3\"", output);
        Assert.Contains(Floor + "1/Lb_Floor \"3\"", output.Substring(output.LastIndexOf(Jump)));
        Assert.Contains("UI_InGameTopInfo/Bt_RBStone/Label \"2\"", output.Substring(output.LastIndexOf(Jump)));  // the top bar after the reload: one stone paid
    }

    // At level 10 the in-game menu opens the dungeons; the rebirth dungeon at its level is entered and cleared, and the
    // chest of its clear arrives by mail and opens to an item (the item is the server's roll).
    [Fact]
    public void DailyDungeonIsEnteredFromTheMenuAtItsLevelAndCleared()
    {
        const string Lobby = "UIRoot/Camera/UI_DungeonsLobby/UI_RebirthDGLobby/";
        string output = Play("dungeoneer", hero => hero.SetLevel(10),
            "click " + Stage + "Bt_Dungeons", "frames 10", "show", "click " + Lobby + "Bt_Start", "frames 300", "show",
            "click UIRoot/Camera/UI_DailyDGClear/Panel/Bt_Next", "frames 100", "click " + Stage + "Bt_Mail", "frames 30", "show",
            "click UIRoot/Camera/UI_Mail/UI_Table1/ScrollView/Grid/Item_0/Bt_Get", "frames 300", "show");
        Assert.Contains(Lobby + "Lb_Title \"Rebirth Dungeon  Lv.  1\"", output);
        Assert.Contains(Lobby + "UI_RewardInfo/Lb_Reward0 \"Rebirth Stone x2\"", output);
        Assert.Contains("UI_DailyDGClear/Panel/Rewards/UI_Reward/UI_Reward01/Lb_Name \"2 Rebirth Stones\"", output);
        Assert.Contains("UI_DailyDGClear/Panel/Rewards/UI_Reward/UI_Reward02/Lb_Name \"Boss Chest\"", output);
        Assert.Matches("UI_DailyDGClear/Panel/PlayInfo/Lb_PlayTimeValue \"[1-9][0-9]*초\"", output);  // seconds of play
        Assert.Contains("UI_Mail/UI_Table1/ScrollView/Grid/Item_0/Lb_Info \"Received Boss Chest\"", output);
        Assert.Matches("UI_ReceiveMail/Panel/RewardPopup/Lb_RewardTxt \"\\(\\w+\\)[^\"]+\"", output);
    }
}
