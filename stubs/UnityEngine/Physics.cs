// Stand-in for the Unity engine: colliders, the character controller, rigidbodies, raycasts and the navigation agent.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Collider : Component {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        internal virtual Vector3 Size => Vector3.zero;

        /// <summary>The world box around the turned and scaled shape.</summary>
        internal void Box(out Vector3 min, out Vector3 max) {
            Vector3 scale = transform.localScale, size = Size;
            Vector3 mid = transform.position + transform.rotation * new Vector3(center.x * scale.x, center.y * scale.y, center.z * scale.z);
            Vector3 half = Vector3.zero;
            for (int i = 0; i < 3; i++) {
                Vector3 edge = Vector3.zero;
                edge[i] = size[i] * scale[i] / 2;
                edge = transform.rotation * edge;
                half += new Vector3(System.Math.Abs(edge.x), System.Math.Abs(edge.y), System.Math.Abs(edge.z));
            }
            min = mid - half;
            max = mid + half;
        }
    }

    public class BoxCollider : Collider {
        public Vector3 size = new Vector3(1, 1, 1);
        internal override Vector3 Size => size;
    }

    public class CharacterController : Collider {
        public float height = 2;
        public float radius = 0.5f;
        public bool isGrounded { get; private set; }
        internal override Vector3 Size => new Vector3(2 * radius, height, 2 * radius);

        /// <summary>Moves by motion; coming down onto a solid collider under it, it stops on top and is grounded.</summary>
        public void Move(Vector3 motion) {
            Vector3 to = transform.position + motion;
            isGrounded = motion.y <= 0 && Physics.Land(this, ref to);
            transform.position = to;
        }
    }

    public class Rigidbody : Component {
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;
        /// <summary>In radians a second.</summary>
        public Vector3 angularVelocity;

        /// <summary>Unless kinematic, moves by its velocity and comes to rest on a solid collider, where friction stops it.</summary>
        internal override void Step() {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * Time.deltaTime;
            Vector3 to = transform.position + velocity * Time.deltaTime;
            Collider body = GetComponent<Collider>();
            if (velocity.y <= 0 && body != null && Physics.Land(body, ref to)) {
                velocity = new Vector3(velocity.x, 0, velocity.z) * 0.9f;
                angularVelocity *= 0.9f;
            }
            transform.position = to;
            transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * Time.deltaTime * 180 / (float)System.Math.PI, angularVelocity) * transform.rotation;
        }
    }

    public struct RaycastHit {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
    }

    public struct LayerMask {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int mask) => new LayerMask { value = mask };
    }

    public static class Physics {
        public static Vector3 gravity => new Vector3(0, -9.81f, 0);
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// For a body whose box is over the top of a solid collider and comes down to it on its way to
        /// position to, puts it on the highest such top. Nothing blocks it sideways.
        /// </summary>
        internal static bool Land(Collider body, ref Vector3 to) {
            body.Box(out Vector3 min, out Vector3 max);
            Vector3 from = body.transform.position, move = to - from;
            float below = from.y - min.y, top = float.NegativeInfinity;
            foreach (Collider ground in Colliders()) {
                if (ground.gameObject == body.gameObject || ground.isTrigger) continue;
                ground.Box(out Vector3 groundMin, out Vector3 groundMax);
                if (min.x + move.x < groundMax.x && max.x + move.x > groundMin.x && min.z + move.z < groundMax.z && max.z + move.z > groundMin.z
                    && (min.y + max.y) / 2 >= groundMax.y && to.y - below <= groundMax.y + 1e-4f && groundMax.y > top) top = groundMax.y;
            }
            if (top == float.NegativeInfinity) return false;
            to.y = top + below;
            return true;
        }

        /// <summary>
        /// The nearest enabled collider on a layer in layerMask whose box the ray enters within maxDistance,
        /// triggers too; one whose box holds the origin is not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = ~4) {
            hitInfo = new RaycastHit { distance = maxDistance };
            Vector3 dir = direction.normalized;
            foreach (Collider collider in Colliders()) {
                if ((layerMask & 1 << collider.gameObject.layer) == 0) continue;
                collider.Box(out Vector3 min, out Vector3 max);
                float enter = float.NegativeInfinity, leave = float.PositiveInfinity;
                int face = -1;
                for (int i = 0; i < 3; i++) {
                    if (dir[i] == 0) {
                        if (origin[i] < min[i] || origin[i] > max[i]) leave = -1;
                        continue;
                    }
                    float near = ((dir[i] > 0 ? min[i] : max[i]) - origin[i]) / dir[i], far = ((dir[i] > 0 ? max[i] : min[i]) - origin[i]) / dir[i];
                    if (near > enter) { enter = near; face = i; }
                    leave = System.Math.Min(leave, far);
                }
                if (enter <= 0 || enter > leave || enter > hitInfo.distance) continue;
                Vector3 normal = Vector3.zero;
                normal[face] = dir[face] > 0 ? -1 : 1;
                hitInfo = new RaycastHit { point = origin + dir * enter, normal = normal, distance = enter, collider = collider };
            }
            return hitInfo.collider != null;
        }

        static List<Collider> Colliders() => Host.scene.SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList();

        /// <summary>
        /// Sends OnTriggerEnter, then OnTriggerStay on each later frame and OnTriggerExit when they part, to the
        /// scripts of both objects whose enabled colliders' boxes overlap, one of them a trigger. A collider
        /// disabled or destroyed ends its pairs with no message.
        /// </summary>
        internal static void Triggers() {
            List<Collider> colliders = Colliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++) {
                colliders[i].Box(out Vector3 aMin, out Vector3 aMax);
                for (int j = i + 1; j < colliders.Count; j++) {
                    Collider a = colliders[i], b = colliders[j];
                    b.Box(out Vector3 bMin, out Vector3 bMax);
                    if (a.gameObject == b.gameObject || !a.isTrigger && !b.isTrigger || aMin.x >= bMax.x || bMin.x >= aMax.x
                        || aMin.y >= bMax.y || bMin.y >= aMax.y || aMin.z >= bMax.z || bMin.z >= aMax.z) continue;
                    now.Add((a, b));
                    Send(touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter", a, b);
                }
            }
            foreach ((Collider a, Collider b) in touching) {
                if (!now.Contains((a, b)) && a.enabled && b.enabled && a != null && b != null) Send("OnTriggerExit", a, b);
            }
            touching = now;
        }

        static void Send(string message, Collider a, Collider b) {
            foreach (MonoBehaviour script in a.GetComponents<MonoBehaviour>()) script.Send(message, b);
            foreach (MonoBehaviour script in b.GetComponents<MonoBehaviour>()) script.Send(message, a);
        }
    }

    /// <summary>No navigation mesh: an agent walks straight at its destination in the ground plane.</summary>
    public class NavMeshAgent : Behaviour {
        Vector3 destination;
        bool hasDestination, stopped;
        public int areaMask = -1;
        public float speed = 3.5f;

        public bool SetDestination(Vector3 target) {
            destination = target;
            return hasDestination = true;
        }
        public float remainingDistance => Ground(destination - transform.position).magnitude;
        public void Stop() => stopped = true;
        public void Resume() => stopped = false;

        internal override void Step() {
            if (!enabled || stopped || !hasDestination) return;
            Vector3 way = Ground(destination - transform.position);
            transform.position += way.magnitude <= speed * Time.deltaTime ? way : way.normalized * speed * Time.deltaTime;
        }

        static Vector3 Ground(Vector3 v) => new Vector3(v.x, 0, v.z);
    }
}
