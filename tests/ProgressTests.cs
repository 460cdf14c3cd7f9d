using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

// Stage progress, the tutorial and its talks, and the reward for the time away, played through the start.
public class ProgressTests
{
    const string Menu = "UIRoot/Camera/UI_Menu/Panel/";
    const string MenuItems = Menu + "UI_ScrollView/UI_Menu/Tb_Menu/ScrollView/Grid/";
    const string Missions = "UIRoot/Camera/UI_Mission/Panel/UI_ScrollView/UI_Normal/Tb_Normal/ScrollView/Grid/";

    // Stage 1-1 cleared: the local server stores the next floor, so the ranking's best floor and the
    // "Clear a stage" mission move.
    [Fact]
    public void ClearedStageMovesTheBestFloorAndTheStageMission()
    {
        string output = JobTests.Play("climber", JobTests.EnterStage.Concat(JobTests.SkillLesson).Concat(new[]
        {
            // 1-1 clears and 1-2 opens with the potion tutorial: its talks and the guide over each potion
            "frames 400", JobTests.SkipTalk, JobTests.Guide, JobTests.SkipTalk, JobTests.Guide, JobTests.SkipTalk,
            "click " + Menu + "Bt_Show", "frames 30", "click " + MenuItems + "Bt_Menu2", "frames 60", "show",
            "click UIRoot/Camera/UI_Ranking/Panel/Bt_Close", "frames 30",
            "click " + Menu + "Bt_Show", "frames 30", "click " + MenuItems + "Bt_Menu3", "frames 30",
            "click UIRoot/Camera/UI_Mission/Panel/UI_Tab/Tg_1", "frames 10", "show",
        }).ToArray());
        Assert.Contains("UI_Ranking/Panel/UI_MyGradeRank/Tb_MyGradeRank/ScrollView/Grid/Item_0/Lb_bestfloor \"2 F\"", output);
        Assert.Contains(Missions + "Item_0/Lb_MissionCont \"Clear a stage.\"", output);
        Assert.Contains(Missions + "Item_0/Sp_Gauge/Lb_ProgressTxt \"1 / 1\"", output);
    }

    // A new character's first floor opens with the tutorial's talk, with the skill buttons locked; nine slimes later its
    // skill lesson guides the tap that unlocks them, and a skill button tapped after its last talk whirls (47, a blow
    // hits for 31). On floor 2, after its potion tutorial, the summons screen starts the summon tutorial, whose guide is
    // tapped through to its next talk.
    [Fact]
    public void NewCharacterIsGuidedByTheTutorialsTalksAndGuides()
    {
        const string Skill = "click UIRoot/Camera/UI_InGameButtons/Bt_Skill0";
        string[] enter = JobTests.EnterStage.Take(JobTests.EnterStage.Length - 1).ToArray();  // up to the talk
        string output = JobTests.Play("tutee", enter.Concat(new[]
        {
            "show", JobTests.SkipTalk, Skill, "frames 400", "show", JobTests.SkipTalk, "show", JobTests.Guide, "show",
            JobTests.SkipTalk, Skill, "frames 40", "show",
            "frames 400", JobTests.SkipTalk, JobTests.Guide, JobTests.SkipTalk, JobTests.Guide, JobTests.SkipTalk, "frames 30",
            "click UIRoot/Camera/UI_InGameMenu/UI_ButtonGroup/Bt_Pet", "frames 60", "show",
            JobTests.SkipTalk, "show", JobTests.Guide, JobTests.Guide, JobTests.Guide, "frames 10", "show",
        }).ToArray());
        Assert.Contains("UI_Talk/Lb_Text \"Welcome, tutee! This floor is full of monsters.", output);
        Assert.Contains("UI_InGameTopInfo/Bt_Gold/Label \"1.00a\"", output.Substring(0, output.IndexOf("Welcome, tutee")));  // at the start
        Assert.Single(Regex.Matches(output, "Bt_Skill0: takes no touch"));  // locked until the lesson
        Assert.Contains("UI_Talk/Lb_Text \"Well fought! Now use a skill. Tap the glowing skill button.\"", output);
        Assert.Contains("UI_Talk/Lb_Text \"That is the power of a skill. Skills grow as you level up.\"", output);
        Assert.Contains("UI_DamageGroup_NPC/Label \"47\"", output.Substring(0, output.IndexOf("UI_Summon/")));  // on floor 1
        Assert.Contains("UI_Talk/Lb_Text \"Heroes can join your party. Choose a hero and recruit it.\"", output);
        Assert.Contains("UIRoot/Camera/UI_Tutorial_Effect_Button/spript [button]", output);
        Assert.Contains("UI_Talk/Lb_Text \"Each recruited hero has its own stats.\"", output);
    }

