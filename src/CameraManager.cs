/*
 * Drives a follow camera for the player character by moving a parent rig transform and leaving
 * this camera at the rig's local origin. Update first waits until AllSettingCheck has filled in
 * the target, character, DPad, controller and DPadMovePlayer, one piece per call. It then moves a
 * centre marker that target-lock aims at, and it holds that step while a pause timer runs.
 * LateUpdate lerps the rig toward a point behind and above the character, turns it to look at the
 * character or the marker, and fades scenery between character and camera. Distance, height, field
 * of view and look-at height come from a per-mode Vector4 table, chosen through PlayerPrefs keys
 * and applied by ChangeCameraValue to the current view. The Animator on the parent plays effect
 * animations that outside code can start, pause, resume and end.
 */
using UnityEngine;
using System.Collections.Generic;



public class CameraManager : MonoBehaviour
{
    /// <summary>
    /// Pairs an occluding scene object with its Renderer, so the fade loops reach its materials
    /// without looking the component up again each frame.
    /// </summary>
    public class OcculudedObject
    {
        public GameObject m_Obj;
        public Renderer m_Renderer;

        public OcculudedObject( GameObject p_Obj, Renderer p_Renderer )
        {
            m_Obj = p_Obj;
            m_Renderer = p_Renderer;
        }
    }

    /// <summary>
    /// LateUpdate moves the rig only for eTARGETLOCK, eLOOKAT and eQUATERVIEW. Under any other
    /// value the rig stays put and no new occluders are detected, though fades already under way
    /// and m_WorldToUI keep updating.
    /// </summary>
    public enum CAMERA_VIEW
    {
        eNONE = 0,
        
        eCHARACTER,
        eTAGET,
        
        eBossAnimation,

        eTARGETLOCK,
        eQUATERVIEW,
        eLOOKAT,
        eFIXVIEW,
        eMAX,
    }

    /// <summary>
    /// Each value indexes a row of m_QuaterViewCameraModeValue, so eMAX sizes that table. A new
    /// mode needs its row filled in Start before ChangeQuaterViewMode can give it real values.
    /// </summary>
    public enum CAME_DIST_MODE
    {
        eNEAR = 0,
        eMIDDLE = 1,
        eFAR = 2,

        eRAID    = 3,
        eRAID_NEAR,
        eRAID_MID,
        eRAID_FAR,

        ePVP_NEAR,
        ePVP_MID,
        ePVP_FAR,
        ePVP,

        eVILLAGE,

        eMAX
    }

    /// <summary>
    /// Any change of this value through MoveTypeChange resets m_fTimer and m_fAddDistanceDamping.
    /// </summary>
    public enum MOVE_TYPE
    {
        eNONE = 0,
        eUP,
        eDOWN,
        eLEFT_RIGHT,
        eMAX,
    }

    /// <summary>
    /// SetLookForward sets this from which side of the character the rig stands on.
    /// </summary>
    private enum eROTATION
    {
        LEFT,
        RIGTH,
        NONE,
    }

    /// <summary>
    /// While this is not eNONE, Update returns at once, and FixedUpdate steps m_CamZoomDist toward
    /// 0 (zoom in) or toward 10 (zoom out).
    /// </summary>
    public enum eBATTLEZOON_STATE : byte
    {
        eNONE,
        eZOOMIN,
        eZOOMOUT
    }

    /// <summary>
    /// Alpha that occluding objects fade toward in LateUpdate; objects fading back in head for 1.0
    /// instead.
    /// </summary>
    private const float OCCLUDE_ALPHA = 0.3f;
    public const float ZOOM_QUOT = 0.5f;
    public const float CAM_ZOOM_MAX = 30f;

    /// <summary>
    /// Horizontal distance behind the character in target-lock. It snaps to m_fDistanceBackup while
    /// the DPad is held and eases back to it when released. In target-lock, ChangeCameraValue sets
    /// both fields to 8 times the table distance.
    /// </summary>
    public float m_fDistance = 5.01f;
    /// <summary>
    /// Quarter-view horizontal offset along m_CameraQuaterViewDir, set to 8 times the table
    /// distance; m_CamZoomDist is added on top.
    /// </summary>
    public float m_fFarDistance = 8.0f;
    public float m_fDistanceBackup = 5.01f;

    /// <summary>
    /// Base rate shared by every lerp in MoveCameraView and by the target-lock centre follow in
    /// Update; each multiplies it by the clamped frame time.
    /// </summary>
    public float m_fDistanceDamping = 2.0f;
    /// <summary>
    /// Extra multiplier on the released-DPad lerp. After 1.5 s without input it climbs toward 5 in
    /// quarter view, and in other views it is held at 1.
    /// </summary>
    public float m_fQuaterDamping = 1.0f;
    /// <summary>
    /// Grows while the DPad is held past m_fStopMaxTime + m_fStopMaxTimeRevise, so the camera
    /// catches up faster the longer the player moves. It is reset to 1 on release, on view change
    /// and on move type change.
    /// </summary>
    public float m_fAddDistanceDamping = 1.0f;
    public float m_fAddDistanceDampingAccelerationUP = 5.0f;
    public float m_fAddDistanceDampingAccelerationDown = 2.0f;
    public float m_fDownDistanceValue = 1.6f;
    /// <summary>
    /// Released-DPad multiplier: it rises by the frame time for about the first second after
    /// release, then falls toward 0.5 for the next half second.
    /// </summary>
    public float m_fStopDamping = 1.0f;

    /// <summary>
    /// Height above the character in target-lock and quarter view. Quarter view sets it to 7 times
    /// the table height, target-lock to the table height unscaled.
    /// </summary>
    public float m_fQuaterHeight = 7.0f;
    /// <summary>
    /// First guess at the wanted height in both DPad branches. Only eLOOKAT keeps it, since that
    /// view adds no horizontal offset and no other height.
    /// </summary>
    public float m_fHeight = 3.57f;
	
    /// <summary>
    /// Vertical offset above the character or centre marker that the rig aims at. In quarter view
    /// it also raises the occlusion ray's origin. ChangeCameraValue writes the table's fourth
    /// component here.
    /// </summary>
    public float m_LookatHeight = 1.0f;
    private Transform m_ThisCam;

    /// <summary>
    /// Nothing runs until this is set: AllSettingCheck returns false while it is null.
    /// </summary>
    public GameObject m_gobjTarget = null;
    /// <summary>
    /// When null, AllSettingCheck fills it from m_gobjTarget. The occlusion ray starts from it.
    /// </summary>
    public GameObject m_gobjCharacter = null;
    /// <summary>
    /// Created in Start. Update snaps it to the controller, or in target-lock lerps it toward the
    /// character; target-lock places and aims the rig relative to it.
    /// </summary>
    private GameObject m_CenterPosObj = null;

    private CAMERA_VIEW m_eCameraViewType = CAMERA_VIEW.eQUATERVIEW;

    /// <summary>
    /// Set by TargetFocusOn after its ChangeCameraMode call; any later ChangeCameraMode clears it.
    /// </summary>
    private bool m_bFocusOn = false;

    public float m_fQuaterFov = 20.0f;
    private float m_fWantedHeight;

    /// <summary>
    /// View to return to via RollBackCameraMode or TargetFocusOff; ChangeCameraMode records it on
    /// each switch, with one exception.
    /// </summary>
    private CAMERA_VIEW m_ePreCameraViewType = CAMERA_VIEW.eNONE;
    /// <summary>
    /// Set by the three cycling methods and read back by RollBackCameraDistMode.
    /// </summary>
    private CAME_DIST_MODE m_ePreCameraDistMode = CAME_DIST_MODE.eNEAR;

    /// <summary>
    /// Horizontal unit vector pointing from the quarter-view camera toward the character; the
    /// camera is placed against this direction.
    /// </summary>
    private Vector3 m_CameraQuaterViewDir = Vector3.zero;

    /// <summary>
    /// 3D 카메라 조정값
    /// </summary>
    public float m_f3DCameraRotationX = 21.39f;

