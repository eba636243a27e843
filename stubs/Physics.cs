// Engine stand-in, not Unity: plain physics with sphere colliders, no gravity and no mass.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Acceleration,
        VelocityChange
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;

        public void AddForce(Vector3 a_Force, ForceMode a_Mode) =>
            velocity += a_Mode == ForceMode.Acceleration ? a_Force * Time.deltaTime : a_Force;

        /// <summary>
        /// A push away from a point a_Upwards below a_Position, fading to nothing at a_Radius.
        /// </summary>
        public void AddExplosionForce(float a_Force, Vector3 a_Position, float a_Radius, float a_Upwards)
        {
            // The push goes straight into velocity, with no mass and no time step, and an a_Radius
            // of 0 gives no push; in Unity the default mode divides by mass, and a radius of 0
            // pushes at full force at any distance.
            float distance = (transform.position - a_Position).magnitude;
            if (distance < a_Radius)
            {
                Vector3 away = transform.position - a_Position + Vector3.up * a_Upwards;
                velocity += away.normalized * (a_Force * (1 - distance / a_Radius));
            }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;

        internal virtual float Radius => 0;

        internal bool IsLive => enabled && gameObject.activeInHierarchy;

        public Vector3 ClosestPointOnBounds(Vector3 a_Position)
        {
            Vector3 c = transform.position;
            float r = Radius;
            return new Vector3(Mathf.Clamp(a_Position.x, c.x - r, c.x + r), Mathf.Clamp(a_Position.y, c.y - r, c.y + r), Mathf.Clamp(a_Position.z, c.z - r, c.z + r));
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override float Radius => radius;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody => collider.GetComponent<Rigidbody>();
        internal float m_Distance;
    }

    public static class LayerMask
    {
        public static int NameToLayer(string a_Name) => Host.Layers.TryGetValue(a_Name, out int layer) ? layer : -1;

        public static int GetMask(params string[] a_Names) => a_Names.Select(NameToLayer).Where(l => l >= 0).Sum(l => 1 << l);
    }

    public static class Physics
    {
        private static readonly HashSet<long> s_Ignored = new HashSet<long>();
        private static readonly HashSet<long> s_Touching = new HashSet<long>();

        private static long Key(Collider a, Collider b) => a.m_Id < b.m_Id ? ((long)a.m_Id << 32) | (uint)b.m_Id : Key(b, a);

        private static IEnumerable<Collider> Live => Host.SceneObjects().SelectMany(go => go.GetComponents<Collider>()).Where(c => c.IsLive);

        private static bool IsMoving(Collider a_Collider)
        {
            Rigidbody body = a_Collider.GetComponent<Rigidbody>();
            return body != null && !body.isKinematic;
        }

        internal static void Clear()
        {
            s_Ignored.Clear();
            s_Touching.Clear();
        }

        public static void IgnoreCollision(Collider a_Collider1, Collider a_Collider2, bool a_Ignore = true)
        {
            if (a_Ignore)
            {
                s_Ignored.Add(Key(a_Collider1, a_Collider2));
            }
            else
            {
                s_Ignored.Remove(Key(a_Collider1, a_Collider2));
            }
        }

        /// <summary>
        /// Moves the bodies, then sends OnCollisionEnter to both sides of each pair that has just
        /// started to overlap, and stops the moving bodies of that pair.
        /// </summary>
        internal static void Step()
        {
            foreach (Rigidbody body in Host.SceneObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<Rigidbody>()))
            {
                if (!body.isKinematic)
                {
                    body.transform.position += body.velocity * Time.deltaTime;
                }
            }

            Collider[] colliders = Live.ToArray();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; ++i)
            {
                for (int j = i + 1; j < colliders.Length; ++j)
                {
                    Collider a = colliders[i], b = colliders[j];
                    long key = Key(a, b);
                    if ((a.transform.position - b.transform.position).magnitude >= a.Radius + b.Radius)
                    {
                        s_Touching.Remove(key);
                    }
                    else if ((IsMoving(a) || IsMoving(b)) && !s_Ignored.Contains(key) && s_Touching.Add(key))
                    {
                        entered.Add((a, b));
                    }
                }
            }

            // Only OnCollisionEnter is sent, never Stay or Exit, and the moving bodies of a pair
            // stop dead and stay overlapped, where Unity would push them apart and keep them
            // moving.
            foreach ((Collider a, Collider b) in entered)
            {
                Host.Send(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
                Host.Send(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
                foreach (Rigidbody body in new[] { a.GetComponent<Rigidbody>(), b.GetComponent<Rigidbody>() })
                {
                    if (body != null && !body.isKinematic)
                    {
                        body.velocity = Vector3.zero;
                    }
                }
            }
        }

        public static Collider[] OverlapSphere(Vector3 a_Position, float a_Radius) =>
            Live.Where(c => (c.transform.position - a_Position).magnitude <= a_Radius + c.Radius).ToArray();

        /// <summary>
        /// The colliders on the mask's layers that a sphere moved from a_Origin along a_Direction
        /// touches within a_Distance, nearest first.
        /// </summary>
        public static RaycastHit[] SphereCastAll(Vector3 a_Origin, float a_Radius, Vector3 a_Direction, float a_Distance, int a_LayerMask)
        {
            Vector3 direction = a_Direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (Collider c in Live.Where(c => (a_LayerMask & (1 << c.gameObject.layer)) != 0))
            {
                float reach = a_Radius + c.Radius;
                Vector3 offset = a_Origin - c.transform.position;
                float along = Vector3.Dot(offset, direction);
                float beyond = Vector3.Dot(offset, offset) - reach * reach;
                float discriminant = along * along - beyond;
                float distance = beyond <= 0 ? 0 : -along - System.MathF.Sqrt(Mathf.Max(0, discriminant));
                if (beyond <= 0 || (discriminant >= 0 && distance >= 0 && distance <= a_Distance))
                {
                    hits.Add(new RaycastHit { collider = c, m_Distance = distance });
                }
            }
            return hits.OrderBy(h => h.m_Distance).ToArray();
        }

        public static bool SphereCast(Vector3 a_Origin, float a_Radius, Vector3 a_Direction, out RaycastHit a_Hit, float a_MaxDistance, int a_LayerMask)
        {
            // A collider the sphere already overlaps at a_Origin counts as a hit at distance 0
            // here, while Unity's SphereCast leaves such colliders out.
            RaycastHit[] hits = SphereCastAll(a_Origin, a_Radius, a_Direction, a_MaxDistance, a_LayerMask);
            a_Hit = hits.FirstOrDefault();
            return hits.Length > 0;
        }
    }
}