    // The game is quit from the lobby, and started again 15 minutes later (the leave time it saved is moved back):
    // the first stage shows the reward for the time away, and collecting it credits the gold.
    [Fact]
    public void ReturningAfterTenMinutesAwayCreditsTheOfflineGold()
    {
        string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        string[] account = { "--account", "sleeper" };
        try
        {
            string first = Player.PlayIn(data, account,
                "click UIRoot/Camera/UI_Title/UI_LoginPopup/Bt_Login", "frames 60",
                "type UIRoot/Camera/UI_CharacterSelect/UI_Panel/UI_Center/UI_InputName/Input sleeper",
                "click UIRoot/Camera/UI_CharacterSelect/UI_Panel/Bt_Create",
                "click UIRoot/Camera/UI_PopupTwoButton/Panel/Bt_Right", "frames 60",
                "key back", "click UIRoot/Camera/UI_PopupTwoButton/Panel/Bt_Right", "frames 30");
            Assert.Contains("the game has quit", first);

            string prefsPath = Path.Combine(data, "playerprefs.json");
            JsonObject prefs = JsonNode.Parse(File.ReadAllText(prefsPath)).AsObject();
            string key = prefs.Select(p => p.Key).Single(k => k.StartsWith("BgTime_"));
            long left = long.Parse((string)prefs[key]) - TimeSpan.FromMinutes(15).Ticks;
            prefs[key] = left.ToString();
            File.WriteAllText(prefsPath, prefs.ToJsonString());

            string second = Player.PlayIn(data, account, new[] { "frames 60", "show" }.Concat(JobTests.EnterStage).Concat(new[]
            {
                "show", "click UIRoot/Camera/UI_SimulResult/Bt_Rebirth", "frames 10", "show",
            }).ToArray());
            Assert.Contains("UI_SimulResult/UI_Title/Lb_Title \"Welcome Back\"", second);
            Assert.Contains("UI_SimulResult/UI_Info/Lb_RewardInfo \"Monsters defeated: ", second);
            double reward = Units(Label(second, "UI_SimulResult/UI_Reward/UI_Reward0/Lb_Reward \"", " Gold\""));
            double goldAfter = Units(Label(second.Substring(second.LastIndexOf("UI_SimulResult/Bt_Rebirth")), "UI_InGameTopInfo/Bt_Gold/Label \"", "\""));
            Assert.Equal(1.00 + reward, goldAfter, 2);  // the new character's 1,000 gold and the reward
        }
        finally
        {
            try { Directory.Delete(data, true); } catch (IOException) { }
        }
    }

    static string Label(string output, string before, string after)
    {
        int start = output.IndexOf(before) + before.Length;
        Assert.True(start >= before.Length, "no " + before);
        return output.Substring(start, output.IndexOf(after, start) - start);
    }

    // The top bar's and the reward's amounts, in thousands ("1.79a").
    static double Units(string text)
    {
        Assert.EndsWith("a", text);
        return double.Parse(text.TrimEnd('a'), CultureInfo.InvariantCulture);
    }
}
