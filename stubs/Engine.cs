// Stand-in for the Unity engine: the host's part. It holds the scene and the scenes registered by
// build index, keeps prefabs out of the scene, copies hierarchies for Instantiate, and runs frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static bool loading, inFrame;
        static int? pendingScene;

        // The scene's objects that are active in the hierarchy, oldest first.
        public static IEnumerable<GameObject> Scene => objects.Where(go => go.inScene && go.activeInHierarchy).ToList();

        // A prefab's root: it and the objects put under it are held out of the scene.
        public static GameObject Prefab(string name)
        {
            return new GameObject(name) { asset = true };
        }

        public static void RegisterScene(int buildIndex, Action build)
        {
            scenes[buildIndex] = build;
        }

        // Destroys every object, prefabs too, and builds the scene again; Awake runs once it is whole.
        // Asked for within a frame, it waits for the frame's end.
        internal static void LoadScene(int buildIndex)
        {
            if (inFrame)
            {
                pendingScene = buildIndex;
                return;
            }
            objects.ForEach(go => go.destroyed = true);
            objects.Clear();
            loading = true;
            scenes[buildIndex]();
            loading = false;
            objects.Where(go => go.transform.parent == null).ToList().ForEach(Wake);
        }

        // One frame: Start for what has not started, OnMouseDown on the object under a new click,
        // then Update, each only while the object is active in the scene.
        public static void Frame()
        {
            inFrame = true;
            Time.time += Time.deltaTime;
            Behaviours().ForEach(Begin);
            if (Input.GetMouseButtonDown(0))
            {
                Collider2D hit = ColliderAt(Camera.main.ScreenToWorldPoint(Input.mousePosition));
                hit?.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(b => Call(b, "OnMouseDown"));
            }
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.gameObject.inScene && b.gameObject.activeInHierarchy)
                {
                    Begin(b);
                    Call(b, "Update");
                }
            }
            Input.EndFrame();
            inFrame = false;
            if (pendingScene is int index)
            {
                pendingScene = null;
                LoadScene(index);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return Scene.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Begin(MonoBehaviour b)
        {
            if (b.started) return;
            b.started = true;
            Call(b, "Start");
        }

        static void Call(MonoBehaviour b, string method)
        {
            b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        // Awake for each behaviour not yet woken in this object's tree that is active in the scene.
        internal static void Wake(GameObject go)
        {
            if (loading || !go.inScene || !go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            go.transform.children.ToList().ForEach(c => Wake(c.gameObject));
        }

        // The collider holding the point: the nearest to the camera, then the newest.
        internal static Collider2D ColliderAt(Vector2 point)
        {
            return Scene.Reverse().SelectMany(go => go.components.OfType<Collider2D>())
                .Where(c => c.Overlaps(point, Vector2.zero)).OrderBy(c => c.transform.position.z).FirstOrDefault();
        }

        internal static void Destroy(GameObject go)
        {
            go.transform.parent?.children.Remove(go.transform);
            go.transform.parent = null;
            go.destroyed = true;
            objects.Remove(go);
            go.transform.children.ToList().ForEach(c => Destroy(c.gameObject));
        }

        // Copies the hierarchy into the scene. References into the original point into the copy, and
        // Lists and arrays are new; assets and objects outside stay shared.
        internal static T Copy<T>(T original, Action<Transform> place) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (MonoBehaviour b in map.Values.OfType<MonoBehaviour>())
            {
                for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(b, Remap(f.GetValue(b), map));
                    }
                }
            }
            place?.Invoke(copy.transform);
            Wake(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { layer = source.layer, tag = source.tag, activeSelf = source.activeSelf };
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localAngle = source.transform.localAngle;
            go.transform.parent = parent;
            parent?.children.Add(go.transform);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                Component n = c.Copy();
                n.gameObject = go;
                if (n is MonoBehaviour b) b.awoken = b.started = false;
                go.components.Add(n);
                map[c] = n;
            }
            source.transform.children.ForEach(c => CopyTree(c.gameObject, go.transform, map));
            return go;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.LoadScene(sceneBuildIndex);
        }
    }
}
