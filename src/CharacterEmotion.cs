/*
 * Drives a lobby character's idle reactions and the lobby camera. Awake finds camera anchors by
 * scene name and adds a HeadLookController aimed at CameraMove, and a coroutine configures its
 * spine and head segments one second after Start. Each frame, a two-finger pinch while the
 * character is held slides the camera between the bottom and top anchors. A short tap on the
 * character or an expiring countdown plays a haptic motion on a front character. Head looking is
 * paused during that motion and resumed once the motion state leaves eMOTION_ETC.
 */
using UnityEngine;
using System.Collections;
using HeadLookController;

public class CharacterEmotion : MonoBehaviour {
    CharacterBase m_charBase;

    HeadLookController.HeadLookController m_HeadLookController;

    Transform TopCamPos;
    Transform BotCamPos;
    Transform LookCamPos;
    Transform CameraMove;

    float m_fSlidingSpeed;
    float m_fCamT;

    float m_fHitTime;

    float m_fRandomPlayTime;

    void Awake()
    {
        m_charBase = GetComponent<CharacterBase>();
        // Integer overload, so the first countdown is a whole number of seconds from 5 to 9.
        m_fRandomPlayTime = Random.Range(5, 10);

        TopCamPos = GameObject.Find("TopCamPos").transform;
        BotCamPos = GameObject.Find("BotCamPos").transform;
        LookCamPos = GameObject.Find("LookCamPos").transform;
        CameraMove = GameObject.Find("Root").transform.Find("GamePlay/CameraMove");

        m_fCamT = 0f;
        m_fSlidingSpeed = 0f;

        m_HeadLookController = gameObject.AddComponent<HeadLookController.HeadLookController>();
        m_HeadLookController.TargetNode = CameraMove;
    }

