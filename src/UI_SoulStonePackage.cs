/*
 * Holds five soul stone slots, adding a UI_SoulStone to the child at UI_SlotPositionN/UI_SoulStone
 * for N from 0 to 4, so list index matches position number.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_SoulStonePackage : MonoBehaviour
{
    private List<UI_SoulStone> m_SoulStoneSlotList;
    private readonly int m_nPositionCount = 5;

    private void Awake()
    {
        m_SoulStoneSlotList = new List<UI_SoulStone>();
        for (int i = 0; i < m_nPositionCount; ++i)
        {
            m_SoulStoneSlotList.Add(transform.FindChild("UI_SlotPosition" + i + "/UI_SoulStone").gameObject.AddComponent<UI_SoulStone>());
        }
    }

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
    public int nPositionCount { get { return m_nPositionCount; } }
    /// <summary>
    /// Replacing the list through this setter leaves nPositionCount at five.
    /// </summary>
    public List<UI_SoulStone> soulStoneSlotList { get { return m_SoulStoneSlotList; } set { m_SoulStoneSlotList = value; } }
}
