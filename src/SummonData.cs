//! 소환수(펫) 한 종류: SUMMON_DATA 한 줄의 표시 정보와 플레이어가 가진 상태
public class SummonData
{
    public string m_PlayerSummonName;
    public string m_PlayerSummonIconName;
    public float m_PlayerSummonScale;
    public int m_SummonClass;

    public int nContentIndex;
    public int Grade;
    public int ExpLevel = 1;
    public double Exp;
    public double SummonLevelMaxExp;
    public int EnchantLevel;
    public bool Equip;
    public int EquipIdx = -1;
    public bool Acquire;
    public bool isAcquire;
    public bool Die;
    public int nCount;
    public CharacterBase summonCBase;
    public EquipedItems equipItems;

    public SummonData(int nExcelIndex)
    {
        CExcelData_SUMMON_DATA t = CExcelData_SUMMON_DATA.instance;
        // 소환 인덱스 = (등급 - 1) * 1000 + 펫 인덱스 + 1
        nContentIndex = (int)(t.SUMMON_DATABASE_GetSUMMON_INDEX(nExcelIndex) % 1000) - 1;
        m_PlayerSummonName = t.SUMMON_DATABASE_GetNPC_NAME_ID(nExcelIndex);
        m_PlayerSummonIconName = t.SUMMON_DATABASE_GetSUMMON_ICON(nExcelIndex);
        m_PlayerSummonScale = t.SUMMON_DATABASE_GetSUMMON_SCALE(nExcelIndex);
        m_SummonClass = t.SUMMON_DATABASE_GetSUMMON_CLASS(nExcelIndex);
        Grade = t.SUMMON_DATABASE_GetGRADE(nExcelIndex);
    }
}

//! 소환수 슬롯: 슬롯 레벨과 장착한 소환수 인덱스 (-1 은 빈 슬롯)
public class SummonSlotData
{
    public int m_SlotLavel;
    public int m_SlotSummonIndex = -1;
}
