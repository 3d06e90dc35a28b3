// Stand-in for the Unity engine's player loop (UnityEngine): scenes, frames, messages, coroutines and
// destruction, with Time, Input, Screen, Application, SceneManager, Debug and PlayerPrefs. Written from what
// the game's scripts rely on; not Unity's code. Host is the stand-in's own entry: the example (the host) registers
// scene builders, loads the first scene, sets the input and runs frames. See README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>The length of one frame that Run steps by; one fixed step at time scale 1.</summary>
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static bool building;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
        static string pendingScene;
        static float fixedClock;

        /// <summary>Exceptions the scripts threw; the engine logs each and goes on, as Unity does.</summary>
        public static readonly List<string> Errors = new List<string>();

        public static string ActiveScene { get; private set; } = "";

        public static void AddScene(string name, Action build) { scenes[name] = build; }

        /// <summary>A prefab: kept outside every scene, it gets no messages and no search finds it.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.transform.Attach(null);
            roots.Remove(go);
            go.asset = true;
            return go;
        }

        /// <summary>Ends every object, kept ones too, and sets time and input back as at a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray())
                DestroyNow(go);
            roots.Clear();
            coroutines.Clear();
            doomed.Clear();
            overlaps.Clear();
            pendingScene = null;
            ActiveScene = "";
            fixedClock = 0;
            Time.Reset();
            Input.Reset();
            Errors.Clear();
            Random.InitState(1);
        }

        internal static void LoadScene(string name) { pendingScene = name; }

        /// <summary>Ends the current scene's objects (not the kept ones) and builds the named scene.</summary>
        public static void Load(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered.");
                return;
            }
            foreach (GameObject go in roots.ToArray())
                if (!go.persistent)
                    DestroyNow(go);
            ActiveScene = name;
            building = true;
            try { build(); }
            finally { building = false; }
            // Fields are set; now the scene's objects wake, in the order they were made.
            foreach (GameObject go in roots.ToArray())
                if (!go.persistent)
                    WakeTree(go);
        }

        public static void Press(Vector2 screenPoint) { Input.Set(screenPoint, true); }
        public static void Move(Vector2 screenPoint) { Input.Set(screenPoint, Input.GetMouseButton(0)); }
        public static void Release(Vector2 screenPoint) { Input.Set(screenPoint, false); }

        /// <summary>Runs frames of FrameTime for the given seconds of real time.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += FrameTime)
                Step(FrameTime);
        }

        /// <summary>One frame: Start, fixed steps with triggers, Update, coroutines, LateUpdate, then the
        /// frame's destructions and a requested scene load.</summary>
        public static void Step(float dt)
        {
            Time.BeginFrame(dt);
            RunStarts();
            fixedClock += Time.deltaTime;
            while (fixedClock >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedClock -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                foreach (MonoBehaviour b in Behaviours())
                    if (b.started && Alive(b))
                        Send(b, "FixedUpdate");
                Triggers();
                Time.inFixedStep = false;
            }
            RunStarts();
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && Alive(b))
                    Send(b, "Update");
            ResumeCoroutines();
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && Alive(b))
                    Send(b, "LateUpdate");
            Input.EndFrame();
            foreach (KeyValuePair<Object, float> d in doomed.ToArray())
                if (d.Value <= Time.time + 1e-4f)
                {
                    doomed.Remove(d);
                    DestroyNow(d.Key);
                }
            if (pendingScene != null)
            {
                string next = pendingScene;
                pendingScene = null;
                Load(next);
            }
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && Alive(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
        }

        static bool Alive(Behaviour b) { return b.enabled && !b.destroyed && b.gameObject.activeInHierarchy; }

        /// <summary>Every active object in the scenes, parents before children.</summary>
        internal static List<GameObject> Live()
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in roots.ToArray())
                Collect(go, found);
            return found;
        }

        static void Collect(GameObject go, List<GameObject> found)
        {
            if (!go.activeSelf || go.destroyed)
                return;
            found.Add(go);
            foreach (Transform child in go.transform.children)
                Collect(child.gameObject, found);
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            foreach (GameObject go in Live())
                foreach (Component c in go.components)
                    if (c is MonoBehaviour && ((MonoBehaviour)c).enabled && c.awoken)
                        found.Add((MonoBehaviour)c);
            return found;
        }

        internal static List<Collider> Colliders()
        {
            List<Collider> found = new List<Collider>();
            foreach (GameObject go in Live())
                foreach (Component c in go.components)
                    if (c is Collider && ((Collider)c).enabled)
                        found.Add((Collider)c);
            return found;
        }

        /// <summary>Sends OnTriggerEnter to both sides of each pair of enabled colliders that began to overlap,
        /// where one side has a script that listens.</summary>
        static void Triggers()
        {
            List<Collider> cols = Colliders();
            Vector3[] min = cols.Select(c => c.Min).ToArray(), max = cols.Select(c => c.Max).ToArray();
            bool[] listens = cols.Select(c => c.gameObject.components.Any(k => Method(k.GetType(), "OnTriggerEnter", 1) != null)).ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            // Overlap is tested on x and y only, with z ignored, and a pair counts only when a
            // script on either object defines OnTriggerEnter. Only OnTriggerEnter is ever sent.
            // Unity compares full 3D bounds, needs a Rigidbody on one side, and also sends
            // OnTriggerStay and OnTriggerExit.
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                    if ((listens[i] || listens[j]) && min[i].x <= max[j].x && min[j].x <= max[i].x && min[i].y <= max[j].y && min[j].y <= max[i].y)
                    {
                        now.Add((cols[i], cols[j]));
                        if (!overlaps.Contains((cols[i], cols[j])))
                            entered.Add((cols[i], cols[j]));
                    }
            overlaps = now;
            foreach ((Collider a, Collider b) in entered)
            {
                a.gameObject.SendMessage("OnTriggerEnter", b);
                b.gameObject.SendMessage("OnTriggerEnter", a);
            }
        }

        internal static void LiveChanged(GameObject go, bool wasLive)
        {
            bool nowLive = go.activeInHierarchy;
            if (building || wasLive == nowLive)
                return;
            if (nowLive)
                WakeTree(go);
            else
                SleepTree(go);
        }

        static void WakeTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy)
                    return;
                Wake(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeInHierarchy)
                    WakeTree(child.gameObject);
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            Behaviour b = c as Behaviour;
            if (b != null && b.enabled && c.gameObject.activeInHierarchy)
                SetEnabledState(b, true);
        }

        static void SleepTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null)
                    SetEnabledState(b, false);
                foreach (Coroutine co in coroutines)
                    if (co.owner == c)
                        co.done = true;
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    SleepTree(child.gameObject);
        }

        internal static void SetEnabledState(Behaviour b, bool on)
        {
            if (b.onEnableCalled == on)
                return;
            b.onEnableCalled = on;
            Send(b, on ? "OnEnable" : "OnDisable");
        }

        static MethodInfo Method(Type type, string name, int args)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name, args), out found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
            methods[(type, name, args)] = found;
            return found;
        }

        /// <summary>Calls a message by name whatever its access; an exception is logged, as Unity does.</summary>
        internal static void Send(Component c, string message, params object[] args)
        {
            MethodInfo m = Method(c.GetType(), message, args.Length);
            if (m == null)
                return;
            try
            {
                object result = m.Invoke(c, args);
                if (result is IEnumerator && c is MonoBehaviour)
                    StartCoroutine((MonoBehaviour)c, (IEnumerator)result);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException, c.GetType().Name + "." + message);
            }
        }

        internal static void LogException(Exception e, string where)
        {
            string text = e.GetType().Name + " in " + where + ": " + e.Message;
            Errors.Add(text + "\n" + e.StackTrace);
            Console.Error.WriteLine(text);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            Advance(co);
            if (!co.done)
                coroutines.Add(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext())
                {
                    co.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                LogException(e, co.owner.GetType().Name + " coroutine");
                co.done = true;
                return;
            }
            WaitForSeconds wait = co.routine.Current as WaitForSeconds;
            co.resumeFrame = Time.frameCount;
            // Any yielded value other than WaitForSeconds, including a nested IEnumerator, only
            // waits one frame here. In Unity, yielding a nested coroutine waits until that
            // coroutine finishes.
            co.resumeAt = wait == null ? 0f : Time.time + wait.seconds;
        }

        static void ResumeCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done)
                    continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                    co.done = true;
                else if (Time.frameCount > co.resumeFrame && Time.time + 1e-4f >= co.resumeAt)
                    Advance(co);
            }
            coroutines.RemoveAll(co => co.done);
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null)
                return;
            doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                if (c is Behaviour)
                    SetEnabledState((Behaviour)c, false);
                if (c.awoken)
                    Send(c, "OnDestroy");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            if (go.activeInHierarchy)
                SleepTree(go);
            EndTree(go);
            if (go.transform.parentTransform != null)
                go.transform.parentTransform.children.Remove(go.transform);
            roots.Remove(go);
        }

        static void EndTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c.awoken)
                    Send(c, "OnDestroy");
            foreach (Transform child in go.transform.children.ToArray())
                EndTree(child.gameObject);
            go.destroyed = true;
            foreach (Component c in go.components)
                c.destroyed = true;
        }

        /// <summary>Copies an object with its children, named "X(Clone)": at the top of the scene where the
        /// original stands (Instantiate), or at the origin of a parent (NGUITools.AddChild). References that lead
        /// inside the copied hierarchy point at the copy; the rest stay. An active copy wakes at once.</summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
            copy.transform.Attach(parent);
            copy.transform.localPosition = parent == null ? original.transform.position : Vector3.zero;
            if (parent != null)
            {
                copy.transform.localRotation = Quaternion.identity;
                copy.transform.localScale = Vector3.one;
            }
            if (copy.activeInHierarchy && !building)
                WakeTree(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name, false);
            copy.tag = original.tag;
            if (!original.activeSelf)
                copy.SetActive(false);
            map[original] = copy;
            Transform from = original.transform, to = copy.transform;
            map[from] = to;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            foreach (Component c in original.components)
                if (!(c is Transform))
                {
                    Component k = (Component)Activator.CreateInstance(c.GetType());
                    k.gameObject = copy;
                    copy.components.Add(k);
                    map[c] = k;
                }
            foreach (Transform child in from.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parentTransform = to;
                to.children.Add(childCopy.transform);
            }
            return copy;
        }

        /// <summary>Copies the public fields, as Unity's serialisation does, with references remapped.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour)
                ((Behaviour)to).enabled = ((Behaviour)from).enabled;
            // Only public fields are copied here. Unity's serialisation also copies private fields
            // marked SerializeField.
            foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (!f.IsInitOnly)
                    f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            Object mapped;
            if (obj != null && map.TryGetValue(obj, out mapped))
                return mapped;
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            // Reference values that are not arrays, generic lists or objects inside the copied
            // tree are shared with the original here. Unity gives the copy its own instance of
            // each serializable class field.
            return value;
        }
    }

    public static class Time
    {
        static float frameDelta;
        internal static bool inFixedStep;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }

        /// <summary>The scaled frame time; inside FixedUpdate, the fixed step.</summary>
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }

        internal static void BeginFrame(float dt)
        {
            unscaledDeltaTime = dt;
            frameDelta = dt * timeScale;
            time += frameDelta;
            unscaledTime += dt;
            frameCount++;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            time = unscaledTime = unscaledDeltaTime = frameDelta = 0f;
            frameCount = 0;
        }
    }

    /// <summary>The mouse as the host sets it; a press or release counts for the frame that follows.</summary>
    public static class Input
    {
        static Vector3 mouse;
        static bool held, down, up;

        public static Vector3 mousePosition { get { return mouse; } }
        /// <summary>
        /// Only button 0 is ever reported as held, pressed or released in this stub. Unity also
        /// reports the right and middle buttons as 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

        internal static void Set(Vector2 point, bool press)
        {
            mouse = point;
            down |= press && !held;
            up |= held && !press;
            held = press;
        }

        internal static void EndFrame() { down = up = false; }
        internal static void Reset() { mouse = Vector3.zero; held = down = up = false; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1024;
        public static int height { get; private set; } = 768;

        /// <summary>
        /// The fullscreen argument is ignored in this stub. Unity switches the window into or out
        /// of fullscreen as asked.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    /// <summary>
    /// This enum has far fewer members than Unity's SystemLanguage. A machine language missing from
    /// it gives Unknown here.
    /// </summary>
    public enum SystemLanguage
    {
        Chinese, Danish, English, French, German, Italian, Japanese, Korean, Norwegian, Polish, Portuguese,
        Russian, Spanish, Turkish, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        public static string loadedLevelName { get { return Host.ActiveScene; } }

        public static void LoadLevel(string name) { Host.LoadScene(name); }

        /// <summary>The language of the machine's culture.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                while (!culture.IsNeutralCulture && culture.Parent != culture && culture.Parent.Name != "")
                    culture = culture.Parent;
                string english = culture.EnglishName.Split(' ')[0];
                SystemLanguage language;
                return Enum.TryParse(english, out language) ? language : SystemLanguage.Unknown;
            }
        }

        /// <summary>Leaving the game writes the player's prefs, as Unity does on quit.</summary>
        public static void Quit() { PlayerPrefs.Save(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    /// <summary>Int prefs kept in a file, one "key=value" line each: PLAYERPREFS_FILE, else playerprefs.txt in
    /// the current folder. Read at start (and by Load); written by Save.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Only int values are kept, in a plain text file. Unity also stores floats and strings,
        /// and keeps them in a place chosen by the platform rather than in a file named here.
        /// </summary>
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        static PlayerPrefs() { Load(); }

        static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; }
        }

        public static void Load()
        {
            values.Clear();
            if (!File.Exists(FilePath))
                return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split('=');
                int value;
                if (parts.Length == 2 && int.TryParse(parts[1].Trim(), out value))
                    values[parts[0].Trim()] = value;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value; }

        public static void Save()
        {
            File.WriteAllLines(FilePath, values.OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame, as Unity does.</summary>
        public static void LoadScene(string sceneName) { Host.LoadScene(sceneName); }

        public static Scene GetActiveScene() { return new Scene { name = Host.ActiveScene }; }
    }
}