    void Start()
    {
        StartCoroutine("HeadLook");

        m_fHitTime = 0f;
    }
    /// <summary>
    /// Includes this object's own transform; the first exact name match wins, and null is returned
    /// when none matches.
    /// </summary>
    Transform FindBone(string p_BoneName)
    {
        Transform[] children = gameObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < children.Length; i++)
        {
            if (children[i].name.Equals(p_BoneName))
            {
                return children[i];
            }
        }
        return null;
    }

    void Update()
    {
        // A press on the character skips camera movement for that frame; otherwise MoveToCam runs
        // only in MyLobby.
        if (IsMouseDown())
        {

        }
        else if (SceneManager.instance.GetCurSceneState() == SceneManager.eSCENE_STATE.MyLobby)
        {
            MoveToCam();
        }

        if (IsMouseUp() && m_charBase.m_MotionState != MOTION_STATE.eMOTION_ETC && SceneManager.instance.GetCurSceneState() == SceneManager.eSCENE_STATE.MyLobby)
        {
            SetRandomMotion();
        }



        // The countdown only runs, and head looking is only re-enabled, while no ETC motion is
        // playing.
        if (m_charBase != null && m_charBase.m_MotionState != MOTION_STATE.eMOTION_ETC)
        {
            m_fRandomPlayTime -= Time.deltaTime;

            if (m_HeadLookController != null && !m_HeadLookController.m_bEnalbe)
            {
                m_HeadLookController.Enable();
            }

        }

        if (m_fRandomPlayTime < 0f && SceneManager.instance.GetCurSceneState() == SceneManager.eSCENE_STATE.MyLobby)
        {
            SetRandomMotion();
        }
    }

    void MoveToCam()
    {
        // Pinching needs two touches and a recorded hit, that is, a press on the character that
        // has not yet been released.
        if (Input.touchCount == 2 && m_fHitTime != 0f)
        {
            Touch t1 = Input.GetTouch(0);
            Touch t2 = Input.GetTouch(1);
            Vector2 prePos1 = t1.position - t1.deltaPosition;
            Vector2 prePos2 = t2.position - t2.deltaPosition;

            float prevDist = (prePos1 - prePos2).magnitude;
            float thisDist = (t1.position - t2.position).magnitude;
            // Equals thisDist - prevDist, so spreading the fingers is positive; changes of 0.5 px
            // or less are ignored, and others are clamped to ±1 before being added to the speed.
            float sweepAmout = -(prevDist - thisDist);

            if (Mathf.Abs(sweepAmout) > 0.5f)
            {
                if (sweepAmout < -1f)
                    sweepAmout = -1f;
                if (sweepAmout > 1f)
                    sweepAmout = 1f;
                m_fSlidingSpeed += sweepAmout;
            }

        }

        if (m_fSlidingSpeed > 0.01f || m_fSlidingSpeed < -0.01f)
        {
            // Example: a speed of 1 advances m_fCamT by 0.01 per frame; the result is clamped to
            // 0..1, where 0 is BotCamPos and 1 is TopCamPos.
            m_fCamT += m_fSlidingSpeed * 0.01f;
            if (m_fCamT > 1f ) m_fCamT = 1f;
            if (m_fCamT < 0f ) m_fCamT = 0f;
            CameraMove.position = Vector3.Lerp(BotCamPos.position, TopCamPos.position, m_fCamT);
            CameraMove.LookAt(LookCamPos);

            // The damping factor is at least 0.1, so at speed 1 and 0.02 s per frame the speed
            // becomes 0.9; once it is within ±0.01 it snaps to zero.
            float LerpT = Mathf.Abs(m_fSlidingSpeed)*Time.deltaTime;

            if (LerpT < 0.1f)
                LerpT = 0.1f;

            m_fSlidingSpeed = Mathf.Lerp(m_fSlidingSpeed, 0, LerpT );
        }
        else
        {
            m_fSlidingSpeed = 0f;
        }
    }
    bool IsMouseDown()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (Camera.main != null)
            {
                Ray mainCameraRay = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit[] hitInfos = Physics.RaycastAll(mainCameraRay.origin, mainCameraRay.direction);
                for (int j = 0; j < hitInfos.Length; j++)
                {
                    if (hitInfos[j].transform == transform)
                    {
                        m_fHitTime = Time.time;
                        return true;
                    }
                }
            }
        }
        return false;
    }
    bool IsMouseUp()
    {
        if (Input.GetMouseButtonUp(0)) 
        {
            // A tap is a release within 0.2 s of the hit time; the hit time is cleared on every
            // release either way.
            if(Time.time-m_fHitTime < 0.2f )
            {
                m_fHitTime = 0f;
                return true;
            }
            else
            {
                m_fHitTime = 0f;
                return false;
            }
        }
        return false;
    }

    void SetRandomMotion()
    {
        // Only a front character plays the motion, and only in that case is the countdown reset,
        // to 12 to 24 whole seconds.
        if (m_charBase.m_bFront)
        {
            m_charBase.SetETCMotion(ObjectState_ETC.eSTATE.HAPTIC);
            m_fRandomPlayTime = Random.Range(12, 25);
            if (m_HeadLookController != null)
            {
                m_HeadLookController.Disable();
            }
        }
    }

    public IEnumerator HeadLook()
    {
        yield return new WaitForSeconds(1f);
        if (m_HeadLookController != null)
        {
            HeadLookController.SegmentData SpineSeg = new HeadLookController.SegmentData();
            SpineSeg.p_Bone1 = FindBone("Bip001 Spine1");
            SpineSeg.p_Bone2 = FindBone("Bip001 Spine2");
            SpineSeg.p_fHoldAngleDifference = 10f;
            SpineSeg.p_fBendingRatio = 0.7f;
            SpineSeg.p_fMaxAngleDifference = 15f;
            SpineSeg.p_fMaxBendingAnble = 15f;
            SpineSeg.p_fMoveSpeed = 2.5f;

            HeadLookController.SegmentData HeadSeg = new HeadLookController.SegmentData();
            HeadSeg.p_Bone1 = FindBone("Bip001 Head");
            HeadSeg.p_Bone2 = FindBone("Bip001 HeadNub");
            HeadSeg.p_fHoldAngleDifference = 0.0f;
            HeadSeg.p_fBendingRatio = 1.5f;
            HeadSeg.p_fMaxAngleDifference = 0.0f;
            HeadSeg.p_fMaxBendingAnble = 100f;
            HeadSeg.p_fMoveSpeed = 4f;

            Transform[] NonAffectedJoints = new Transform[2];

            //왼 , 오른 쇄골.
            NonAffectedJoints[0] = FindBone("Bip001 L Clavicle");
            NonAffectedJoints[1] = FindBone("Bip001 R Clavicle");

            m_HeadLookController.StartLook(HeadSeg, SpineSeg, NonAffectedJoints, true);
        }
    }

}
