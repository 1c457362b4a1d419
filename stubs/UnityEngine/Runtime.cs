// Stand-in for Unity (not rebuilt): time, input, the screen and camera, scenes and resources.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        // 0 stops scaled time: deltaTime, Invoke and WaitForSeconds.
        public static float timeScale = 1;
        public static float time { get { return (float)Engine.s_Time; } }
        public static float unscaledTime { get { return (float)Engine.s_RealTime; } }
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static bool s_Down, s_Held, s_Up;
        internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 is reported; any other button gives false, unlike Unity, which also reads
        /// the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down; }
        public static bool GetMouseButton(int button) { return button == 0 && s_Held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_Up; }
        public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 2160 × 1080, unlike Unity, which reports the current screen or window size.
        /// </summary>
        public static int width { get { return 2160; } }
        public static int height { get { return 1080; } }
    }

    // Orthographic, looking down z; the main camera is the first enabled one in the scene.
    public class Camera : Behaviour
    {
        [SerializeField] float m_OrthographicSize = 5;
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }

        /// <summary>
        /// Any enabled camera qualifies, unlike Unity, which takes the first enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled); } }

        float HalfWidth { get { return m_OrthographicSize * Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * HalfWidth, c.y + (p.y / Screen.height * 2 - 1) * m_OrthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / HalfWidth + 1) / 2 * Screen.width, ((p.y - c.y) / m_OrthographicSize + 1) / 2 * Screen.height, p.z - c.z);
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return Engine.s_Resources.TryGetValue(path, out Object asset) ? asset as T : null;
        }
    }

    public static class Application
    {
        // The folder that GAME_DATA names, else ./save.
        public static string persistentDataPath
        {
            get { return System.IO.Path.GetFullPath(System.Environment.GetEnvironmentVariable("GAME_DATA") ?? "save"); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    // Loads take effect at the end of the frame.
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.s_PendingScene = sceneBuildIndex; }
        public static void LoadScene(string sceneName) { Engine.s_PendingScene = Engine.SceneIndex(sceneName); }
        public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveSceneName }; }
    }
}
