// Stand-in for the engine's player loop (the engine is not available here): the scene's objects,
// the behaviour lifecycle in fixed frames, Instantiate, Destroy, SendMessage, level loads, and the
// commands a player types on standard input (see README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Each frame advances time by exactly this amount, where Unity's deltaTime follows the
        /// real frame rate.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        /// <summary>Where everything that leaves the game is printed.</summary>
        public static TextWriter Out = Console.Out;

        /// <summary>Set by NGUI's UICamera so that the `hover` command reaches it.</summary>
        public static Action<GameObject> Hover;

        /// <summary>Exceptions thrown by scripts; the engine logs them and goes on, as Unity does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static bool QuitRequested { get; private set; }

        private static string sResourcesPath;

        /// <summary>The folder Resources.Load reads: src/Resources, found above the program's
        /// folder or the current one.</summary>
        public static string ResourcesPath
        {
            get
            {
                foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                {
                    for (DirectoryInfo dir = new DirectoryInfo(start); sResourcesPath == null && dir != null; dir = dir.Parent)
                    {
                        string candidate = Path.Combine(dir.FullName, "src", "Resources");
                        sResourcesPath = Directory.Exists(candidate) ? candidate : null;
                    }
                }
                return sResourcesPath;
            }
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Component> sComponents = new List<Component>();
        private static readonly List<Object> sPendingDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();
        private static string sPendingLevel;
        // A touch or hover from the player, delivered in the next frame after its Starts, as NGUI does.
        private static Action sPendingInput;

        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool mouseHeld;
        internal static Vector3 mousePosition;
        internal static string guiClick;
        internal static bool guiClicked;

        public static IEnumerable<GameObject> Objects { get { return objects.Where(go => !go.destroyed); } }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void Register(Component component) { sComponents.Add(component); }

        /// <summary>Drops the whole scene without callbacks and restarts time; tests begin with it.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            sComponents.Clear();
            sPendingDestroy.Clear();
            sPendingLevel = null;
            sPendingInput = null;
            keysDown.Clear();
            mouseHeld = false;
            guiClick = null;
            Errors.Clear();
            QuitRequested = false;
            Time.Reset();
        }

        // ---- lifecycle ----

        internal static void Awaken(GameObject go)
        {
            if (go.inScene && go.activeInHierarchy && !go.destroyed)
            {
                go.live = true;
                foreach (Component c in go.components.ToArray())
                {
                    Wake(c);
                }
            }
        }

        private static void Wake(Component c)
        {
            if (c.destroyed || !c.go.live)
            {
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake", null);
            }
            if (c.IsEnabled && !c.enableFired && c.go.live && !c.destroyed)
            {
                c.enableFired = true;
                Call(c, "OnEnable", null);
            }
        }

        private static void Disable(Component c)
        {
            if (c.enableFired)
            {
                c.enableFired = false;
                Call(c, "OnDisable", null);
            }
        }

        /// <summary>Fires Awake, OnEnable and OnDisable where activation changed under go.</summary>
        internal static void Refresh(GameObject go)
        {
            if (!go.inScene || go.destroyed)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            if (active != go.live)
            {
                go.live = active;
                foreach (Component c in go.components.ToArray())
                {
                    if (active)
                    {
                        Wake(c);
                    }
                    else
                    {
                        Disable(c);
                    }
                }
            }
            foreach (Transform child in go.transform)
            {
                Refresh(child.gameObject);
            }
        }

        internal static void SetEnabled(Behaviour b)
        {
            if (b.go != null && b.go.inScene && b.go.live && b.awoken)
            {
                if (b.enabled)
                {
                    Wake(b);
                }
                else
                {
                    Disable(b);
                }
            }
        }

        private static bool Runs(Component c)
        {
            return !c.destroyed && c.go.live && c.IsEnabled && c.awoken;
        }

        /// <summary>Calls the method of that name, private ones too, with one argument or none.</summary>
        internal static void Call(Component c, string name, object arg)
        {
            MethodInfo method = Find(c.GetType(), name);
            if (method == null)
            {
                return;
            }
            try
            {
                ParameterInfo[] parameters = method.GetParameters();
                method.Invoke(c, parameters.Length == 0 ? null : new[] { arg ?? Default(parameters[0].ParameterType) });
            }
            catch (Exception e) when (e is TargetInvocationException || e is ArgumentException)
            {
                Exception thrown = e.InnerException ?? e;
                Errors.Add(thrown);
                Out.WriteLine("Exception in " + c.GetType().Name + "." + name + ": " + thrown);
            }
        }

        private static object Default(Type type)
        {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        private static MethodInfo Find(Type type, string name)
        {
            if (!sMethods.TryGetValue((type, name), out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                sMethods[(type, name)] = found;
            }
            return found;
        }

        // ---- frames ----

        public static void Frame()
        {
            Time.Advance(FrameTime);
            for (List<Component> waiting; (waiting = sComponents.Where(c => Runs(c) && !c.started).ToList()).Count > 0;)
            {
                foreach (Component c in waiting.Where(c => !c.started && Runs(c)))
                {
                    c.started = true;
                    Call(c, "Start", null);
                }
            }
            Action input = sPendingInput;
            sPendingInput = null;
            input?.Invoke();
            // No FixedUpdate pass runs here, unlike Unity's loop, which calls it on its fixed
            // physics step.
            RunAll("Update");
            RunAll("LateUpdate");
            guiClicked = false;
            // OnGUI runs once a frame here; Unity calls it once for each GUI event, so at least
            // twice a frame for layout and repaint.
            RunAll("OnGUI");
            if (guiClick != null && !guiClicked)
            {
                Out.WriteLine("no button: " + guiClick);
            }
            guiClick = null;
            keysDown.Clear();
            while (sPendingDestroy.Count > 0)
            {
                List<Object> batch = new List<Object>(sPendingDestroy);
                sPendingDestroy.Clear();
                batch.ForEach(DestroyNow);
            }
            if (sPendingLevel != null)
            {
                LoadLevelNow();
            }
            sComponents.RemoveAll(c => c.destroyed);
            objects.RemoveAll(o => o.destroyed);
        }

        private static void RunAll(string method)
        {
            foreach (Component c in sComponents.ToArray())
            {
                if (Runs(c) && c.started)
                {
                    Call(c, method, null);
                }
            }
        }

        // ---- destroy and levels ----

        internal static void Destroy(Object obj)
        {
            if ((object)obj != null && !obj.destroyed && !sPendingDestroy.Contains(obj))
            {
                sPendingDestroy.Add(obj);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is Component c)
            {
                Disable(c);
                if (c.awoken)
                {
                    Call(c, "OnDestroy", null);
                }
                c.destroyed = true;
                c.go.components.Remove(c);
                return;
            }
            GameObject go = (GameObject)obj;
            foreach (Component component in go.components.ToArray())
            {
                Disable(component);
            }
            foreach (Component component in go.components.ToArray())
            {
                if (component.awoken)
                {
                    Call(component, "OnDestroy", null);
                }
                component.destroyed = true;
            }
            foreach (Transform child in go.transform)
            {
                DestroyNow(child.gameObject);
            }
            if (go.transform.mParent != null)
            {
                go.transform.mParent.children.Remove(go.transform);
            }
            go.destroyed = true;
        }

        internal static void LoadLevel(string name)
        {
            Out.WriteLine("load level: " + name);
            sPendingLevel = name;
        }

        private static void LoadLevelNow()
        {
            sPendingLevel = null;
            // Only the roots not marked keep are destroyed and nothing of the named level is
            // created, where Unity would load that scene's contents.
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keep).Reverse().ToList())
            {
                DestroyNow(go);
            }
            foreach (Component c in sComponents.ToArray())
            {
                if (Runs(c))
                {
                    // The level argument is always 0 here, unlike Unity, which passes the loaded
                    // scene's build index.
                    Call(c, "OnLevelWasLoaded", 0);
                }
            }
        }

        internal static void Quit()
        {
            foreach (Component c in sComponents.ToArray())
            {
                if (!c.destroyed)
                {
                    Call(c, "OnApplicationQuit", null);
                }
            }
            QuitRequested = true;
        }

        // ---- the player's commands ----

        /// <summary>Runs the commands read from input, one a line, until its end or Quit.</summary>
        public static void Run(TextReader input)
        {
            Frame();
            for (string line; !QuitRequested && (line = input.ReadLine()) != null;)
            {
                Command(line);
            }
        }

        public static void Command(string line)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return;
            }
            string rest = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "wait":
                    int frames = (int)Math.Round(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture) / FrameTime);
                    for (int i = 0; i < frames && !QuitRequested; i++)
                    {
                        Frame();
                    }
                    return;
                case "click":
                    Touch(rest, "OnPress", true, "OnPress", false, "OnClick", null);
                    break;
                case "press":
                    Touch(rest, "OnPress", true);
                    break;
                case "release":
                    Touch(rest, "OnPress", false);
                    break;
                case "down":
                case "move":
                    string[] xy = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    mousePosition = new Vector3(float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture), 0f);
                    mouseHeld = true;
                    break;
                case "up":
                    mouseHeld = false;
                    break;
                case "hover":
                    GameObject hovered = rest.Length == 0 ? null : GameObject.Find(rest);
                    if (rest.Length > 0 && hovered == null)
                    {
                        Out.WriteLine("no active object: " + rest);
                    }
                    sPendingInput = () => Hover?.Invoke(hovered);
                    break;
                case "key":
                    keysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
                    break;
                case "button":
                    guiClick = rest;
                    break;
                case "look":
                    Look();
                    return;
                case "quit":
                    Application.Quit();
                    return;
                default:
                    Out.WriteLine("unknown command: " + words[0]);
                    return;
            }
            Frame();
        }

        /// <summary>NGUI's touch events reach only an active object with an enabled collider.</summary>
        private static void Touch(string name, params object[] events)
        {
            List<GameObject> named = Objects.Where(go => go.name == name && go.activeInHierarchy).ToList();
            GameObject target = named.FirstOrDefault(go => go.collider != null && go.collider.enabled);
            if (target == null)
            {
                Out.WriteLine(named.Count == 0 ? "no active object: " + name : "not touchable (no enabled collider): " + name);
                return;
            }
            sPendingInput = () =>
            {
                for (int i = 0; i < events.Length; i += 2)
                {
                    target.SendMessage((string)events[i], events[i + 1]);
                }
            };
        }

        /// <summary>Prints the screen in words: the cameras drawing, the widgets, every actor's
        /// place, facing and animation flags, and the loose objects drawn in the world (markers).</summary>
        private static void Look()
        {
            Out.WriteLine("--- " + Time.time.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " s, cameras: "
                + string.Join(", ", Camera.allCameras.OrderBy(c => c.depth).Select(c => c.name)));
            foreach (GameObject go in Objects.Where(o => o.activeInHierarchy))
            {
                foreach (Component c in go.components)
                {
                    string text = c.IsEnabled ? c.Describe() : null;
                    if (text != null)
                    {
                        Out.WriteLine(text);
                    }
                }
            }
            foreach (GameObject go in Objects.Where(o => o.activeInHierarchy && o.GetComponent<Animator>() != null))
            {
                int facing = (int)Math.Round(go.transform.eulerAngles.y / 90f) % 4;
                string states = string.Join(" ", go.GetComponent<Animator>().TrueBools());
                Out.WriteLine("actor " + go.name + " at " + go.transform.position + " facing " + "NESW"[facing] + (states.Length > 0 ? " (" + states + ")" : ""));
            }
            foreach (GameObject go in Objects.Where(o => o.activeInHierarchy && o.transform.parent == null && o.renderer != null))
            {
                Out.WriteLine("object " + go.name + " at " + go.transform.position);
            }
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original)
        {
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToList())
            {
                CopyFields((Component)pair.Key, (Component)pair.Value, map);
            }
            copy.transform.localPosition = source.transform.position;
            copy.transform.localRotation = source.transform.rotation;
            foreach (Object o in map.Values)
            {
                if (o is Component c)
                {
                    Register(c);
                }
            }
            Refresh(copy);
            return original is Component ? map[original] : copy;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, true);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfValue = source.activeSelfValue;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.mParent = parent;
            if (parent != null)
            {
                parent.children.Add(copy.transform);
            }
            foreach (Component c in source.components.Skip(1))
            {
                map[c] = copy.AddRaw(c.GetType());
            }
            foreach (Transform child in source.transform)
            {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        private static readonly HashSet<Assembly> sStandIns = new HashSet<Assembly>();

        /// <summary>
        /// Copies what the engine would serialize: the public and [SerializeField] fields of game
        /// scripts, every field of the stand-ins' own components; references into the copied tree
        /// are pointed at the copy, and lists are copied.
        /// </summary>
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool standIn = t.Assembly == typeof(Host).Assembly || t.Assembly.GetName().Name == "NGUI";
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || !(standIn || f.IsPublic || f.IsDefined(typeof(SerializeField))))
                    {
                        continue;
                    }
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            // Dictionaries are copied with their values remapped; Unity's serializer skips
            // Dictionary fields, so its Instantiate does not copy them.
            if (value is IDictionary dictionary)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry entry in dictionary)
                {
                    copy[entry.Key] = Remap(entry.Value, map);
                }
                return copy;
            }
            // Other reference types, such as plain [Serializable] classes, end up shared between
            // original and clone, while Unity's Instantiate gives the clone its own copy.
            return value;
        }
    }
}
