/*
 * Decides which game server to use before the title screen. checkIP sends a status request
 * carrying the client version and reads a JSON status code. Depending on the code, it either
 * stores a server host and starts the move to the title flow, or shows a popup whose button exits
 * the app or opens an external page. Initialize skips that check and starts the same transition
 * with the current settings. StartProcess waits briefly, then switches the main flow to the title.
 */
using UnityEngine;
using System.Collections;

namespace ServerResponse
{
    /// <summary>
    /// JsonUtility fills only serializable types and matches JSON keys to these field names, so
    /// server_status and message must match the response keys exactly.
    /// </summary>
    [System.Serializable]
    public class Response
    {
        public int server_status;
        public string message;
    }
}

public sealed class LogoManager : ObteVex.IxbeTra
{
    private static LogoManager m_Instance = null;
    private readonly float m_fTimer = 0.01f;

    public string switchedServerIP { get; private set; }

    public static LogoManager instance
    {
        get
        {
            // Same lazy singleton rule as the other managers here: a never-set or destroyed
            // instance is rebuilt.
            if ((object)m_Instance == null || (MainManager.instance != null && m_Instance == null))
            {
                if (MainManager.instance != null)
                    m_Instance = ObteVex.IxbeTra.CreateManager(typeof(LogoManager).Name).AddComponent<LogoManager>();
                else
                    m_Instance = new LogoManager();
            }

            return m_Instance;
        }
    }

    IEnumerator checkIP()
    {
        string url = string.Format("http://203.0.113.10:7000/server_check2.php?version={0}", NetworkManager.instance.networkSender.CLIENT_VERSION);
        UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Get(url);
        yield return www.Send();

        // Any transport error ends the app once the popup's button is pressed.
        if (www.isError)
        {
            PopupManager.instance.ShowPopupOneButton("네트워크 연결이 실패하였습니다\n게임을 종료합니다.\n잠시후 다시 시도해 주세요.", CDataManager.m_LocalText["ok"],
                        () => { MainManager.instance.ApplicationExit(); });
        }
        else
        {
            var wwwText = www.downloadHandler.text;
            Debug.Log(wwwText);
            // A key missing from the JSON leaves its field at the default, so an absent
            // server_status reads as 0.
            var serverResponse = JsonUtility.FromJson<ServerResponse.Response>(wwwText);

            int server_status = serverResponse.server_status;
            string message = serverResponse.message;

            // Status 0, 2 and 10 each pick a different host, then start the title transition and
            // network setup; 5 shows the server message with a button that opens an external URL;
            // any other value shows the message and exits.
            if (server_status == 0)
            {
                switchedServerIP = "game-dev.example";
                MainManager.instance.StartCoroutine(StartProcess(m_fTimer));
                NetworkManager.instance.Initialize();
            }
            else if (server_status == 2)
            {
                switchedServerIP = "203.0.113.11";
                MainManager.instance.StartCoroutine(StartProcess(m_fTimer));
                NetworkManager.instance.Initialize();
            }
            else if (server_status == 5)
            {
                PopupManager.instance.ShowPopupOneButton(message, CDataManager.m_LocalText["ok"], () => { Application.OpenURL("market://details?id=com.example.game"); });
            }
            else if (server_status == 10)
            {
                switchedServerIP = "192.168.1.6";
                MainManager.instance.StartCoroutine(StartProcess(m_fTimer));
                NetworkManager.instance.Initialize();
            }
            else
            {
                PopupManager.instance.ShowPopupOneButton(message, CDataManager.m_LocalText["ok"], () => { MainManager.instance.ApplicationExit(); });
            }
        }
    }

    /// <summary>
    /// 초기화
    /// </summary>
    public override void Initialize()
    {
        // Unlike checkIP, this path leaves switchedServerIP unchanged.
        MainManager.instance.StartCoroutine(StartProcess(m_fTimer));
        NetworkManager.instance.Initialize();
    }

    public override void Process()
    {
    }

    public override void Destroy()
    {
        base.Destroy();
    }

    public IEnumerator StartProcess(float fTimer)
    {
        yield return new WaitForSeconds(fTimer);

        // Yielding a plain value waits one more frame before the flow change.
        yield return true;

        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eTITLE);
    }
}
