/*
 * Gold dungeon HUD that wires three tower slots, UI_Tower0 to UI_Tower2, to tower characters and
 * mirrors the manager's gold every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_GoldDungeonInfo : BaseUIComponent
{
    List<UI_GoldTower> m_GoldTowerList;
    /// <summary>
    /// Because it starts at -1, it differs from any uint gold value, so the first Update always
    /// copies the gold.
    /// </summary>
    int m_nGold = -1;

    void Awake()
    {
        m_GoldTowerList = new List<UI_GoldTower>();

        for (int i = 0; i < 3; ++i)
        {
            m_GoldTowerList.Add(transform.FindChild("UI_Tower" + i).gameObject.AddComponent<UI_GoldTower>());
        }
    }


    void Update()
    {
        if (m_nGold != GoldDungeonManager.instance.nGold)
        {
            m_nGold = (int)GoldDungeonManager.instance.nGold;
        }
    }

    public void    TowerSetting(int p_nIndex, CharacterBase p_Tower)
    {
        m_GoldTowerList[p_nIndex].Setting(p_Tower);
    }
}
