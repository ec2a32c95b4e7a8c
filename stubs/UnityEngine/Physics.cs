// Stand-in for the Unity engine: colliders, the character controller, rigidbodies, raycasts and the navigation agent.
using System.Collections.Generic;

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
                Vector3 axis = transform.rotation * new Vector3(i == 0 ? 1 : 0, i == 1 ? 1 : 0, i == 2 ? 1 : 0) * (size[i] * scale[i] / 2);
                half += new Vector3(System.Math.Abs(axis.x), System.Math.Abs(axis.y), System.Math.Abs(axis.z));
            }
            min = mid - half;
            max = mid + half;
        }

        internal bool Live => enabled && this != null && Host.scene.Contains(gameObject);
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
            foreach (GameObject obj in Host.scene) {
                foreach (Collider ground in obj.GetComponents<Collider>()) {
                    if (obj == body.gameObject || ground.isTrigger || !ground.enabled) continue;
                    ground.Box(out Vector3 groundMin, out Vector3 groundMax);
                    if (min.x + move.x < groundMax.x && max.x + move.x > groundMin.x && min.z + move.z < groundMax.z && max.z + move.z > groundMin.z
                        && (min.y + max.y) / 2 >= groundMax.y && to.y - below <= groundMax.y + 1e-4f && groundMax.y > top) top = groundMax.y;
                }
            }
            if (top == float.NegativeInfinity) return false;
            to.y = top + below;
            return true;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = ~4) {
            hitInfo = new RaycastHit();
            return false;
        }

        internal static void Triggers() { }
    }

    public class NavMeshAgent : Behaviour {
        Vector3 destination;
        public int areaMask = -1;
        public float speed = 3.5f;
        public bool SetDestination(Vector3 target) {
            destination = target;
            return true;
        }
        public float remainingDistance => 0;
        public void Stop() { }
        public void Resume() { }
    }
}
