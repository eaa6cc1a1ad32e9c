// Stand-in for the Unity player (the host program, not rebuilt): it creates the scene root, runs
// the frames (about 50 a second) with Unity's lifecycle, and takes typed commands from standard
// input in place of a screen, a keyboard and a mouse:
//   key K | down K | up K | click PATH | select PATH N | slide PATH V |
//   pointer PATH enter|exit|left|right | mouse X Y | wait SECONDS | dump [PATH] | where PATH | quit
// PATH is the GameObject path from the root, names joined by '/'.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        private static readonly List<GameObject> s_roots = new List<GameObject>();
        private static readonly HashSet<Component> s_awoken = new HashSet<Component>();
        private static readonly HashSet<Component> s_started = new HashSet<Component>();
        private static readonly HashSet<Behaviour> s_live = new HashSet<Behaviour>();
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<Component, List<string>> s_gui = new Dictionary<Component, List<string>>();
        private static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        private static readonly object s_writeLock = new object();
        private static Component s_guiOwner;
        private static bool s_quit;

        /// <summary>Exceptions that scripts threw and the player logged.</summary>
        internal static readonly List<Exception> exceptions = new List<Exception>();

        /// <summary>When set, each frame lasts at least its 20 ms of real time.</summary>
        public static bool realtime;

        /// <summary>Runs after the scripts' Update in every frame (the tween engine hooks in here).</summary>
        public static event Action frameUpdate;

        public static IList<Exception> Exceptions
        {
            get { return exceptions; }
        }

        /// <summary>The host: creates the scene root and runs frames until `quit`.</summary>
        public static void Run(Type root)
        {
            realtime = true;
            Boot(root);
            var lines = new BlockingCollection<string>();
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    lines.Add(line);
                }
                lines.Add("quit");
            });
            reader.IsBackground = true;
            reader.Start();
            while (!s_quit)
            {
                string line;
                if (lines.TryTake(out line))
                {
                    Execute(line);
                }
                else
                {
                    Step();
                }
            }
        }

        /// <summary>Creates the scene root: a GameObject named after the type, with that component.</summary>
        public static GameObject Boot(Type root)
        {
            s_quit = false;
            string unused = Application.streamingAssetsPath;
            GameObject go = new GameObject(root.Name);
            go.AddComponent(root);
            return go;
        }

        /// <summary>One frame: Start where due, Update, coroutines, OnGUI, then the due destroys.</summary>
        public static void Step()
        {
            DateTime begin = DateTime.UtcNow;
            Time.time += Time.deltaTime;
            List<Behaviour> scene = LiveBehaviours();
            foreach (Behaviour b in scene)
            {
                if (b.isActiveAndEnabled && s_started.Add(b))
                {
                    IEnumerator routine = Call(b, "Start") as IEnumerator;
                    if (routine != null)
                    {
                        StartCoroutine((MonoBehaviour)b, routine);
                    }
                }
            }
            foreach (Behaviour b in scene)
            {
                if (b.isActiveAndEnabled && s_started.Contains(b))
                {
                    // Only Start, Update, OnGUI and the lifecycle messages are ever called here:
                    // unlike Unity, this stub never calls FixedUpdate or LateUpdate.
                    Call(b, "Update");
                }
            }
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                // A coroutine is dropped for good as soon as its owner is not active and enabled,
                // so setting enabled to false also stops it; Unity stops coroutines on
                // deactivating the GameObject or destroying the behaviour, but not on disabling
                // it.
                if (!c.owner.isActiveAndEnabled)
                {
                    s_coroutines.Remove(c);
                }
                else if (!Advance(c))
                {
                    s_coroutines.Remove(c);
                }
            }
            Guard(frameUpdate);
            s_gui.Clear();
            foreach (Behaviour b in LiveBehaviours())
            {
                if (b.isActiveAndEnabled && s_started.Contains(b))
                {
                    s_guiOwner = b;
                    // OnGUI runs once a frame here, and what it shows is kept as labels for dump;
                    // Unity may call OnGUI several times a frame, once for each GUI event.
                    Call(b, "OnGUI");
                }
            }
            s_guiOwner = null;
            foreach (var entry in s_destroyQueue.ToArray())
            {
                if (entry.Value <= Time.time)
                {
                    s_destroyQueue.Remove(entry);
                    DestroyNow(entry.Key);
                }
            }
            if (realtime)
            {
                int left = (int)(Time.FrameTime * 1000 - (DateTime.UtcNow - begin).TotalMilliseconds);
                if (left > 0)
                {
                    Thread.Sleep(left);
                }
            }
        }

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Wait(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.FrameTime);
            for (int i = 0; i < frames && !s_quit; i++)
            {
                Step();
            }
        }

        /// <summary>Runs one typed command; returns what it printed.</summary>
        public static string Execute(string line)
        {
            string[] args = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (args.Length == 0)
            {
                return "";
            }
            string rest = args.Length > 1 ? args[1].Trim() : "";
            string output = "";
            try
            {
                switch (args[0])
                {
                    case "key":
                        Press(ParseKey(rest));
                        Release(ParseKey(rest));
                        break;
                    case "down":
                        Press(ParseKey(rest));
                        break;
                    case "up":
                        Release(ParseKey(rest));
                        break;
                    case "click":
                        output = Click(rest);
                        break;
                    case "select":
                        output = Select(rest);
                        break;
                    case "slide":
                        output = Slide(rest);
                        break;
                    case "pointer":
                        output = Pointer(rest);
                        break;
                    case "mouse":
                        string[] xy = rest.Split(' ');
                        Input.mousePosition = new Vector3(ParseFloat(xy[0]), ParseFloat(xy[1]), 0);
                        Step();
                        break;
                    case "wait":
                        Wait(ParseFloat(rest));
                        break;
                    case "dump":
                        output = Dump(rest == "" ? null : rest);
                        break;
                    case "where":
                        output = Where(rest);
                        break;
                    case "quit":
                        Quit();
                        break;
                    default:
                        output = "unknown command: " + args[0];
                        break;
                }
            }
            catch (FormatException e)
            {
                output = "bad command: " + line + " (" + e.Message + ")";
            }
            if (output != "")
            {
                Write(output.TrimEnd('\n'));
            }
            return output;
        }

        private static float ParseFloat(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        private static KeyCode ParseKey(string s)
        {
            KeyCode k;
            if (!Enum.TryParse(s, true, out k))
            {
                throw new FormatException("no key " + s);
            }
            return k;
        }

        private static void Press(KeyCode k)
        {
            Input.held.Add(k);
            Input.down.Add(k);
            Step();
            Input.down.Remove(k);
        }

        private static void Release(KeyCode k)
        {
            Input.held.Remove(k);
            Input.up.Add(k);
            Step();
            Input.up.Remove(k);
        }

        private static string[] SplitLast(string s)
        {
            int i = s.LastIndexOf(' ');
            if (i < 0)
            {
                throw new FormatException("PATH and a value are needed");
            }
            return new[] { s.Substring(0, i), s.Substring(i + 1) };
        }

        private static T Target<T>(string path, out string error) where T : Component
        {
            GameObject go = FindPath(path);
            T c = go == null ? null : go.GetComponent<T>();
            error = go == null ? "no object " + path : c == null ? "no " + typeof(T).Name + " on " + path
                : !go.activeInHierarchy ? path + " is not active" : c is Behaviour b && !b.enabled ? path + " is not enabled" : null;
            return error == null ? c : null;
        }

        private static string Click(string path)
        {
            string error;
            Button b = Target<Button>(path, out error);
            if (b != null && !b.interactable)
            {
                error = path + " is not interactable";
            }
            if (error == null)
            {
                Guard(b.onClick.Invoke);
            }
            Step();
            return error ?? "";
        }

        private static string Select(string rest)
        {
            string[] a = SplitLast(rest);
            string error;
            Dropdown d = Target<Dropdown>(a[0], out error);
            if (d != null && !d.interactable)
            {
                error = a[0] + " is not interactable";
            }
            int n = int.Parse(a[1], CultureInfo.InvariantCulture);
            if (error == null && (n < 0 || n >= d.options.Count))
            {
                error = a[0] + " has no option " + n;
            }
            if (error == null && d.template != null)
            {
                // the list opens for a frame, so the items' scripts can disable options
                GameObject list;
                List<Toggle> items = OpenList(d, out list);
                Step();
                if (!items[n].interactable)
                {
                    error = a[0] + " option " + n + " is not interactable";
                }
                Object.Destroy(list);
            }
            if (error == null)
            {
                Guard(() => d.value = n);
            }
            Step();
            return error ?? "";
        }

        /// <summary>
        /// The opened option list, as a click on the dropdown shows it: a copy of the template under
        /// the dropdown, with a copy of its Toggle item for each option, labelled with the option's text.
        /// </summary>
        private static List<Toggle> OpenList(Dropdown d, out GameObject list)
        {
            list = Object.Instantiate(d.template.gameObject, d.transform);
            list.name = "Dropdown List";
            Toggle item = list.GetComponentInChildren<Toggle>(true);
            var items = new List<Toggle>();
            for (int i = 0; i < d.options.Count; i++)
            {
                Toggle copy = Object.Instantiate(item, item.transform.parent);
                copy.name = "Item " + i + ": " + d.options[i].text;
                copy.GetComponentInChildren<Text>(true).text = d.options[i].text;
                items.Add(copy);
            }
            item.gameObject.SetActive(false);
            list.SetActive(true);
            return items;
        }

        private static string Slide(string rest)
        {
            string[] a = SplitLast(rest);
            string error;
            Slider s = Target<Slider>(a[0], out error);
            if (error == null)
            {
                Guard(() => s.value = ParseFloat(a[1]));
            }
            Step();
            return error ?? "";
        }

        private static string Pointer(string rest)
        {
            string[] a = SplitLast(rest);
            GameObject go = FindPath(a[0]);
            if (go == null || !go.activeInHierarchy)
            {
                Step();
                return go == null ? "no object " + a[0] : a[0] + " is not active";
            }
            var data = new PointerEventData { position = Input.mousePosition };
            // Handlers are called only on the components of the named object, in component order;
            // Unity's event system also passes the event up to the nearest parent that handles it.
            foreach (Component c in go.m_components.ToArray())
            {
                if (a[1] == "enter" && c is IPointerEnterHandler enter)
                {
                    Guard(() => enter.OnPointerEnter(data));
                }
                else if (a[1] == "exit" && c is IPointerExitHandler exit)
                {
                    Guard(() => exit.OnPointerExit(data));
                }
                else if ((a[1] == "left" || a[1] == "right") && c is IPointerClickHandler click)
                {
                    data.button = a[1] == "left" ? PointerEventData.InputButton.Left : PointerEventData.InputButton.Right;
                    Guard(() => click.OnPointerClick(data));
                }
            }
            Step();
            return "";
        }

        /// <summary>The active objects under PATH (the whole scene without one, then the cursor), one a line.</summary>
        public static string Dump(string path)
        {
            var sb = new StringBuilder();
            if (path == null)
            {
                foreach (GameObject root in s_roots.ToArray())
                {
                    DumpTree(root, root.name, sb);
                }
                sb.AppendFormat("Cursor {0} visible={1} image={2}\n", Cursor.lockState, Cursor.visible, Cursor.texture == null ? "none" : Cursor.texture.name);
            }
            else
            {
                GameObject go = FindPath(path);
                if (go == null || !go.activeInHierarchy)
                {
                    return go == null ? "no object " + path : path + " is not active";
                }
                DumpTree(go, path, sb);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Where the scripts put the active objects under PATH, one a line for each object moved or
        /// turned: its position and, when turned, its angle.
        /// </summary>
        public static string Where(string path)
        {
            GameObject go = FindPath(path);
            if (go == null || !go.activeInHierarchy)
            {
                return go == null ? "no object " + path : path + " is not active";
            }
            var sb = new StringBuilder();
            WhereTree(go, path, sb);
            return sb.ToString();
        }

        private static void WhereTree(GameObject go, string path, StringBuilder sb)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            Vector3 pos = go.transform.localPosition;
            float angle = go.transform.localEulerAngles.z;
            if (pos.x != 0 || pos.y != 0 || angle != 0)
            {
                sb.Append(path).Append("  pos=(").Append(Graphic.F(pos.x)).Append(',').Append(Graphic.F(pos.y)).Append(')');
                if (angle != 0)
                {
                    sb.Append("  angle=").Append(Graphic.F(angle));
                }
                sb.Append('\n');
            }
            foreach (Transform child in go.transform)
            {
                WhereTree(child.gameObject, path + "/" + child.gameObject.name, sb);
            }
        }

        private static void DumpTree(GameObject go, string path, StringBuilder sb)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            sb.Append(path);
            foreach (Component c in go.m_components)
            {
                // a disabled graphic is not drawn; a disabled control is seen but takes no input
                bool disabled = c is Behaviour b && !b.enabled;
                string seen = c.m_destroyed || (disabled && c is Graphic) ? null : c.Describe();
                if (seen != null && disabled)
                {
                    seen += " enabled=false";
                }
                if (seen != null)
                {
                    sb.Append("  ").Append(seen);
                }
                List<string> labels;
                if (s_gui.TryGetValue(c, out labels))
                {
                    foreach (string l in labels)
                    {
                        sb.Append("  gui=\"").Append(l).Append('"');
                    }
                }
            }
            sb.Append('\n');
            foreach (Transform child in go.transform)
            {
                DumpTree(child.gameObject, path + "/" + child.gameObject.name, sb);
            }
        }

        /// <summary>Ends the program: OnApplicationQuit everywhere, then the whole scene is destroyed.</summary>
        public static void Quit()
        {
            foreach (Behaviour b in LiveBehaviours())
            {
                Call(b, "OnApplicationQuit");
            }
            foreach (GameObject root in s_roots.ToArray())
            {
                DestroyNow(root);
            }
            s_destroyQueue.Clear();
            s_coroutines.Clear();
            s_quit = true;
        }

        public static void Write(string text)
        {
            lock (s_writeLock)
            {
                Console.Out.WriteLine(text);
                Console.Out.Flush();
            }
        }

        internal static void GuiLabel(string text)
        {
            if (s_guiOwner == null)
            {
                return;
            }
            List<string> labels;
            if (!s_gui.TryGetValue(s_guiOwner, out labels))
            {
                s_gui[s_guiOwner] = labels = new List<string>();
            }
            labels.Add(text);
        }

        internal static void AddRoot(GameObject go)
        {
            if (!s_roots.Contains(go))
            {
                s_roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            s_roots.Remove(go);
        }

        internal static GameObject FindPath(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            foreach (GameObject root in s_roots)
            {
                if (root.name == parts[0] && !root.m_destroyed)
                {
                    Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                    if (t != null)
                    {
                        return t.gameObject;
                    }
                }
            }
            if (parts.Length == 1)
            {
                foreach (GameObject root in s_roots)
                {
                    GameObject found = FindByName(root, path);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        private static GameObject FindByName(GameObject go, string name)
        {
            if (go.name == name && go.activeInHierarchy)
            {
                return go;
            }
            foreach (Transform child in go.transform)
            {
                GameObject found = FindByName(child.gameObject, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>Every behaviour of the scene, depth first from the roots.</summary>
        private static List<Behaviour> LiveBehaviours()
        {
            var list = new List<Behaviour>();
            foreach (GameObject root in s_roots.ToArray())
            {
                CollectBehaviours(root, list);
            }
            return list;
        }

        private static void CollectBehaviours(GameObject go, List<Behaviour> list)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_components)
            {
                if (c is Behaviour b && !b.m_destroyed)
                {
                    list.Add(b);
                }
            }
            foreach (Transform child in go.transform)
            {
                CollectBehaviours(child.gameObject, list);
            }
        }

        private static IEnumerable<Component> Subtree(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                yield return c;
            }
            foreach (Transform child in go.transform)
            {
                foreach (Component c in Subtree(child.gameObject))
                {
                    yield return c;
                }
            }
        }

        /// <summary>Awake once, then OnEnable, for a component whose object is active.</summary>
        internal static void Awaken(Component c)
        {
            if (c.m_destroyed || !c.gameObject.activeInHierarchy)
            {
                return;
            }
            if (s_awoken.Add(c))
            {
                Call(c, "Awake");
            }
            if (c is Behaviour b && b.isActiveAndEnabled && s_live.Add(b))
            {
                Call(b, "OnEnable");
            }
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in Subtree(go))
            {
                Awaken(c);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in Subtree(go))
            {
                if (c is Behaviour b && !b.isActiveAndEnabled)
                {
                    CallDisable(b);
                }
            }
        }

        internal static void CallDisable(Behaviour b)
        {
            if (s_live.Remove(b))
            {
                Call(b, "OnDisable");
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        private static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Component c in Subtree(go))
                {
                    DestroyComponent(c);
                }
                MarkDestroyed(go);
                Transform p = go.transform.parent;
                if (p != null)
                {
                    p.m_children.Remove(go.transform);
                }
                s_roots.Remove(go);
            }
            else if (obj is Component comp && !(comp is Transform))
            {
                DestroyComponent(comp);
                comp.gameObject.m_components.Remove(comp);
            }
            else
            {
                // A Transform, or any Object that is neither a GameObject nor a Component, is only
                // marked destroyed here, so it then compares equal to null; Unity refuses to
                // destroy a Transform and logs an error.
                obj.m_destroyed = true;
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.m_destroyed = true;
            foreach (Transform child in go.transform)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c.m_destroyed)
            {
                return;
            }
            if (c is Behaviour b)
            {
                CallDisable(b);
            }
            if (s_awoken.Remove(c))
            {
                Call(c, "OnDestroy");
            }
            s_started.Remove(c);
            s_coroutines.RemoveAll(r => r.owner == (object)c);
            c.m_destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            if (Advance(c))
            {
                s_coroutines.Add(c);
            }
            return c;
        }

        private static bool Advance(Coroutine c)
        {
            try
            {
                // The value that the routine yields is ignored, so each yield resumes on the next
                // frame: a WaitForSeconds, a nested IEnumerator or another Coroutine does not hold
                // it back as it does in Unity.
                return c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
        }

        private static void Guard(Action action)
        {
            if (action == null)
            {
                return;
            }
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>Calls a script's message method (Awake, Start, Update, ...) if it has one.</summary>
        private static object Call(Component c, string method)
        {
            Type type = c.GetType();
            if (type.Assembly == typeof(Player).Assembly)
            {
                return null;
            }
            string key = type.FullName + "." + method;
            MethodInfo m;
            if (!s_methods.TryGetValue(key, out m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                {
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                s_methods[key] = m;
            }
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }
}
