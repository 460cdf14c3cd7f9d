/*
 * Mirrors a character's buff and debuff lists onto fixed rows of UI slots and plays a fly-in
 * effect for newly added buffs. Init binds the character and, for warriors and wizards only,
 * creates one UI_BuffContent per slot on both rows and caches the fly-in tweens and their start
 * position and scale. Each frame Update maps list index i to slot i: a buff flagged m_AddBuffFlag
 * starts the fly-in instead of updating its slot, and when the position tween finishes
 * BuffDirection_ProcEnd clears that flag so the slot fills on a later frame. Slots past the end of
 * a list are hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Buff : MonoBehaviour
{
    CharacterBase m_characterBase;

    TweenPosition m_buffDirection_TweenPos;
    TweenScale m_buffDirection_TweenScl;
    TweenAlpha m_buffDirection_TweenAlp;

    Vector3 m_TweenPos;
    Vector3 m_TweenScl;
    float m_TweenAlp;

    UISprite m_buffIco_Direction;
    int m_buffSlotIndex;
    BuffData m_buffDirectionData;

    /// <summary>
    /// Both lists are filled only by Init for warriors and wizards; for other character types they
    /// stay empty and Update does nothing.
    /// </summary>
    List<UI_BuffContent> m_buffContents = new List<UI_BuffContent>();
    List<UI_BuffContent> m_deBuffContents = new List<UI_BuffContent>();

    void Update()
    {
        if (m_characterBase != null && m_characterBase.m_BuffController != null 
            && m_characterBase.m_BuffController.GetUIBuffData() != null )
        {
            // Slot count, not buff count, bounds the loop, so buffs beyond the last slot are not
            // shown.
            for (int i = 0; i < m_buffContents.Count; i++)
            {
                if (i < m_characterBase.m_BuffController.GetUIBuffData().Count )
                {
                    // A newly added buff is held out of its slot until its fly-in finishes and
                    // clears the flag.
                    if (m_characterBase.m_BuffController.GetUIBuffData()[i].m_AddBuffFlag == true)
                    {
                        Set_BuffDirection(i);
                    }
                    else if (m_characterBase.m_BuffController.GetUIBuffData()[i].m_AddBuffFlag == false
                        && i < m_characterBase.m_BuffController.GetUIBuffData().Count)
                    {
                        m_buffContents[i].SetData(m_characterBase.m_BuffController.GetUIBuffData()[i]);
                        BuffCollTime_Proc(m_buffContents[i], m_characterBase.m_BuffController.GetUIBuffData()[i]);
                    }
                }
                else
                {
                    // SetData(null) hides slots that have no buff at that index.
                    m_buffContents[i].SetData(null);
                }
            }

            // Debuffs have no fly-in; they go straight into their slots.
            for (int i = 0; i < m_deBuffContents.Count; i++)
            {
                if (i < m_characterBase.m_BuffController.GetUIDeBuffData().Count)
                {
                    m_deBuffContents[i].SetData(m_characterBase.m_BuffController.GetUIDeBuffData()[i]);
                    BuffCollTime_Proc(m_deBuffContents[i], m_characterBase.m_BuffController.GetUIDeBuffData()[i]);
                }
                else
                {
                    m_deBuffContents[i].SetData(null);
                }
            }
        }
    }

    public void BuffDirectionTweenerInit()
    {
        // Restores the position and scale saved in Init so the next fly-in starts from the same
        // place.
        m_buffDirection_TweenPos.gameObject.transform.localPosition = m_TweenPos;
        m_buffDirection_TweenScl.gameObject.transform.localScale = m_TweenScl;
        m_buffIco_Direction.alpha = 1;
        m_TweenAlp = 1;
    }

    public void BuffDirection_ProcEnd(int slot)
    {
        m_buffDirection_TweenPos.gameObject.SetActive(false);
        BuffDirectionTweenerInit();

        // The flag is cleared on the buff that started the fly-in, even if the list has changed since.
        BuffData data = m_buffDirectionData;
        m_buffDirectionData = null;
        if (data != null)
            data.m_AddBuffFlag = false;
    }

    public void BuffCollTime_Proc(UI_BuffContent buffContents, BuffData buffData)
    {
        if (buffContents.gameObject.activeSelf)
        {
            // Fill is remaining life over total buff time, e.g. 3 of 10 seconds gives 0.3;
            // inactive slots are skipped.
            buffContents.m_CoolTimeSprite.fillAmount = (buffData.m_fLifeTime / buffData.m_fBuffTime);
                
        }
    }

    public void Set_BuffDirection(int Slot)
    {
        // Only one fly-in runs at a time; other flagged buffs keep their flag and start on a later
        // frame once this one has ended.
        if (m_buffDirection_TweenPos.gameObject.activeSelf == false)
        {
            m_buffDirection_TweenPos.gameObject.SetActive(true);

            m_buffDirection_TweenPos.ResetToBeginning();
            m_buffDirection_TweenPos.PlayForward();

            m_buffDirection_TweenScl.ResetToBeginning();
            m_buffDirection_TweenScl.PlayForward();

            m_buffDirection_TweenAlp.ResetToBeginning();
            m_buffDirection_TweenAlp.PlayForward();

            // The fly-in ends at the target slot's local position.
            m_buffDirection_TweenPos.to = m_buffContents[Slot].gameObject.transform.localPosition;
            m_buffIco_Direction.spriteName = m_characterBase.m_BuffController.GetUIBuffData()[Slot].m_strSprite;

            m_buffSlotIndex = Slot;
            // The buff itself is kept so ProcEnd clears the flag on that buff even if list indices
            // shift meanwhile.
            m_buffDirectionData = m_characterBase.m_BuffController.GetUIBuffData()[Slot];

            m_buffDirection_TweenPos.SetOnFinished(new EventDelegate.Callback(() => { BuffDirection_ProcEnd(Slot); }));
        }
    }

    public void Init(CharacterBase characterBase, int nContentsMaxNumber)
    {
        m_characterBase = characterBase;

        int maxNumber = nContentsMaxNumber;

        // Other character types get no slots and no tween references, so Set_BuffDirection and
        // BuffDirectionTweenerInit must not be called for them.
        if (characterBase.m_CharacterType == eCharacter.eWarrior ||
            characterBase.m_CharacterType == eCharacter.eWizard)
        {
                for (int i = 0; i < maxNumber; i++)
                {
                    // Slots are looked up by name Sp_Slot0 up to Sp_Slot(max-1) under both the
                    // buff and debuff rows.
                    UI_BuffContent contents = transform.Find("Sp_Anchor/Sp_Slot" + i).gameObject.AddComponent<UI_BuffContent>();
                    m_buffContents.Add(contents);

                    UI_BuffContent deContents = transform.Find("Sp_Debuff/Sp_Slot" + i).gameObject.AddComponent<UI_BuffContent>();
                    m_deBuffContents.Add(deContents);
                }

                m_buffDirection_TweenPos = transform.Find("Sp_Anchor/Sp_BuffDirection").gameObject.GetComponent<TweenPosition>();
                m_buffDirection_TweenScl = transform.Find("Sp_Anchor/Sp_BuffDirection").gameObject.GetComponent<TweenScale>();
                m_buffDirection_TweenAlp = transform.Find("Sp_Anchor/Sp_BuffDirection").gameObject.GetComponent<TweenAlpha>();
                m_buffIco_Direction = transform.Find("Sp_Anchor/Sp_BuffDirection/Sp_BuffBG/Sp_BuffIco").gameObject.GetComponent<UISprite>();


                // Saved before the tween plays so BuffDirectionTweenerInit can reset to this start
                // point.
                m_TweenPos = new Vector3(
                     m_buffDirection_TweenPos.gameObject.transform.localPosition.x,
                     m_buffDirection_TweenPos.gameObject.transform.localPosition.y,
                     m_buffDirection_TweenPos.gameObject.transform.localPosition.z);

                // Read from the same Sp_BuffDirection object that carries the TweenScale.
                m_TweenScl = new Vector3(
                     m_buffDirection_TweenPos.gameObject.transform.localScale.x,
                     m_buffDirection_TweenPos.gameObject.transform.localScale.y,
                     m_buffDirection_TweenPos.gameObject.transform.localScale.z);
                m_TweenAlp = 1;

                // The fly-in object stays hidden until Set_BuffDirection activates it.
                m_buffDirection_TweenPos.gameObject.SetActive(false);
        }
    }
}
