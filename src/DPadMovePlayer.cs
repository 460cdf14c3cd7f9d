/*
 * Turns on-screen pad input into the character's facing and movement every frame, and reports that
 * movement to the server on a throttled schedule. Update calls UpdateRun only after
 * AllSettingCheck returns true. AllSettingCheck fetches one missing reference per call and returns
 * false each time, so setup takes several frames. UpdateRun reads the pad, or the v2TempMove
 * override, turns the character relative to the camera yaw, and calls Move with a speed scaled
 * from the player's damage calculation data. Two countdowns, m_flastSendMove and m_HeartBeatMove,
 * decide when a move request or a periodic heartbeat request is sent.
 */
using UnityEngine;

public class DPadMovePlayer : MonoBehaviour {

    public GameObject m_gobjTarget;
    public UI_DPad m_DPad;

    Vector2 m_v2DPadDirection;
    Vector2 m_v2DPadDirectionNormalized;

    MyCharacterController m_CharacterController;

    public float m_f3DCameraRotationX = 21.39f;
    float m_f3DCameraRotationY;

    float m_fDPadRotationY;
    float m_fCharacterRotationY;
    /// <summary>
    /// Camera yaw folded into -180..180, used to turn pad input into a world direction.
    /// GetDpadDirToCharDir reads it too, so it holds whatever the last moving frame of UpdateRun
    /// stored.
    /// </summary>
    float m_fCharacterMoveRotationY;

    Vector3 m_v3CharacterRotation;

    Quaternion m_qnRotation;

    Vector3 m_v3MovePosition;

    public float m_fLeftRightMoveSpeed = 2.5f;
    public float m_fAllMoveSpeed = 3.5f;

    CapsuleCollider m_Collider;

    KSAnimation m_KSAnimation;

    /// <summary>
    /// Blend weights derived from the pad angle in UpdateRun; the two always sum to 1.
    /// </summary>
    float m_fUPDownPercent;
    float m_fLeftRightPercent;

    /// <summary>
    /// Facing on the XZ plane recorded after each online moving frame, compared against the next
    /// frame's facing to detect sharp turns.
    /// </summary>
    Vector2 m_lastDir = Vector3.zero;

    public bool m_bDPad = true;
    public bool m_bMovePositionCheck = false;

    CameraManager m_CameraManager;
    Transform m_tfCameraMove;

	CharacterBase m_charObject;

    /// <summary>
    /// Seconds until the next heartbeat request; reloaded with HEART_BIT_DELAY each time it fires.
    /// </summary>
    float m_HeartBeatMove    = NetworkManager.HEART_BIT_DELAY;
    /// <summary>
    /// Seconds until a move request may be sent again. Starting at 0 means the first moving frame
    /// pushes it below zero and sends at once.
    /// </summary>
    float m_flastSendMove = 0.0f;

    /// <summary>
    /// When nonzero, replaces the pad direction in UpdateRun even if m_bDPad is false; set it back
    /// to zero to hand control back to the pad.
    /// </summary>
    Vector2 m_v2TempMove;

    void Awake()
    {
        m_charObject = GetComponent<CharacterBase>();
    }

    void Start() {

    }

    /// <summary>
    /// Clears the stored direction so GetDpadNorlized does not report a stale direction while the
    /// component is disabled.
    /// </summary>
    void OnDisable()
    {
        m_v2DPadDirectionNormalized = Vector2.zero;
    }

    void Update() {
        if (m_DPad == null)
        {
            return;
        }

        if (AllSettingCheck() == false)
        {
            return;
        }

        UpdateRun();
    }

    /// <summary>
    /// Update returns early while m_DPad is null, so this AllSettingCheck call is what fetches the
    /// pad from the scene and lets Update proceed on a later frame.
    /// </summary>
    void LateUpdate()
    {
        if (AllSettingCheck() == false)
        {
            return;
        }
    }

