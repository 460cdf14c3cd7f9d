/// <summary>
/// Resource paths under Gacha/Prefabs: the system, the random box, two summon card variants, and
/// normal and rare card animations.
/// </summary>
public static class GachaPrefabs
{
    public const string GACHA_SYSTEM = "Gacha/Prefabs/GachaSystem";
    public const string RANDOMBOX = "Gacha/Prefabs/RandomBox";
    public const string SUMMONCARD = "Gacha/Prefabs/SummonCard";
    public const string SUMMONCARD_R = "Gacha/Prefabs/SummonCard_R";
    public const string SUMMONCARD_ANI_NORMAL = "Gacha/Prefabs/SummonCardAnimation_Normal";
    public const string SUMMONCARD_ANI_RARE = "Gacha/Prefabs/SummonCardAnimation_Rare";
}