    /// <summary>
    /// DPad
    /// </summary>
    public UI_DPad m_DPad = null;
    /// <summary>
    /// Written by CheatFirst from the arrow keys; a non-zero value counts as pressed there.
    /// </summary>
    public Vector2 m_v2DPadDirection = Vector2.zero;
    /// <summary>
    /// m_fTimer thresholds. In quarter view the pressed-DPad lerp starts after 0.02 s, and
    /// m_fAddDistanceDamping starts growing after 0.02 + 0.03 = 0.05 s.
    /// </summary>
    public float m_fStopMaxTime = 0.02f;
    public float m_fStopMaxTimeRevise = 0.03f;

    //이동종류 카메라 이동 
    private MOVE_TYPE m_eMoveType = MOVE_TYPE.eNONE;

    //캐릭터 제어 컨트롤러 
    private MyCharacterController m_CharacterController = null;

    /// <summary>
    /// Goal position for the rig this frame, rebuilt from the character each frame.
    /// </summary>
    private Vector3 m_v3MoveCameraPosition = Vector3.zero;
    /// <summary>
    /// Position actually given to the rig at the end of MoveCameraView.
    /// </summary>
    private Vector3 m_v3LerpPosition = Vector3.zero;
    private Quaternion m_qnCurrentRotation = Quaternion.identity;
    /// <summary>
    /// Seconds since the last press, release, view change or move type change. It only advances
    /// past m_fMaxMoveTime while the DPad is held.
    /// </summary>
    private float m_fTimer = 0.0f;
    private readonly float m_fMaxMoveTime = 10.0f;

    private bool m_bDPadPressBackup = false;

    /// <summary>
    /// Supplies fLeftRightPercent and fUPDownPercent, which scale the pressed-DPad lerp in
    /// target-lock and look-at views.
    /// </summary>
    private DPadMovePlayer m_DPadMovePlayer = null;
    private Vector2 m_v2TempMove = Vector2.zero;
    private bool m_bPress = false;
    /// <summary>
    /// The rig moved and rotated by MoveCameraView: the parent of the Animator's object, which in
    /// turn is this camera's parent.
    /// </summary>
    public Transform m_tfCameraMove = null;

    private Animator m_atCameraAnimator;
    private bool m_bCameraAnimationPlay = true;

    /// <summary>
    /// Set by CameraAnimatorInit and cleared by CameraAnimationEnd. LateUpdate re-enables a stopped
    /// animator only while it is true.
    /// </summary>
    private bool m_bCameraAnimationFlag = false;

    private Ray m_rayCameraExceptionProcess = new Ray();
    private Vector3 m_v3CameraExceptionStartPosition = Vector3.zero;
    private Vector3 m_v3CameraExceptionEndPosition = Vector3.zero;
    private Vector3 m_v3CameraExceptionAngles = Vector3.zero;

    public float m_fCameraExceptionDistance = 5.5f;
    public float m_fCameraExceptionProcessPositionDistanceDamping = 1.0f;
    public float m_fCameraExceptionProcessAngleDistanceDamping = 2.0f;

    /// <summary>
    /// Objects fading toward OCCLUDE_ALPHA. CameraExceptionProcess moves each object between this
    /// list and m_RemoveOcculudedObject, so it sits in at most one of them.
    /// </summary>
    private List<OcculudedObject> m_OcculudedObject;
    /// <summary>
    /// Objects fading back to opaque; they are dropped once every material reaches alpha 0.97.
    /// </summary>
    private List<OcculudedObject> m_RemoveOcculudedObject;
    Shader TransparencyShader = null;
    Shader TransparencyShader2 = null;
    Shader TransparencyShader3 = null;
    /// <summary>
    /// Shared materials an object had before its shaders were swapped, keyed by the object; they
    /// are put back when its fade-in completes.
    /// </summary>
    Dictionary<GameObject, Material[]> mOldMaterials = null;

    private string m_EffCamAnimatorStateName;

    //카메라 이펙트 애니메이션 사용 방법 : effCamStateName = "Intro";

    public float m_fCharacterDownValue = 1.5f;

    /// <summary>
    /// Per-mode x = distance factor, y = height factor, z = field-of-view factor, w = value that
    /// ChangeCameraValue writes to m_LookatHeight.
    /// </summary>
    private Vector4[] m_QuaterViewCameraModeValue = new Vector4[(int)CAME_DIST_MODE.eMAX];


    /// <summary>
    /// Seconds left on an animation pause. Update counts it down and calls CameraAnimationResume
    /// once it drops to zero or below.
    /// </summary>
    private float m_fPauseTimer = 0.0f;

    /// <summary>
    /// Main camera projection times world-to-camera, recomputed at the end of each LateUpdate that
    /// passes its early returns. It is static so other code can project world points to clip space.
    /// </summary>
    public static Matrix4x4 m_WorldToUI;

    public bool m_bEtCamMove = false;//Debug.
    public Vector3 m_prePosCamMove = Vector3.zero;
    GameObject CamPoint = null;


    //20150623: added camZoom process:
    public eBATTLEZOON_STATE m_CamZoomState = eBATTLEZOON_STATE.eNONE;
    /// <summary>
    /// Held within 0 to 10 by FixedUpdate and added to both distance and height in quarter view.
    /// For example, 10 pushes the goal 10 units further back and 10 higher.
    /// </summary>
    public float m_CamZoomDist;

    void Awake()
    {
        m_OcculudedObject = new List<OcculudedObject>();
        m_RemoveOcculudedObject = new List<OcculudedObject>();
        mOldMaterials = new Dictionary<GameObject, Material[]>();
        TransparencyShader = Shader.Find( "Blame/BackgroundTransparent" );
        TransparencyShader2 = Shader.Find( "Transparent/Transparent_Doublesided" );
        TransparencyShader3 = Shader.Find( "Transparent/Front" );

        // Depth -2 makes this camera draw before any camera with a higher depth.
        this.gameObject.GetComponent<Camera>().depth = -2;
        m_rayCameraExceptionProcess = new Ray();
        m_CamZoomState = eBATTLEZOON_STATE.eNONE;
    }
	// Use this for initialization

    void Start()
    {
        // Cached for CameraExceptionProcess, which uses this camera's world position as the end of
        // the occlusion ray.
        m_ThisCam = this.transform;

        //카메라 애니메이션 2D -> 3D 전환.
        m_atCameraAnimator = this.transform.parent.GetComponent<Animator>();

        m_atCameraAnimator.gameObject.AddComponent<CameraAnimationEnd>().cameraManager = this;
        m_atCameraAnimator.runtimeAnimatorController = Resources.Load( "Camera/C_Control" ) as RuntimeAnimatorController;
        m_atCameraAnimator.applyRootMotion = false;
        m_EffCamAnimatorStateName = "C_None";

        m_tfCameraMove = m_atCameraAnimator.transform.parent.transform;
        m_tfCameraMove.localScale = new Vector3( 1, 1, 1 );
        // Only the rig's X tilt is forced; its current yaw and roll are kept.
        m_tfCameraMove.localEulerAngles = new Vector3( m_f3DCameraRotationX, m_tfCameraMove.localEulerAngles.y, m_tfCameraMove.localEulerAngles.z );

        // This camera sits exactly on the rig, so rig movement is camera movement.
        transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
        transform.localEulerAngles = new Vector3( 0.0f, 0.0f, 0.0f );

        // May still be null here; AllSettingCheck retries the lookup each frame until it succeeds.
        m_DPad = (UI_DPad)SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.DPad );

        m_fPauseTimer = 0.0f;

        m_CenterPosObj = new GameObject( "TargetCenterPos" );

        GameObject cameraMove = GameObject.Find("CameraMove");

        if(cameraMove != null)
        {
            // Only the yaw of CameraMove is used, so the direction stays horizontal. For example,
            // a yaw of 90 gives (1, 0, 0).
            m_CameraQuaterViewDir = Quaternion.Euler(0, cameraMove.transform.localEulerAngles.y, 0) * Vector3.forward;
        }
        else
        {
            m_CameraQuaterViewDir = Vector3.forward;
        }


        CamPoint = new GameObject( "CamPoint" );
        CamPoint.transform.position = new Vector3( 11.5f, 5.88f, -19f );
        CamPoint.transform.eulerAngles = new Vector3( 0, -30, 0 );
        
