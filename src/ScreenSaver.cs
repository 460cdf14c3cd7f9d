using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Shows the saver canvas and blanks tagged cameras by setting their culling mask to 0. It stores
/// each camera's original mask so it can put it back.
/// </summary>
public class ScreenSaver
{
    /// <summary>
    /// A culling mask of 0 renders no layers, so the camera draws nothing.
    /// </summary>
    private const int NOT_CULLING_LAYER = 0;            // 예외처리: 레이어

    private const string TEXT_IGNORE_COLOR      = "[00a300]";   // 문구 변환 , 색 28964  00CC66    28965  00a300
    private const string TEXT_IGNORE_COLOR2      = "[B2B2B2]";   // 문구 변환 , 색 28964  00CC66    28965  00a300
    private const string TEXT_IGNORE_COLOR_END  = "[-]";        // 문구 변환 , 색 끝
    /// <summary>
    /// This is the two-character sequence backslash + n found in the text data, not a newline.
    /// </summary>
    private const string TEXT_IGNORE_LINEFEED   = "\\n";        // 문구 변환 , 다음 줄
    private const string TEXT_BLANK             = "";           // 줄 변환 텍스트
    private const string TEXT_SPACE             = " ";          // 줄 변환 텍스트

    /// <summary>
    /// Tips rotate every 5 seconds of Time.deltaTime, which scales with Time.timeScale, unlike the
    /// real-time entry timer.
    /// </summary>
    private const float TIP_UPDATE_TIME         = 5f;   // 로딩 팁 변경 시간

    private const string CAMERATAG_MAINCAMERA   = "MainCamera"; // 카메라
    private const string CAMERATAG_UICAMERA     = "UICamera";   // UI 카메라

    private const string OBJECTPATH_LOWENERGYMODE   = "Canvas/Text_LowEngergyMode"; // 절전모드 이미지 위치
    private const string OBJECTPATH_INFORMATION     = "Canvas/Text_Information"; // 절전모드 이미지 위치
    private const string OBJECTPATH_GAMESTATE       = "Canvas/Text_GameState";  // 게임 상태 텍스트 위치
    private const string OBJECTPATH_INVENTORYFULL   = "Canvas/Text_InventoryFull";  // 인벤토리 가득 참 텍스트
    private const string OBJECTPATH_TIP             = "Canvas/Text_Tip";    // 로딩 팁 텍스트 위치    

    private const string TEXTLOCAL_LOWENERGYMODE    = "optionLowEnergyMode";    // 절전모드 텍스트 키
    private const string TEXTLOCAL_INFORMATION      = "screensaverInformation";    // 절전모드 정보 텍스트 키
    private const string TEXTLOCAL_GAMESTATEBATTLE  = "screensaverGameStateBattle"; // 게임상태 전투 텍스트 키
    private const string TEXTLOCAL_GAMESTATELOADING = "screensaverGameStateLoading";    // 게임상태 로딩 텍스트 키
    private const string TEXTLOCAL_INVENTORYFULL    = "inven_fullmsg";  // 인벤토리 가득 참 텍스트 키

    private GameObject m_kScreenSaverObject;	// 절전모드 오브젝트
    private Transform  m_kScreenSaverTran;		// 절전모드 Trans

    private Dictionary<Camera, int> m_dicCameras;   // 카메라 목록

    private Text m_kLowEnergyModeText;      // 절전모드 텍스트
    private Text m_kInformationText;        // 절전모드 정보 텍스트
    private Text m_kGameStateText;          // 절전모드 게임 상태 텍스트
    private Text m_kInventoryFullText;      // 인벤토리 가득 참 텍스트
    private Text m_kTipText;                // 로딩 팁 텍스트

    private GameObject m_kInformationTextObject;                    // 절전모드 정보 텍스트 오브젝트
    private GameObject m_kInventoryTextObject;                      // 인벤토리 가득 참 텍스트 오브젝트

    private EScreenSaverState m_eState;     // 절전모드 on/off 상태

    private float m_kTipUpdateTime;         // 로딩 팁 갱신 시간

    public ScreenSaver(GameObject kScreenSaverObject)
    {
        m_kScreenSaverObject = kScreenSaverObject;
        Init();
    }

    /// <summary>
    /// 절전모드 초기화
    /// </summary>
    private void Init()
    {
        // The camera list starts empty. Nothing is blanked until FindSceneCamera fills it.
        m_dicCameras                    = new Dictionary<Camera, int>();
        m_kScreenSaverTran              = m_kScreenSaverObject.transform;
    }

