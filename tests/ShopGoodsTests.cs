using System.Linq;
using blame_messages;
using Xunit;
using R = syraVex.JalvaLor;

// The shop's goods as the local server gives them.
public class ShopGoodsTests
{
    // A package takes the price of its first row once and gives every row's goods: the healing potions at once, the
    // gold and the coins by mail, each under its own reward type.
    [Fact]
    public void APackageIsPaidOnceAndGivesEveryRowsGoods()
    {
        LocalServer s = LocalServer.Playing();
        var potions = s.Hero.FetchPotions();
        int heal = potions.ContainsKey(1) ? potions[1].GetCount() : 0;
        double coin = s.Hero.GetCoin();
        Assert.Equal(ErrorCode.ERROR_SUCCESS, ShopRuleTests.Buy(s, 301).error_code);  // 50 gems, 100 held
        Assert.Equal(50, s.Account.GetCash());
        Assert.Equal(heal + 5, potions[1].GetCount());
        var mails = s.Account.FetchMailABoxes();
        Assert.Contains(mails.Values, m => m.GetRewardType() == (int)RewardType.Gold && m.GetValue() == 5000);
        int coins = mails.First(m => m.Value.GetRewardType() == (int)RewardType.Coin && m.Value.GetValue() == 500).Key;
        s.Call<ReceiveMailRepl>("OnReceiveMail", new R.ReceiveMailReq { mailuids = { coins } });
        Assert.Equal(coin + 500, s.Hero.GetCoin());
    }

    // A summon bought directly is kept and answered under the same pet index: its summon number (the shop row's value)
    // less one, as the summon eggs and packages number them.
    [Fact]
    public void ASummonBoughtInTheShopIsAnsweredUnderThePetIndexItIsKeptUnder()
    {
        LocalServer s = LocalServer.Playing();
        Assert.Equal(1, ShopRuleTests.Buy(s, 501).p_petcode);  // Wolf, summon 2
        Assert.Equal(2, ShopRuleTests.Buy(s, 502).p_petcode);  // Owl, summon 3
        Assert.Equal(new[] { 0, 1, 2 }, s.Hero.FetchPets().Keys.OrderBy(k => k));
    }
}
