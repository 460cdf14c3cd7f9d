using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The screens around the jobs, played through the start: the lobby's screens and the way back, the character screen
// opened again, the screen saver in a stage and the sign-out from the options.
public class ScreenTests
{
    const string Lobby = JobTests.Lobby;
    const string LobbyName = Lobby + "UI_CharacterInfo/UI_Icon/Lb_Name";

    // The shop, the inventory and the blacksmith opened from the lobby each close back to it.
    [Fact]
    public void LobbyScreensReturnToTheLobbyWhenClosed()
    {
        string output = JobTests.Play("returner",
            "click " + Lobby + "UI_Buttons/UI_Left/Bt_Shop", "frames 30", "click UIRoot/Camera/UI_Shop/Bt_Close", "frames 30", "show",
            "click " + Lobby + "UI_Buttons/UI_Left/Bt_Inventory", "frames 30", "click UIRoot/Camera/UI_Inventory/Bt_Close", "frames 30", "show",
            "click " + Lobby + "UI_Buttons/UI_Left/Bt_Smithy", "frames 30",
            "click UIRoot/Camera/UI_BlacksmithShop/UI_MainMenu/UI_Title/Bt_Back", "frames 30", "show");
        Assert.Equal(3, Regex.Matches(output, Regex.Escape(LobbyName + " \"returner\"")).Count);
    }

    // The character screen opens a second time and takes a tap on a model; a new Wizard then plays, and the Warrior
    // tapped on the third opening shows its own level-1 stats, not those of the Wizard playing.
    [Fact]
    public void CharacterScreenOpensAgainAndShowsTheTappedCharactersOwnStats()
    {
        const string Select = "UIRoot/Camera/UI_CharacterSelect/";
        const string Stats = Select + "UI_Panel/UI_Info/UI_Select/UI_Stats/stats/";
        const string Open = "click " + Lobby + "Tg_SideButtons/UI_Left/UI_Buttons/Bt_SelChar";
        string output = JobTests.Play("carola",
            Open, "frames 30", "click " + Select + "UI_Panel/Bt_Close", "frames 30",
            Open, "frames 30", "click " + Select + "UI_Characters/UI_Rotation/UI_Class1", "frames 30",
            "type " + Select + "UI_Panel/UI_Center/UI_InputName/Input Merlina", "click " + Select + "UI_Panel/Bt_Create",
            "click UIRoot/Camera/UI_PopupTwoButton/Panel/Bt_Right", "frames 60", "show",
            Open, "frames 30", "click " + Select + "UI_Characters/UI_Rotation/UI_Class0", "frames 30", "show");
        Assert.DoesNotContain("no camera sees it", output);
        Assert.Contains(LobbyName + " \"Merlina\"", output);
        Assert.Contains(Select + "UI_Panel/UI_Info/UI_Select/UI_Title/Name \"carola\"", output);
        Assert.Contains(Stats + "UI_Stat0/Value \"22\"", output);
        Assert.Contains(Stats + "UI_Stat1/Value \"11\"", output);
        Assert.Contains(Stats + "UI_Stat2/Value \"320\"", output);
    }

    // Five minutes without a touch in a stage (here floor 2, held by its potion tutorial's first talk) bring up the
    // power-saving screen; a tap wakes it.
    [Fact]
    public void ScreenSaverComesUpAfterFiveIdleMinutesInAStageAndATapWakesIt()
    {
        const string State = "LowEnergyMode/ScreenSaver/Canvas/Text_GameState \"Battle in progress\"";
        string output = JobTests.Play("sleeper", JobTests.EnterStage.Concat(JobTests.SkillLesson).Concat(new[]
        {
            "frames 400", "frames 9100", "show", "key Mouse0", "show",
        }).ToArray());
        Assert.Contains("LowEnergyMode/ScreenSaver/Canvas/Text_Information \"Tap the screen to return to the game.\"", output);
        Assert.Single(Regex.Matches(output, Regex.Escape(State)));
    }

    // Sign-out from the lobby's options: the confirmation's OK closes the options on the way to the sign-out
    // request (which goes to the remote game server).
    [Fact]
    public void SignOutFromTheLobbysOptionsGoesOnToItsRequest()
    {
        string output = JobTests.Play("leaver",
            "click UIRoot/Camera/UI_TopInfo/Bt_Option", "frames 30", "click UIRoot/Camera/UI_Option/Panel/Bt_GoogleLogOut", "frames 10",
            "click UIRoot/Camera/UI_PopupTwoButton/Panel/Bt_Right", "frames 30", "show");
        Assert.Contains(LobbyName + " \"leaver\"", output);
        Assert.DoesNotContain("UI_Option/Panel", output);
    }
}
