// Stand-in for the Unity engine (UnityEngine): colliders, rigidbodies, character controllers and navigation keep their values; no simulation runs.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
    }
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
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
        public Transform transform => collider?.transform;
    }

    // No physics world: rays and overlaps hit nothing.
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { hitInfo = default; return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) { hitInfo = default; return false; }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => new RaycastHit[0];
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => new RaycastHit[0];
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
