// Stand-in for the Unity engine: plain box physics. Every collider is an axis-aligned box at its
// object's position, the size of its localScale; rotation plays no part.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        internal Vector3 half => new Vector3(Math.Abs(transform.localScale.x), Math.Abs(transform.localScale.y), Math.Abs(transform.localScale.z)) / 2;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic, freezeRotation;

        /// <summary>A force over one step on a mass of 1, from the centre moved upwardsModifier lower.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            float distance = (transform.position - explosionPosition).magnitude;
            // An explosionRadius of zero sends every body back here with no force, unlike Unity,
            // where a radius of zero applies the full force at any distance.
            if (distance >= explosionRadius)
                return;
            Vector3 direction = (transform.position - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
            velocity = velocity + direction * (explosionForce * (1 - distance / explosionRadius) * Time.deltaTime);
        }
    }

    public class Collision
    {
        public Vector3 relativeVelocity;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Step()
        {
            List<Collider> colliders = GameObject.Active<Collider>();
            // Kinematic bodies are left out of both the motion and the contact loop, so a
            // kinematic trigger over a static collider raises no OnTriggerEnter, unlike Unity,
            // which sends trigger messages for that pair.
            List<Rigidbody> bodies = GameObject.Active<Rigidbody>().Where(b => !b.isKinematic).ToList();
            foreach (Rigidbody b in bodies)
            {
                // Gravity is a fixed 9.81 downwards for every non-kinematic body, whereas Unity
                // takes it from Physics.gravity and skips bodies that have useGravity turned off.
                b.velocity.y -= 9.81f * Time.deltaTime;
                b.transform.position = b.transform.position + b.velocity * Time.deltaTime;
            }
            var now = new HashSet<(Collider, Collider)>();
            foreach (Rigidbody body in bodies)
                foreach (Collider a in body.gameObject.components.OfType<Collider>())
                    foreach (Collider other in colliders)
                    {
                        if (other.gameObject == a.gameObject)
                            continue;
                        Vector3 apart = a.transform.position - other.transform.position, overlap = a.half + other.half;
                        int axis = 0;
                        for (int i = 0; i < 3; i++)
                        {
                            overlap[i] -= Math.Abs(apart[i]);
                            if (overlap[i] < overlap[axis])
                                axis = i;
                        }
                        if (overlap[axis] <= 0)
                            continue;
                        bool entering = !touching.Contains((a, other)) && now.Add((a, other));
                        now.Add((other, a));
                        Rigidbody otherBody = other.GetComponent<Rigidbody>();
                        if (a.isTrigger || other.isTrigger)
                        {
                            if (entering)
                            {
                                a.gameObject.Send("OnTriggerEnter", other);
                                other.gameObject.Send("OnTriggerEnter", a);
                            }
                        }
                        else if (otherBody == null || otherBody.isKinematic)
                        {
                            Collision collision = new Collision { relativeVelocity = body.velocity };
                            Vector3 p = body.transform.position;
                            p[axis] += apart[axis] < 0 ? -overlap[axis] : overlap[axis];
                            body.transform.position = p;
                            body.velocity[axis] = 0;
                            if (entering)
                            {
                                a.gameObject.Send("OnCollisionEnter", collision);
                                other.gameObject.Send("OnCollisionEnter", collision);
                            }
                        }
                    }
            touching = now;
        }

        /// <summary>Colliders whose box comes within radius of position.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius) => GameObject.Active<Collider>().Where(c =>
        {
            Vector3 apart = c.transform.position - position, half = c.half, outside = new Vector3();
            for (int i = 0; i < 3; i++)
                outside[i] = Math.Max(0, Math.Abs(apart[i]) - half[i]);
            return outside.magnitude <= radius;
        }).ToArray();

        /// <summary>The nearest box on a layer in the mask, within maxDistance, with the face hit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in GameObject.Active<Collider>().Where(c => (layerMask >> c.gameObject.layer & 1) == 1))
            {
                Vector3 centre = c.transform.position, half = c.half;
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                int face = 0;
                for (int i = 0; i < 3; i++)
                {
                    if (ray.direction[i] == 0)
                    {
                        if (Math.Abs(ray.origin[i] - centre[i]) > half[i])
                            far = -1;
                        continue;
                    }
                    float t1 = (centre[i] - half[i] - ray.origin[i]) / ray.direction[i], t2 = (centre[i] + half[i] - ray.origin[i]) / ray.direction[i];
                    if (Math.Min(t1, t2) > near)
                    {
                        near = Math.Min(t1, t2);
                        face = i;
                    }
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near < 0 || near > far || near > maxDistance)
                    continue;
                maxDistance = near;
                found = true;
                hitInfo.point = ray.origin + ray.direction * near;
                hitInfo.normal = new Vector3();
                hitInfo.normal[face] = ray.direction[face] > 0 ? -1 : 1;
            }
            return found;
        }
    }

    public class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>From the camera through the pixel of an 800×600 screen, 60° high, looking along +z.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float perPixel = (float)Math.Tan(Math.PI / 6) / 300;
            return new Ray(transform.position, new Vector3((pos.x - 400) * perPixel, (pos.y - 300) * perPixel, 1));
        }
    }
}
