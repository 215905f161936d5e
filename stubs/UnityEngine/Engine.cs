// Stand-in for the Unity engine: device, OS, input, physics and rendering parts the scripts call. Nothing is drawn. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageWriteSharp;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor, WebGLPlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum ShadowQuality { Disable, HardOnly, All }
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
    public enum KeyCode { None = 0, Space = 32, Escape = 27, A = 97, H = 104 }

    public static class Application
    {
        public delegate void LowMemoryCallback();
        public static event LowMemoryCallback lowMemory;
        internal static void LowMemory(bool clear = false) { if (clear) lowMemory = null; else lowMemory?.Invoke(); }

        public static RuntimePlatform platform => Host.platform;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        public static bool isEditor => Host.isEditor;
        public static NetworkReachability internetReachability => Host.reachability;
        public static string persistentDataPath => Host.persistentDataPath;
        public static string dataPath => Host.dataPath;
        public static int targetFrameRate = -1;
        /// <summary>
        /// OpenURL only records the address in Host.openedURLs, and Quit only sets Host.quit; Unity
        /// opens the address and ends the player.
        /// </summary>
        public static void OpenURL(string url) => Host.openedURLs.Add(url);
        public static void Quit() => Host.quit = true;
    }

    public static class Screen
    {
        public static int width => Host.screenWidth;
        public static int height => Host.screenHeight;
        public static float dpi => Host.dpi;
        public static bool fullScreen;
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
        /// <summary>
        /// Width and height change at once here and preferredRefreshRate is ignored, while Unity
        /// applies the switch only after the current frame.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            Host.screenWidth = width;
            Host.screenHeight = height;
            fullScreen = fullscreen;
        }
    }

    public class Display
    {
        public int systemWidth, systemHeight;
        public static Display[] displays => new[] { new Display { systemWidth = Host.displayWidth, systemHeight = Host.displayHeight } };
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope => Host.gyroscope;
        public static int graphicsMemorySize => Host.graphicsMemory;
    }

    public static class QualitySettings { public static ShadowQuality shadows = ShadowQuality.All; }
    /// <summary>
    /// Does nothing and returns nothing here; Unity frees assets that nothing references and
    /// returns an AsyncOperation.
    /// </summary>
    public static class Resources { public static void UnloadUnusedAssets() { } }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// A fixed 0.02 seconds every frame here, whereas Unity gives the measured length of the
        /// last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Host.log.Add(message?.ToString());
        public static void LogWarning(object message) => Log(message);
        public static void LogError(object message) { Log(message); Console.Error.WriteLine(message); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> ints = new Dictionary<string, int>();
        public static bool HasKey(string key) => ints.ContainsKey(key);
        public static int GetInt(string key) => ints.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static bool[] previous = new bool[3], down = new bool[3], up = new bool[3];
        static HashSet<KeyCode> previousKeys = new HashSet<KeyCode>(), downKeys = new HashSet<KeyCode>();

        // Down and up hold for the one frame after the host changed the held state.
        internal static void NextFrame()
        {
            for (int i = 0; i < 3; i++)
            {
                down[i] = Host.mouseButtons[i] && !previous[i];
                up[i] = !Host.mouseButtons[i] && previous[i];
                previous[i] = Host.mouseButtons[i];
            }
            downKeys = Host.keys.Except(previousKeys).ToHashSet();
            previousKeys = Host.keys.ToHashSet();
        }

        public static Vector3 mousePosition => Host.mousePosition;
        public static Vector2 mouseScrollDelta => Host.scrollDelta;
        public static bool GetMouseButton(int button) => Host.mouseButtons[button];
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];
        public static bool GetKeyDown(KeyCode key) => downKeys.Contains(key);
        public static bool anyKey => Host.keys.Count > 0 || Host.mouseButtons.Any(b => b);
        public static float GetAxis(string axisName) =>
            Host.axes.TryGetValue(axisName, out float v) ? v : throw new ArgumentException("Input Axis " + axisName + " is not setup.");
        public static int touchCount => Host.touches.Count;
        public static Touch GetTouch(int index) => Host.touches[index];
        public static DeviceOrientation deviceOrientation => Host.deviceOrientation;
    }

    public sealed class Camera : Behaviour
    {
        public static Camera main => World.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public class Material
    {
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : Color.white;
        public void SetColor(string name, Color value) => colors[name] = value;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials;
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
        /// <summary>
        /// A box centred on the position with the absolute lossy scale as its size, ignoring mesh
        /// and rotation; Unity gives the world-space box around the rendered mesh.
        /// </summary>
        public Bounds bounds => Box(transform);
        internal static Bounds Box(Transform t)
        {
            Vector3 s = t.lossyScale;
            return new Bounds(t.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
        }
    }
    public class MeshRenderer : Renderer { }

    public class Collider : Component { public bool enabled = true; }
    public class MeshCollider : Collider { }
    public class CharacterController : Collider
    {
        /// <summary>
        /// Adds the full motion to the position with no collision and returns nothing; Unity's Move
        /// stops at and slides along colliders and returns CollisionFlags.
        /// </summary>
        public void Move(Vector3 motion) => transform.position += motion;
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Transform transform;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Raycast(origin, direction, out _, maxDistance, layerMask);

        // Each enabled collider is the unit cube of its transform, rotation ignored; a ray that starts inside one does not hit it.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            bool found = false;
            foreach (Collider c in World.Live().Where(g => (layerMask & (1 << g.layer)) != 0).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled))
            {
                Bounds b = Renderer.Box(c.transform);
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                Vector3 normal = Vector3.zero;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = Get(origin, axis), d = Get(dir, axis), lo = Get(b.min, axis), hi = Get(b.max, axis);
                    if (Math.Abs(d) < 1e-8f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > near) { near = t1; normal = Axis(axis, d > 0 ? -1 : 1); }
                    far = Math.Min(far, t2);
                }
                if (miss || near > far || near < 0 || near > maxDistance || (found && near >= hitInfo.distance)) continue;
                found = true;
                hitInfo = new RaycastHit { point = origin + dir * near, normal = normal, distance = near, transform = c.transform };
            }
            return found;
        }

        static float Get(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        static Vector3 Axis(int axis, float sign) => new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
    }

    public sealed class Texture2D : Object
    {
        public int width, height;
        byte[] pixels;
        /// <summary>
        /// The format and mipChain arguments are ignored and each pixel always takes three bytes,
        /// even for RGBA32, which keeps four channels in Unity.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }
        // Nothing is rendered, so the screen read is blank.
        public void ReadPixels(Rect source, int destX, int destY) => Array.Clear(pixels, 0, pixels.Length);
        public void Apply() { }
        public byte[] EncodeToJPG(int quality)
        {
            using var stream = new MemoryStream();
            new ImageWriter().WriteJpg(pixels, width, height, ColorComponents.RedGreenBlue, stream, quality);
            return stream.ToArray();
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        /// <summary>
        /// Only sets the flag: nothing sounds and isPlaying stays true, while in Unity it turns
        /// false when a clip that does not loop ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }
    public static class SceneManager
    {
        // Scenes are not built here: the request is recorded.
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Host.loadedScenes.Add(sceneBuildIndex);
    }
}
