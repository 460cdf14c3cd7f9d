using UnityEngine;

/// <summary>
/// Debug screen that picks a test server.
/// </summary>
public class UI_SetServer : BaseUIComponent
{
    #region member variables

    private bool            m_bConnected;

    #endregion

    //. setup methods.
    private void	Awake()
    {
        UIButton        btServer    = transform.Find("Sprite0").GetComponent<UIButton>();
        EventDelegate.Set(btServer.onClick, () => { Click("192.168.1.6"); });
        
        btServer    = transform.Find("Sprite1").GetComponent<UIButton>();
        EventDelegate.Set(btServer.onClick, () => { Click("192.168.1.99"); });

        btServer    = transform.Find("Sprite2").GetComponent<UIButton>();
        EventDelegate.Set(btServer.onClick, () => { Click("game-dev.example"); });
    }

    /// <summary>
    /// Runs on every frame, and moves the screen to the title flow once after a server was picked.
    /// </summary>
    private void Update()
    {
        if (!m_bConnected)
            return;
        m_bConnected = false;
        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eTITLE);
    }

    /// <summary>
    /// strIp is only logged; Initialize is called without it.
    /// </summary>
    private void    Click(string strIp)
    {
        Debug.Log("selected " + strIp);
        NetworkManager.instance.Initialize();
        m_bConnected = true;
    }
}
