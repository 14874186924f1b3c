// Stand-in for the Unity engine: sprites, and colliders as plain boxes with no physics simulation.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    // A box of the given size centred on its object's world position.
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(Vector2 centre, Vector2 otherSize)
        {
            Vector3 p = transform.position;
            return Math.Abs(p.x - centre.x) < (size.x + otherSize.x) / 2 && Math.Abs(p.y - centre.y) < (size.y + otherSize.y) / 2;
        }

        Collider2D[] Touching()
        {
            return FindObjectsOfType<Collider2D>().Where(c => c != this && c.Overlaps(transform.position, size)).ToArray();
        }

        public bool IsTouchingLayers(int layerMask)
        {
            return Touching().Any(c => (layerMask & 1 << c.gameObject.layer) != 0);
        }

        public int GetContacts(ContactPoint2D[] contacts)
        {
            Collider2D[] touching = Touching();
            int count = Math.Min(touching.Length, contacts.Length);
            for (int i = 0; i < count; i++) contacts[i] = new ContactPoint2D { collider = touching[i] };
            return count;
        }
    }

    public struct ContactPoint2D
    {
        public Collider2D collider;
    }

    public static class LayerMask
    {
        // The engine's built-in layers, then the project's.
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "Obstacles", "ResourceNode" };

        public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);

        public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << NameToLayer(n));
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        // Only the zero direction is used: the collider that holds the point.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return new RaycastHit2D { collider = Engine.ColliderAt(origin) };
        }
    }
}
