/// <summary>
/// Holds the working gold balance and accumulated enchant rate for one attempt; IsEnough allows a
/// use only if gold covers the cost and the rate is below 100, and AddEnchatRateValue caps the rate
/// at 100.
/// </summary>
public class EnchantTemporaryData
{
    private static float ENCHANT_MAX_RATE = 100.0f;

    public double Gold { get; set; }
    public float EchantRateValue { get; set; }

    public EUseOrichalconResult IsEnough(OrichalconEnchantData kOrichalconEchantData)
    {
        // Gold is checked first, so a player short of gold gets NOT_ENOUGH_GOLD even at the rate
        // cap.
        if (Gold < kOrichalconEchantData.Cost)
        {
            return EUseOrichalconResult.NOT_ENOUGH_GOLD;
        }

        // Once the rate hits 100, further use is refused.
        if (EchantRateValue >= ENCHANT_MAX_RATE)
        {
            return EUseOrichalconResult.MAX_ENCHANT_RATE;
        }

        return EUseOrichalconResult.ENCHANT_POSSIBLE;
    }

    public void ReduceGold(double dGold)
    {
        Gold -= dGold;
    }

    public void AddEnchatRateValue(float fEchantRateValue)
    {
        EchantRateValue += fEchantRateValue;
        // Example: 90 plus 25 gives 115, which is stored as 100.
        if (EchantRateValue >= ENCHANT_MAX_RATE)
        {
            EchantRateValue = ENCHANT_MAX_RATE;
        }
    }

    public void Clear()
    {
        Gold = 0;
        EchantRateValue = 0;
    }
}
