// Stand-in for the Unity engine: the host's part. The example and the tests run frames here, set what the device and
// the OS would give, send what the device sends, and read what the scripts asked of the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Host
    {
        public static RuntimePlatform platform;
        public static bool isEditor;
        public static NetworkReachability reachability;
        public static bool gyroscope;
        public static int graphicsMemory;
        public static int screenWidth, screenHeight, displayWidth, displayHeight;
        public static float dpi;
        public static string persistentDataPath, dataPath;

        public static bool[] mouseButtons = new bool[3];
        public static Vector3 mousePosition;
        public static Vector2 scrollDelta;
        public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static List<Touch> touches = new List<Touch>();
        public static DeviceOrientation deviceOrientation;

        public static List<string> openedURLs = new List<string>(), log = new List<string>();
        public static List<int> loadedScenes = new List<int>();
        public static List<Exception> errors = new List<Exception>();
        public static bool quit;
        public static int requests;

        static Host() => Device();

        // An empty world, unloaded as a scene is, and a new device.
        public static void Reset()
        {
            // Unlike a Unity scene load, every root object is destroyed here, including any that
            // Unity would keep because it was marked DontDestroyOnLoad.
            foreach (GameObject g in World.objects.Where(g => g.transform.parent == null).ToList()) World.Destroy(g);
            World.FlushDestroy();
            World.coroutines.Clear();
            World.invokes.Clear();
            Device();
        }

        // A desktop player with a 1080×1920 screen, online, with fresh data folders.
        static void Device()
        {
            Time.time = 0;
            Time.frameCount = 0;
            platform = RuntimePlatform.LinuxPlayer;
            isEditor = false;
            reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            gyroscope = true;
            graphicsMemory = 2048;
            screenWidth = displayWidth = 1080;
            screenHeight = displayHeight = 1920;
            dpi = 400;
            // Each device gets a new random folder, so saved files do not survive a Reset, whereas
            // Unity's persistentDataPath stays the same across runs of an app.
            string root = Path.Combine(Path.GetTempPath(), "unity-host", Guid.NewGuid().ToString("N"));
            persistentDataPath = Directory.CreateDirectory(Path.Combine(root, "persistent")).FullName;
            dataPath = Directory.CreateDirectory(Path.Combine(root, "Data")).FullName;
            mouseButtons = new bool[3];
            mousePosition = Vector3.zero;
            scrollDelta = Vector2.zero;
            keys.Clear();
            axes = new[] { "Horizontal", "Vertical", "Mouse ScrollWheel", "Horizontal2", "Vertical2", "ZoomAxisJoystick" }.ToDictionary(a => a, a => 0f);
            touches.Clear();
            deviceOrientation = DeviceOrientation.Portrait;
            Input.NextFrame();
            openedURLs.Clear();
            log.Clear();
            loadedScenes.Clear();
            errors.Clear();
            quit = false;
            requests = 0;
            PlayerPrefs.ints.Clear();
            Application.LowMemory(clear: true);
            Application.targetFrameRate = -1;
            Screen.orientation = ScreenOrientation.Portrait;
            Screen.fullScreen = false;
            QualitySettings.shadows = ShadowQuality.All;
            EventSystem.current = null;
        }

        public static void Frame(int count = 1)
        {
            for (int i = 0; i < count; i++) World.Frame();
        }

        // Runs frames until the condition holds, giving the HTTP requests real time; false when it never did.
        public static bool RunUntil(Func<bool> condition, float seconds = 20)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end) return false;
                World.Frame();
                Thread.Sleep(1);
            }
            return true;
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in World.Behaviours()) World.Send(b, "OnApplicationPause", paused);
        }

        public static void LowMemory() => Application.LowMemory();

        // What the event system does when a pointer goes down or up on an object.
        public static void PointerDown(GameObject target, Vector2 position, int pointerId = 0)
        {
            // Only handlers on the target itself are called; Unity's event system would pass the
            // down event up to the nearest parent that has a handler.
            foreach (IPointerDownHandler h in target.GetComponents<IPointerDownHandler>()) h.OnPointerDown(new PointerEventData(EventSystem.current) { position = position, pointerId = pointerId });
        }

        public static void PointerUp(GameObject target, Vector2 position, int pointerId = 0)
        {
            foreach (IPointerUpHandler h in target.GetComponents<IPointerUpHandler>()) h.OnPointerUp(new PointerEventData(EventSystem.current) { position = position, pointerId = pointerId });
        }
    }
}
