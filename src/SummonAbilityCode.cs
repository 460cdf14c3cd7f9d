/*
 * Converts an eAffectCode to the enum type T with the same integer value, returning default(T)
 * when T has no member with that value. The Equal variant also returns default(T) unless the two
 * affect codes match.
 */
using UnityEngine;

public static class SummonAbilityCode
{
    public const int INVALID_CODE = 0;
    public const int OVERUSED = -1;

    public static T GetSummonAbilityCode<T>(this eAffectCode eCode) where T : struct, System.IConvertible
    {
        T eReturn = (T)System.Enum.ToObject(typeof(T), (int)eCode);

        // IsDefined filters out affect codes that have no counterpart in T, so the result is
        // either a named member of T or default(T).
        if (System.Enum.IsDefined(typeof(T), eReturn) == false)
            return default(T);

        return eReturn;
    }

    public static T GetSummonAbilityCodeEqual<T>(this eAffectCode eSrcCode, eAffectCode eDestCode) where T : struct, System.IConvertible
    {
        T eSrcReturn = (T)System.Enum.ToObject(typeof(T), (int)eSrcCode);

        if (System.Enum.IsDefined(typeof(T), eSrcReturn) == false)
            return default(T);

        if (eSrcCode != eDestCode)
            return default(T);

        return eSrcReturn;
    }
}
