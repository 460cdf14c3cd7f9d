/*
 * Holds one affect entry: its code, the data looked up for it, and a numeric value that is set
 * separately.
 */
using UnityEngine;
public class AttributeAffect
{
    public AttributeAffect(eAffectCode eCode, AffectData kData)
    {
        Code = eCode;
        Data = kData;
    }

    public eAffectCode Code
    {
        get;
        set;
    }

    public float Value
    {
        get;
        set;
    }

    public AffectData Data
    {
        get;
        set;
    }
}
