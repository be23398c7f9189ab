// The host side of the engine stand-in: what Unity's player does around the scripts. It keeps the
// scene's objects, sends the lifecycle messages in creation order, runs the frame loop with a fixed
// frame time, and loads the scenes the host registers. Not Unity API: the start (example/) and the
// tests drive it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Every frame advances time by this fixed amount, whereas the frame time in Unity's player
        /// varies from frame to frame.
        /// </summary>
        public const float FrameTime = 0.02f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> live = new List<Component>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static long counter;
        static int batch;
        internal static string pendingScene;
        internal static AsyncOperation pendingAsync;
        internal static string activeScene = "";
        internal static int activeIndex = -1;

        public static readonly List<string> Printed = new List<string>();
        public static Action<string> Output = Console.WriteLine;
        public static string DataRoot = System.IO.Directory.GetCurrentDirectory();

        internal static bool Building { get { return batch > 0; } }

        public static void Print(string line)
        {
            Printed.Add(line);
            Output?.Invoke(line);
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes.RemoveAll(s => s.name == name);
            scenes.Add((name, build));
        }

        internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.name == name); }
        internal static string SceneName(int index) { return index >= 0 && index < scenes.Count ? scenes[index].name : null; }

        /// <summary>Forgets every object and all engine state, for a fresh run.</summary>
        public static void Reset()
        {
            foreach (var c in Snapshot()) if (Alive(c)) Messages.Send(c, "OnApplicationQuit");
            foreach (var go in SceneObjects().Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            foreach (var go in objects.ToList()) go.destroyed = true;
            foreach (var c in live) c.destroyed = true;
            objects.Clear();
            live.Clear();
            toDestroy.Clear();
            batch = 0;
            pendingScene = null;
            pendingAsync = null;
            activeScene = "";
            activeIndex = -1;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            Physics.Reset();
            Printed.Clear();
            Random.InitState(0);
            Debug.isDebugBuild = false;
            GMHZ_Show.closedEarly = false;
            GMHZ_Show.IncentivizedAvailable = true;
            CnControls.CnInputManager.Reset();
        }

        /// <summary>Loads a scene now, as the player does at start.</summary>
        public static void Load(string name)
        {
            pendingScene = name;
            SwitchScene();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>One frame: Start, physics and FixedUpdate, Update, coroutines, end of frame.</summary>
        public static void Step()
        {
            Time.BeginFrame();
            RunStarts();
            // FixedUpdate and the physics step run exactly once per frame while time is not
            // paused, whereas Unity runs as many fixed steps as the elapsed time calls for, which
            // can be none or several.
            if (Time.timeScale > 0)
            {
                Time.inFixedStep = true;
                Broadcast("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }
            RunStarts();
            Broadcast("Update");
            Resume(false);
            Resume(true);
            if (pendingAsync != null) pendingAsync.Tick();
            Flush();
            if (pendingScene != null) SwitchScene();
        }

        public static void Quit()
        {
            // This only sends OnApplicationQuit and saves prefs, and every object stays alive.
            // Quitting Unity's player also disables and destroys the objects, which sends
            // OnDisable and OnDestroy.
            foreach (var c in Snapshot()) if (Alive(c)) Messages.Send(c, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            foreach (var go in SceneObjects().Where(g => g.transform.parent == null).Concat(SceneObjects()))
            {
                if (go.name != parts[0]) continue;
                Transform t = parts.Length == 1 ? go.transform : go.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null) return t.gameObject;
            }
            return null;
        }

        public static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(g => !g.destroyed && !g.IsPrefab).ToList();
        }

        /// <summary>A prefab: kept by the host outside the scene; Instantiate copies it in.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.prefab = true;
            PrefabChanged(go);
            return go;
        }

        internal static IEnumerable<Component> SceneComponents()
        {
            return live.Where(c => !c.destroyed && !c.go.IsPrefab).ToList();
        }

        internal static long NextOrder() { return ++counter; }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static IDisposable Batch()
        {
            batch++;
            return new Finish(() => batch--);
        }

        class Finish : IDisposable
        {
            readonly Action a;
            public Finish(Action a) { this.a = a; }
            public void Dispose() { a(); }
        }

        internal static void PrefabChanged(GameObject go)
        {
            // A prefab's components live outside the scene and get no messages.
            foreach (var c in go.GetComponentsInChildren<Component>(true).Where(c => !(c is Transform)))
            {
                if (go.IsPrefab) live.Remove(c);
                else if (!live.Contains(c)) ComponentAdded(c);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            live.Add(c);
            if (!Building && !c.go.IsPrefab && c.go.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            if (c.destroyed || c.awoken) return;
            c.awoken = true;
            if (c is ParticleSystem ps) ps.startTime = Time.time;
            Messages.Send(c, "Awake");
            if (c is Behaviour b && b.enabled && c.go.activeInHierarchy) Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            Messages.Send(b, "OnEnable");
        }

        internal static void Disable(Behaviour b)
        {
            Messages.Send(b, "OnDisable");
        }

        /// <summary>Awake and OnEnable for objects built or cloned as one batch.</summary>
        internal static void Activate(List<GameObject> made)
        {
            // Awake and OnEnable are sent strictly in creation order here, whereas Unity promises
            // no order across objects.
            foreach (var c in made.SelectMany(g => g.components).OrderBy(c => c.order).ToList())
                if (!c.go.IsPrefab && c.go.activeInHierarchy) Wake(c);
        }

        internal static Dictionary<Component, bool> ActiveStates(GameObject go)
        {
            return go.GetComponentsInChildren<Component>(true).ToDictionary(c => c, c => c.go.activeInHierarchy);
        }

        internal static void ActivationChanged(GameObject go, Dictionary<Component, bool> before)
        {
            foreach (var pair in before.OrderBy(p => p.Key.order))
            {
                Component c = pair.Key;
                bool now = c.go.activeInHierarchy;
                if (now == pair.Value || c.destroyed) continue;
                if (now)
                {
                    if (c is ParticleSystem ps) ps.startTime = Time.time;
                    if (!c.awoken) Wake(c);
                    else if (c is Behaviour b && b.enabled) Enable(b);
                }
                else
                {
                    if (c is Behaviour b && b.enabled && c.awoken) Disable(b);
                    if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                }
            }
        }

        static List<Component> Snapshot() { return live.ToList(); }

        static bool Alive(Component c)
        {
            return !c.destroyed && !c.go.IsPrefab && c.go.activeInHierarchy && c.awoken;
        }

        static void RunStarts()
        {
            foreach (var c in Snapshot())
            {
                if (c.started || !Alive(c) || !(c is MonoBehaviour mb) || !mb.enabled) continue;
                c.started = true;
                Messages.Send(c, "Start");
            }
        }

        static void Broadcast(string message)
        {
            foreach (var c in Snapshot())
                if (c.started && Alive(c) && c is MonoBehaviour mb && mb.enabled) Messages.Send(c, message);
        }

        static void Resume(bool endOfFrame)
        {
            foreach (var mb in Snapshot().OfType<MonoBehaviour>())
            {
                if (mb.destroyed) continue;
                foreach (var co in mb.routines.ToList())
                    if (!co.done && co.Ready(endOfFrame)) co.Advance();
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj.destroyPending) return;
            obj.destroyPending = true;
            toDestroy.Add(obj);
        }

        static void Flush()
        {
            while (toDestroy.Count > 0)
            {
                var list = toDestroy.ToList();
                toDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                // Transforms end last, so the hierarchy holds while the other components get their messages.
                var all = go.GetComponentsInChildren<Component>(true).OrderBy(c => c is Transform).ThenBy(c => c.order).ToList();
                var gos = all.Select(c => c.go).Distinct().ToList();
                foreach (var c in all) End(c);
                go.transform.SetParent(null, false);
                foreach (var g in gos)
                {
                    g.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (obj is Component c)
            {
                End(c);
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void End(Component c)
        {
            if (c.destroyed) return;
            bool wasAlive = !c.go.IsPrefab && c.go.activeInHierarchy && c.awoken;
            if (wasAlive && c is Behaviour b && b.enabled) Disable(b);
            if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            if (wasAlive || (c.awoken && !c.go.IsPrefab)) Messages.Send(c, "OnDestroy");
            c.destroyed = true;
            live.Remove(c);
        }

        static void SwitchScene()
        {
            string name = pendingScene;
            pendingScene = null;
            int index = SceneIndex(name);
            if (index < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (var go in SceneObjects().Where(g => g.transform.parent == null && !g.kept).ToList()) DestroyNow(go);
            activeScene = name;
            activeIndex = index;
            var before = new HashSet<GameObject>(objects);
            using (Batch()) scenes[index].build();
            var made = objects.Where(g => !before.Contains(g)).ToList();
            Activate(made);
            Print("scene: " + name);
        }
    }
}
