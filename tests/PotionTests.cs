using System.Reflection;
using Xunit;

public class PotionTests
{
    const string Buttons = "UIRoot/Camera/UI_PotionButtons/Panel/";
    const string Goods = "UIRoot/Camera/UI_Shop/Panel/UI_ScrollView/Table1/ScrollView/UIGrid/";

    // A potion applies its own ratio from the potion table: Healing (code 1, 30%) restores 30% of the maximum HP and
    // never past the maximum; Rage (code 2, 50%) makes the attack multiplier 1.5.
    [Fact]
    public void HealingRestoresItsRatioOfTheMaximumHpAndRageMultipliesTheAttack()
    {
        if (CDataManager.m_PotionDataDic.Count == 0)
            typeof(CDataManager).GetMethod("LoadPotionData", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
        var hero = new DamageCalculationData(null) { fMAX_HIT_POINT = 120, fCURRENT_HIT_POINT = 50 };

        hero.SetMyPotion(PlayerManager.MYPLAYER_INDEX, 1);
        Assert.Equal(86, hero.fCURRENT_HIT_POINT, 6);
        hero.SetMyPotion(PlayerManager.MYPLAYER_INDEX, 1);
        Assert.Equal(120, hero.fCURRENT_HIT_POINT, 6);
        hero.SetMyPotion(PlayerManager.MYPLAYER_INDEX, 2);
        Assert.Equal(1.5f, hero.fPHYSICAL_ATTACK_MULTI);
    }
}
