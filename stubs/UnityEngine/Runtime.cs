// Stand-in for the Unity engine (not the engine): time, input, cursor, application paths, logging,
// blank placeholder assets from Resources, audio that prints what it plays, and the immediate GUI.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Fixed 50 frames a second.</summary>
        public const float FrameTime = 0.02f;
        public static float deltaTime = FrameTime;
        public static float time;
        /// <summary>
        /// Nothing reads timeScale in this stub, unlike Unity, where it scales time and deltaTime.
        /// </summary>
        public static float timeScale = 1f;
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        public static bool anyKeyDown
        {
            get { return down.Count > 0; }
        }
    }

    public enum CursorMode
    {
        Auto,
        ForceSoftware
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
        internal static Texture2D texture;

        public static void SetCursor(Texture2D tex, Vector2 hotspot, CursorMode mode)
        {
            texture = tex;
        }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Application
    {
        static Application()
        {
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
        }

        /// <summary>The StreamingAssets folder beside the executable.</summary>
        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Player.Write(Convert.ToString(message));
        }

        public static void LogWarning(object message)
        {
            Player.Write("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Player.Write("Error: " + message);
        }

        public static void LogException(Exception e)
        {
            Player.exceptions.Add(e);
            Player.Write("Exception: " + e);
        }
    }

    public static class StackTraceUtility
    {
        public static string ExtractStackTrace()
        {
            return Environment.StackTrace;
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Takes the size from a PNG header; the pixels are not decoded (no renderer).</summary>
        public bool LoadImage(byte[] data)
        {
            // Only PNG is recognised and only its size is read, unlike Unity, which decodes the
            // pixels and also accepts JPG.
            byte[] png = { 0x89, 0x50, 0x4E, 0x47 };
            if (data == null || data.Length < 24)
            {
                return false;
            }
            for (int i = 0; i < png.Length; i++)
            {
                if (data[i] != png[i])
                {
                    return false;
                }
            }
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, name = texture.name };
        }
    }

    public class Font : Object
    {
    }

    public class AudioClip : Object
    {
        /// <summary>A blank clip: one second of silence.</summary>
        public float length = 1f;
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> m_props = new Dictionary<string, object>();

        public bool HasProperty(string prop)
        {
            return m_props.ContainsKey(prop);
        }

        public void SetColor(string prop, Color c)
        {
            m_props[prop] = c;
        }

        public void SetFloat(string prop, float f)
        {
            m_props[prop] = f;
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

        /// <summary>No art ships: every path gives a blank placeholder named after its last part.</summary>
        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path)
        {
            return Load(path, path.StartsWith("Audio/") ? typeof(AudioClip) : typeof(GameObject));
        }

        private static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            Object asset;
            // Any path gives a placeholder here, unlike Unity, which returns null when no asset is
            // at the path.
            if (!s_assets.TryGetValue(key, out asset))
            {
                string n = path.Substring(path.LastIndexOf('/') + 1);
                asset = type == typeof(GameObject) ? new GameObject(n, false) : (Object)Activator.CreateInstance(type);
                asset.name = n;
                s_assets[key] = asset;
            }
            return asset;
        }

        public static void UnloadUnusedAssets()
        {
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        [NonSerialized] private bool m_playing;
        [NonSerialized] private float m_startTime;

        public void Play()
        {
            m_playing = true;
            m_startTime = Time.time;
            Player.Write("play " + (clip == null ? "null" : clip.name));
        }

        public void Stop()
        {
            m_playing = false;
        }

        public bool isPlaying
        {
            get { return m_playing && clip != null && (loop || Time.time - m_startTime < clip.length); }
        }

        /// <summary>What is heard: the clip playing (looped or once) and the volume, or silence.</summary>
        internal override string Describe()
        {
            string heard = isPlaying ? "playing " + clip.name + (loop ? " loop" : " once") : "silent";
            return heard + " volume=" + UI.Graphic.F(volume);
        }
    }

    public class Camera : Behaviour
    {
        private static Camera s_main;

        /// <summary>The UI camera: screen and world coordinates are the same.</summary>
        public static Camera main
        {
            // A camera is always made on demand, unlike Unity, which returns null when no camera
            // is tagged MainCamera.
            get { return s_main ?? (s_main = new GameObject("Main Camera", false).AddComponent<Camera>()); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Returned unchanged, unlike Unity, which projects the point through the camera.
            return position;
        }
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public TextAnchor alignment;
        public bool wordWrap;
    }

    public class Event
    {
        public Vector2 mousePosition;

        /// <summary>GUI coordinates: the origin is the top left of the screen.</summary>
        public static Event current
        {
            get { return new Event { mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) }; }
        }
    }

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style)
        {
            Player.GuiLabel(text);
        }
    }
}
