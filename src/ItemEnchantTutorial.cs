/*
 * Runs the item enhancement tutorial as a chain of steps, where even steps open a talk group and
 * odd steps wait for an outside call to CheckCompleteButton_Tutorial. SetStartEnchantTutorial
 * marks the tutorial as started and enters step 0. Each advance goes through
 * CheckCompleteButton_Tutorial, which either calls ChangeStep for the next step or, at STEP_END,
 * finishes the tutorial and reports it to the server. The step counter lives in m_TutorialStep,
 * and the talk-close callback reads it there.
 */
using System.Collections.Generic;

/// <summary>
/// 장비 강화 튜토리얼. SummonTutorial 과 같은 방식으로 대화 단계(짝수)와 버튼 단계(홀수)를 번갈아 진행하고,
/// 마지막 단계에서 서버에 완료를 알립니다.
/// </summary>
public class ItemEnchantTutorial
{
    private const int TALK_GROUP_START = 500;
    /// <summary>
    /// Reaching step 4 ends the tutorial, so steps 0 and 2 are talks and steps 1 and 3 are button
    /// waits.
    /// </summary>
    private const int STEP_END = 4;

    public int m_TutorialStep;

    public void Initialize()
    {
        m_TutorialStep = 0;
    }

    public void SetStartEnchantTutorial()
    {
        TutorialManager.instance.m_TutoriaStart = true;
        TutorialManager.instance.m_TutorialType = eTUTORIAL_TYPE.ITEMENCHANT;
        m_TutorialStep = 0;
        ChangeStep(m_TutorialStep);
    }

    private void ChangeStep(int nStep)
    {
        TutorialManager.instance.m_Process_Flag = false;
        TutorialManager.instance.m_Complete_Bool = false;
        TutorialManager.instance.m_TutorialType = eTUTORIAL_TYPE.ITEMENCHANT;
        // An odd step removes the talk UI and does nothing more until some caller passes that step
        // to CheckCompleteButton_Tutorial.
        if (nStep % 2 == 0)
        {
            TutorialManager.instance.m_TutorialStepType = eTUTORIAL_STEP.TALK;
            SetTalkEvent(nStep);
        }
        else
            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
    }

    // 대화 그룹은 500 + 단계*10. 대화가 닫히면 다음 단계로 갑니다.
    private void SetTalkEvent(int nStep)
    {
        // For example, step 2 gives group 520.
        uint nIndex = (uint)(TALK_GROUP_START + nStep * 10);
        if (!TalkManager.instance.DicTalkDatasByGroupIndex.ContainsKey(nIndex))
        {
            // If the group has no talk data, the step is skipped at once, so a missing group 500
            // moves straight to step 1.
            CheckCompleteButton_Tutorial(nStep);
            return;
        }
        UI_Talk kTalk = (UI_Talk)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Talk);
        kTalk.Init(TalkManager.instance.DicTalkDatasByGroupIndex[nIndex], delegate
        {
            // This reads the field when the talk closes, not the nStep that opened it.
            CheckCompleteButton_Tutorial(m_TutorialStep);
        });
    }

    public void CheckCompleteButton_Tutorial(int nStep)
    {
        // The next step comes from the argument rather than the stored counter, so passing an old
        // step number repeats or rewinds steps.
        m_TutorialStep = nStep + 1;
        if (m_TutorialStep >= STEP_END)
        {
            TutorialManager.instance.m_Complete_ItemEnchantTutorial = true;
            TutorialManager.instance.m_TutoriaStart = false;
            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Talk);
            // The completion flags are set before the server is told, and the tutorial type is
            // cast to the network enum.
            NetworkManager.instance.networkSender.SendSetTutorial((blame_messages.TutorialType)TutorialManager.instance.m_TutorialType, true);
        }
        else
            ChangeStep(m_TutorialStep);
    }
}
