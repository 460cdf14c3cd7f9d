// Stand-in for the HeadLookController script: turns a spine and a head segment towards a target node each LateUpdate,
// within each segment's bending limits.
using UnityEngine;

namespace HeadLookController
{
    public class SegmentData
    {
        public Transform p_Bone1, p_Bone2;
        public float p_fHoldAngleDifference, p_fBendingRatio = 1f, p_fMaxAngleDifference, p_fMaxBendingAnble = 90f, p_fMoveSpeed = 1f;
        internal Quaternion m_offset = Quaternion.identity;
    }

    public class HeadLookController : MonoBehaviour
    {
        public Transform TargetNode;
        public bool m_bEnalbe;
        SegmentData m_head, m_spine;
        Transform[] m_nonAffected;

        public void Enable() { m_bEnalbe = true; }
        public void Disable() { m_bEnalbe = false; }

        public void StartLook(SegmentData head, SegmentData spine, Transform[] nonAffectedJoints, bool enable)
        {
            m_head = head;
            m_spine = spine;
            m_nonAffected = nonAffectedJoints;
            m_bEnalbe = enable;
        }

        void LateUpdate()
        {
            Quaternion[] kept = new Quaternion[m_nonAffected != null ? m_nonAffected.Length : 0];
            for (int i = 0; i < kept.Length; ++i) if (m_nonAffected[i] != null) kept[i] = m_nonAffected[i].rotation;
            Bend(m_spine);
            Bend(m_head);
            for (int i = 0; i < kept.Length; ++i) if (m_nonAffected[i] != null) m_nonAffected[i].rotation = kept[i];
        }

        // Takes back last frame's extra rotation of the first bone, eases it towards the target (or back to none when
        // disabled) and applies it again.
        void Bend(SegmentData seg)
        {
            if (seg == null || seg.p_Bone1 == null || seg.p_Bone2 == null) return;
            seg.p_Bone1.rotation = Quaternion.Inverse(seg.m_offset) * seg.p_Bone1.rotation;
            Quaternion want = Quaternion.identity;
            if (m_bEnalbe && TargetNode != null)
            {
                Vector3 cur = seg.p_Bone2.position - seg.p_Bone1.position, to = TargetNode.position - seg.p_Bone1.position;
                if (cur.sqrMagnitude > 0f && to.sqrMagnitude > 0f)
                {
                    Quaternion full = Quaternion.FromToRotation(cur, to);
                    float angle = Quaternion.Angle(Quaternion.identity, full);
                    if (angle > seg.p_fHoldAngleDifference)
                        want = Quaternion.Slerp(Quaternion.identity, full, Mathf.Min(angle * seg.p_fBendingRatio, seg.p_fMaxBendingAnble) / angle);
                }
            }
            seg.m_offset = Quaternion.Slerp(seg.m_offset, want, Time.deltaTime * seg.p_fMoveSpeed);
            seg.p_Bone1.rotation = seg.m_offset * seg.p_Bone1.rotation;
        }
    }
}
