/*
 * Shows a character's name label and keeps it on screen over the character. Init must run first:
 * it creates the label UI, caches the UI camera and the label height, and styles the text by game
 * mode and player index. Each LateUpdate projects the point above the character from the main
 * camera into the UI camera, or hides the label while the character is behind the camera.
 * Disabling the character hides the whole label UI.
 */
using UnityEngine;

public class UI_PlayerName : MonoBehaviour {

	private CharacterBase m_character;
	private GameObject m_goPlayerName;
	private Camera m_uiCamera;

	private UILabel m_lbName;

	private float m_fHeight;

	public void Init(int nPlayerIndex)
	{
		m_uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
		m_goPlayerName = ObteVex.KSUIManager.CreateUI("UI/Prefabs/UI_PlayerName"); //UI 생성
		m_character = this.GetComponent<CharacterBase>();

		// 플레이어의 높이를 가져온다. 0.5f는 원래 사이즈에서 약간 내리기 위함.
		m_fHeight = m_character.GetComponent<CapsuleCollider>().bounds.size.y - 0.5f;

		m_lbName = m_goPlayerName.transform.FindChild("Label").GetComponent<UILabel>();
		// In PVP, index 0 gets the same gradient and outline that every player gets outside PVP.
		// Any other index gets a flat colour and a different outline instead of the gradient.
		if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_PVP) {
			if (nPlayerIndex == 0)
			{
				m_lbName.text = PlayerManager.instance.m_PlayerInfo[nPlayerIndex].strName;
				m_lbName.applyGradient = true;
				m_lbName.gradientTop = new Color32(213, 250, 255, 255);
				m_lbName.gradientBottom = new Color32(147, 181, 195, 255);
				m_lbName.effectStyle = UILabel.Effect.Outline;
				m_lbName.effectColor = new Color32(10, 30, 58, 255);
			}
			else
			{
				m_lbName.text = PlayerManager.instance.m_PlayerInfo[nPlayerIndex].strName;
				m_lbName.color = new Color32(255, 141, 69, 255);
				m_lbName.effectStyle = UILabel.Effect.Outline;
				m_lbName.effectColor = new Color32(58, 17, 10, 255);
			}
		} else {
			m_lbName.text = PlayerManager.instance.m_PlayerInfo [nPlayerIndex].strName;
			m_lbName.applyGradient = true;
			m_lbName.gradientTop = new Color32 (213, 250, 255, 255);
			m_lbName.gradientBottom = new Color32 (147, 181, 195, 255);
			m_lbName.effectStyle = UILabel.Effect.Outline;
			m_lbName.effectColor = new Color32 (10, 30, 58, 255);
		}
	}

	private void OnDisable()
	{
		// Player가 릴리즈 될 경우, UI도 릴리즈 시켜준다
		Debug.Log("PlayerName...name = " + m_goPlayerName);
		Debug.Log("PlayerName..obj = " + m_goPlayerName.gameObject);

		if (m_goPlayerName != null &&
			m_goPlayerName.gameObject != null)
		{
			m_goPlayerName.gameObject.SetActive(false);
		}

	}

	private void LateUpdate()
	{
		if (IsFrontCamera())
		{
			// SetActive is called only when the state changes, not every frame.
			if (!m_lbName.gameObject.activeSelf)
				m_lbName.gameObject.SetActive(true);

			// Converts the point above the character to main-camera viewport coordinates, then
			// back to a world point of the UI camera, so the label lands over the character on
			// screen. Z is zeroed next to keep the label on the UI plane.
			Vector3 vecWorldPt = m_uiCamera.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(m_character.transform.position + new Vector3(0, m_fHeight, 0)));
			Vector3 point = new Vector3 (vecWorldPt.x, vecWorldPt.y, 0);

			m_lbName.transform.position = point;
		}
		else
		{
			if (m_lbName.gameObject.activeSelf)
				m_lbName.gameObject.SetActive(false);
		}
	}

	// 카메라를 바라보고 있는지 판단하는 함수
	private bool IsFrontCamera()
	{
		Vector3 vecCamDir = Camera.main.transform.position - transform.position;
		Vector3 vecForward = -Camera.main.transform.forward;

		// Compares the camera's back direction with the vector from character to camera. A
		// character straight ahead gives 0 degrees and one straight behind gives 180, so 90 or
		// less means the character is on the camera's facing side.
		float fAngle = Vector3.Angle(vecForward, vecCamDir);

		if (fAngle <= 90f)
			return true;

		return false;
	}
}
