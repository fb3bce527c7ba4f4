// Stand-in for the engine's physics and navigation, plainly: axis-aligned boxes that ignore
// rotation, bodies moved one axis at a time, agents walked straight (own code; see README).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Impulse
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal bool IsLive
        {
            get { return enabled && !m_Destroyed && m_GameObject.activeInHierarchy && !m_GameObject.IsPrefab; }
        }

        internal Vector3 Min
        {
            get { return Center - Extents; }
        }

        internal Vector3 Max
        {
            get { return Center + Extents; }
        }

        Vector3 Center
        {
            get { return transform.position + Vector3.Scale(transform.lossyScale, center); }
        }

        /// <summary>
        /// Boxes here take lossyScale but ignore rotation, unlike Unity's BoxCollider, which turns
        /// with its transform.
        /// </summary>
        Vector3 Extents
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, size) * 0.5f;
                return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
            }
        }
    }

    public class CharacterController : Collider
    {
        public Vector3 velocity { get; private set; }

        /// <summary>
        /// Unity's Move returns CollisionFlags and sweeps a capsule with slope and step limits;
        /// this stub returns nothing and slides an unrotated box one axis at a time.
        /// </summary>
        public void Move(Vector3 motion)
        {
            Vector3 start = transform.position;
            Physics.MoveBody(gameObject, motion, null);
            velocity = Time.deltaTime > 0f ? (transform.position - start) / Time.deltaTime : Vector3.zero;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
        public float mass = 1f;

        /// <summary>
        /// Unity's ForceMode.Force scales by the fixed time step, and Unity has four modes; this
        /// stub has two and uses Time.deltaTime.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += mode == ForceMode.Impulse ? force / mass : force * Time.deltaTime / mass;
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public static class Physics
    {
        const float Epsilon = 1e-4f;

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        static HashSet<(Collider, Collider)> s_Contacts = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> s_Overlaps = new HashSet<(Collider, Collider)>();

        internal static void ResetState()
        {
            s_Contacts.Clear();
            s_Overlaps.Clear();
        }

        static List<Collider> LiveColliders()
        {
            return Object.FindObjectsOfType<Collider>().Where(c => c.IsLive).ToList();
        }

        public static bool Raycast(Ray ray, float maxDistance)
        {
            RaycastHit hit;
            // Unity's overloads without a mask use DefaultRaycastLayers, which leaves out the
            // Ignore Raycast layer; here ~0 tests every layer.
            return Raycast(ray, out hit, maxDistance, ~0);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, ~0);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (Collider c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || Inside(ray.origin, c))
                    continue;
                float distance;
                if (Intersect(ray, c.Min, c.Max, out distance) && distance <= maxDistance + Epsilon && distance < nearest)
                {
                    nearest = distance;
                    hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(distance), distance = distance };
                }
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return LiveColliders().Where(c =>
            {
                Vector3 min = c.Min;
                Vector3 max = c.Max;
                Vector3 closest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                return (closest - position).sqrMagnitude <= radius * radius;
            }).ToArray();
        }

        static bool Inside(Vector3 point, Collider c)
        {
            Vector3 min = c.Min;
            Vector3 max = c.Max;
            for (int a = 0; a < 3; a++)
            {
                if (point[a] <= min[a] + Epsilon || point[a] >= max[a] - Epsilon)
                    return false;
            }
            return true;
        }

        static bool Intersect(Ray ray, Vector3 min, Vector3 max, out float distance)
        {
            float near = 0f;
            float far = float.MaxValue;
            for (int a = 0; a < 3; a++)
            {
                float origin = ray.origin[a];
                float direction = ray.direction[a];
                if (Mathf.Abs(direction) < 1e-8f)
                {
                    if (origin <= min[a] || origin >= max[a])
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (min[a] - origin) / direction;
                float t2 = (max[a] - origin) / direction;
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }

        static bool Overlap(Collider a, Collider b, int skipAxis)
        {
            Vector3 minA = a.Min, maxA = a.Max, minB = b.Min, maxB = b.Max;
            for (int axis = 0; axis < 3; axis++)
            {
                if (axis != skipAxis && Mathf.Max(minA[axis], minB[axis]) >= Mathf.Min(maxA[axis], maxB[axis]) - Epsilon)
                    return false;
            }
            return true;
        }

        internal static void MoveBody(GameObject body, Vector3 motion, Rigidbody rigidbody)
        {
            List<Collider> own = body.GetComponents<Collider>().Where(c => c.IsLive && !c.isTrigger).ToList();
            List<Collider> others = LiveColliders().Where(c => !c.isTrigger && c.gameObject != body).ToList();
            for (int axis = 0; axis < 3; axis++)
            {
                float allowed = motion[axis];
                if (allowed == 0f)
                    continue;
                List<(Collider, Collider, float)> blockers = new List<(Collider, Collider, float)>();
                foreach (Collider mine in own)
                {
                    foreach (Collider other in others)
                    {
                        if (Overlap(mine, other, -1) || !Overlap(mine, other, axis))
                            continue;
                        float gap = allowed > 0f ? other.Min[axis] - mine.Max[axis] : other.Max[axis] - mine.Min[axis];
                        if (allowed > 0f ? gap >= -Epsilon && gap < allowed : gap <= Epsilon && gap > allowed)
                            blockers.Add((mine, other, gap));
                    }
                }
                if (blockers.Count > 0)
                {
                    float nearest = allowed > 0f ? blockers.Min(b => b.Item3) : blockers.Max(b => b.Item3);
                    allowed = allowed > 0f ? Mathf.Max(nearest, 0f) : Mathf.Min(nearest, 0f);
                    if (rigidbody != null)
                    {
                        Vector3 v = rigidbody.velocity;
                        v[axis] = 0f;
                        rigidbody.velocity = v;
                        foreach ((Collider, Collider, float) b in blockers.Where(b => Mathf.Abs(b.Item3 - nearest) <= Epsilon))
                            Touch(b.Item1, b.Item2);
                    }
                }
                Vector3 position = body.transform.position;
                position[axis] += allowed;
                body.transform.position = position;
            }
        }

        /// <summary>
        /// Unity also sends OnCollisionStay and OnCollisionExit; this stub sends only
        /// OnCollisionEnter, and only when a Rigidbody's move is blocked.
        /// </summary>
        static void Touch(Collider mine, Collider other)
        {
            (Collider, Collider) key = Key(mine, other);
            if (!s_Contacts.Add(key))
                return;
            mine.gameObject.Message("OnCollisionEnter", new Collision { collider = other });
            other.gameObject.Message("OnCollisionEnter", new Collision { collider = mine });
        }

        static (Collider, Collider) Key(Collider a, Collider b)
        {
            return a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
        }

        internal static void Simulate(float deltaTime)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (body.isKinematic || body.m_Destroyed || body.gameObject.IsPrefab)
                    continue;
                if (body.useGravity)
                    body.velocity += gravity * deltaTime;
                MoveBody(body.gameObject, body.velocity * deltaTime, body);
            }

            List<Collider> live = LiveColliders();
            s_Contacts.RemoveWhere(k => !k.Item1.IsLive || !k.Item2.IsLive || !Touching(k.Item1, k.Item2));

            HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    // Unity raises trigger events only when one collider of the pair has a
                    // Rigidbody; this stub needs none.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(a, b, -1))
                        overlaps.Add(Key(a, b));
                }
            }
            foreach ((Collider, Collider) pair in s_Overlaps.Where(p => !overlaps.Contains(p)).ToList())
            {
                if (pair.Item1.IsLive && pair.Item2.IsLive)
                {
                    pair.Item1.gameObject.Message("OnTriggerExit", pair.Item2);
                    pair.Item2.gameObject.Message("OnTriggerExit", pair.Item1);
                }
            }
            foreach ((Collider, Collider) pair in overlaps.Where(p => !s_Overlaps.Contains(p)).ToList())
            {
                pair.Item1.gameObject.Message("OnTriggerEnter", pair.Item2);
                pair.Item2.gameObject.Message("OnTriggerEnter", pair.Item1);
            }
            s_Overlaps = overlaps;
        }

        static bool Touching(Collider a, Collider b)
        {
            Vector3 minA = a.Min, maxA = a.Max, minB = b.Min, maxB = b.Max;
            for (int axis = 0; axis < 3; axis++)
            {
                if (Mathf.Max(minA[axis], minB[axis]) > Mathf.Min(maxA[axis], maxB[axis]) + Epsilon)
                    return false;
            }
            return true;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool updateRotation = true;
        public Vector3 velocity;
        bool m_Stopped;

        Vector3 m_Destination;
        bool m_HasDestination;

        public Vector3 destination
        {
            get { return m_HasDestination ? m_Destination : transform.position; }
            set
            {
                m_Destination = value;
                m_HasDestination = true;
            }
        }

        public float remainingDistance
        {
            get { return Vector3.Distance(transform.position, destination); }
        }

        public void Stop()
        {
            m_Stopped = true;
            velocity = Vector3.zero;
        }

        public void Resume()
        {
            m_Stopped = false;
        }

        /// <summary>
        /// Unity agents follow a baked NavMesh path with acceleration and angular speed; these walk
        /// straight at full speed and turn at once.
        /// </summary>
        internal static void StepAll(float deltaTime)
        {
            foreach (NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>())
            {
                if (!agent.isActiveAndEnabled || agent.m_Stopped || !agent.m_HasDestination)
                    continue;
                Vector3 toTarget = agent.m_Destination - agent.transform.position;
                float distance = toTarget.magnitude;
                if (distance <= agent.stoppingDistance)
                {
                    agent.velocity = Vector3.zero;
                    continue;
                }
                float step = Mathf.Min(agent.speed * deltaTime, distance - agent.stoppingDistance);
                agent.velocity = toTarget.normalized * agent.speed;
                agent.transform.position += toTarget.normalized * step;
                if (agent.updateRotation)
                    agent.transform.forward = toTarget;
            }
        }
    }
}
