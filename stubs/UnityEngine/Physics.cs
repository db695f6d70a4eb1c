// Stand-in for the engine's physics: Rigidbody, BoxCollider and a plain step with gravity, drag,
// forces, box contacts and the trigger and collision messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public float mass = 1f, drag, angularDrag = 0.05f, maxAngularVelocity = 7f;
        public bool isKinematic, useGravity = true;
        public Vector3 velocity, angularVelocity, inertiaTensor = Vector3.one;
        internal Vector3 force, torque;

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Impulse) velocity += f / mass; else force += f;
        }

        public void AddTorque(Vector3 t, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Impulse) angularVelocity += Accelerate(t); else torque += t;
        }

        // The inertia tensor is taken along the body's own axes.
        Vector3 Accelerate(Vector3 t)
        {
            Quaternion rot = transform.rotation;
            Vector3 local = Quaternion.Inverse(rot) * t;
            return rot * new Vector3(local.x / inertiaTensor.x, local.y / inertiaTensor.y, local.z / inertiaTensor.z);
        }

        internal void Integrate(float dt)
        {
            if (isKinematic) { force = torque = Vector3.zero; return; }
            velocity += (force / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
            angularVelocity += Accelerate(torque) * dt;
            force = torque = Vector3.zero;
            velocity *= Mathf.Clamp01(1f - drag * dt);
            angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
            transform.position += velocity * dt;
            float w = angularVelocity.magnitude;
            if (w > 0) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger, enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;

        internal (Vector3 min, Vector3 max) Bounds()
        {
            Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
            for (int i = 0; i < 8; i++)
            {
                var corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                Vector3 p = transform.TransformPoint(corner);
                for (int k = 0; k < 3; k++) { min[k] = System.Math.Min(min[k], p[k]); max[k] = System.Math.Max(max[k], p[k]); }
            }
            return (min, max);
        }
    }

    public class ContactPoint { public Vector3 point; }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        internal static void Clear() => touching.Clear();

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            var colliders = Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>()).Where(c => c.enabled).ToList();
            foreach (var rb in Engine.Live().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null).ToList())
                rb.Integrate(dt);

            var now = new HashSet<(BoxCollider, BoxCollider)>();
            foreach (var a in colliders.Where(c => c.GetComponent<Rigidbody>() != null))
                foreach (var b in colliders)
                {
                    if (a.gameObject == b.gameObject || (b.GetComponent<Rigidbody>() != null && b.order < a.order)) continue;
                    // Overlap uses each box's world axis-aligned bounds, so a rotated box covers
                    // more space here than in Unity, which tests the rotated box itself.
                    var ba = a.Bounds(); var bb = b.Bounds();
                    if (!Overlap(ba, bb)) continue;
                    now.Add((a, b));
                    if (!a.isTrigger && !b.isTrigger) Resolve(a, b, ba, bb);
                    // Only enter messages and OnTriggerExit are sent here; Unity also sends
                    // OnTriggerStay, OnCollisionStay and OnCollisionExit.
                    if (touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Engine.SendToObject(a.gameObject, "OnTriggerEnter", b);
                        Engine.SendToObject(b.gameObject, "OnTriggerEnter", a);
                    }
                    else if (Dynamic(a) || Dynamic(b))
                    {
                        Engine.SendToObject(a.gameObject, "OnCollisionEnter", Contact(b.gameObject, bb, Center(ba)));
                        Engine.SendToObject(b.gameObject, "OnCollisionEnter", Contact(a.gameObject, ba, Center(bb)));
                    }
                }
            // No exit is sent for a collider disabled, deactivated or destroyed inside a trigger.
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)))
                if ((a.isTrigger || b.isTrigger) && colliders.Contains(a) && colliders.Contains(b))
                {
                    Engine.SendToObject(a.gameObject, "OnTriggerExit", b);
                    Engine.SendToObject(b.gameObject, "OnTriggerExit", a);
                }
            touching = now;
        }

        static bool Dynamic(Collider c) => c.GetComponent<Rigidbody>() is Rigidbody rb && !rb.isKinematic;
        static Vector3 Center((Vector3 min, Vector3 max) b) => (b.min + b.max) * 0.5f;
        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b) =>
            a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y && a.min.z < b.max.z && a.max.z > b.min.z;

        // The contact point is the point of the other box nearest the body.
        static Collision Contact(GameObject other, (Vector3 min, Vector3 max) box, Vector3 from)
        {
            var p = new Vector3(Mathf.Clamp(from.x, box.min.x, box.max.x), Mathf.Clamp(from.y, box.min.y, box.max.y), Mathf.Clamp(from.z, box.min.z, box.max.z));
            return new Collision { gameObject = other, contacts = new[] { new ContactPoint { point = p } } };
        }

        // Pushes the bodies apart along the axis of least overlap; two bodies share their velocity
        // along it, weighted by mass, and a body stops its motion into a static box.
        static void Resolve(BoxCollider a, BoxCollider b, (Vector3 min, Vector3 max) ba, (Vector3 min, Vector3 max) bb)
        {
            Rigidbody ra = Dynamic(a) ? a.GetComponent<Rigidbody>() : null, rb = Dynamic(b) ? b.GetComponent<Rigidbody>() : null;
            if (ra == null && rb == null) return;
            int axis = 0; float depth = float.MaxValue, sign = 1;
            for (int k = 0; k < 3; k++)
            {
                float up = bb.max[k] - ba.min[k], down = ba.max[k] - bb.min[k];
                if (up < depth) { depth = up; axis = k; sign = 1; }
                if (down < depth) { depth = down; axis = k; sign = -1; }
            }
            Vector3 n = Vector3.zero; n[axis] = sign;
            if (ra != null && rb != null)
            {
                float total = ra.mass + rb.mass;
                ra.transform.position += n * (depth * rb.mass / total);
                rb.transform.position -= n * (depth * ra.mass / total);
                float shared = (ra.velocity[axis] * ra.mass + rb.velocity[axis] * rb.mass) / total;
                var va = ra.velocity; va[axis] = shared; ra.velocity = va;
                var vb = rb.velocity; vb[axis] = shared; rb.velocity = vb;
                return;
            }
            Rigidbody body = ra ?? rb;
            if (body == rb) n = -n;
            body.transform.position += n * depth;
            var v = body.velocity;
            if (v[axis] * n[axis] < 0) v[axis] = 0;
            body.velocity = v;
        }
    }
}
