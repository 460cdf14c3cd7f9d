using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class PotionTests
{
    const string Buttons = "UIRoot/Camera/UI_PotionButtons/Panel/";
    const string Goods = "UIRoot/Camera/UI_Shop/Panel/UI_ScrollView/Table1/ScrollView/UIGrid/";

    // Stage 1-1 from the start: the Rage potion (used as the stage starts, the auto-potion options being on for a new
    // player) raises the hero's hits from 25 and shows its cool-down; Healing, tapped when the slimes have hurt the
    // hero, raises the HP and is spent; in the Magic Shop an Auto Skill and a Swift potion are bought; the Swift potion
    // is tapped and shows its cool-down.
    [Fact]
    public void RageRaisesTheDamageAndPotionsBoughtInTheShopAreUsed()
    {
        string output = JobTests.Play("potioner", JobTests.EnterStage.Concat(new[]
        {
            "frames 100", "show", "click " + Buttons + "Button0", "frames 1", "show",
            "click UIRoot/Camera/UI_InGameMenu/UI_ButtonGroup/Bt_Shop", "frames 10",
            "click UIRoot/Camera/UI_Shop/Panel/UI_Tab/Tg_Tab1", "frames 10",
            "click " + Goods + "ShopContents3/Bt_Buy", "frames 5", "show",
            "click UIRoot/Camera/UI_PopupOneButton/Panel/Bt_Center",
            "click " + Goods + "ShopContents2/Bt_Buy", "frames 5",
            "click UIRoot/Camera/UI_PopupOneButton/Panel/Bt_Center",
            "click UIRoot/Camera/UI_Shop/Bt_Close", "frames 10", "show",
            "click " + Buttons + "Button2", "frames 10", "show",
        }).ToArray());
        Assert.Contains(Buttons + "Button1/Label \"01:00\"", output);
        int[] hp = Regex.Matches(output, "Sl_HP/Sp_HPBar/Lb_HPVal \"(\\d+) / 120\"").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
        Assert.True(hp[1] > hp[0], "Healing raised the HP from " + hp[0] + " to " + hp[1]);
        Assert.Contains(Buttons + "Button0/HaveCnt/Label \"4\"", output);
        Assert.Contains("UI_DamageGroup_NPC/Label \"31\"", output);
        Assert.Contains("UI_PopupOneButton/Panel/Lb_Message \"Purchase complete.\"", output);
        Assert.Contains(Buttons + "Button2/HaveCnt/Label \"1\"", output);
        Assert.Contains(Buttons + "Button2/Label \"01:00\"", output);
    }
}
