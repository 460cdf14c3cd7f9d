/*
 * Nameplate for a village NPC or player. Init builds a UI prefab holding a name label and a quest
 * icon and colours the name by type. SetQuest picks the icon from a scenario state. Update shows
 * the plate only in the Village scene while the owner is in front of the main camera, moving it
 * each frame above the owner. Init must run before the first Update, which reads the plate object
 * Init creates.
 */
using UnityEngine;
using ObteVex;

/// <summary>
/// 마을 NPC 및 플레이어 간판 정보
/// </summary>
public class VillageCharacterInfo : MonoBehaviour
{
    public enum eTYPE
    {
        VILLAGE_NPC = 0,
        PC = 1,
    }

    public string m_strName = string.Empty;

    GameObject m_goInfo = null;
    UILabel m_lbName = null;

    private Camera m_uiCamera = null;

    public ScenarioData m_scenarioData = null;
    private UISprite m_spScenarioState = null;

    void Update()
    {
        // 빌리지 씬에서만 간판 정보를 출력해 준다.
        var state = SceneManager.instance.GetCurSceneState();
        if (state == SceneManager.eSCENE_STATE.Village)
        {
            if (IsFrontCamera())
            {
                if (!m_goInfo.activeSelf)
                {
                    m_goInfo.SetActive(true);
                }
                // 호출을 Update에서 하도록 변경
                SetPosition(m_goInfo);
            }
            else
            {
                if (m_goInfo.activeSelf)
                {
                    m_goInfo.SetActive(false);
                }
            }
        }
        else
        {
           
            if (m_goInfo.activeSelf)
            {
                m_goInfo.SetActive(false);
                // Leaving the village hides the quest icon too, and it stays hidden until SetQuest
                // turns it on again.
                m_spScenarioState.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 간판 정보 초기화
    /// </summary>
    /// <param name="strName">표기할 텍스트 명</param>
    /// <param name="eType">표기할 텍스트의 종류(컬러 변경 여부)</param>
    public void Init(string strName, VillageCharacterInfo.eTYPE eType)
    {
        // Expects an object tagged UICamera and, in the prefab, children named Lb_Name and
        // Sp_QuestState.
        m_uiCamera = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
        m_goInfo = KSUIManager.CreateUI("UI/Prefabs/UI_VillageCharacterInfo");
        m_lbName = m_goInfo.transform.Find("Lb_Name").GetComponent<UILabel>();
        m_lbName.gameObject.SetActive(false);

        m_spScenarioState = m_goInfo.transform.Find("Sp_QuestState").GetComponent<UISprite>();
        m_spScenarioState.gameObject.SetActive(false);

        m_lbName.text = strName;
        m_lbName.gameObject.SetActive(true);
        m_strName = strName;

        SetColor(eType, m_lbName);
    }

    public void SetQuest(ScenarioData scenarioData)
    {
        m_scenarioData = scenarioData;

        if(scenarioData == null)
        {
            m_spScenarioState.gameObject.SetActive(false);
        }
        else
        {
            // A state not listed keeps the previous sprite name. MakePixelPerfect then sizes the
            // icon to its sprite's native pixels.
            switch (scenarioData.State)
            {
                case ScenarioData.eSCENARIO_STATE.NOT_OPEN:
                    m_spScenarioState.spriteName = "icon_quest_main_npc";
                    break;
                case ScenarioData.eSCENARIO_STATE.OPEN:
                    m_spScenarioState.spriteName = "icon_quest_ing_npc";
                    break;
                case ScenarioData.eSCENARIO_STATE.CLEARED:
                    m_spScenarioState.spriteName = "icon_quest_complete_npc";
                    break;
            }

            m_spScenarioState.gameObject.SetActive(true);
            m_spScenarioState.MakePixelPerfect();
        }
    }

    public void SetHideNameText(bool sw)
    {
        m_lbName.gameObject.SetActive(sw);
    }

    // 카메라의 전방에 존재하는지 체크
    private bool IsFrontCamera()
    {
        // vDirection points from the owner to the camera. If it lies within 90 degrees of the
        // camera's backward vector, the owner is in the half-space in front of the camera. For
        // example, an owner straight ahead gives 0 degrees and is shown, while one directly behind
        // gives 180 and is hidden.
        var vDirection = Camera.main.transform.position - transform.position;
        var vCameraBackward = -Camera.main.transform.forward;
        float fAngle = Vector3.Angle(vCameraBackward, vDirection);

        if(fAngle <= 90.0f)
        {
            return true;
        }

        return false;
    }

    // 이름 표기에 사용될 텍스트의 색상 변경
    void SetColor(VillageCharacterInfo.eTYPE eType, UILabel lbName)
    {
        // NPC and player names differ only in gradient and outline colours. Any other type leaves
        // the label's settings unchanged.
        switch (eType)
        {
            case eTYPE.VILLAGE_NPC:
                lbName.applyGradient = true;
                lbName.gradientTop = new Color(225.0f / 255.0f, 230.0f / 255.0f, 215.0f / 255.0f);
                lbName.gradientBottom = new Color(150.0f / 255.0f, 165.0f / 255.0f, 140.0f / 255.0f);
                lbName.effectStyle = UILabel.Effect.Outline;
                lbName.effectColor = new Color(0f, 0.16f, 0.1f);
                break;
            case eTYPE.PC:
                lbName.applyGradient = true;
                lbName.gradientTop = new Color(0.83f, 0.98f, 1.0f);
                lbName.gradientBottom = new Color(0.57f, 0.7f, 0.76f);
                lbName.effectStyle = UILabel.Effect.Outline;
                lbName.effectColor = new Color(0.04f, 0.12f, 0.23f);
                break;
        }
    }

    // 간판의 위치를 계산하는 함수
    void SetPosition(GameObject go)
    {
        // Projects a point two units above the owner's pivot through the main camera's viewport
        // into the UI camera's world space, then drops z so the plate sits on the UI plane.
        Vector3 v = m_uiCamera.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(transform.position + new Vector3(0, 2, 0)));
        go.transform.position = new Vector3(v.x, v.y, 0);
    }
}