        // Distance, Height, FOV, QaterDamping 
        m_QuaterViewCameraModeValue = new Vector4[(int)CAME_DIST_MODE.eMAX];
        // ChangeCameraValue scales each row. In quarter view, eMIDDLE gives a far distance of 1.24
        // × 8 = 9.92, a height of 1.56 × 7 = 10.92, a field of view of 50 and a look-at height of
        // 1.0.
        m_QuaterViewCameraModeValue[(int)CAME_DIST_MODE.eNEAR]   = new Vector4( 1.15f,  1.45f,  0.740f, 1.0f );
        m_QuaterViewCameraModeValue[(int)CAME_DIST_MODE.eMIDDLE] = new Vector4( 1.24f,  1.56f, 1, 1.0f );
        m_QuaterViewCameraModeValue[(int)CAME_DIST_MODE.eFAR]    = new Vector4( 1.24f, 1.98f, 1.14f,  0.9f );
        m_QuaterViewCameraModeValue[(int)CAME_DIST_MODE.eRAID]   = new Vector4( 0.9f, 3.20f, 1, 0 ); // 레이드
        
        m_QuaterViewCameraModeValue[(int)CAME_DIST_MODE.eRAID_NEAR]  = new Vector4( 2.2f, 2.26f, 0.745f, 0.27f );
        m_QuaterViewCameraModeValue[(int)CAME_DIST_MODE.eRAID_MID]   = new Vector4( 1.40f,  1.20f,  0.90f,  0.38f );
        m_QuaterViewCameraModeValue[(int)CAME_DIST_MODE.eRAID_FAR]   = new Vector4( 1.50f,  1.40f,  0.90f,  0.38f );

        m_QuaterViewCameraModeValue[(int)CAME_DIST_MODE.ePVP_NEAR]   = new Vector4( 1.64f, 1.17f, 0.8f,  1 );
        m_QuaterViewCameraModeValue[(int)CAME_DIST_MODE.ePVP_MID]    = new Vector4( 1.24f,  1.56f, 1, 1 );
        m_QuaterViewCameraModeValue[(int)CAME_DIST_MODE.ePVP_FAR]    = new Vector4( 1.8f, 3.2f, 1, 1 );
        m_QuaterViewCameraModeValue[(int)CAME_DIST_MODE.eVILLAGE]    = new Vector4( 1.40f,  1.10f,  0.70f,  1 );

        // Outside boss mode, the stored or default quarter-view mode is applied at once. This uses
        // the view current at that moment, which defaults to eQUATERVIEW.
        if( SceneManager.instance.GetCurGameMode() != SceneManager.eGAMEMODE.eMODE_BOSS )
        {
            this.ChangeQuaterViewMode( (CAME_DIST_MODE)this.GetCameraViewMode( "QuarterViewCameraModeEnumValue" ) );
        }