    /// <summary>
    /// Only drops references. Because AllSettingCheck returns false while m_gobjTarget is null,
    /// updates stop doing work until a target is assigned again.
    /// </summary>
    public void DestroyDpadMovePlayer()
    {
        if (m_gobjTarget != null) m_gobjTarget = null;
        if (m_DPad != null) m_DPad = null;
        if (m_CharacterController != null) m_CharacterController = null;
        if (m_KSAnimation != null) m_KSAnimation = null;
        if (m_CameraManager != null) m_CameraManager = null;
        if (m_tfCameraMove != null) m_tfCameraMove = null;
        if (m_charObject != null) m_charObject = null;
    }

    /// <summary>
    /// Set in UpdateRun before the motion-state checks, so it reflects input even on frames where
    /// running is refused.
    /// </summary>
    public Vector2 GetDpadNorlized()
    {
        return m_v2DPadDirectionNormalized;
    }

    /// <summary>
    /// Uses the same rotation as UpdateRun. Example: yaw 90 and pad (0,1) rotate by -90 about Z to
    /// (1,0), which UpdateRun maps to world +X.
    /// </summary>
    public Vector3 GetDpadDirToCharDir()
    {
        m_qnRotation = Quaternion.AngleAxis(-m_fCharacterMoveRotationY, Vector3.forward);
        return m_qnRotation * GetDpadNorlized();
    }

    /// <summary>
    /// Also caches the pad angle and camera yaw in fields that UpdateRun reads right after this
    /// call, so it must run before the percent and direction math.
    /// </summary>
    public Quaternion GetCharRotationByDpad()
    {
        m_f3DCameraRotationY = m_tfCameraMove.transform.localEulerAngles.y;
        // Atan2(x, y) measures clockwise from pad-up: (1,0) gives 90, (0,-1) gives 180, (-1,0)
        // gives -90.
        m_fDPadRotationY = Mathf.Atan2(m_v2DPadDirectionNormalized.x, m_v2DPadDirectionNormalized.y) * Mathf.Rad2Deg;
        m_fCharacterRotationY = m_fDPadRotationY + m_f3DCameraRotationY;

        m_v3CharacterRotation = new Vector3(m_CharacterController.transform.rotation.x, m_fCharacterRotationY, m_CharacterController.transform.rotation.z);

        return Quaternion.Euler(m_v3CharacterRotation);
    }

