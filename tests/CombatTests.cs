using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Combat as a new player meets it in chapter 1: the monsters fight back, and the Goblin
// King of stage 1-3 is too strong for a new hero.
public class CombatTests
{
    const string Mission = "UIRoot/Camera/UI_Mission/Panel/UI_ScrollView/UI_Video/Tb_Video/ScrollView/Grid/";

    static string[] Repeat(int count, params string[] lines) => Enumerable.Repeat(lines, count).SelectMany(l => l).ToArray();

    // The slimes of stage 1-1 walk up and bite the hero; the slimes the hero kills count for "Defeat 30 monsters today".
    [Fact]
    public void MonstersHurtTheHeroAndTheirKillsCountForMissions()
    {
        string output = JobTests.Play("fighter", JobTests.EnterStage.Concat(new[]
        {
            "frames 100", "show", "click UIRoot/Camera/UI_Menu/Panel/Bt_Show", "frames 30",
            "click UIRoot/Camera/UI_Menu/Panel/UI_ScrollView/UI_Menu/Tb_Menu/ScrollView/Grid/Bt_Menu3", "frames 30", "show",
        }).ToArray());
        int hp = int.Parse(Regex.Match(output, "Sl_HP/Sp_HPBar/Lb_HPVal \"(\\d+) / 120\"").Groups[1].Value);
        Assert.InRange(hp, 1, 119);
        Assert.Contains(Mission + "Item_1/Lb_MissionName \"Daily Hunter\"", output);
        int kills = int.Parse(Regex.Match(output, Regex.Escape(Mission) + "Item_1/Sp_Gauge/Lb_ProgressTxt \"(\\d+) / 30\"").Groups[1].Value);
        Assert.InRange(kills, 1, 30);
    }

    // A new hero clears 1-1 and 1-2 (reaching level 2), meets the Goblin King after his entrance scene in 1-3 and falls:
    // the revival is offered, and when it runs out the stage's fail result shows.
    [Fact]
    public void HeroTooWeakForTheBossIsOfferedRevivalAndThenFailsTheStage()
    {
        string output = JobTests.Play("faller", JobTests.EnterStage.Concat(JobTests.SkillLesson).Concat(new[]
        {
            "frames 400", JobTests.SkipTalk, JobTests.Guide, JobTests.SkipTalk, JobTests.Guide, JobTests.SkipTalk,  // floor 2's potion tutorial
        }).Concat(Repeat(40, "frames 60", "show")).ToArray());
        Assert.Contains("UIRoot/Camera/UI_SkipCinema/Lb_Skip \"Skip\"", output);
        Assert.Contains("UI_InGameCharacterInfo/Sl_HP/Sp_HPBar/Lb_HPVal \"0 / 140\"", output);
        Assert.Contains("UI_RisenPopup/Panel/Lb_Message \"Revive for 10 gems?\"", output);
        Assert.Contains("UI_StageFail/UI_Infos/UI_Name/Lb_Name \"faller\"", output);
        Assert.Contains("UI_BossHP/Slider/Lb_BossNameFrame/Lb_BossName \"Goblin King\"", output);
        Assert.Contains("UI_StageFail/UI_Infos/UI_Exp/Lb_Value \"+40\"", output);  // two goblins and a slime before the King
    }

    // A monster's time-trigger group started by HP (Condition_Value 30: a percentage of its max HP) waits while the
    // monster is above 30% of its HP and starts once it is down to it.
    [Fact]
    public void AnHpTimeTriggerGroupStartsOnlyOnceTheMonsterIsDownToItsShare()
    {
        var obj = new UnityEngine.GameObject("Npc");
        var npc = obj.AddComponent<CharacterBase>();
        var ai = obj.AddComponent<NpcAI>();
        ai.m_CharBaseScr = npc;
        npc.damageCalculationData = new DamageCalculationData(npc) { fMAX_HIT_POINT = 1000, fCURRENT_HIT_POINT = 1000 };
        var row = new NpcAI_TimeTrigerInfo.TimeTriger_TableData { Group_Index = 1, Triger_ConDition = (uint)PDT_END_CONDITION.ePDT_ENDCONDITION_HP, Condition_Value = 30, Action_Type = new int[0] };
        var data = new NpcAI_TimeTrigerInfo.NpcAITimeTrigerData(ai);
        data.Init(row);
        var group = new NpcAI_TimeTriger_Group(ai, 1);
        group.AddTimeTrigerDataIndex(1, data);

        Assert.NotEqual(TIME_TRIGER_TARGET_STATE.eTIME_TARGET_START, group.CheckTimeTirgerStartCondition());
        npc.damageCalculationData.fCURRENT_HIT_POINT = 300;
        Assert.Equal(TIME_TRIGER_TARGET_STATE.eTIME_TARGET_START, group.CheckTimeTirgerStartCondition());
    }
}
