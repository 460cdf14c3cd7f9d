using System.Text.RegularExpressions;
using blame_messages;
using UnityEngine;
using Xunit;
using R = syraVex.JalvaLor;

// The jobs that end at the remote game server: their screens open from the start and show their rows, and their
// button sends the request, which falls through the local server to the network that the offline game never connects.
public class RemoteScreenTests
{
    const string Lobby = "UIRoot/Camera/UI_MyLobby/UI_Buttons/UI_Right/";
    const string Map = "UIRoot/Camera/UI_WorldMap/";
    const string Back = "click UIRoot/Camera/UI_BackButton/Bt_Back";
    const string Day = "click UIRoot/Camera/UI_DayOfTheWeekDungeon/";
    const string Reentry = "UIRoot/Camera/UI_DayOftheWeekDungeonReentry/";

    // A level 25 warrior (the trial tower opens at 25) saved in the game's own save format.
    static void SaveLevelledAccount(string account)
    {
        LocalServer server = LocalServer.LoggedIn(account);
        server.Call<CreateCharacterRepl>("OnCreateCharacter", new R.CreateCharacterReq { attrclass = CharacterClass.WARRIOR, name = account });
        server.Hero.SetLevel(25);
        LocalDBManager.instance.SaveAccount(server.Account);
    }

    [Fact]
    public void QuestsAndWorldMapDungeonsOpenAndSendTheirRequests()
    {
        SaveLevelledAccount("farer");
        string output = Player.PlayIn(Application.persistentDataPath, new[] { "--account", "farer" },
            "click UIRoot/Camera/UI_Title/UI_LoginPopup/Bt_Login", "frames 60",
            "click " + Lobby + "Bt_Quest", "frames 10", "click UIRoot/Camera/UI_Talk/Bt_Touch", "frames 5", "show", Back, "frames 10",
            "click " + Lobby + "Bt_Battle", "frames 10", "click " + Map + "DailyDungeon/Sp_UnLock", "frames 10", "show",
            Day + "UI_Right/Bt_Start", "frames 5",
            // another day's entry asks for the re-entry price: cancel closes the popup, OK sends the entry
            Day + "UI_Left/UI_DayOftheWeekSelectDay/UI_TabContents/Bt_DayOfTheWeekChange", "frames 5",
            Day + "UI_Left/UI_DayOfTheWeekTab/Tg_Day" + ((int)System.DateTime.Now.DayOfWeek + 1) % 7, "frames 5",
            Day + "UI_Right/Bt_Start", "frames 5", "show", "click " + Reentry + "Bt_Left", "frames 5", "show",
            Day + "UI_Right/Bt_Start", "frames 5", "click " + Reentry + "Bt_Right", "frames 5", Back, "frames 10",
            "click " + Map + "TrialDungeon/Sp_UnLock", "frames 10", "show",
            "click UIRoot/Camera/UI_TrialTowerLobby/UI_Right/UI_Buttons/Bt_Enter", "frames 5", Back, "frames 10",
            "click " + Map + "Raid02/Sp_UnLock", "frames 10", "show",
            "click UIRoot/Camera/UI_PopupRaidDungeonInfo/UI_PopupBase/UI_GroupButton/Bt_MakeRoom", "frames 5");
        Assert.Contains("UI_Scenario/UI_Table/ScrollView/Table/Bt_ContentOriginal(Clone)/Sp_Lock/Lb_Title \"The Goblin King\"", output);
        Assert.Contains("UI_Talk/Lb_Text \"The road out of the village is blocked by slimes. Will you clear it, farer?\"", output);
        Assert.Contains("UI_SelectDifficulty/UI_LevelOfDifficulty3/Lb_RecommendAttackValue \"1,000\"", output);
        Assert.Contains("UI_TrialTowerLobby/UI_Left/UI_Table/ScrollView/Table/UI_OriginalContent(Clone)/UI_Current/Lb_Floor \"1층\"", output);
        Assert.Contains("UI_PopupRaidDungeonInfo/UI_PopupBase/Lb_Title \"Soul Taker's Lair\"", output);
        Assert.Single(Regex.Matches(output, Reentry + "Bt_Right/Lb_Cost \"100\""));  // shown once: the cancel closed it
        Assert.Equal(2, Regex.Matches(Player.Log, "at NetworkSender.SendEnterDayDungeon\\(").Count);  // today's entry and the OK
        foreach (string send in new[] { "SendOpenQuestReq", "SendEnterDayDungeon", "SendEnterTrialDungeonReq", "SendCreateMulti" })
            Assert.Contains("at NetworkSender." + send + "(", Player.Log);
    }
}