        GameObject uiroot = GameObject.Find("UIRoot");
        if(uiroot != null)
        {
            Camera cam = null;
            cam = uiroot.GetComponent<Camera>();
            if(cam != null)
            {
                // With clear flags set to Nothing, the UI camera draws over whatever was already
                // rendered instead of wiping it.
                cam.clearFlags = CameraClearFlags.Nothing;
                cam.useOcclusionCulling = false;

            }
        }
    }

    /// <summary>
    /// Cycles eNEAR, eMIDDLE, eFAR and back to eNEAR. Any other stored value falls through to the
    /// eFAR default. The choice is saved and applied to the current view.
    /// </summary>
    public void ChangeCameraView()
    {
        CAME_DIST_MODE curMode = (CAME_DIST_MODE)this.GetCameraViewMode( "QuarterViewCameraModeEnumValue" );

        CAME_DIST_MODE nextMode = CAME_DIST_MODE.eFAR;

        switch( curMode )
        {
            case CAME_DIST_MODE.eNEAR:   nextMode = CAME_DIST_MODE.eMIDDLE; break;
            case CAME_DIST_MODE.eMIDDLE: nextMode = CAME_DIST_MODE.eFAR; break;
            case CAME_DIST_MODE.eFAR:    nextMode = CAME_DIST_MODE.eNEAR; break;
        }

        m_ePreCameraDistMode = nextMode;
        this.ChangeQuaterViewMode( nextMode );
        PlayerPrefs.SetInt( "QuarterViewCameraModeEnumValue", (int)nextMode );
    }

    /// <summary>
    /// 레이드 카메라 뷰 변경
    /// </summary>
    public void ChangeRaidCameraView()
    {
        CAME_DIST_MODE curMode = (CAME_DIST_MODE)this.GetCameraViewMode( "RaidCameraViewMode" );

        CAME_DIST_MODE nextMode = CAME_DIST_MODE.eRAID_FAR;

        switch( curMode )
        {
            case CAME_DIST_MODE.eRAID_NEAR:  ChangeCameraMode( CAMERA_VIEW.eQUATERVIEW ); nextMode = CAME_DIST_MODE.eRAID_MID; break;
            case CAME_DIST_MODE.eRAID_MID:   ChangeCameraMode( CAMERA_VIEW.eQUATERVIEW ); nextMode = CAME_DIST_MODE.eRAID_FAR; break;
            case CAME_DIST_MODE.eRAID_FAR:   ChangeCameraMode( CAMERA_VIEW.eQUATERVIEW ); nextMode = CAME_DIST_MODE.eRAID_NEAR; break;
        }

        m_ePreCameraDistMode = nextMode;
        this.ChangeQuaterViewMode( nextMode );
        PlayerPrefs.SetInt( "RaidCameraViewMode", (int)nextMode );
    }

    /// <summary>
    /// PVP 카메라 변경
    /// </summary>
    public void ChangePvpCamera()
    {
        CAME_DIST_MODE curMode = (CAME_DIST_MODE)this.GetCameraViewMode( "PvpCameraViewMode" );

        CAME_DIST_MODE nextMode = CAME_DIST_MODE.ePVP_FAR;

        switch( curMode )
        {
            case CAME_DIST_MODE.ePVP_NEAR:  nextMode = CAME_DIST_MODE.ePVP_MID; break;
            case CAME_DIST_MODE.ePVP_MID:   nextMode = CAME_DIST_MODE.ePVP_FAR; break;
            case CAME_DIST_MODE.ePVP_FAR:   nextMode = CAME_DIST_MODE.ePVP_NEAR; break;
        }

        m_ePreCameraDistMode = nextMode;
        this.ChangeQuaterViewMode( nextMode );
        PlayerPrefs.SetInt( "PvpCameraViewMode", (int)nextMode );
    }
	

    // Update is called once per frame
    void Update()
    {
        // During a battle zoom the centre-marker follow is skipped entirely; only FixedUpdate
        // changes the zoom distance.
        if (m_CamZoomState != eBATTLEZOON_STATE.eNONE) return;

        if (InGameManager.instance.m_bIngameFail == true) return;

        if (AllSettingCheck() == false) return;

        // The timer starts at 0, so the first frame pushes it below zero and resumes once. After
        // CameraAnimationPause(1.5), Update returns for about 1.5 s and then restores the animator
        // speed.
        if (m_fPauseTimer >= 0.0f)
        {
            m_fPauseTimer -= Time.deltaTime;

            if (m_fPauseTimer <= 0.0f)
            {
                CameraAnimationResume();
            }
            else
            {
                return;
            }
        }

        if (m_eCameraViewType == CAMERA_VIEW.eTARGETLOCK)
        {
            // Eases the marker toward the character. For example, with damping 2 and a 0.016 s
            // frame it closes 3.2% of the gap per frame.
            m_CenterPosObj.transform.position = Vector3.Lerp(m_CenterPosObj.transform.position, m_gobjCharacter.transform.position, Time.deltaTime * m_fDistanceDamping);
        }
        else
        {
            // Outside target-lock the marker tracks the controller exactly, so switching into
            // target-lock starts its ease from the character.
            m_CenterPosObj.transform.position = m_CharacterController.transform.position;
        }
    }

    void FixedUpdate()
    {
        // Steps are per physics step. At a 0.02 s fixed step, zoom in goes from 10 to 0 in 20
        // steps (0.4 s) and zoom out from 0 to 10 in 80 steps (1.6 s).
        switch (m_CamZoomState)
        {
            case eBATTLEZOON_STATE.eZOOMIN:
                m_CamZoomDist -= 0.5f;
                if (m_CamZoomDist <= 0f) m_CamZoomDist = 0f;
                break;
            case eBATTLEZOON_STATE.eZOOMOUT:
                m_CamZoomDist += 0.125f;
                if (m_CamZoomDist >= 10f) m_CamZoomDist = 10f;
                break;
        }
    }

    // Update is called once per frame . 
    void LateUpdate()
    {
        if (InGameManager.instance.m_bIngameFail == true) return;

        if (AllSettingCheck() == false) return;

        if (m_eCameraViewType == CAMERA_VIEW.eTARGETLOCK || m_eCameraViewType == CAMERA_VIEW.eLOOKAT)
        {
            // Reacts only on the frame the DPad press state changes, comparing against the stored
            // copy.
            if (m_DPad.bPressed != m_bDPadPressBackup)
            {
                m_bDPadPressBackup = m_DPad.bPressed;

                // 뗀경우
                if (!m_bDPadPressBackup)
                {
                    // On release, the timer and catch-up multiplier restart so the released-branch
                    // schedule in MoveCameraView begins from zero.
                    MoveTypeChange( MOVE_TYPE.eNONE);
                    m_fTimer = 0.0f;
                    m_fAddDistanceDamping = 1.0f;
                }
                else
                {
                    // On press, the stop multiplier goes back to 1 so the next release starts its
                    // ramp fresh.
                    m_fTimer = 0.0f;
                    m_fStopDamping = 1.0f;
                }
            }

            MovePosition();

            //애니메이션 플레이가 대기중이 아닐때 대기중으로 바꿔줌.
            if( m_atCameraAnimator != null && m_bCameraAnimationPlay == false && m_atCameraAnimator.enabled == false && m_bCameraAnimationFlag )
            {
                m_bCameraAnimationPlay = true;
                m_atCameraAnimator.enabled = true;
            }
        }
        else if (m_eCameraViewType == CAMERA_VIEW.eQUATERVIEW)
        {
            MovePosition();

            //애니메이션 플레이가 동작중이 아닐때 동작으로 바꿔줌.
            if( m_atCameraAnimator != null && m_bCameraAnimationPlay == false && m_atCameraAnimator.enabled == false && m_bCameraAnimationFlag )
            {
                m_bCameraAnimationPlay = true;
                m_atCameraAnimator.enabled = true;
            }
        }

        // Renderer.materials hands back this renderer's own material instances, so only this
        // object fades. Each frame alpha closes 10 × dt of the gap. For example, from 1.0 with dt
        // 0.016 it gives 1 + (0.3 − 1) × 0.16 = 0.888.
        for (int i = m_OcculudedObject.Count - 1; i >= 0; --i)
        {
            for (int j = 0; j < m_OcculudedObject[i].m_Renderer.materials.Length; j++)
            {
                Color color = m_OcculudedObject[i].m_Renderer.materials[j].GetColor("_DiffuseColor");
                color.a = Mathf.Lerp(color.a, OCCLUDE_ALPHA, Time.deltaTime * 10.0f);     // 10.0f는 속도
                m_OcculudedObject[i].m_Renderer.materials[j].SetColor("_DiffuseColor", color);
            }
        }

        // Fades back at 6 × dt per frame, for example 0.3 to 0.367 with dt 0.016. An object counts
        // as done only when every material's alpha is at least 0.97.
        for (int i = m_RemoveOcculudedObject.Count - 1; i >= 0; --i)
        {
            int complete = 0;
            for (int j = 0; j < m_RemoveOcculudedObject[i].m_Renderer.materials.Length; j++)
            {
                Color color = m_RemoveOcculudedObject[i].m_Renderer.materials[j].GetColor("_DiffuseColor");
                color.a = Mathf.Lerp(color.a, 1.0f, Time.deltaTime * 6.0f);
                m_RemoveOcculudedObject[i].m_Renderer.materials[j].SetColor("_DiffuseColor", color);
                if (color.a >= 0.97f)
                {
                    complete++;
                }
            }
            // Once done, the original shared materials are put back if any were recorded, and the
            // object stops being tracked.
            if (complete >= m_RemoveOcculudedObject[i].m_Renderer.materials.Length)
            {
                Material[] oldMaterials;
                if (mOldMaterials.TryGetValue(m_RemoveOcculudedObject[i].m_Obj, out oldMaterials))
                {
                    m_RemoveOcculudedObject[i].m_Renderer.materials = oldMaterials;
                    mOldMaterials.Remove(m_RemoveOcculudedObject[i].m_Obj);
                }
                m_RemoveOcculudedObject.RemoveAt(i);
            }
        }

        m_WorldToUI = Camera.main.projectionMatrix * Camera.main.worldToCameraMatrix;
    }

    /// <summary>
    /// Each call fills in at most one missing piece and then returns false. If the character, DPad,
    /// controller and DPadMovePlayer are all missing, the first true comes on the fifth call.
    /// </summary>
    private bool AllSettingCheck()
    {
        if (m_gobjTarget == null)
        {
            return false;
        }

        // 폐지, 캐릭터 강제설정
        if (m_gobjCharacter == null)
        {
            m_gobjCharacter = m_gobjTarget;

            return false;
        }

        if (m_DPad == null)
        {
            m_DPad = (UI_DPad)SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.DPad );

            return false;
        }

        if (m_CharacterController == null)
        {

            Vector3 temp;

            // The rig's forward with Y dropped. It is normalised below, so a rig pointing (0,
            // 0.36, 0.93) gives horizontal direction (0, 0, 1).
            temp = m_tfCameraMove.forward;
            temp = new Vector3(temp.x, 0, m_tfCameraMove.forward.z);

            // 임시방편
            switch (PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].jobType)
            {
                case eCharacter.eWarrior:
                    m_CharacterController = PlayerManager.instance.m_MyCharScrObj.GetComponent<MyCharacterController>();
                    break;


                case eCharacter.eWizard:
                    m_CharacterController = PlayerManager.instance.m_MyCharScrObj.GetComponent<MyCharacterController>();
                    break;


                case eCharacter.eArcher:
                    m_CharacterController = PlayerManager.instance.m_MyCharScrObj.GetComponent<MyCharacterController>();
                    break;
            }

            switch (m_eCameraViewType)
            {
                case CAMERA_VIEW.eTARGETLOCK:
                    // First placement in target-lock: 5 units behind along the flattened forward
                    // and 3 up. With forward (0, 0, 1), the rig lands at character + (0, 3, −5).
                    temp = -temp.normalized * 5.0f;

                    temp.y = 3.0f;
                    m_tfCameraMove.position =  PlayerManager.instance.m_MyCharScrObj.transform.position + temp;
                    break;
                case CAMERA_VIEW.eQUATERVIEW:
                    // First placement in quarter view: 8 back and 5 up, for example character +
                    // (0, 5, −8).
                    temp = -temp.normalized * 8.0f;

                    temp.y = 5.0f;
                    m_tfCameraMove.position = PlayerManager.instance.m_MyCharScrObj.transform.position + temp;
                    break;
            }


            
            return false;
        }

        if (m_DPadMovePlayer == null)
        {
            m_DPadMovePlayer = m_CharacterController.GetComponent<DPadMovePlayer>();

            return false;
        }

        return true;
    }

    private void MovePosition()
    {
        MoveCameraView();
    }

    private void MoveCameraView()
    {
        float fDeltaTime = 0;

        // Frame time is capped at 1/30 s, so a slow frame cannot push the lerp factors much
        // further. At 10 fps the 0.1 s frame counts as 0.0333.
        if (Time.deltaTime > 0.033333f)
        {
            fDeltaTime = 0.033333f;
        }
        else
        {
            fDeltaTime = Time.deltaTime;
        }

        // While released, the timer stops at m_fMaxMoveTime; while held, it keeps counting.
        if (m_DPad.bPressed || m_fTimer < m_fMaxMoveTime)
        {
            m_fTimer += fDeltaTime;
        }

        if (m_DPad.bPressed)
        {
            m_fWantedHeight = m_CharacterController.transform.position.y + m_fHeight;
            // Fallback result: the rig keeps its X and Z and jumps to this height. It is used when
            // the quarter-view lerp below has not started yet.
            m_v3LerpPosition = new Vector3(m_tfCameraMove.position.x, m_fWantedHeight, m_tfCameraMove.position.z);

            m_v3MoveCameraPosition = m_CharacterController.transform.position;

            m_fDistance = m_fDistanceBackup;

            if (m_eCameraViewType == CAMERA_VIEW.eTARGETLOCK)
            {
                MoveTypeChange( MOVE_TYPE.eNONE);

                // Target-lock places the goal m_fDistance behind the character, on the side away
                // from the centre marker.
                Vector3 toCenter = m_CenterPosObj.transform.position - m_v3MoveCameraPosition;
                Vector3 newDir = toCenter.normalized;

                newDir.y = 0.0f;
                m_qnCurrentRotation = Quaternion.LookRotation(newDir);

                m_v3MoveCameraPosition -= m_qnCurrentRotation * Vector3.forward * m_fDistance;

                m_fWantedHeight = m_CharacterController.transform.position.y + m_fQuaterHeight;
            }

            // 다른건 이거 풀 필요 없다
            else if (m_eCameraViewType == CAMERA_VIEW.eQUATERVIEW)
            {
                // For example, with far distance 9.92, no zoom and direction (0, 0, 1), the goal
                // is the character minus 9.92 on Z, at the character's height plus 10.92.
                m_v3MoveCameraPosition -= m_CameraQuaterViewDir * (m_fFarDistance + m_CamZoomDist);
                m_fWantedHeight = m_CharacterController.transform.position.y + m_fQuaterHeight + m_CamZoomDist;
            }
            m_v3MoveCameraPosition = new Vector3(m_v3MoveCameraPosition.x, m_fWantedHeight, m_v3MoveCameraPosition.z);

            // Speed 때문에 쓰는거다
            if( m_fTimer > m_fStopMaxTime+m_fStopMaxTimeRevise)
            {
                if (m_eCameraViewType == CAMERA_VIEW.eTARGETLOCK || m_eCameraViewType == CAMERA_VIEW.eLOOKAT)
                {
                    // Catch-up grows 7 per second in either branch. At 30 fps that is about 0.233
                    // per frame.
                    m_fAddDistanceDamping += fDeltaTime * (m_fAddDistanceDampingAccelerationUP + m_fAddDistanceDampingAccelerationDown);
                }
                else if (m_eCameraViewType == CAMERA_VIEW.eQUATERVIEW)
                {
                    m_fAddDistanceDamping += fDeltaTime * 7.0f;
                }
            }
           
            // Target-lock and look-at lerp from the first held frame; quarter view waits until the
            // timer passes m_fStopMaxTime.
            if (m_fTimer > m_fStopMaxTime || m_eCameraViewType == CAMERA_VIEW.eTARGETLOCK || m_eCameraViewType == CAMERA_VIEW.eLOOKAT)
            {
                float fLerp = 1.0f;

                if (m_eCameraViewType == CAMERA_VIEW.eTARGETLOCK || m_eCameraViewType == CAMERA_VIEW.eLOOKAT)
                {
                    // The factor scales with how far the stick is pushed. For example, 2 × 0.0333
                    // × 1 × (0.5 + 0.5) ≈ 0.0667. Vector3.Lerp clamps factors above 1.
                    fLerp = m_fDistanceDamping * fDeltaTime * m_fAddDistanceDamping * (m_DPadMovePlayer.fLeftRightPercent + m_DPadMovePlayer.fUPDownPercent);
                }
                else if (m_eCameraViewType == CAMERA_VIEW.eQUATERVIEW)
                {
                    fLerp = m_fDistanceDamping * fDeltaTime * m_fAddDistanceDamping;
                }

                m_v3LerpPosition = Vector3.Lerp(m_tfCameraMove.position, m_v3MoveCameraPosition, fLerp);
            }

        }
        else
        {
            MoveTypeChange( MOVE_TYPE.eNONE);

            m_fWantedHeight = m_CharacterController.transform.position.y + m_fHeight;
            m_qnCurrentRotation = Quaternion.Euler(0.0f, m_tfCameraMove.eulerAngles.y, 0.0f);

            m_v3MoveCameraPosition = m_CharacterController.transform.position;

            // The distance eases back instead of snapping, so releasing the DPad produces no jump.
            m_fDistance = Mathf.Lerp(m_fDistance, m_fDistanceBackup, m_fDistanceDamping * fDeltaTime);
            if (m_eCameraViewType == CAMERA_VIEW.eTARGETLOCK)
            {
                Vector3 toCenter = m_CenterPosObj.transform.position - m_v3MoveCameraPosition;
                Vector3 newDir = toCenter.normalized;
                newDir.y = 0.0f;

                // A zero direction occurs when the marker sits on the character's vertical line.
                // Identity then places the goal m_fDistance along world −Z.
                if (newDir == Vector3.zero)
                {
                    m_qnCurrentRotation = Quaternion.identity;
                }
                else
                {
                    m_qnCurrentRotation = Quaternion.LookRotation(newDir);
                }

                m_v3MoveCameraPosition -= m_qnCurrentRotation * Vector3.forward * m_fDistance;

                m_fWantedHeight = m_CharacterController.transform.position.y + m_fQuaterHeight;
            }
            else if (m_eCameraViewType == CAMERA_VIEW.eQUATERVIEW)
            {
                m_v3MoveCameraPosition -= m_CameraQuaterViewDir * (m_fFarDistance + m_CamZoomDist);
                m_fWantedHeight = m_CharacterController.transform.position.y + m_fQuaterHeight + m_CamZoomDist;
            }

            m_v3MoveCameraPosition = new Vector3(m_v3MoveCameraPosition.x, m_fWantedHeight, m_v3MoveCameraPosition.z);

            // After release, stop damping rises by dt for the first 1.02 s, from 1 to about 2. It
            // then falls until 1.52 s, to about 1.5, but not below 0.5. After that, quarter view
            // raises m_fQuaterDamping toward 5, which takes 2 s at damping 2.
            if (m_fTimer < m_fStopMaxTime+1.0f)
            {
                m_fStopDamping += fDeltaTime;
            }
            else if (m_fTimer < m_fStopMaxTime + 1.5f)
            {
                if (m_fStopDamping > 0.5f)
                    m_fStopDamping -= fDeltaTime;
            }
            else if (m_eCameraViewType == CAMERA_VIEW.eQUATERVIEW)
            {
                if (m_fQuaterDamping < 5.0f)
                    m_fQuaterDamping += fDeltaTime * m_fDistanceDamping;
            }
            else
            {
                m_fQuaterDamping = 1.0f;
            }

            // For example, 2 × 0.0333 × 1.5 × 1 = 0.1, so the rig closes 10% of the gap per frame.
            float fLerp = m_fDistanceDamping * fDeltaTime * m_fStopDamping * m_fQuaterDamping;

            m_v3LerpPosition = Vector3.Lerp(m_tfCameraMove.position, m_v3MoveCameraPosition, fLerp);

        }

        m_tfCameraMove.position = m_v3LerpPosition;

        if (m_eCameraViewType == CAMERA_VIEW.eTARGETLOCK)
        {
            // Target-lock turns instantly to face the marker, raised by the look-at height.
            Quaternion look = Quaternion.LookRotation(m_CenterPosObj.transform.position + (Vector3.up * m_LookatHeight) - m_tfCameraMove.position);

            Vector3 vecLook = look.eulerAngles;

            m_tfCameraMove.transform.localEulerAngles = new Vector3(vecLook.x, vecLook.y, vecLook.z);
            // The field of view eases toward the mode's value at 4.5 × dt per frame, about 15% of
            // the gap at 30 fps.
            Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, m_fQuaterFov, fDeltaTime * 4.5f);

        }
        else if (m_eCameraViewType == CAMERA_VIEW.eQUATERVIEW)
        {
            // Aims from the goal position rather than the current rig position, then slerps about
            // 15% per frame at 30 fps, so the rig turns toward the view it will settle into.
            Quaternion look = Quaternion.LookRotation(m_CharacterController.transform.position + (Vector3.up * m_LookatHeight) - m_v3MoveCameraPosition);
            look = Quaternion.Slerp( m_tfCameraMove.transform.rotation, look, fDeltaTime * 4.5f );
            Vector3 vecLook = look.eulerAngles;

            m_tfCameraMove.transform.localEulerAngles = new Vector3(vecLook.x, vecLook.y, vecLook.z);
            Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, m_fQuaterFov, fDeltaTime * 4.5f);
        }

        // Keeps this camera's own rotation at zero, so the rig alone decides where it looks.
        transform.localEulerAngles = Vector3.zero;

        // Runs after the rig has moved, so the occlusion ray ends at this frame's camera position.
        CameraExceptionProcess();
    }

    /// <summary>
    /// 카메라 이동종류에 따른 변경 UP DOWN 같은 
    /// </summary>
    /// <param name="p_eMoveType"></param>
    public void MoveTypeChange( MOVE_TYPE p_eMoveType )
    {
        // Setting the same type again changes nothing, so repeated calls with eNONE do not keep
        // resetting the timer.
        if( m_eMoveType == p_eMoveType )
        {
            return;
        }

        // Each listed previous type resets the same two fields, so any real change among them
        // restarts the catch-up schedule.
        switch( m_eMoveType )
        {
            case MOVE_TYPE.eNONE: m_fTimer = 0.0f; m_fAddDistanceDamping = 1.0f;break;
            case MOVE_TYPE.eUP: m_fTimer = 0.0f; m_fAddDistanceDamping = 1.0f; break;
            case MOVE_TYPE.eDOWN: m_fTimer = 0.0f; m_fAddDistanceDamping = 1.0f; break;
            case MOVE_TYPE.eLEFT_RIGHT: m_fTimer = 0.0f; m_fAddDistanceDamping = 1.0f; break;
        }

        m_eMoveType = p_eMoveType;
    }

    /// <summary>
    /// 카메라 뷰 변경
    /// </summary>
    public void CameraViewChange(CAMERA_VIEW p_eCameraViewType)
    {
        // Unlike ChangeCameraMode, this does not record the previous view, so RollBackCameraMode
        // will not return here.
        m_eCameraViewType = p_eCameraViewType;
        m_fTimer = 0.0f;
        m_fAddDistanceDamping = 1.0f;
        m_fStopDamping = 1.0f;
    }

    /// <summary>
    /// 카메라 애니메이터 컨트롤러를 변경.
    /// </summary>
    /// <param name="p_strName"></param>
    public void CameraAnimatorControllerChange( string p_strName )
    {
        // Ignored while a skill cut scene plays. Zero-length crossfades to C_None and then to "C_"
        // + name restart the state even if it is already playing. For example, "Intro" plays
        // C_Intro and stores "Intro".
        if (CinemaSceneManager.instance.m_bSkillCutScenePlaying) return;

        effCamStateName = p_strName;
		m_bCameraAnimationPlay = true;
		m_atCameraAnimator.CrossFade( "C_None", 0f );
        m_atCameraAnimator.CrossFade("C_" + p_strName , 0f);
        m_atCameraAnimator.enabled = true;
    }

    public void CameraAnimatorInit()
    {
        // Also sets the flag that lets LateUpdate re-enable the animator after it has been turned
        // off.
        if (CinemaSceneManager.instance.m_bSkillCutScenePlaying) return;

        effCamStateName = "C_None";
        m_atCameraAnimator.CrossFade("C_None", 0f);
        m_atCameraAnimator.enabled = true;
        m_bCameraAnimationFlag = true;
    }

    public void CameraAnimationPause(float time)
    {
        // A time of 0 leaves the animator running; Update still calls resume on its next pass.
        m_fPauseTimer = time;

        if (time != 0.0f)
        {
            m_atCameraAnimator.speed = 0.0f;
        }
    }

    public void CameraAnimationResume()
    {
        m_atCameraAnimator.speed = 1.0f;
    }

    /// <summary>
    /// Clears the flag too, so LateUpdate will not restart the animator until CameraAnimatorInit
    /// runs again.
    /// </summary>
    public void CameraAnimationEnd()
    {
        m_atCameraAnimator.enabled = false;
        m_bCameraAnimationPlay = false;
        m_bCameraAnimationFlag = false;
    }

    private bool CameraExceptionProcess()
    {
        // In quarter view the ray starts at the look-at height; other views start 1 unit above the
        // character.
        float AdjustValue = 1f;

        switch( m_eCameraViewType )
        {
            case CAMERA_VIEW.eQUATERVIEW:
                AdjustValue = m_LookatHeight;
                break;
        }

        m_v3CameraExceptionStartPosition.x = m_gobjCharacter.transform.position.x;
        m_v3CameraExceptionStartPosition.y = m_gobjCharacter.transform.position.y + AdjustValue;
        m_v3CameraExceptionStartPosition.z = m_gobjCharacter.transform.position.z;
        
        m_v3CameraExceptionEndPosition = m_ThisCam.position;
        m_rayCameraExceptionProcess.origin = m_v3CameraExceptionStartPosition;
        m_rayCameraExceptionProcess.direction = m_v3CameraExceptionEndPosition - m_v3CameraExceptionStartPosition;

        // The ray starts at the character (raised by the look-at height in quarter view) and
        // points at the camera, and it reaches as far as the camera itself. Only colliders on the
        // "Occlude" layer are hit; a missing layer name makes the
        // mask 1 << -1.
        RaycastHit[] chcCharacterController = Physics.RaycastAll(m_rayCameraExceptionProcess, Vector3.Distance(m_v3CameraExceptionStartPosition, m_v3CameraExceptionEndPosition), 1 << LayerMask.NameToLayer("Occlude"));

        // Hits without a Renderer are ignored. Hits already fading out are left alone.
        if (chcCharacterController != null && chcCharacterController.Length > 0)
        {
            for (int i = 0; i < chcCharacterController.Length; i++)
            {
                if( chcCharacterController[i].collider.gameObject.GetComponent<Renderer>() == null )
                {
                    continue;
                }

                bool NotExist = true;
                for (int j = 0; j < m_OcculudedObject.Count; j++)
                {
                    if (m_OcculudedObject[j].m_Obj == chcCharacterController[i].collider.gameObject)
                    {
                        NotExist = false;
                        break;
                    }
                }
                if (NotExist)
                {
                    // An object still fading back is moved back to the fade-out list. Its fade
                    // resumes from its current alpha without a second shader swap or material
                    // record.
                    bool exist = false;
                    for(int j=0; j<m_RemoveOcculudedObject.Count;j++)
                    {
                        if(chcCharacterController[i].collider.gameObject == m_RemoveOcculudedObject[j].m_Obj)
                        {
                            m_OcculudedObject.Add(m_RemoveOcculudedObject[j]);
                            m_RemoveOcculudedObject.RemoveAt(j);
                            exist = true;
                            break;

                        }
                    }
                    if(!exist)
                    {
                        m_OcculudedObject.Add(new OcculudedObject(chcCharacterController[i].collider.gameObject, chcCharacterController[i].collider.gameObject.GetComponent<Renderer>()));

                        // Only the first material's shader is tested, but the loop swaps the
                        // shader on every material slot. A renderer matching none of the three
                        // names keeps its shaders, while the fade loops still write _DiffuseColor.
                        if (m_OcculudedObject[m_OcculudedObject.Count - 1].m_Renderer.sharedMaterial.shader.name.Equals("Blame/Background"))
                        {
                            // The shared materials are recorded before materials is read. Reading
                            // materials gives the renderer its own copies, and the recorded
                            // originals are what the fade-in restores.
                            mOldMaterials[m_OcculudedObject[m_OcculudedObject.Count - 1].m_Obj] = m_OcculudedObject[m_OcculudedObject.Count - 1].m_Renderer.sharedMaterials;
                            for (int k = 0; k < m_OcculudedObject[m_OcculudedObject.Count - 1].m_Renderer.materials.Length; k++)
                            {
                                Color color = m_OcculudedObject[m_OcculudedObject.Count - 1].m_Renderer.materials[k].GetColor("_DiffuseColor");
                                m_OcculudedObject[m_OcculudedObject.Count - 1].m_Renderer.materials[k].shader = TransparencyShader;
                                m_OcculudedObject[m_OcculudedObject.Count - 1].m_Renderer.materials[k].SetColor("_DiffuseColor", color);
                            }
                        }
                        else if (m_OcculudedObject[m_OcculudedObject.Count - 1].m_Renderer.sharedMaterial.shader.name.Equals("Transparent/Cutout/Diffuse Double sided"))
                        {
                            mOldMaterials[m_OcculudedObject[m_OcculudedObject.Count - 1].m_Obj] = m_OcculudedObject[m_OcculudedObject.Count - 1].m_Renderer.sharedMaterials;
                            for (int k = 0; k < m_OcculudedObject[m_OcculudedObject.Count - 1].m_Renderer.materials.Length; k++)
                            {
                                // The cutout shaders keep their colour in _Color. It is copied
                                // into _DiffuseColor of the new shader because the fade loops read
                                // and write only _DiffuseColor.
                                Color color = m_OcculudedObject[m_OcculudedObject.Count - 1].m_Renderer.materials[k].GetColor("_Color");
                                m_OcculudedObject[m_OcculudedObject.Count - 1].m_Renderer.materials[k].shader = TransparencyShader2;
                                m_OcculudedObject[m_OcculudedObject.Count - 1].m_Renderer.materials[k].SetColor("_DiffuseColor", color);
                            }
                        }
                        else if (m_OcculudedObject[m_OcculudedObject.Count - 1].m_Renderer.sharedMaterial.shader.name.Equals("Transparent/Cutout/Diffuse"))
                        {
                            mOldMaterials[m_OcculudedObject[m_OcculudedObject.Count - 1].m_Obj] = m_OcculudedObject[m_OcculudedObject.Count - 1].m_Renderer.sharedMaterials;
                            for (int k = 0; k < m_OcculudedObject[m_OcculudedObject.Count - 1].m_Renderer.materials.Length; k++)
                            {
                                Color color = m_OcculudedObject[m_OcculudedObject.Count - 1].m_Renderer.materials[k].GetColor("_Color");
                                m_OcculudedObject[m_OcculudedObject.Count - 1].m_Renderer.materials[k].shader = TransparencyShader3;
                                m_OcculudedObject[m_OcculudedObject.Count - 1].m_Renderer.materials[k].SetColor("_DiffuseColor", color);
                            }
                        }
                    }
                }
            }
        }
        // Second pass: any tracked object not hit this frame starts fading back. Here Exist stays
        // true when no current hit matches the object.
        for (int i = m_OcculudedObject.Count - 1; i >= 0; --i)
        {
            bool Exist = true;
            if (chcCharacterController != null && chcCharacterController.Length > 0)
            {
                for (int j = 0; j < chcCharacterController.Length; j++)
                {
                    if (m_OcculudedObject[i].m_Obj == chcCharacterController[j].collider.gameObject)
                    {
                        Exist = false;
                        break;
                    }
                }
            }
            if (Exist)
            {
                bool NotExist = true;
                for(int j=0; j<m_RemoveOcculudedObject.Count;j++)
                {
                    if(m_OcculudedObject[i]==m_RemoveOcculudedObject[j])
                    {
                        NotExist = false;
                        break;
                    }
                }
                if (NotExist)
                {
                    m_RemoveOcculudedObject.Add(m_OcculudedObject[i]);
                    m_OcculudedObject.RemoveAt(i);
                }
            }
        }
        return true;
    }

	/////////////////////////////////////////////////////////////////////
	// 가변카메라..
	/////////////////////////////////////////////////////////////////////
	
	/// <summary>
	/// Focuses the on.
	/// </summary>
	/// <param name="p_Position">Position.</param>
	public void TargetFocusOn( Vector3 p_Position )
	{
		// Records the current view as the one to roll back to, resets every damper and the timer,
		// then sets the focus flag after ChangeCameraMode has cleared it.
		ChangeCameraMode(CAMERA_VIEW.eLOOKAT);
		m_fAddDistanceDamping = 1.0f;
		m_fStopDamping = 1.0f;
		m_fQuaterDamping = 1.0f;
		m_fTimer = 0.0f;
		
		m_bFocusOn = true;
	}

	// 타겟 포커싱 종료....
	/// <summary>
	/// Focuses the off.
	/// </summary>
	private void TargetFocusOff()
	{
		// Snaps the centre marker to the local player's object and points the target back at the
		// character before restoring the previous view.
		m_CenterPosObj.transform.position = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase.m_MyObj.transform.position;
		m_gobjTarget = m_gobjCharacter;
		
		ChangeCameraMode(m_ePreCameraViewType);
		m_fAddDistanceDamping = 1.0f;
		m_fStopDamping = 1.0f;
		m_fQuaterDamping = 1.0f;
		m_fTimer = 0.0f;
	}


	
	/// <summary>
	/// Maps angles above 180 into the negative range. For example, 350 becomes −10, 180 stays 180,
	/// and negatives pass through unchanged.
	/// </summary>
	private Vector3 ChangeLocalAngle(Vector3 p_v3Angles)
	{
		if (p_v3Angles.x > 180.0f)
			p_v3Angles.x = p_v3Angles.x - 360.0f;
		
		if (p_v3Angles.y > 180.0f)
			p_v3Angles.y = p_v3Angles.y - 360.0f;
		
		if (p_v3Angles.z > 180.0f)
			p_v3Angles.z = p_v3Angles.z - 360.0f;
		
		return p_v3Angles;
	}
	
	private float ChangeLocalAngle(float p_fAngle)
	{
		if (p_fAngle > 180.0f)
			p_fAngle -= 360.0f;
		
		return p_fAngle;
	}
	
	/// <summary>
	/// Changes the camera mode.
	/// </summary>
	/// <param name="p_CameraMode">P_ camera mode.</param>
	public void ChangeCameraMode(CAMERA_VIEW p_CameraMode)
	{
		// The previous view is recorded unless the switch is to eNONE while focus is on, so
		// clearing the view during a focus keeps the view to return to.
		if (p_CameraMode != CAMERA_VIEW.eNONE
            || !m_bFocusOn)
		{
			m_ePreCameraViewType = m_eCameraViewType;
		}
		m_eCameraViewType = p_CameraMode;
		m_bFocusOn = false;
	}

    public void RollBackCameraMode()
    {
        // The previous view becomes the one just left, so two calls in a row toggle. For example,
        // quarter to look-at and back to quarter leaves look-at as the previous view.
        ChangeCameraMode(m_ePreCameraViewType);
    }

    public void RollBackCameraDistMode()
    {
        ChangeQuaterViewMode(m_ePreCameraDistMode);
    }

    /// <summary>
    /// 타겟뷰로 변경함...
    /// </summary>
    public void ChangeTargetLookViewMode()
    {
        // Applies the eRAID row without saving or recording it. In target-lock that gives a
        // distance of 0.9 × 8 = 7.2, a height of 3.2, a field of view of 50 and a look-at height
        // of 0.
        CAME_DIST_MODE mode = CAME_DIST_MODE.eRAID;
        this.ChangeCameraValue( m_QuaterViewCameraModeValue[(int)mode].x,
                                m_QuaterViewCameraModeValue[(int)mode].y,
                                m_QuaterViewCameraModeValue[(int)mode].z,
                                m_QuaterViewCameraModeValue[(int)mode].w );
    }

    /// <summary>
    /// 쿼터뷰 카메라 설정...
    /// </summary>
    /// <param name="p_eMode"></param>
    public void ChangeQuaterViewMode( CAME_DIST_MODE p_eMode )
    {
        this.ChangeCameraValue( m_QuaterViewCameraModeValue[(int)p_eMode].x,
                                m_QuaterViewCameraModeValue[(int)p_eMode].y,
                                m_QuaterViewCameraModeValue[(int)p_eMode].z,
                                m_QuaterViewCameraModeValue[(int)p_eMode].w );
    }

	
	//////////////////////////////////////
	/// <summary>
	/// Changes the camera value.
	/// </summary>
	/// <param name="p_fDist">P_f dist.</param>
	/// <param name="p_fHeight">P_f height.</param>
	/// <param name="p_fFov">P_f fov.</param>
	public void ChangeCameraValue(float p_fDist, float p_fHeight, float p_fFov,float p_fQuarterDamping)
	{
		// Only target-lock and quarter view take the values; any other view leaves every field
		// unchanged. In quarter view, eRAID_NEAR gives 2.2 × 8 = 17.6, 2.26 × 7 = 15.82, a field
		// of view of 0.745 × 50 = 37.25 and a look-at height of 0.27.
		switch (m_eCameraViewType)
		{
		case CAMERA_VIEW.eTARGETLOCK:
		    m_fDistance = 8.0f * p_fDist;
		    m_fDistanceBackup = m_fDistance;
		    // Target-lock takes the height factor as is, not scaled by 7 as quarter view does.
		    m_fQuaterHeight = p_fHeight;
			m_LookatHeight = p_fQuarterDamping;
		    m_fQuaterFov = 50.0f * p_fFov;
		    break;
		case CAMERA_VIEW.eQUATERVIEW:
		    m_fFarDistance = 8.0f * p_fDist;
		    m_fQuaterHeight = 7.0f * p_fHeight;
		    m_LookatHeight = p_fQuarterDamping;
		    
		    m_fQuaterFov = 50.0f * p_fFov;
			// Resets the idle quarter-view multiplier, so a mode change restarts its climb toward
			// 5.
			m_fQuaterDamping = 1.0f;
			break;
		}
	}

	// 현재 카메라 뷰 모드값 리턴
	/// <summary>
	/// Gets the camera mode.
	/// </summary>
	/// <returns>The camera mode.</returns>
	public CAMERA_VIEW GetCameraMode()
	{
		return m_eCameraViewType;
	}

    public void SetCameraViewMode(CAMERA_VIEW viewMode)
    {
        // Sets the view without recording the previous one or resetting the timer and dampers.
        m_eCameraViewType = viewMode;
    }

    /// <summary>
    /// 타겟을 반환.
    /// </summary>
    public GameObject gobjTarget
    {
        get { return this.m_gobjTarget; }
        set { this.m_gobjTarget = value; }
    }

    /// <summary>
    /// 타이머
    /// </summary>
    public float fTimer
    {
        get { return this.m_fTimer; }
        // Setting this restarts or skips parts of the press and release schedules in
        // MoveCameraView.
        set { this.m_fTimer = value; }
    }

    /// <summary>
    /// 카메라 애니메이션의 상태값을 쿼리 및 수정.
    /// </summary>
    public string effCamStateName
    {
        get { return this.m_EffCamAnimatorStateName; }
        set { this.m_EffCamAnimatorStateName = value; }
    }

    public void SetLookForward()
    {
        m_v3CharacterForward = m_gobjCharacter.transform.forward;
        m_v3CharacterRight = m_gobjCharacter.transform.right;

        // Compares the direction from rig to character with the character's right. For a character
        // at the origin facing +Z with the rig at (−5, 0, 0), angle1 is 0 and angle2 is 180, so
        // the result is LEFT. A rig straight behind gives equal angles and NONE.
        float angle1 = Vector3.Angle(m_v3CharacterRight, m_gobjCharacter.transform.position - m_tfCameraMove.position);
        float angle2 = Vector3.Angle(-m_v3CharacterRight, m_gobjCharacter.transform.position - m_tfCameraMove.position);

        if( angle1 < angle2 )
            m_eCameraRotation = eROTATION.LEFT;
        else if( angle2 < angle1 )
            m_eCameraRotation = eROTATION.RIGTH;
        else if( angle1 == angle2 )
            m_eCameraRotation = eROTATION.NONE;
    }

    Vector3 m_v3CharacterForward = Vector3.zero;
    Vector3 m_v3CharacterRight = Vector3.zero;
    eROTATION m_eCameraRotation = eROTATION.NONE;
    /// <summary>
    /// Degrees the rig orbits per frame while PageUp or PageDown is held in Cheat.
    /// </summary>
    float m_fCameraRotationSpeed = 8.0f;

    private void Cheat()
    {
        if( Input.GetKey( KeyCode.PageUp ) )
        {
            // The orbit is per frame, not per second, so its speed follows the frame rate.
            m_tfCameraMove.RotateAround( m_gobjCharacter.transform.position, Vector3.up, -m_fCameraRotationSpeed );
        }
        else if( Input.GetKey( KeyCode.PageDown ) )
        {
            m_tfCameraMove.RotateAround( m_gobjCharacter.transform.position, Vector3.up, m_fCameraRotationSpeed );
        }

        if(Input.GetKeyDown(KeyCode.Comma))
        {
            m_bEtCamMove = true;
            m_prePosCamMove = m_tfCameraMove.position;
        }

        if( Input.GetKeyDown( KeyCode.Keypad0 ) )
        {
            // Hands the camera to the first summon that has hit points, is not flagged dead and
            // has an equip index of 0 or more, then cycles the PvP distance mode.
            if( NpcManager.instance.m_PlayerSummonObjs != null )
            {
                for( int iIndex = 0; iIndex < NpcManager.instance.m_PlayerSummonObjs.Count; ++iIndex )
                {
                    if( NpcManager.instance.m_PlayerSummonObjs[iIndex].damageCalculationData.fCURRENT_HIT_POINT > 0 &&
                        NpcManager.instance.m_PlayerSummonObjs[iIndex].m_CharAi.GetNpcProp().Summon_Check_Die == false &&
                        NpcManager.instance.m_PlayerSummonObjs[iIndex].m_CharAi.GetNpcProp().Summon_EquipIndex > -1 )
                    {
                        m_CharacterController = NpcManager.instance.m_PlayerSummonObjs[iIndex].GetComponent<MyCharacterController>();
                        this.ChangePvpCamera();
                        return;
                    }
                }
            }
        }
    }

    private void CheatFirst()
    {
        if( Input.GetKeyDown( KeyCode.Alpha1 ) )
        {
        }
        if( Input.GetKeyDown( KeyCode.Alpha2 ) )
        {
        }

        // Only these four views take keyboard movement, and only once AllSettingCheck passes.
        if( ( m_eCameraViewType == CAMERA_VIEW.eCHARACTER ||
            m_eCameraViewType == CAMERA_VIEW.eTARGETLOCK ||
            m_eCameraViewType == CAMERA_VIEW.eQUATERVIEW ||
            m_eCameraViewType == CAMERA_VIEW.eLOOKAT ) )
        {
            if( !AllSettingCheck() )
            {
                return;
            }

            m_v2TempMove = Vector2.zero;

			// Each arrow adds 0.2083 on its axis. For example, Up + Right gives (0.2083, 0.2083),
			// and opposite arrows cancel to zero.
			if ( Input.GetKey(KeyCode.UpArrow) )  {m_v2TempMove += new Vector2(0.0f, 0.2083f); } 
			if ( Input.GetKey(KeyCode.LeftArrow) )   { m_v2TempMove -= new Vector2(0.2083f, 0.0f); } 
			if ( Input.GetKey(KeyCode.DownArrow) )   { m_v2TempMove -= new Vector2(0.0f, 0.2083f); } 
			if ( Input.GetKey(KeyCode.RightArrow) )   { m_v2TempMove += new Vector2(0.2083f, 0.0f); }
			
                m_DPadMovePlayer.v2TempMove = m_v2TempMove;
                m_v2DPadDirection = m_v2TempMove;

            if (m_v2DPadDirection != Vector2.zero)
            {
                // PressMove is called only when the pressed state changes, not on every frame a
                // key is held.
                if (!m_bPress)
                {
                    m_bPress = true;
                    m_CharacterController.PressMove(m_bPress);
                }
            }
            else
            {
                if (m_bPress)
                {
                    m_bPress = false;
                    m_CharacterController.PressMove(m_bPress);
                }
            }
        }
    }

    public int GetCameraViewMode(string Filename)
    {
        // The default depends on the game mode: ePVP_NEAR in non-sync PvP, eRAID_NEAR in raid,
        // eMIDDLE otherwise. It is written to the key on first read.
        CAME_DIST_MODE defaultMode = CAME_DIST_MODE.ePVP_NEAR;

        if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eNONSYNC_PVP)
        {
            defaultMode = CAME_DIST_MODE.ePVP_NEAR;
        }
        else if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_RAID)
        {
            defaultMode = CAME_DIST_MODE.eRAID_NEAR;
        }
        else
        {
            defaultMode = CAME_DIST_MODE.eMIDDLE;
        }
        // 파일으 쎄이브되있지 않으면.
        if( !PlayerPrefs.HasKey( Filename ) )
        {
            PlayerPrefs.SetInt( Filename, (int)defaultMode );
            return (int)defaultMode;
        }

        // The stored integer is returned as is, whichever mode group wrote it.
        return PlayerPrefs.GetInt( Filename );
    }

}
