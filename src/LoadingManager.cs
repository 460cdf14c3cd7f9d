/*
 * Switches MainManager between top-level flows in two phases. ChanageMainFlow only records the
 * target flow and sets the status to eSHOW. On a later Process tick, PrepareNext destroys the
 * current flow manager, records the previous flow, and installs and initializes the manager for
 * the new flow. While a switch is pending, the flow property reports the target flow instead of
 * the current one.
 */
using UnityEngine;
using ObteVex;

/// <summary>
/// MainManager의 흐름 매니저를 바꿉니다. ChanageMainFlow로 다음 흐름을 예약하면 로딩 화면이 보이는 동안 PrepareNext에서 교체합니다.
/// </summary>
public class LoadingManager : IxbeTra
{
    public enum eSTATUS { eNONE, eSHOW }

    private static LoadingManager m_Instance = null;
    private eSTATUS m_eStatus = eSTATUS.eNONE;
    private eMAIN_FLOW m_eNextFlow;

    public eSTATUS status { get { return m_eStatus; } }
    /// <summary>
    /// While eSHOW is set, callers see the requested flow before it has actually taken effect.
    /// </summary>
    public eMAIN_FLOW flow { get { return m_eStatus == eSTATUS.eSHOW ? m_eNextFlow : MainManager.instance.currentFlow; } }

    public static LoadingManager instance
    {
        get
        {
            // The first test catches a reference that was never set. The second runs only when
            // MainManager exists and uses the overloaded equality, so an instance whose object was
            // destroyed is created again.
            if ((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
            {
                if (MainManager.instance != null)
                    m_Instance = IxbeTra.CreateManager(typeof(LoadingManager).Name).AddComponent<LoadingManager>();
                else
                    m_Instance = new LoadingManager();
            }
            return m_Instance;
        }
    }

    public void ChanageMainFlow(eMAIN_FLOW eFlow)
    {
        m_eNextFlow = eFlow;
        // A second call before the next tick overwrites the target, so only the last request is
        // applied.
        m_eStatus = eSTATUS.eSHOW;
    }

    public override void Process()
    {
        if (m_eStatus == eSTATUS.eSHOW)
            PrepareNext();
    }

    public void PrepareNext()
    {
        if (m_eStatus != eSTATUS.eSHOW)
            return;
        // The status is cleared before switching, so a repeated call returns early. A flow change
        // requested from the new manager's Initialize is kept for the next tick.
        m_eStatus = eSTATUS.eNONE;

        MainManager kMain = MainManager.instance;
        if (kMain.flowManager != null)
            kMain.flowManager.Destroy();
        // prevFlow must be saved before currentFlow is overwritten.
        kMain.prevFlow = kMain.currentFlow;
        kMain.currentFlow = m_eNextFlow;
        kMain.flowManager = GetFlowManager(m_eNextFlow);
        if (kMain.flowManager != null)
            kMain.flowManager.Initialize();
    }

    private static IxbeTra GetFlowManager(eMAIN_FLOW eFlow)
    {
        switch (eFlow)
        {
            case eMAIN_FLOW.eLOGO: return LogoManager.instance;
            case eMAIN_FLOW.eTITLE: return TitleManager.instance;
            case eMAIN_FLOW.eCONTENTS: return MyLobbyManager.instance;
            case eMAIN_FLOW.eVILLAGE: return LobbyManager.instance;
            case eMAIN_FLOW.eINGAME: return InGameManager.instance;
        }
        // An unmapped flow leaves flowManager null, but currentFlow still changes to it.
        return null;
    }
}
