/*
 * Holds the charge costs for one soul stone grade, with its table row index, gold, cash and item
 * cost as plain settable properties; nothing in the class fills or checks them.
 */
using UnityEngine;

public class SoulStoneChargeData
{
    private int m_nExcelSequenceIndex;
    private int m_nStoneGrade; //<! 영혼석 단계, 이미지에서 색상
    private int m_nChargeGold;
    private int m_nChargeCash;
    private string m_strChargeItem;

    public SoulStoneChargeData() { }
    ~SoulStoneChargeData() { }
    public int nExcelSequenceIndex { get { return m_nExcelSequenceIndex; } set { m_nExcelSequenceIndex = value; } }
    public int nStoneGrade { get { return m_nStoneGrade; } set { m_nStoneGrade = value; } }
    public int nChargeGold { get { return m_nChargeGold; } set { m_nChargeGold = value; } }
    public int nChargeCash { get { return m_nChargeCash; } set { m_nChargeCash = value; } }
    public string strChargeItem { get { return m_strChargeItem; } set { m_strChargeItem = value; } }
}
