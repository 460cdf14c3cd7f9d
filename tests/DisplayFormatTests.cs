using System.Globalization;
using Xunit;

public class DisplayFormatTests
{
    // Amounts on screens (gold, coins, damage) keep three figures: under 1000 as they are, then in units of a thousand
    // (a = thousands, b = millions) with the decimals padded or cut to three figures; negatives get "- ".
    [Fact]
    public void AmountsAreShownInThousandUnitsWithThreeFigures()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Assert.Equal("999", UI_Menu.NumToUnitStr(999.9));
        Assert.Equal("1.00a", UI_Menu.NumToUnitStr(1000));
        Assert.Equal("12.0a", UI_Menu.NumToUnitStr(12000));
        Assert.Equal("123a", UI_Menu.NumToUnitStr(123000));
        Assert.Equal("1.50a", UI_Menu.NumToUnitStr(1500));
        Assert.Equal("1.23a", UI_Menu.NumToUnitStr(1234));
        Assert.Equal("123a", UI_Menu.NumToUnitStr(123456));
        Assert.Equal("2.00b", UI_Menu.NumToUnitStr(2000000));
        Assert.Equal("- 1.00a", UI_Menu.NumToUnitStr(-1000));
    }

    // Timers show h:mm:ss once there is an hour, mm:ss under an hour, 00:ss under a minute, and "0" when run out.
    [Fact]
    public void TimersShowAClockThatShortensAsItRunsOut()
    {
        Assert.Equal("01:02:05", UI_Menu.SecToStrTimeClock(3725));
        Assert.Equal("02:05", UI_Menu.SecToStrTimeClock(125));
        Assert.Equal("00:09", UI_Menu.SecToStrTimeClock(9));
        Assert.Equal("0", UI_Menu.SecToStrTimeClock(0));
    }
}