    /// <summary>
    /// 초기 UI 설정
    /// </summary>
    public void SetUIObject()
    {
        string strLocalText = string.Empty;

		strLocalText = CDataManager.m_LocalText[TEXTLOCAL_LOWENERGYMODE];
        SetTextObject(ref m_kLowEnergyModeText, OBJECTPATH_LOWENERGYMODE, strLocalText);
        
		strLocalText = CDataManager.m_LocalText[TEXTLOCAL_INFORMATION];
		SetTextObject(ref m_kInformationText, OBJECTPATH_INFORMATION, strLocalText);
		// The GameObject is cached so the show/hide checks can compare activeSelf without looking
		// it up again.
		m_kInformationTextObject	= m_kInformationText.gameObject;

        strLocalText = CDataManager.m_LocalText[TEXTLOCAL_GAMESTATEBATTLE];
        SetTextObject(ref m_kGameStateText, OBJECTPATH_GAMESTATE, strLocalText);

        strLocalText = CDataManager.m_LocalText[TEXTLOCAL_INVENTORYFULL];
        // Turns the literal \n markers into spaces, so the inventory notice is shown on one line.
        strLocalText = strLocalText.Replace(TEXT_IGNORE_LINEFEED, TEXT_SPACE);
        SetTextObject(ref m_kInventoryFullText, OBJECTPATH_INVENTORYFULL, strLocalText);
        m_kInventoryTextObject = m_kInventoryFullText.gameObject;   // 인벤토리 포션 가득 참 메시지 오브젝트 기억

        // Must come after m_kInventoryTextObject is set above. It reads that field.
        ShowInventoryFull(false);   // 필요할 때 켜지도록 꺼놈

        strLocalText = GetTipText();
        SetTextObject(ref m_kTipText, OBJECTPATH_TIP, strLocalText);
    }

    /// <summary>
    /// 텍스트 오브젝트 설정
    /// </summary>
    /// <param name="kText">변경할 텍스트</param>
    /// <param name="strObjectPath">텍스트 오브젝트 위치</param>
    /// <param name="strTextLocal">텍스트 값</param>
    private void SetTextObject(ref Text kText, string strObjectPath, string strTextLocal)
    {
        // Every path must exist under the saver object. A null from FindChild makes the next line
        // throw.
        Transform kTextTran = m_kScreenSaverTran.FindChild(strObjectPath);

        kText = kTextTran.GetComponent<Text>();
        kText.text = strTextLocal;
    }

    /// <summary>
    /// 1차적으로 카메라 찾기
    /// </summary>
    public void FindSceneCamera()
    {
        // Camera.allCameras lists only enabled cameras, so a camera disabled at this moment is
        // never blanked or restored.
        Camera[] kCameras = Camera.allCameras;

        // Clearing first keeps Dictionary.Add from throwing on a camera that is already listed. It
        // also drops cameras from the previous scene.
        ClearSceneCamera();

        for(int nIndex = 0; nIndex < kCameras.Length; ++nIndex)
        {
            Camera kCamera = kCameras[nIndex];

            // Only cameras tagged MainCamera or UICamera are blanked. The saver's own camera, if
            // untagged, keeps rendering.
            if(kCamera.tag == CAMERATAG_MAINCAMERA || kCamera.tag == CAMERATAG_UICAMERA) // 카메라 태그가 메인카메라 or UI 카메라 인 경우
                m_dicCameras.Add(kCamera, kCamera.cullingMask);                             // 카메라 저장
        }

        // If the saver is already on when a scene loads, the new cameras are blanked at once.
        if(m_eState == EScreenSaverState.ON) // 절전모드 상태가 ON 인 경우
            ChangeCullingMask(EScreenSaverCameraCulling.IGNORE);                            // 카메라 레이어 마스크 설정
    }

    /// <summary>
    /// 씬 끝나면 카메라 오브젝트도 파괴됨. 크래시 방지용 카메라 오브젝트 지워줌.
    /// </summary>
    public void ClearSceneCamera()
    {
        m_dicCameras.Clear();   // 카메라 목록 초기화
    }

    /// <summary>
    /// 절전모드 설정
    /// </summary>
    /// <param name="eState"></param>
    public void Switch(EScreenSaverState eState)
    {
        m_eState = eState;

        switch(m_eState)
        {
            case EScreenSaverState.ON:
                // The object is activated before cameras are blanked, so its canvas is in place
                // when the scene stops drawing.
                m_kScreenSaverObject.SetActive(true);                   // 절전 모드 오브젝트 활성화
                ChangeCullingMask(EScreenSaverCameraCulling.IGNORE);    // 카메라 레이어 마스크 설정
                break;
            case EScreenSaverState.OFF:
                ChangeCullingMask(EScreenSaverCameraCulling.RESTORE);   // 카메라 레이어 마스크 복구
                m_kScreenSaverObject.SetActive(false);                  // 절전 모드 오브젝트 비활성화

                // Zeroing the tip timer means the next ON waits a full 5 s before the first
                // rotation.
                m_kTipUpdateTime = 0f;                                  // 로딩 팁 갱신 시간
                break;
        }
    }

