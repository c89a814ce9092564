// Plain stand-in for the Unity engine (UnityEngine.dll), not Unity's code: 2D colliders as boxes, Physics2D.OverlapArea,
// OnTriggerEnter2D when two colliders (one a trigger) start to overlap, and layer collision ignoring. No rigidbodies.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;
        [SerializeField] Vector2 m_Offset;
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public Vector2 offset { get => m_Offset; set => m_Offset = value; }
        /// <summary>
        /// In this stub every collider but BoxCollider2D reports a zero-size box at its transform
        /// position, so a PolygonCollider2D here has no extent, unlike Unity, where bounds cover
        /// the collider's shape.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    // Bounds from the position, offset, size and scale; rotation is not applied.
    public sealed class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = new Vector2(1, 1);
        public Vector2 size { get => m_Size; set => m_Size = value; }
        public override Bounds bounds
        {
            get
            {
                Vector3 p = transform.position, s = transform.lossyScale;
                return new Bounds(new Vector3(p.x + offset.x * s.x, p.y + offset.y * s.y, p.z),
                    new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
            }
        }
    }

    public sealed class PolygonCollider2D : Collider2D { }

    public static class Physics
    {
        /// <summary>
        /// This stub returns a fixed 0.01 and has no setter, unlike Unity, where
        /// Physics.defaultContactOffset can be set.
        /// </summary>
        public static float defaultContactOffset => 0.01f;
    }

    public static class Physics2D
    {
        static readonly HashSet<long> ignored = new HashSet<long>();
        static HashSet<long> touching = new HashSet<long>();

        public static Vector2 gravity { get; set; } = new Vector2(0, -9.81f);

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) ignored.Add(Key(layer1, layer2)); else ignored.Remove(Key(layer1, layer2));
        }

        static long Key(int a, int b) => a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a;
        static bool Live(BoxCollider2D c) => c.enabled && Engine.IsLive(c.gameObject);
        static bool Overlap(Bounds a, Vector2 min, Vector2 max) => a.min.x < max.x && a.max.x > min.x && a.min.y < max.y && a.max.y > min.y;

        // The first enabled collider on an active object, in the layer mask, whose bounds meet the area.
        public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask)
        {
            var min = new Vector2(Math.Min(pointA.x, pointB.x), Math.Min(pointA.y, pointB.y));
            var max = new Vector2(Math.Max(pointA.x, pointB.x), Math.Max(pointA.y, pointB.y));
            // Only box colliders are searched here, so a PolygonCollider2D is never returned,
            // unlike Unity, which tests every 2D collider type.
            foreach (var c in Engine.colliders)
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && Live(c) && Overlap(c.bounds, min, max)) return c;
            return null;
        }

        // After each fixed step: OnTriggerEnter2D to both objects of each pair that started to overlap.
        internal static void CheckTriggers()
        {
            // Trigger pairs fire here with no Rigidbody2D on either object, unlike Unity, which
            // needs one, and only OnTriggerEnter2D is sent: this stub never sends OnTriggerStay2D
            // or OnTriggerExit2D.
            var live = Engine.colliders.FindAll(Live);
            var now = new HashSet<long>();
            var enters = new List<KeyValuePair<BoxCollider2D, BoxCollider2D>>();
            foreach (var a in live)
            {
                if (!a.isTrigger) continue;
                Bounds ab = a.bounds;
                foreach (var b in live)
                {
                    if (a.gameObject == b.gameObject || (b.isTrigger && b.id < a.id)) continue;
                    if (ignored.Contains(Key(a.gameObject.layer, b.gameObject.layer)) || !Overlap(b.bounds, ab.min, ab.max)) continue;
                    long key = Key(a.id, b.id);
                    now.Add(key);
                    if (!touching.Contains(key)) enters.Add(new KeyValuePair<BoxCollider2D, BoxCollider2D>(a, b));
                }
            }
            touching = now;
            foreach (var pair in enters)
            {
                Engine.SendToObject(pair.Key.gameObject, "OnTriggerEnter2D", pair.Value);
                Engine.SendToObject(pair.Value.gameObject, "OnTriggerEnter2D", pair.Key);
            }
        }
    }
}
