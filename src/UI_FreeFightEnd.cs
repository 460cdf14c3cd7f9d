/*
 * Shows the result screen at the end of a free-fight match. Awake hides the match HUD, switches
 * from the raid music to the win music and starts a 10-second timer, and Init writes the score
 * line. Either the exit button or the timer calls Exit, which clears party member names, rebuilds
 * the scene stack, restores the camera distance mode and hands control to the loading manager.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_FreeFightEnd : BaseUIComponent
{
    float m_fWaitingTime = 10.0f;

    private void Awake()
    {
        UIButton buttonExit = transform.Find("Result/ExitButton/Bt_Exit").GetComponent<UIButton>();
        EventDelegate.Set(buttonExit.onClick, Exit);

        UI_InGameFreeFightInfo info = (UI_InGameFreeFightInfo)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InGameFreeFightInfo);
        info.gameObject.SetActive(false);
        SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.DPad).gameObject.SetActive(false);
        SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InGameButtons).gameObject.SetActive(false);
        SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.CameraViewChange).gameObject.SetActive(false);

        SoundManager.instance.Stop("Riad_Music", 0.4f);
        SoundManager.instance.PlayMusic("Result_win");

        // The coroutine is started by its name, so the method has to keep the name WaitingTime.
        StartCoroutine("WaitingTime");
    }

    public void Init(long nScore)
    {
        UILabel labelScore = transform.Find("Result/TotalScore/Lb_Value").GetComponent<UILabel>();
        // Shows the accumulated score followed by this match's gain inside an NGUI color tag, such
        // as "1200 (+50)" with the gain colored.
        labelScore.text = string.Format("{0} [6eeb32](+{1})[-]", ArenaManager.instance.FreeFightAccumulateScore, nScore);
    }

    System.Collections.IEnumerator WaitingTime()
    {
        yield return new WaitForSeconds(m_fWaitingTime);
        Exit();
    }

    void Exit()
    {
        SoundManager.instance.Stop("Result_win", 0.4f);

        for (int i = 0; i < RaidManager.instance.m_PartyMemberList.Length; ++i)
        {
            if (RaidManager.instance.m_PartyMemberList[i].rMemInfo != null)
            {
                RaidManager.instance.m_PartyMemberList[i].rMemInfo.strName = null;
            }
        }

        // A Stack pops the last item pushed first, so FreeFightManagement ends up on top and
        // MyLobby at the bottom.
        Stack<SceneManager.eSCENE_STATE> oldSceneStack = new Stack<SceneManager.eSCENE_STATE>();

        oldSceneStack.Push(SceneManager.eSCENE_STATE.MyLobby);
        oldSceneStack.Push(SceneManager.eSCENE_STATE.WorldMap);
        oldSceneStack.Push(SceneManager.eSCENE_STATE.FreeFightManagement);


        SceneManager.instance.ResetSceneStack(oldSceneStack);

        CameraManager cameraManager = Camera.main.GetComponent<CameraManager>();
        cameraManager.RollBackCameraDistMode();

        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
    }
}