    /// <summary>
    /// UI 카메라, 메인 카메라 의 레이어 마스크 설정
    /// </summary>
    /// <param name="eCameraCulling">레이어 설정 유형, IGNORE 무시: 0, RESTORE 복구: 카메라 초기 값 저장된 값 참조</param>
    private void ChangeCullingMask(EScreenSaverCameraCulling eCameraCulling)
    {
        Camera kCamera = null;
        int nLayerMask = NOT_CULLING_LAYER;

        foreach(var kCameraKeyValue in m_dicCameras)
        {
            kCamera = kCameraKeyValue.Key;

            // Destroyed cameras compare equal to null through Unity's overloaded operator and are
            // skipped rather than touched.
            if(kCamera == null) continue;

            switch(eCameraCulling)
            {
                case EScreenSaverCameraCulling.IGNORE:
                    nLayerMask = NOT_CULLING_LAYER;
                    break;
                case EScreenSaverCameraCulling.RESTORE:
                    // Restores the mask captured in FindSceneCamera. A mask changed after that
                    // capture is overwritten.
                    nLayerMask = kCameraKeyValue.Value;
                    break;
            }

            kCamera.cullingMask = nLayerMask;
        }
    }
	/// <summary>
	/// 업데이트
	/// </summary>
    public void Update()
    {
        // Called every frame while in ENTRY. E.g. at 60 fps the tip changes roughly every 300
        // frames.
        m_kTipUpdateTime += Time.deltaTime;

        if(m_kTipUpdateTime >= TIP_UPDATE_TIME)
        {
            m_kTipText.text     = GetTipText();
            m_kTipUpdateTime    = 0f;
        }

		// True once the used slot count reaches the extended limit. The notice follows it every
		// frame.
		bool isFullInventory = InventoryManager.instance.GetCurrentInvenSlotCount() >= UserManager.instance.m_CurPlayingCharInfo.m_ExtendInvenSlotCount;	// 인벤토리 포션이 가득 참?
		ShowInventoryFull(isFullInventory);
    }

	/// <summary>
	/// 타이머 초기화
	/// </summary>
	public void ResetTipUpdateTime() { m_kTipUpdateTime = 0f; }

	/// <summary>
	/// 활성화 상태 전환
	/// </summary>
	/// <param name="ePossibleLowEnergyMode">활성화 상태, 활성화: ENABLE, 비활성화: DISABLE</param>
	public void OnPossible(ELowEnergyModePossible ePossibleLowEnergyMode)
    {
		string strLocalText = string.Empty;

        // Any other value leaves strLocalText empty and blanks the state text.
        switch(ePossibleLowEnergyMode)
        {
            case ELowEnergyModePossible.ENABLE:
                strLocalText = CDataManager.m_LocalText[TEXTLOCAL_GAMESTATEBATTLE];
                break;
            case ELowEnergyModePossible.DISABLE:
                strLocalText = CDataManager.m_LocalText[TEXTLOCAL_GAMESTATELOADING];
                break;
        }

        m_kGameStateText.text = strLocalText;
    }

	/// <summary>
	/// 정보 오브젝트 보기 설정
	/// </summary>
	/// <param name="bShow">보여짐 유무, 보여짐: true, 안보여짐: false</param>
    private void ShowInformation(bool bShow)
    {
        // Skips SetActive when the state already matches.
        if(m_kInformationTextObject.activeSelf == bShow) return;

        m_kInformationTextObject.SetActive(bShow);
    }

    /// <summary>
    /// 포션 가득 참 오브젝트 보기 설정
    /// </summary>
    /// <param name="bShow">보여짐 유무, 보여짐: true, 안보여짐: false</param>
    private void ShowInventoryFull(bool bShow)
    {
        if (m_kInventoryTextObject.activeSelf == bShow) return;

        m_kInventoryTextObject.SetActive(bShow);
    }

	/// <summary>
	/// 팁 갱신
	/// </summary>
	/// <returns> 새로운 팁 </returns>
    private string GetTipText()
    {
        int nRandom       = Random.Range(0, CDataManager.m_TextLoadingTips.Count - 1);
        string strLocalText = CDataManager.m_TextLoadingTips[nRandom];

        // Only these two bracketed colours and the end tag are stripped. They are not Unity
        // rich-text tags and would show as raw text. Other bracketed colours stay visible.
        strLocalText    = strLocalText.Replace(TEXT_IGNORE_COLOR2, TEXT_BLANK);
        strLocalText    = strLocalText.Replace(TEXT_IGNORE_COLOR, TEXT_BLANK);
        strLocalText    = strLocalText.Replace(TEXT_IGNORE_COLOR_END, TEXT_BLANK);

        return strLocalText;
    }

	/// <summary>
	/// 절전모드 종료
	/// </summary>
	public void Close()
    {
        ClearSceneCamera();	// 카메라 목록 초기화
    }
}
