/*
 * Declares a MonoBehaviour with skill count, level, job type and background sprite list fields,
 * and no methods.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_PassiveSkillLayer : MonoBehaviour
{

    private int m_nSkillCount;
    private int m_nLevel = 1;
    private int m_nJobType;

    private List<UISprite> m_spBackgroundList;

}
