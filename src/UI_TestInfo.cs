/*
 * Shows the server IP, a fixed label and the PlayerPrefs Version string, joined with spaces, on a
 * label from the UI_TestInfo prefab. Awake creates the prefab, and Update and SetText create it
 * again if the label is missing. Update rewrites the text every frame.
 */
using UnityEngine;

public class UI_TestInfo : MonoBehaviour {
    private UILabel m_lbText = null;
    private string m_strVersion = string.Empty;

    private string m_strLocal = string.Empty;

    void Awake()
    {
        m_strLocal = "CDN데이터사용";
        if (m_lbText == null)
            m_lbText = ObteVex.KSUIManager.CreateUI("UI/Prefabs/" + "UI_TestInfo").transform.FindChild("Label").GetComponent<UILabel>();
    }
    /// <summary>
    /// Creates the label if Awake has not, and fills its text every frame.
    /// </summary>
    void Update()
    {
        if (m_lbText == null)
        {
            m_lbText = ObteVex.KSUIManager.CreateUI("UI/Prefabs/" + "UI_TestInfo").transform.FindChild("Label").GetComponent<UILabel>();
        }
        // Read every frame, so a changed Version shows up at once.
        m_strVersion = PlayerPrefs.GetString("Version");
        SetText(NetworkManager.instance.ServerIp, m_strLocal, m_strVersion);
    }

    private void SetText(string strServer, string strLocal, string strVersion)
    {
        if (m_lbText == null)
            m_lbText = ObteVex.KSUIManager.CreateUI("UI/Prefabs/" + "UI_TestInfo").transform.FindChild("Label").GetComponent<UILabel>();

        m_lbText.text = string.Format("{0} {1} {2}", strServer, strLocal, strVersion);
    }
}