    public void UpdateRun()
    {
		m_bMovePositionCheck = false;

        // Decrements only while non-negative, so the countdown settles just below zero and a
        // pending send waits for the next moving frame.
        if (m_flastSendMove >= 0.0f)
        {
            m_flastSendMove -= Time.deltaTime;
        }

        // 카메라 고정일때 캐릭터 이동을 막기 처리.
        if (SceneManager.instance.GetCurGameMode() != SceneManager.eGAMEMODE.eMODE_FREEFIGHT
            && EventTriggerManager.instance.m_cameraManager != null
            && EventTriggerManager.instance.m_cameraManager.GetCameraMode() == CameraManager.CAMERA_VIEW.eFIXVIEW)
        {
            // Returning here also skips the heartbeat block at the end, so a fixed camera outside
            // free-fight sends nothing from this component.
            return;
        }

        // With the pad off, the previous direction is kept unless v2TempMove overrides it.
        if (m_bDPad == true)
        {
            m_v2DPadDirection = m_DPad.GetDirection();
        }

        if (m_v2TempMove != Vector2.zero)
            m_v2DPadDirection = m_v2TempMove;

        if (m_v2DPadDirection != Vector2.zero)
        {
            m_v2DPadDirectionNormalized = m_v2DPadDirection.normalized;
        }
        else
        {
            m_v2DPadDirectionNormalized = Vector2.zero;
        }

        // Without motion cancel, movement is refused when the state machine rejects running or a
        // combo is active. These returns also skip the heartbeat block.
        if (m_charObject.m_bMotionCancel == false)
        {
            if (!m_charObject.CheckMontionStateChange(MOTION_STATE.eMOTION_RUN, null))
            {
                return;
            }

            if (m_CharacterController.m_AtkComboTree != eATTACKCOMBO_TREE.NONE)
            {
                return;
            }
        }

        // Passed to StopRun by the heartbeat: eHEARTBEAT while there is input, eCHECK when idle.
        eMoveType eSendType = eMoveType.eCHECK;

        // 에피넬 춤 버그 처리. 춤 추는 중 조이스틱 입력시 멈출때 애니멀이션 방지.
        if (m_v2DPadDirectionNormalized != Vector2.zero)
        {
            eSendType = eMoveType.eHEARTBEAT;
            m_bMovePositionCheck = true;

            // With motion cancel active, any running combo is ended before movement takes over.
            if (m_charObject.m_bMotionCancel == true)
            {
                m_CharacterController.SetAttackCombo_End();
            }

            // 9월 13일 에읿넬 버그 수정. 자동 타이틀에서 처리하게 되면 빙글빙글 쌩쌩 돈다.
            if (((AutoAI)m_charObject.m_CharAi).CheckMontionStateChange() == true)
            {
                if (((AutoAI)m_charObject.m_CharAi).GetAutoPlayState() == AutoAI.eAutoProcessState.ePlay)
                {
                    ((AutoAI)m_charObject.m_CharAi).SetAutoPlayState(AutoAI.eAutoProcessState.eReady);
                }

                ((AutoAI)m_charObject.m_CharAi).StopAutoPlay();
            }

            // 항상 조이스틱 입력받은 값대로 캐릭터 이동.
            m_CharacterController.transform.rotation = GetCharRotationByDpad();

            // Splits the pad angle into side and forward weights. For example, 30 gives LR 0.333
            // and UD 0.667, 135 gives UD 0.5 and LR 0.5, -150 gives UD 0.667 and LR 0.333. Exactly
            // 0 falls into the else branch and gives LR 0 and UD 1.
            if (m_fDPadRotationY > 0)
            {
                if (m_fDPadRotationY < 90)
                {
                    m_fLeftRightPercent = m_fDPadRotationY / 90;
                    m_fUPDownPercent = 1 - m_fLeftRightPercent;
                }

                else
                {
                    m_fUPDownPercent = (m_fDPadRotationY - 90) / 90;
                    m_fLeftRightPercent = 1 - m_fUPDownPercent;
                }
            }

            else
            {
                if (m_fDPadRotationY > -90)
                {
                    m_fLeftRightPercent = (-m_fDPadRotationY) / 90;
                    m_fUPDownPercent = 1 - m_fLeftRightPercent;
                }

                else
                {
                    m_fUPDownPercent = (-(m_fDPadRotationY + 90)) / 90;
                    m_fLeftRightPercent = 1 - m_fUPDownPercent;
                }
            }

            m_fCharacterMoveRotationY = m_f3DCameraRotationY;

            // localEulerAngles.y lies in 0..360, so 270 becomes -90.
            if (m_f3DCameraRotationY > 180)
            {
                m_fCharacterMoveRotationY -= 360;
            }

            m_qnRotation = Quaternion.AngleAxis(-m_fCharacterMoveRotationY, Vector3.forward);

            Vector3 dpadVec = m_qnRotation * m_v2DPadDirection.normalized;

            // Speed is a base value raised by the percent options. Example: fTOTAL_MOVESPEED_ADD 5
            // with options summing to 20 gives 5 × 1.2 = 6 units per second, then scaled by frame
            // time.
            DamageCalculationData pCalData = PlayerManager.instance.m_PlayerInfo[m_charObject.charUniqID].playerCharBase.damageCalculationData;

            // 파란불이 이동속도, 버프 계수 - 옵션 공략과 무관
            float fOptionValue = pCalData.fCOMBOMOVE_SPEED
							   + pCalData.fTOTAL_MOVESPEED_RATIO
							   + pCalData.dSUMMONATTRIBUTE_RUN_SPEED_RATIO;

            float fMoveSpeed = pCalData.fTOTAL_MOVESPEED_ADD * (1.0f + fOptionValue * 0.01f);
            m_v3MovePosition = new Vector3(dpadVec.x, 0, dpadVec.y) * Time.deltaTime
							 * fMoveSpeed;

            //이동처리..

            if (m_v3MovePosition != Vector3.zero)
            {
				//이동 전 현재위치를 서버로 전송, 서버로 이동 후 전송하면 이동방향을 전송하므로 이동 전 주어야 함 따라서, 이동 후 클라에서 서버로 이동시간을 뺀 이동 전 위치를 구하는 방법이 정당...

                Vector3 v3MoveBackpos;
                
                Vector2 newDir;

                Vector3 v3MovePos = m_charObject.m_MyObj.transform.position;
                v3MoveBackpos = new Vector3(v3MovePos.x
                                            , m_charObject.m_MyObj.transform.position.y
                                            , m_charObject.m_MyObj.transform.position.z);


				m_charObject.Move(m_v3MovePosition, eAffectCode.eMOVE_SPEED_UP_RATIO, eSkillActionType.eNORMAL);

                // Switches to run only on a change, so the run state is not re-entered every
                // frame.
                if (m_charObject.m_MotionState != MOTION_STATE.eMOTION_RUN)
                {
                    m_charObject.SetChangeMotionState(MOTION_STATE.eMOTION_RUN);
                }

                if (!InGameManager.instance.m_bOffLine)
                {
                    Vector3 vecForward = m_charObject.m_MyObj.transform.forward;
                    newDir = new Vector2(vecForward.x, m_charObject.m_MyObj.transform.forward.z);
                    
					// A turn of more than 22.5 degrees since the last frame drains an extra 3 ×
					// frame time, so direction changes reach the server sooner.
					if (Vector2.Angle(m_lastDir, newDir) > 22.5f)
                    {
                        m_flastSendMove -= Time.deltaTime * 3.0f;
                    }

                    // Sends the pre-move position and a point ahead along forward by 0.6 ×
                    // fMOVE_SPEED, for example 3 units at speed 5, together with the move speed
                    // plus combo speed and type 2.
                    if (m_flastSendMove < 0.0f)
                    {
								//서버로 이동을 보낼 때 이동 속도를 함께 같이 보내준다(이동 계수 포함된 이동 속도)
						NetworkManager.instance.networkSender.SendPcMoveReq(m_charObject.m_IngameObjectID, v3MoveBackpos, m_charObject.m_MyObj.transform.position + (m_charObject.m_MyObj.transform.forward * (0.6f*( m_charObject.damageCalculationData.fMOVE_SPEED))),
							        (m_charObject.damageCalculationData.fMOVE_SPEED + m_charObject.damageCalculationData.fCOMBOMOVE_SPEED), 2);
                        // 마을은 거의 서버로 보내지 않고 있다.
                        if (!MapManager.instance.m_bVillage)
                        {
                            m_flastSendMove = NetworkManager.PLAYER_MOVE_DELAY;
                        }
                        else
                        {
                            // In villages the interval is doubled, halving the request rate.
                            m_flastSendMove = NetworkManager.PLAYER_MOVE_DELAY * 2;
                        }
                    }

                    m_lastDir = new Vector2(m_charObject.m_MyObj.transform.forward.x, m_charObject.m_MyObj.transform.forward.z);
                }
            }
        }

        // The heartbeat runs only online, with auto play in ready and the character alive. Every
        // HEART_BIT_DELAY seconds it sends the current position through StopRun.
        if (InGameManager.instance.m_bOffLine == false && m_charObject != null)
		{
            if (((AutoAI)m_charObject.m_CharAi).m_eAutoPlayState == AutoAI.eAutoProcessState.eReady && m_charObject.m_CharState == CHAR_STATE.ALIVE)
            {
                m_HeartBeatMove -= Time.deltaTime;
                if (m_HeartBeatMove < 0.0f)
                {
                    m_HeartBeatMove = NetworkManager.HEART_BIT_DELAY;
                    StopRun(eSendType);
                }
            }
        }

    }

