/*
 * Drives the title screen. Process steps a small state machine that loads the Title scene and
 * switches the game's scene state to Title. It then waits in the login state, or in the end state
 * if the network session is closed. SetLogIn, reached through UI_Title.ReceiveLogin, either opens
 * character creation or asks the server to enter with the last selected character.
 */
using ObteVex;
using UnityEngine;
using UnityEngine.SceneManagement;

public sealed class TitleManager : ObteVex.IxbeTra
{
    public bool m_bFromTitle;
    private eSTATUS m_eStatus = eSTATUS.ePREPARE;
    private static TitleManager m_Instance = null;

    public static TitleManager instance
    {
        get
        {
            if ((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
            {
                if (MainManager.instance != null)
                {
                    m_Instance = IxbeTra.CreateManager(typeof(TitleManager).Name).AddComponent<TitleManager>();
                }
                else
                {
                    m_Instance = new TitleManager();
                }
            }

            return m_Instance;
        }
    }

    public override void Initialize()
    {
        m_eStatus = eSTATUS.ePREPARE;
    }

    public override void Process()
    {
        switch (m_eStatus)
        {
            case eSTATUS.ePREPARE:
                {
                    // The state moves on right after, so the scene is loaded once per Initialize.
                    UnityEngine.SceneManagement.SceneManager.LoadScene("Title");

                    // 게스트 -> 구글 아이디 연동으로 넘어온 경우.
                    if (MainManager.instance.m_LastLogInType == eLOGIN_TYPE.GUEST_TO_GOOGLE)
                    {
                        // Both branches set eREADY, so the login type does not change the next
                        // state.
                        m_eStatus = eSTATUS.eREADY;
                    }
                    else
                    {
                        m_eStatus = eSTATUS.eREADY;
                    }
                }
                break;

            case eSTATUS.eREADY:
                {
                    // This SceneManager is the game's own class; Unity's is named by its full
                    // namespace above.
                    SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.Title);
                    // A closed session sends the machine to eEND instead of waiting for login.
                    if (!NetworkManager.instance.m_bSessionClosed)
                        m_eStatus = eSTATUS.eCLICK_LOGIN;
                    else
                        m_eStatus = eSTATUS.eEND;
                }
                break;

            // The remaining states do nothing, so Process idles there until Initialize resets the
            // state to ePREPARE.
            case eSTATUS.eCLICK_LOGIN:
                break;

            case eSTATUS.eCHANGE_FLOW:
                break;

            case eSTATUS.eEND:
                break;
        }
    }

    public override void Destroy()
    {
        base.Destroy();
    }

    public void SetLogIn()
    {
        UserManager userMgr = UserManager.instance;

        // -1 means no character is selected, which leads to character creation.
        if (userMgr.m_last_select_character == -1)
        {
            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Version);
            SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.CreateCharacter);
        }
        else
        {
            // The uid is read before the selection is cleared below; the two resets leave no
            // selection behind for the next login.
            NetworkManager.instance.networkSender.SendSelectCharacterReq(userMgr.SelectedCharacterInfo.uid);

            userMgr.m_last_select_character = -1;
            userMgr.SelectedCharacterInfo = null;
        }
    }

    private enum eSTATUS : byte
    {
        ePREPARE,
        eREADY,
        eCLICK_LOGIN,
        eCHANGE_FLOW,
        eEND
    }
}
