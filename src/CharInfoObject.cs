/*
 * Debug panel entry that lets the user tap or click a character and shows its live stats. The
 * constructor registers the object with DebugPanel and adds a labelled button. Each Update call
 * picks a target from a screen ray and keeps it in m_Target and m_TargetCharBase across calls.
 * While a target with CharacterBase exists, it formats that target's ID, HP, states, speed and
 * buff list and lays the text out with GUILayout, so Update has to be called while Unity is
 * processing GUI events.
 */
using UnityEngine;
using System.Text;

public class CharInfoObject : DebugObject
{
    GameObject m_Target;
    CharacterBase m_TargetCharBase;

    #region public function

    public CharInfoObject(string p_Name)
        : base(p_Name)
    {
        // Registers itself with the DebugPanel singleton as soon as it is built, and adds a green
        // rich-text button as its child.
        DebugPanel.instance.AddPanel(this);
        AddChildObject(new CommonBtnObject("<color=#00FF00FF>Touch Character</color>"));
    }

    public override void Init()
    {
     
    }

    public override void Update()
    {
       

        // With no new mouse press and no touch, the ray keeps its default value; when touches
        // exist, the first one is used and the mouse is ignored.
        Ray ray = new Ray();
        if (Input.touchCount == 0)
        {
            if (Input.GetMouseButtonDown(0))
            {
                ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            }
        }
        else
        {
            ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
        }

        // LayerMask 값 넣어주기 : Default, NPC, Character 
        RaycastHit[] m_allHits = Physics.RaycastAll(ray, 1000.0f, (1 << LayerMask.NameToLayer("Default")) | (1 << LayerMask.NameToLayer("NPC")) | (1 << LayerMask.NameToLayer("Character")));

        if (m_allHits != null)
        {
            // RaycastAll does not sort hits by distance, so the choice among several tagged
            // colliders follows array order. A hit equal to the current target is skipped, e.g.
            // hits [A, B] with A already selected picks B, so repeated taps can cycle through
            // overlapping characters.
            for (int i = 0; i < m_allHits.Length; ++i)
            {
                if (m_allHits[i].collider.CompareTag("NPC") || m_allHits[i].collider.CompareTag("Warrior") || m_allHits[i].collider.CompareTag("Magician"))
                {
                    if (m_Target != m_allHits[i].transform.gameObject)
                    {
                        m_Target = m_allHits[i].transform.gameObject;
                        // The target is replaced even if it has no CharacterBase; in that case
                        // m_TargetCharBase becomes null and nothing is drawn until another
                        // character is picked.
                        m_TargetCharBase = m_Target.GetComponent<CharacterBase>();
                        break;
                    }
                }
            }
        }

        if (m_TargetCharBase != null)
        {
            StringBuilder builder = new StringBuilder();

            // All three branches emit the same ten fields and differ only in how they reach the
            // AI's properties; HP is truncated by the int cast (e.g. 99.7 shows 99) and SPEED uses
            // one decimal (3.14 shows 3.1).
            if (m_TargetCharBase.m_CharAi.m_eType == eAIType.eNPC)
            {
                NpcAI tempAi = (NpcAI)m_TargetCharBase.m_CharAi;
                builder.AppendFormat("ID = {0}\nTABLE_ID = {1}\nName = {2}\n" +
            "HP = {3}\nMAXHP = {4}\nSTATE = {5}\nAI_STATE = {6}\n"
            + "STATE_MACHINE = {7}\nNPC_ACTION_STATE = {8}\nSPEED = {9:f1}\n-BUFF_INFO-\n",
            m_Target.name, tempAi.GetNpcProp().Npc_Code,
            tempAi.GetNpcProp().Npc_NameID,
            (int)tempAi.GetCharacterBase().damageCalculationData.fCURRENT_HIT_POINT,
            (int)tempAi.GetCharacterBase().damageCalculationData.fMAX_HIT_POINT,
            tempAi.GetCharacterBase().m_CharState,
            tempAi.GetNpcState(), tempAi.GetCharacterBase().m_fsm.m_CurrentState,
            tempAi.m_ActionController.GetCurActionState(),
            tempAi.GetCharacterBase().damageCalculationData.fMOVE_SPEED
            );

                // Walks buff slots from index 0 upward and stops at the first null result, so any
                // buff after an index that returns null is not listed.
                int i = 0;
                while (true)
                {
                    BuffData buffdata = tempAi.GetCharacterBase().m_BuffController.GetBuffDataAt(i);
                    if (buffdata == null)
                        break;
                    builder.AppendFormat("BUFF_{0} : CODE={1} , " +
                        "VALUE={2} , SKILL={3}\n", i, buffdata.m_AffectCode,
                        buffdata.m_AffectValue, buffdata.m_iSkillCode);
                    i++;
                }
            }
            else if (m_TargetCharBase.m_CharAi.m_eType == eAIType.eHERONPC)
            {
                HeroNpcAI tempAi = (HeroNpcAI)m_TargetCharBase.m_CharAi;
                builder.AppendFormat("ID = {0}\nTABLE_ID = {1}\nName = {2}\n" +
            "HP = {3}\nMAXHP = {4}\nSTATE = {5}\nAI_STATE = {6}\n"
            + "STATE_MACHINE = {7}\nNPC_ACTION_STATE = {8}\nSPEED = {9:f1}\n-BUFF_INFO-\n",
            m_Target.name, tempAi.GetNpcProp().Npc_Code, 
            tempAi.GetNpcProp().Npc_NameID,
            (int)tempAi.GetCharacterBase().damageCalculationData.fCURRENT_HIT_POINT, 
            (int)tempAi.GetCharacterBase().damageCalculationData.fMAX_HIT_POINT,
            tempAi.GetCharacterBase().m_CharState, 
            tempAi.GetNpcState(), tempAi.GetCharacterBase().m_fsm.m_CurrentState, 
            tempAi.m_ActionController.GetCurActionState(),
            tempAi.GetCharacterBase().damageCalculationData.fMOVE_SPEED
            );

                int i = 0;
                while (true)
                {
                    BuffData buffdata = tempAi.GetCharacterBase().m_BuffController.GetBuffDataAt(i);
                    if (buffdata == null)
                        break;
                    builder.AppendFormat("BUFF_{0} : CODE={1} , " +
                        "VALUE={2} , SKILL={3}\n", i, buffdata.m_AffectCode, 
                        buffdata.m_AffectValue, buffdata.m_iSkillCode);
                    i++;
                }
            }
            else
            {
                // Every AI type other than eNPC and eHERONPC is treated as AutoAI, and the cast
                // throws if it is not. The name comes from PlayerManager by charUniqID, and SPEED
                // adds combo move speed to move speed.
                AutoAI tempAi = (AutoAI)m_TargetCharBase.m_CharAi;
                builder.AppendFormat("ID = {0}\nJOB_ID = {1}\nName = {2}\n" +
            "HP = {3}\nMAXHP = {4}\nSTATE = {5}\nAI_STATE = {6}\n"
            + "STATE_MACHINE = {7}\nNPC_ACTION_STATE = {8}\nSPEED = {9:f1}\n-BUFF_INFO-\n",
            m_Target.name, tempAi.GetPlayProp().jobType, PlayerManager.instance.playerInfoList[m_TargetCharBase.charUniqID].strName,
            (int)tempAi.GetCharacterBase().damageCalculationData.fCURRENT_HIT_POINT,
            (int)tempAi.GetCharacterBase().damageCalculationData.fMAX_HIT_POINT,
            tempAi.GetCharacterBase().m_CharState,
            tempAi.GetAutoState(), tempAi.GetCharacterBase().m_fsm.m_CurrentState,
            tempAi.m_ActionController.GetCurActionState(),
            tempAi.GetCharacterBase().damageCalculationData.fMOVE_SPEED + tempAi.GetCharacterBase().damageCalculationData.fCOMBOMOVE_SPEED
            );

                int i = 0;
                while (true)
                {
                    BuffData buffdata = tempAi.GetCharacterBase().m_BuffController.GetBuffDataAt(i);
                    if (buffdata == null)
                        break;
                    builder.AppendFormat("BUFF_{0} : CODE={1} , " +
                        "VALUE={2} , SKILL={3}\n", i, buffdata.m_AffectCode,
                        buffdata.m_AffectValue, buffdata.m_iSkillCode);
                    i++;
                }
            }
            


            // BeginArea followed at once by EndArea only draws the empty Console window frame as a
            // backdrop, and the label below is laid out outside that area.
            Rect tempRect = new Rect(0.0f, 0.21f, 0.73f, 0.7f);
            tempRect = DebugPanel.GetResizedRect(tempRect);
            GUILayout.BeginArea(tempRect, "Console",GUI.skin.window);
            GUILayout.EndArea();

            tempRect = new Rect(0.0f, 0.0f, 0.73f, 0.68f);
            tempRect = DebugPanel.GetResizedRect(tempRect);
            // Copies the label style so the font size change applies only to this label and not to
            // the shared skin.
            GUIStyle tempStyle = new GUIStyle(GUI.skin.label);
            tempStyle.fontSize = DebugPanel.instance.m_style.fontSize;
            GUILayout.Label(builder.ToString(), tempStyle);
        }
    }
    #endregion


}