    /// <summary>
    /// Sends the forward vector and current position, with speed 0 when dead. Resetting
    /// m_flastSendMove to 0 lets the next moving frame send at once.
    /// </summary>
    public void StopRun(eMoveType p_MoveType)
    {
        if (!InGameManager.instance.m_bOffLine)
        {
            NetworkManager.instance.networkSender.SendPcMoveReq(m_charObject.m_IngameObjectID, m_charObject.m_MyObj.transform.forward, m_charObject.m_MyObj.transform.position,
                (m_charObject.m_CharState == CHAR_STATE.DEATH) ? 0 : (m_charObject.damageCalculationData.fMOVE_SPEED + m_charObject.damageCalculationData.fCOMBOMOVE_SPEED), (int)p_MoveType);
            m_flastSendMove = 0.0f;
        }
    }

    /// <summary>
    /// Returns false both when a reference is missing and on the frame it is fetched, so the first
    /// true result comes only after every reference exists.
    /// </summary>
    bool AllSettingCheck()
    {
        if (m_gobjTarget == null)
        {
            return false;
        }

        if (m_DPad == null)
        {
            m_DPad = (UI_DPad)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.DPad);

            if (m_DPad == null)
            {
                return false;
            }
        }

        // Reassigns the local player's object to the pad on every check, including every frame
        // while running.
        m_DPad.SetHero(PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerObj);

