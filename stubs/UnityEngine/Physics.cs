// Stand-in for the Unity engine (UnityEngine): colliders, rigidbodies, character controllers and navigation keep their values; rays test the box/sphere/capsule colliders; no simulation runs.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        /// <summary>
        /// A zero-size box at the object's position. CapsuleCollider does not override it, so
        /// capsule bounds are a single point in this stub, where Unity gives the world-space box
        /// around the collider.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        /// <summary>
        /// This ignores rotation, so a rotated box keeps its unrotated extents. Unity's bounds are
        /// the world axis-aligned box that encloses the rotated collider.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
    }
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        /// <summary>
        /// This ignores transform scale, whereas Unity grows the sphere by the largest absolute
        /// scale axis.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * radius * 2f);
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
    }

    public class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
    }

    // Nothing moves it, so it never touches ground and stands still.
    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 velocity => Vector3.zero;
        public bool isGrounded => false;
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Transform transform => collider?.transform;
    }

    // Rays hit the enabled box, sphere and capsule colliders of active objects (not from inside), tested in the collider's own space.
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            foreach (RaycastHit h in RaycastAll(origin, direction, maxDistance, layerMask)) if (hitInfo.collider == null || h.distance < hitInfo.distance) hitInfo = h;
            return hitInfo.collider != null;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => RaycastAll(ray.origin, ray.direction, maxDistance, layerMask);
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new System.Collections.Generic.List<RaycastHit>();
            Vector3 d = direction.normalized;
            if (d == Vector3.zero) return hits.ToArray();
            foreach (GameObject g in EngineLoop.s_objects.ToArray())
            {
                if (!g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0) continue;
                foreach (Collider c in g.GetComponents<Collider>())
                {
                    if (!c.enabled) continue;
                    Transform t = c.transform;
                    Vector3 o = t.InverseTransformPoint(origin), v = t.InverseTransformPoint(origin + d) - o;  // t along v is the world distance
                    // A CharacterController is a Collider but matches none of these types, so rays
                    // never hit it in this stub, while Unity tests it as a capsule.
                    float dist = c is BoxCollider b ? Box(o - b.center, v, b.size * 0.5f)
                        : c is SphereCollider s ? Capsule(o - s.center, v, s.radius, 0f, 1)
                        : c is CapsuleCollider k ? Capsule(o - k.center, v, k.radius, Mathf.Max(0f, k.height * 0.5f - k.radius), k.direction) : -1f;
                    if (dist >= 0f && dist <= maxDistance) hits.Add(new RaycastHit { collider = c, distance = dist, point = origin + d * dist });
                }
            }
            return hits.ToArray();
        }
        static float Axis(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
        static float Box(Vector3 o, Vector3 v, Vector3 e)
        {
            float near = 0f, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float oi = Axis(o, i), vi = Axis(v, i), ei = Mathf.Abs(Axis(e, i));
                if (Mathf.Abs(vi) < 1e-8f) { if (oi < -ei || oi > ei) return -1f; continue; }
                float a = (-ei - oi) / vi, b = (ei - oi) / vi;
                if (a > b) { float x = a; a = b; b = x; }
                near = Mathf.Max(near, a); far = Mathf.Min(far, b);
                if (near > far) return -1f;
            }
            return near > 0f ? near : -1f;
        }
        // A segment of half length h along axis `dir` swept by radius r (h 0: a sphere); nearest entry, or -1.
        static float Capsule(Vector3 o, Vector3 v, float r, float h, int dir)
        {
            float best = -1f;
            for (int e = -1; e <= 1; e += 2)
            {
                Vector3 c = dir == 0 ? new Vector3(e * h, 0f, 0f) : dir == 1 ? new Vector3(0f, e * h, 0f) : new Vector3(0f, 0f, e * h);
                best = Nearest(best, Root(Vector3.Dot(v, v), 2f * Vector3.Dot(v, o - c), (o - c).sqrMagnitude - r * r));
            }
            Vector3 m = dir == 0 ? new Vector3(0f, 1f, 1f) : dir == 1 ? new Vector3(1f, 0f, 1f) : new Vector3(1f, 1f, 0f);
            Vector3 po = Vector3.Scale(o, m), pv = Vector3.Scale(v, m);
            float t = Root(Vector3.Dot(pv, pv), 2f * Vector3.Dot(pv, po), po.sqrMagnitude - r * r);
            if (t >= 0f && Mathf.Abs(Axis(o + v * t, dir)) <= h) best = Nearest(best, t);
            return best;
        }
        static float Nearest(float a, float b) => a < 0f ? b : b < 0f ? a : Mathf.Min(a, b);
        static float Root(float a, float b, float c)
        {
            if (a < 1e-12f || c <= 0f) return -1f;
            float disc = b * b - 4f * a * c;
            if (disc < 0f) return -1f;
            float t = (-b - Mathf.Sqrt(disc)) / (2f * a);
            return t >= 0f ? t : -1f;
        }
    }

    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }
    public enum ObstacleAvoidanceType { NoObstacleAvoidance, LowQualityObstacleAvoidance, MedQualityObstacleAvoidance, GoodQualityObstacleAvoidance, HighQualityObstacleAvoidance }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public float distance { get; set; }
        public int mask { get; set; }
        public bool hit { get; set; }
    }
    public sealed class NavMeshPath
    {
        internal Vector3[] m_corners = new Vector3[0];
        public Vector3[] corners => m_corners;
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
        public void ClearCorners() { m_corners = new Vector3[0]; status = NavMeshPathStatus.PathInvalid; }
    }

    // An open plane: every point is walkable and a path is the straight line.
    public static class NavMesh
    {
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask) { hit = new NavMeshHit { position = sourcePosition, hit = true, mask = 1 }; return true; }
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path) { path.m_corners = new[] { sourcePosition, targetPosition }; path.status = NavMeshPathStatus.PathComplete; return true; }
        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask) { hit = new NavMeshHit { position = targetPosition, distance = Vector3.Distance(sourcePosition, targetPosition) }; return false; }
    }

    // Walks straight to its destination at its speed, each frame.
    public class NavMeshAgent : Behaviour, EngineLoop.ITick
    {
        public NavMeshAgent() { EngineLoop.s_ticking.Add(this); }
        Vector3 m_dest;
        NavMeshPath m_path = new NavMeshPath();
        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int avoidancePriority { get; set; } = 50;
        public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        public bool autoBraking { get; set; } = true;
        public bool autoTraverseOffMeshLink { get; set; } = true;
        public bool autoRepath { get; set; } = true;
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public bool isStopped { get; set; }
        public int areaMask { get; set; } = -1;
        public Vector3 velocity { get; set; }
        public bool hasPath { get; private set; }
        public bool pathPending => false;
        public NavMeshPath path { get => m_path; set => SetPath(value); }
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, m_dest) : 0f;
        public Vector3 destination { get => m_dest; set => SetDestination(value); }
        public bool SetDestination(Vector3 target) { m_dest = target; hasPath = true; NavMesh.CalculatePath(transform.position, target, areaMask, m_path); return true; }
        public bool SetPath(NavMeshPath p) { m_path = p; hasPath = p.corners.Length > 0; if (hasPath) m_dest = p.corners[p.corners.Length - 1]; return hasPath; }
        public void ResetPath() { hasPath = false; m_path.ClearCorners(); velocity = Vector3.zero; }
        public void Move(Vector3 offset) => transform.position += offset;
        public bool Raycast(Vector3 target, out NavMeshHit hit) => NavMesh.Raycast(transform.position, target, out hit, areaMask);
        void EngineLoop.ITick.Tick()
        {
            if (!hasPath || isStopped || !isActiveAndEnabled) return;
            Vector3 p = transform.position, to = m_dest - p; to.y = 0f;
            float step = speed * Time.deltaTime;
            if (to.magnitude <= Mathf.Max(step, stoppingDistance)) { if (updatePosition) transform.position = new Vector3(m_dest.x, p.y, m_dest.z); velocity = Vector3.zero; if (!autoBraking || stoppingDistance <= 0f) hasPath = false; return; }
            // Velocity and facing change at once because acceleration and angularSpeed are
            // ignored, whereas Unity ramps speed up by acceleration and turns at angularSpeed
            // degrees per second.
            velocity = to.normalized * speed;
            if (updatePosition) transform.position = p + to.normalized * step;
            if (updateRotation) transform.rotation = Quaternion.LookRotation(to);
        }
    }

    public class NavMeshObstacle : Behaviour
    {
        public bool carving { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
    }
}
