// A plain stand-in for the Unity engine's physics: boxes that block, rays and trigger messages.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// A box that follows its object's position.
    /// </summary>
    public class Collider : Component
    {
        public bool isTrigger;

        internal virtual Vector3 Offset
        {
            get { return new Vector3(); }
        }

        internal virtual Vector3 Size
        {
            get { return new Vector3(); }
        }

        internal Vector3 Min
        {
            get { return transform.position + Offset - Size * 0.5f; }
        }

        internal Vector3 Max
        {
            get { return transform.position + Offset + Size * 0.5f; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal override Vector3 Offset
        {
            get { return center; }
        }

        internal override Vector3 Size
        {
            get { return size; }
        }
    }

    /// <summary>
    /// Declared for BulletScript's OnCollisionEnter, which nothing sends.
    /// </summary>
    public class Collision
    {
    }

    [Flags]
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }

    /// <summary>
    /// An upright box 2 x radius wide and deep and height tall.
    /// </summary>
    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2;
        public Vector3 center;
        public bool isGrounded;
        public CollisionFlags collisionFlags;

        internal override Vector3 Offset
        {
            get { return center; }
        }

        internal override Vector3 Size
        {
            get { return new Vector3(2 * radius, height, 2 * radius); }
        }

        /// <summary>
        /// Moves one axis at a time and stops at the face of any non-trigger collider of another
        /// object; CharacterControllers don't block each other.
        /// </summary>
        public void Move(Vector3 motion)
        {
            collisionFlags = CollisionFlags.None;
            for (int axis = 0; axis < 3; axis++)
            {
                float step = motion[axis];
                bool stopped = false;
                foreach (Collider other in Object.FindObjectsOfType<Collider>())
                {
                    if (step == 0 || other.isTrigger || other is CharacterController || other.gameObject == gameObject
                        || !Physics.Overlap(this, other, axis))
                        continue;
                    float gap = step > 0 ? other.Min[axis] - Max[axis] : other.Max[axis] - Min[axis];
                    if (step > 0 && gap > -Physics.skin && gap <= step)
                    {
                        step = Math.Max(gap, 0);
                        stopped = true;
                    }
                    else if (step < 0 && gap < Physics.skin && gap >= step)
                    {
                        step = Math.Min(gap, 0);
                        stopped = true;
                    }
                }
                Vector3 position = transform.position;
                position[axis] += step;
                transform.position = position;
                if (stopped)
                    collisionFlags |= axis != 1 ? CollisionFlags.Sides : motion.y > 0 ? CollisionFlags.Above : CollisionFlags.Below;
            }
            isGrounded = (collisionFlags & CollisionFlags.Below) != 0;
        }
    }

    public static class Physics
    {
        internal const float skin = 0.0001f;
        internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Whether two boxes overlap on every axis but the one left out; touching faces don't.
        /// </summary>
        internal static bool Overlap(Collider a, Collider b, int leftOut = -1)
        {
            for (int axis = 0; axis < 3; axis++)
                if (axis != leftOut && (a.Min[axis] >= b.Max[axis] - skin || a.Max[axis] <= b.Min[axis] + skin))
                    return false;
            return true;
        }

        /// <summary>
        /// Every layer but 2, Ignore Raycast.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return Raycast(origin, direction, maxDistance, ~(1 << 2));
        }

        /// <summary>
        /// Whether the ray meets, within maxDistance, a collider whose object's layer is in the
        /// mask. A collider that the ray starts inside is not met.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            float length = direction.magnitude;
            if (length == 0)
                return false;
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0)
                    continue;
                float near = float.NegativeInfinity;
                float far = float.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    float d = direction[axis] / length;
                    float t1 = float.NegativeInfinity;
                    float t2 = float.PositiveInfinity;
                    if (d != 0)
                    {
                        t1 = (collider.Min[axis] - origin[axis]) / d;
                        t2 = (collider.Max[axis] - origin[axis]) / d;
                    }
                    else if (origin[axis] <= collider.Min[axis] || origin[axis] >= collider.Max[axis])
                        t1 = t2 = float.PositiveInfinity;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near >= 0 && near <= far && near <= maxDistance)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Each pair of colliders on different objects, at least one a trigger, that overlap now
        /// and did not in the frame before, sends OnTriggerEnter(the other collider) to both.
        /// </summary>
        internal static void SendTriggers()
        {
            Collider[] colliders = Object.FindObjectsOfType<Collider>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !Overlap(a, b))
                        continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                        entered.Add((a, b));
                }
            touching.Clear();
            touching.UnionWith(now);
            foreach ((Collider a, Collider b) in entered)
            {
                Engine.SendTo(a.gameObject, "OnTriggerEnter", b);
                Engine.SendTo(b.gameObject, "OnTriggerEnter", a);
            }
        }
    }

    public static class LayerMask
    {
        private static Dictionary<string, int> layers;

        /// <summary>
        /// The layer's index from the project's layer settings, or -1 for any other name.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (layers == null)
            {
                layers = new Dictionary<string, int>();
                foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.txt")))
                    if (line.Trim().Length > 0)
                        layers[line.Substring(line.IndexOf(' ') + 1)] = int.Parse(line.Substring(0, line.IndexOf(' ')));
            }
            int layer;
            return layers.TryGetValue(layerName, out layer) ? layer : -1;
        }
    }
}
