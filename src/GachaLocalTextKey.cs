// 다국어 지원 로컬 텍스트 키값 알아보기 쉽게 정의해둠.
using UnityEngine;

public static class GachaLocalTextKey
{
    /// <summary>
    /// Scene object names for the gacha keys, indexed by each key's integer value, so their order
    /// must follow EGachaLocalTextKey.
    /// </summary>
    static string[] m_arrayGachaObject =
    {
        "Button_Open",
        "Button_Retry",
        "Button_SummonMenu",
        "Button_Close"
    };

    /// <summary>
    /// Popup label names indexed the same way by EGachaPopupLocalTextKey; a value past the end
    /// throws IndexOutOfRangeException.
    /// </summary>
    static string[] m_arrayGachaPopupObject =
    {
        "Lb_Title",
        "Lb_Desc",
        "Lb_DescUpgrade",
        "invalid",
        "invalid",
        "invalid",
        "invalid",
        "invalid"
    };

    public static string GetObjectName(this EGachaLocalTextKey eKey)
    {
        int nIndex = (int)eKey;
        return m_arrayGachaObject[nIndex];
    }

    public static string GetObjectName(this EGachaPopupLocalTextKey eKey)
    {
        int nIndex = (int)eKey;
        return m_arrayGachaPopupObject[nIndex];
    }

    public static string GetLocalText(this EGachaLocalTextKey eKey)
    {
        // The enum member's name is the localization key, so renaming a member changes which text
        // it fetches.
        string a_strResult = eKey.ToString();
        return CDataManager.m_LocalText[a_strResult];
    }

    public static string GetLocalText(this EGachaPopupLocalTextKey eKey)
    {
        string a_strResult = eKey.ToString();
        return CDataManager.m_LocalText[a_strResult];
    }
}