        if (m_CharacterController == null)
        {
            m_CharacterController = GetComponent<MyCharacterController>();
            return false;
        }

        if (m_Collider == null)
        {
            m_Collider = m_CharacterController.GetComponent<CapsuleCollider>();
            return false;
        }

        if (m_KSAnimation == null)
        {
            m_KSAnimation = m_CharacterController.GetComponent<KSAnimation>();
            return false;
        }

        if (m_CameraManager == null)
        {
            m_CameraManager = Camera.main.GetComponent<CameraManager>();
            // Camera yaw is read from the camera's grandparent transform.
            m_tfCameraMove = m_CameraManager.transform.parent.parent.transform;

            // 보스 씬은 카메라가 고정뷰로 가면 보스쪽을 바라보게 된다.
            if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_BOSS)
            {
                m_CameraManager.SetCameraViewMode(CameraManager.CAMERA_VIEW.eTARGETLOCK);
                m_CameraManager.ChangeTargetLookViewMode();
            }

            switch (m_CameraManager.GetCameraMode())
            {
                case CameraManager.CAMERA_VIEW.eQUATERVIEW:
                    m_CameraManager.gobjTarget = base.gameObject;
                    break;

                // Target lock aims at the boss NPC only in chapter, raid and boss modes; other
                // modes keep the current target.
                case CameraManager.CAMERA_VIEW.eTARGETLOCK:

                    if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_CHAPTER ||
                       SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_RAID ||
                       SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_BOSS)
                    {
                        m_CameraManager.gobjTarget = NpcManager.instance.NpcBoss.gameObject;
                    }

                    break;

                case CameraManager.CAMERA_VIEW.eFIXVIEW:
                    break;
            }
            
            return false;
        }

        return true;
    }

    public GameObject gobjTarget
    {
        get
        {
            return m_gobjTarget;
        }

        set
        {
            m_gobjTarget = value;
        }
    }

    /// <summary>
    /// Written by UpdateRun on every moving frame, so an external write lasts only until the next
    /// one.
    /// </summary>
    public float fUPDownPercent
    {
        get
        {
            return m_fUPDownPercent;
        }

        set
        {
            m_fUPDownPercent = value;
        }
    }

    public float fLeftRightPercent
    {
        get
        {
            return m_fLeftRightPercent;
        }

        set
        {
            m_fLeftRightPercent = value;
        }
    }

    public Vector2 v2TempMove
    {
        get
        {
            return m_v2TempMove;
        }

        set
        {
            m_v2TempMove = value;
        }
    }
}
