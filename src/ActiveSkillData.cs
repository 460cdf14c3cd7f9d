/*
 * Holds the state of one active skill: its attack info, a chosen item code, the seal icon's atlas
 * and sprite names, and soul stone sockets. Properties expose the fields directly, so callers
 * share, and may replace, the same objects.
 */
using UnityEngine;

public class ActiveSkillData
{
	private CAttackInfo m_AttackInfo;               // 공격 스킬 정보
	private int m_nInherenceItemCode;               // 선정된 글귀 아이템 코드
	private string m_strSealAtas;                   // 선정된 인장의 아이콘 아틀라스 이미지명
	private string m_strSealIconName;               // 선정된 인장의 아이콘 이미지명
    private int[] m_nSoulStoneSocketArray;         // 소울스톤을 장착하는 소켓
    public ActiveSkillData()
    {
		m_AttackInfo = new CAttackInfo();
        // Starts with five sockets, all 0. The property setter can swap in an array of another
        // length, and it does not reject null.
        m_nSoulStoneSocketArray = new int[5];
    }

    ~ActiveSkillData()
    {
    }

	public CAttackInfo attackInfo
	{
		set { m_AttackInfo = value; }
		get { return m_AttackInfo; }
	}

	public int nInherenceItemCode
	{
		set { m_nInherenceItemCode = value; }
		get { return m_nInherenceItemCode; }
	}
	public string strSealAtas
	{
		set { m_strSealAtas = value; }
		get { return m_strSealAtas; }
	}
	public string strSealIconName
	{
		set { m_strSealIconName = value; }
		get { return m_strSealIconName; }
	}
    public int[] nSoulStoneSocketArray
    {
        set { m_nSoulStoneSocketArray = value; }
        get { return m_nSoulStoneSocketArray; }
    }
}
