/*
 * Holds the player's movement and attack-combo input state. Pressing move cancels any combo in
 * progress, and destroying the controller also clears the combo state before the component is
 * removed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 조작하는 캐릭터의 입력 상태: 이동 버튼 누름, 공격 콤보 단계와 입력 큐.
/// </summary>
public class MyCharacterController : MonoBehaviour
{
    public eATTACKCOMBO_TREE m_AtkComboTree = eATTACKCOMBO_TREE.NONE;
    public eAttackCombo_Key m_CurAtkComboState;
    public Queue<eATTACKCOMBO_TREE> m_AtkComboQueue = new Queue<eATTACKCOMBO_TREE>();
    public List<SkillComboSet> m_AttackComboSet = new List<SkillComboSet>();
    public bool m_bAtkComboHold;
    public bool m_bAtkComboHoldAgn;
    public bool m_bPressMove;

    public void PressMove(bool bPress)
    {
        m_bPressMove = bPress;
        // Only a press cancels the combo, which resets the tree, the queued inputs and both hold
        // flags. Releasing the button leaves the combo state alone.
        if (bPress)
            SetAttackCombo_End();
    }

    public void SetAttackCombo_End()
    {
        m_AtkComboTree = eATTACKCOMBO_TREE.NONE;
        m_AtkComboQueue.Clear();
        m_bAtkComboHold = m_bAtkComboHoldAgn = false;
    }

    public void DestroyCharController()
    {
        SetAttackCombo_End();
        Destroy(this);
    }
}
