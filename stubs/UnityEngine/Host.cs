// Stand-in for the engine's player loop, time, coroutines, scenes and console (own code; see
// README). Host is the small host part a start or a test uses to play the engine's role.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal class Scene
        {
            public string name;

            public Scene(string name)
            {
                this.name = name;
            }
        }

        class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public Object target;
            public float at;
            public int frame;
        }

        class SceneLoad
        {
            public string name;
            public bool additive;
            public AsyncOperation operation;
        }

        /// <summary>
        /// Every Step is one frame of exactly 0.02 seconds times Time.timeScale, unlike Unity,
        /// where frame length follows the real clock.
        /// </summary>
        public const float FrameTime = 0.02f;

        public static event Action Resetting;

        internal static readonly Scene PrefabScene = new Scene("prefabs");
        internal static readonly Scene DontDestroyScene = new Scene("DontDestroyOnLoad");

        static List<GameObject> s_Objects = new List<GameObject>();
        static List<Coroutine> s_Coroutines = new List<Coroutine>();
        static List<Timer> s_Invokes = new List<Timer>();
        static List<Timer> s_Destroys = new List<Timer>();
        static List<SceneLoad> s_Loads = new List<SceneLoad>();
        static Dictionary<string, Action> s_SceneBuilds = new Dictionary<string, Action>();
        static Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        static List<GameObject> s_Deferred;
        static Scene s_ActiveScene = new Scene("");
        static Scene s_BuildingScene;

        public static bool HasQuit { get; internal set; }

        public static void Reset()
        {
            foreach (GameObject go in s_Objects.Where(go => go.m_Transform.m_Parent == null).ToList())
                DestroyNow(go);
            s_Objects.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            s_Loads.Clear();
            s_SceneBuilds.Clear();
            s_Deferred = null;
            s_BuildingScene = null;
            s_ActiveScene = new Scene("");
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            HasQuit = false;
            Random.InitState(0);
            Physics.ResetState();
            if (Resetting != null)
                Resetting();
        }

        public static GameObject MakePrefab(GameObject go)
        {
            if (go.activeInHierarchy)
                Deactivate(go);
            go.transform.SetParent(null, true);
            go.m_Scene = PrefabScene;
            return go;
        }

        public static void RegisterScene(string name, Action build)
        {
            s_SceneBuilds[name] = build;
        }

        /// <summary>
        /// Plays Math.Round(seconds / FrameTime) frames whatever the timeScale: Run(1f) is 50
        /// frames, Run(0.01f) is none because 0.5 rounds to even, and at timeScale 0.5 Run(1f)
        /// moves Time.time on by only 0.5.
        /// </summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime) && !HasQuit; i++)
                Step();
        }

        public static void Step()
        {
            Time.frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;

            // FixedUpdate runs exactly once per frame with Time.deltaTime, and not at all at
            // timeScale 0, unlike Unity's separate fixed step, which can run zero or several times
            // in one frame.
            if (Time.deltaTime > 0f)
            {
                CallAll("FixedUpdate");
                Physics.Simulate(Time.deltaTime);
            }
            // Start runs after this frame's FixedUpdate, so a newly awoken behaviour misses
            // FixedUpdate in its first frame, whereas Unity calls Start before any FixedUpdate.
            RunStarts();
            CallAll("Update");
            NavMeshAgent.StepAll(Time.deltaTime);
            RunCoroutines();
            RunInvokes();
            RunDestroys();
            RunSceneLoads();
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return s_Objects.Where(go => !go.m_Destroyed && !go.IsPrefab).ToList();
        }

        internal static void Register(GameObject go)
        {
            go.m_Scene = s_BuildingScene ?? s_ActiveScene;
            s_Objects.Add(go);
        }

        static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.m_Transform.m_Children.ToList())
            {
                foreach (GameObject descendant in Hierarchy(child.m_GameObject))
                    yield return descendant;
            }
        }

        internal static void Activate(GameObject go)
        {
            if (go.IsPrefab)
                return;
            if (s_Deferred != null)
            {
                if (!s_Deferred.Contains(go))
                    s_Deferred.Add(go);
                return;
            }
            foreach (GameObject member in Hierarchy(go).ToList())
            {
                if (member.m_Destroyed || !member.activeInHierarchy)
                    continue;
                foreach (Behaviour b in member.m_Components.OfType<Behaviour>().ToList())
                {
                    if (b.m_Destroyed)
                        continue;
                    if (!b.m_Awoken)
                    {
                        b.m_Awoken = true;
                        Call(b, "Awake");
                    }
                    UpdateEnabled(b);
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (GameObject member in Hierarchy(go).ToList())
            {
                foreach (Behaviour b in member.m_Components.OfType<Behaviour>().ToList())
                    Disable(b);
            }
        }

        internal static void UpdateEnabled(Behaviour b)
        {
            if (b.isActiveAndEnabled && !b.m_EnableCalled)
            {
                b.m_EnableCalled = true;
                Call(b, "OnEnable");
            }
            else if (!b.isActiveAndEnabled)
            {
                Disable(b);
            }
        }

        static void Disable(Behaviour b)
        {
            if (b.m_EnableCalled)
            {
                b.m_EnableCalled = false;
                Call(b, "OnDisable");
            }
        }

        internal static bool Call(Behaviour target, string method, object argument = null)
        {
            Type type = target.GetType();
            string key = type.FullName + "." + method;
            MethodInfo info;
            if (!s_Methods.TryGetValue(key, out info))
            {
                for (Type t = type; info == null && t != typeof(Behaviour); t = t.BaseType)
                {
                    info = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (argument == null ? 0 : 1));
                }
                s_Methods[key] = info;
            }
            if (info == null)
                return false;
            try
            {
                info.Invoke(target, argument == null ? null : new object[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
            }
            return true;
        }

        static void RunStarts()
        {
            foreach (GameObject go in SceneObjects())
            {
                foreach (MonoBehaviour b in go.m_Components.OfType<MonoBehaviour>().ToList())
                {
                    if (!b.m_Started && b.m_Awoken && b.isActiveAndEnabled)
                    {
                        b.m_Started = true;
                        Call(b, "Start");
                    }
                }
            }
        }

        static void CallAll(string method)
        {
            foreach (GameObject go in SceneObjects())
            {
                foreach (MonoBehaviour b in go.m_Components.OfType<MonoBehaviour>().ToList())
                {
                    if (b.m_Started && b.isActiveAndEnabled)
                        Call(b, method);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine();
            c.m_Owner = owner;
            c.m_Stack.Push(routine);
            if (!owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                c.m_Done = true;
                return c;
            }
            s_Coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (c.m_Stack.Count > 0)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                    more = false;
                    c.m_Stack.Clear();
                    break;
                }
                if (!more)
                {
                    c.m_Stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    c.m_Stack.Push((IEnumerator)current);
                    continue;
                }
                WaitForSeconds wait = current as WaitForSeconds;
                c.m_Wait = current;
                c.m_Until = wait != null ? Time.time + wait.m_Seconds : 0f;
                c.m_Frame = Time.frameCount;
                return;
            }
            c.m_Done = true;
        }

        static bool IsReady(Coroutine c)
        {
            if (c.m_Wait is WaitForSeconds)
                return Time.time >= c.m_Until - 1e-5f;
            if (c.m_Wait is Coroutine)
                return ((Coroutine)c.m_Wait).m_Done;
            if (c.m_Wait is AsyncOperation)
                return ((AsyncOperation)c.m_Wait).isDone;
            return Time.frameCount > c.m_Frame;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in s_Coroutines.ToList())
            {
                if (c.m_Done)
                    continue;
                if (c.m_Owner.m_Destroyed || !c.m_Owner.m_GameObject.activeInHierarchy)
                    c.m_Done = true;
                else if (IsReady(c))
                    Advance(c);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            s_Invokes.Add(new Timer { owner = owner, method = method, at = Time.time + time, frame = Time.frameCount });
        }

        static void RunInvokes()
        {
            foreach (Timer t in s_Invokes.ToList())
            {
                if (t.owner.m_Destroyed)
                {
                    s_Invokes.Remove(t);
                }
                else if (Time.frameCount > t.frame && Time.time >= t.at - 1e-5f)
                {
                    s_Invokes.Remove(t);
                    if (!Call(t.owner, t.method))
                        Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
                }
            }
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            s_Destroys.Add(new Timer { target = target, at = Time.time + delay });
        }

        static void RunDestroys()
        {
            foreach (Timer t in s_Destroys.ToList())
            {
                if (Time.time >= t.at - 1e-5f)
                {
                    s_Destroys.Remove(t);
                    DestroyNow(t.target);
                }
            }
        }

        static void DestroyNow(Object target)
        {
            if (target.m_Destroyed)
                return;
            GameObject go = target as GameObject;
            if (go == null)
            {
                Component c = (Component)target;
                // Destroying a Transform is silently ignored here, while Unity refuses it with an
                // error.
                if (c is Transform)
                    return;
                DestroyComponent(c);
                c.m_Destroyed = true;
                c.m_GameObject.m_Components.Remove(c);
                return;
            }
            List<GameObject> members = Hierarchy(go).ToList();
            foreach (GameObject member in members)
            {
                foreach (Component c in member.m_Components.ToList())
                    DestroyComponent(c);
            }
            foreach (GameObject member in members)
            {
                member.m_Destroyed = true;
                foreach (Component c in member.m_Components)
                    c.m_Destroyed = true;
                s_Objects.Remove(member);
            }
            if (go.m_Transform.m_Parent != null)
                go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
        }

        static void DestroyComponent(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null && !b.m_Destroyed)
            {
                Disable(b);
                if (b.m_Awoken)
                    Call(b, "OnDestroy");
            }
        }

        internal static AsyncOperation LoadScene(string name, bool additive)
        {
            SceneLoad load = new SceneLoad { name = name, additive = additive, operation = new AsyncOperation() };
            s_Loads.Add(load);
            return load.operation;
        }

        internal static void UnloadScene(string name)
        {
            foreach (GameObject go in SceneObjects().Where(go => go.m_Transform.m_Parent == null && go.m_Scene.name == name))
                Object.Destroy(go);
        }

        static void RunSceneLoads()
        {
            foreach (SceneLoad load in s_Loads.ToList())
            {
                s_Loads.Remove(load);
                Scene scene = new Scene(load.name);
                if (!load.additive)
                {
                    foreach (GameObject go in SceneObjects().Where(go => go.m_Transform.m_Parent == null && go.m_Scene != DontDestroyScene))
                        DestroyNow(go);
                    s_ActiveScene = scene;
                }
                Build(scene, load.name);
                load.operation.isDone = true;
            }
        }

        static void Build(Scene scene, string name)
        {
            Action build;
            if (!s_SceneBuilds.TryGetValue(name, out build))
            {
                Debug.Log("Scene '" + name + "' has nothing registered: loaded an empty scene.");
                return;
            }
            List<GameObject> deferred = new List<GameObject>();
            s_BuildingScene = scene;
            s_Deferred = deferred;
            try
            {
                build();
            }
            finally
            {
                s_BuildingScene = null;
                s_Deferred = null;
            }
            foreach (GameObject go in deferred)
            {
                if (!go.m_Destroyed && go.activeInHierarchy)
                    Activate(go);
            }
        }

        internal static T Instantiate<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            Component component = original as Component;
            GameObject source = original as GameObject ?? (component != null ? component.m_GameObject : null);
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneObject(source, map);
            foreach (KeyValuePair<object, object> pair in map.ToList())
            {
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, map, pair.Key.GetType());
            }
            copy.m_Name = source.m_Name + "(Clone)";
            if (parent != null)
                copy.m_Transform.SetParent(parent, false);
            if (position.HasValue)
            {
                copy.m_Transform.position = position.Value;
                copy.m_Transform.rotation = rotation.Value;
            }
            if (copy.activeInHierarchy)
                Activate(copy);
            return (T)map[original];
        }

        static GameObject CloneObject(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.m_Name);
            copy.m_Tag = source.m_Tag;
            copy.layer = source.layer;
            copy.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = copy;
            foreach (Component c in source.m_Components)
            {
                if (c.m_Destroyed)
                    continue;
                Component made;
                if (c is Transform)
                {
                    made = c is RectTransform ? copy.AddComponent<RectTransform>() : copy.m_Transform;
                }
                else
                {
                    made = (Component)Activator.CreateInstance(c.GetType(), true);
                    made.m_GameObject = copy;
                    copy.m_Components.Add(made);
                }
                map[c] = made;
            }
            foreach (Transform child in source.m_Transform.m_Children)
            {
                if (child.m_GameObject.m_Destroyed)
                    continue;
                GameObject childCopy = CloneObject(child.m_GameObject, map);
                childCopy.m_Transform.m_Parent = copy.m_Transform;
                copy.m_Transform.m_Children.Add(childCopy.m_Transform);
            }
            return copy;
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map, Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Host).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
                        continue;
                    // As in Unity, a script field is copied only if it is public or marked
                    // SerializeField, and NonSerialized fields and delegates are skipped; unlike
                    // Unity, readonly fields are copied too, and a field whose type is neither an
                    // array, a List<>, an Object nor a Serializable class keeps the very same
                    // reference in the clone, where Unity would leave the clone's initial value.
                    if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
                        continue;
                    f.SetValue(target, CloneValue(f.GetValue(source), map, 0));
                }
            }
        }

        static object CloneValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsValueType || depth > 8)
                return value;
            object mapped;
            if (map.TryGetValue(value, out mapped))
                return mapped;
            if (value is Object)
                return value;
            Type type = value.GetType();
            if (value is Array)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                    copy.SetValue(CloneValue(source.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    copy.Add(CloneValue(item, map, depth + 1));
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.Assembly.FullName.StartsWith("System"))
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, map, type);
                return copy;
            }
            return value;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale = 1f;
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal float m_Until;
        internal int m_Frame;
        internal bool m_Done;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public static class Application
    {
        /// <summary>
        /// Points into the system temp folder, shared by every run, whereas Unity uses a folder per
        /// product.
        /// </summary>
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "persistentDataPath");

        public static void Quit()
        {
            // Instead of ending the process, this makes Host.Run stop at its next frame check.
            Host.HasQuit = true;
        }

        /// <summary>
        /// Only prints the address; nothing is opened.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        /// <summary>
        /// Both draw methods are empty here, while Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        /// <summary>
        /// The load is only queued and is carried out whole at the end of a Step, which is when
        /// isDone turns true; a name with nothing registered still returns an operation and, in
        /// single mode, clears the old scene and loads an empty one, where Unity logs an error and
        /// returns null.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return Host.LoadScene(sceneName, mode == LoadSceneMode.Additive);
        }

        /// <summary>
        /// Returns true even when nothing by that name is loaded, unlike Unity, which reports false
        /// for a scene it cannot unload.
        /// </summary>
        public static bool UnloadScene(string sceneName)
        {
            Host.UnloadScene(sceneName);
            return true;
        }
    }
}
