// Stand-in for the Unity engine: objects, components and the transform hierarchy, in 2D.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// This class does not override ==, so a destroyed object does not compare equal to null here,
    /// unlike Unity, where it does.
    /// </summary>
    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original) where T : Object
        {
            return Engine.Copy(original, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Engine.Copy(original, t => t.SetPositionAndRotation(position, rotation));
        }

        public static void Destroy(GameObject obj)
        {
            // The object and its children leave the scene at once, unlike Unity, which defers
            // destruction to the end of the frame. This stub also accepts only GameObjects.
            Engine.Destroy(obj);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Scene.SelectMany(go => go.components.OfType<T>()).ToArray();
        }
    }

    public class ScriptableObject : Object
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeFieldAttribute : Attribute
    {
    }

    public class GameObject : Object
    {
        public int layer;
        public string tag = "Untagged";
        public bool activeSelf = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        // A prefab's root: its whole hierarchy is an asset, held out of the scene.
        internal bool asset;
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal bool inScene => !destroyed && (transform.parent == null ? !asset : transform.parent.gameObject.inScene);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Wake(this);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        // This object's and its active descendants' components, this object's first.
        public T[] GetComponentsInChildren<T>()
        {
            IEnumerable<GameObject> Tree(GameObject go) => new[] { go }.Concat(go.transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => Tree(c.gameObject)));
            return Tree(gameObject).SelectMany(go => go.components.OfType<T>()).ToArray();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }

        internal virtual Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        internal float localAngle;
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();

        float angle => (parent == null ? 0 : parent.angle) + localAngle;

        static Vector3 Turn(Vector3 v, float degrees)
        {
            float r = degrees * Mathf.Deg2Rad;
            return new Vector3(v.x * Mathf.Cos(r) - v.y * Mathf.Sin(r), v.x * Mathf.Sin(r) + v.y * Mathf.Cos(r), v.z);
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Turn(localPosition, parent.angle);
            set => localPosition = parent == null ? value : Turn(value - parent.position, -parent.angle);
        }

        public Quaternion rotation
        {
            get => Quaternion.Euler(0, 0, angle);
            set => localAngle = value.eulerAngles.z - (parent == null ? 0 : parent.angle);
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        public void Rotate(Vector3 eulers)
        {
            // Only the z angle is added and x and y are ignored, unlike Unity, which rotates about
            // all three axes.
            localAngle += eulers.z;
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        // Keeps the world position and rotation, as the engine does by default.
        public void SetParent(Transform newParent)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            SetPositionAndRotation(p, r);
        }
    }
}
