// Stand-in for the Unity engine: input set by the host once a frame, the screen and an orthographic camera.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        A,
        D,
        Mouse0
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore = new HashSet<KeyCode>();

        // Screen pixels, origin bottom left.
        public static Vector3 mousePosition { get; set; }
        // Set for one frame.
        public static Vector2 mouseScrollDelta { get; set; }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) held.Add(key);
            else held.Remove(key);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);
        static bool GetKeyUp(KeyCode key) => !held.Contains(key) && heldBefore.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        internal static void EndFrame()
        {
            heldBefore.Clear();
            heldBefore.UnionWith(held);
            mouseScrollDelta = Vector2.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed, settable fields here, whereas Unity reports the real window size as
        /// read-only properties.
        /// </summary>
        public static int width = 800, height = 600;
    }

    public class Camera : Component
    {
        // Half the height of the view, in world units.
        public float orthographicSize = 5;

        /// <summary>
        /// This takes the first Camera in the scene and ignores tags, unlike Unity, which looks for
        /// the one tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = 2 * orthographicSize / Screen.height;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                centre.y + (position.y - Screen.height / 2f) * unitsPerPixel, centre.z + position.z);
        }
    }
}
