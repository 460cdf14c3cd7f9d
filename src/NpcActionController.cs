/*
 * Runs one NPC's actions in order: UpdateActions, called once per frame, drops finished actions
 * from the front, starts the front one if it is still ready, and advances it by Time.deltaTime.
 * AddAction queues at the tail, ChangeActionOrSkip and SuperCancelAction put a new action at the
 * front and start it at once, and the remove methods call StopAction on what they take out.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AI 행동 큐. 맨 앞 행동이 실행 중이고, 끝나면 다음 행동으로 넘어갑니다.
/// </summary>
public class NpcActionController
{
    private AI m_Owner;
    private List<NpcAction> m_listAction = new List<NpcAction>();

    public NpcActionController(AI p_Owner)
    {
        m_Owner = p_Owner;
    }

    public void Init() { RemoveAllAction(); }

    /// <summary>
    /// The front entry is the running action; an empty queue yields null.
    /// </summary>
    public NpcAction GetAction() { return m_listAction.Count > 0 ? m_listAction[0] : null; }
    public int GetActionCount() { return m_listAction.Count; }

    public NpcAction.eNpcActionState GetCurActionState()
    {
        NpcAction kAction = GetAction();
        // An empty queue reports eEND, so callers see "no action" and "finished" as the same
        // state.
        return kAction == null ? NpcAction.eNpcActionState.eEND : kAction.m_eNpcActionState;
    }

    public int GetCountActionGrade(NpcAction.eNpcActionGrade eGrade)
    {
        int nCount = 0;
        for (int i = 0; i < m_listAction.Count; ++i)
            if (m_listAction[i].m_eGrade == eGrade) ++nCount;
        return nCount;
    }

    public bool IsCurActionCancelAble()
    {
        NpcAction kAction = GetAction();
        // An empty queue counts as cancellable, so ChangeActionOrSkip always succeeds when nothing
        // is running.
        return kAction == null || kAction.m_bCancelAble;
    }

    public void AddAction(NpcAction p_Action)
    {
        // List.Contains makes a second add of the same action a no-op. The action is not started
        // here; it waits until it reaches the front and UpdateActions finds it in eREADY.
        if (!m_listAction.Contains(p_Action))
            m_listAction.Add(p_Action);
    }

    public void NewAddAction(NpcAction p_Action) { AddAction(p_Action); }

    // 지금 행동을 끊을 수 있으면 새 행동으로 바꾸고 true, 아니면 건너뛰고 false.
    public bool ChangeActionOrSkip(NpcAction p_Action)
    {
        // A running action that is not cancellable keeps the front, and the new action is dropped
        // rather than queued.
        if (!IsCurActionCancelAble())
            return false;
        NpcAction kCur = GetAction();
        if (kCur != null)
            RemoveAction(kCur);
        m_listAction.Insert(0, p_Action);
        p_Action.StartAction();
        return true;
    }

    public void SuperCancelAction(NpcAction p_Action)
    {
        // Unlike ChangeActionOrSkip, this ignores m_bCancelAble and empties the whole queue before
        // starting the new action.
        RemoveAllAction();
        m_listAction.Add(p_Action);
        p_Action.StartAction();
    }

    // 피격 등으로 지금 행동을 끊습니다 (끊을 수 있는 행동만).
    public void BreakCurAction(NpcAction.eNPpcActionType eReason)
    {
        NpcAction kAction = GetAction();
        if (kAction != null && kAction.m_bCancelAble)
            RemoveAction(kAction);
    }

    public void RemoveAction(NpcAction p_Action)
    {
        // StopAction runs only if the action was actually in the queue.
        if (m_listAction.Remove(p_Action))
            p_Action.StopAction();
    }

    public void RemoveAllAction()
    {
        // The queue is cleared before any StopAction runs, so a StopAction that adds or removes
        // actions works on the emptied queue rather than on the list being looped over.
        List<NpcAction> listOld = new List<NpcAction>(m_listAction);
        m_listAction.Clear();
        for (int i = 0; i < listOld.Count; ++i)
            listOld[i].StopAction();
    }

    // 끝난 행동은 빼고, 맨 앞 행동을 시작하거나 진행합니다.
    public void UpdateActions()
    {
        // Finished actions are removed here without StopAction; several can be dropped in one
        // frame if they are all eEND.
        while (m_listAction.Count > 0 && m_listAction[0].m_eNpcActionState == NpcAction.eNpcActionState.eEND)
            m_listAction.RemoveAt(0);
        NpcAction kAction = GetAction();
        if (kAction == null)
            return;
        if (kAction.m_eNpcActionState == NpcAction.eNpcActionState.eREADY)
            kAction.StartAction();
        kAction.UpdateAction(Time.deltaTime);
    }
}
