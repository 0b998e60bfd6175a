// Stand-in for the Unity engine: the frame loop, the clock, clicks, keys and scenes, driven by the
// host program (the example or a test).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Time here moves only when the host calls Frame, a fixed 0.02 seconds each, so Wait(1)
        /// runs 50 frames; Unity's clock follows real time instead.
        /// </summary>
        const float FrameTime = 0.02f;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public double until;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> toDestroy = new HashSet<GameObject>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Routine> routines = new List<Routine>();
        internal static string pendingScene;
        internal static KeyCode? key;
        static (float x, float y)? click;
        static long frame;

        static double time => frame * (double)FrameTime;
        public static string ActiveScene { get; private set; }
        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>Forgets every object, routine, scene and input: a fresh engine.</summary>
        public static void Reset()
        {
            foreach (var gone in objects) gone.destroyed = true;
            objects.Clear(); toDestroy.Clear(); scenes.Clear(); routines.Clear();
            pendingScene = ActiveScene = null; key = null; click = null; frame = 0;
        }

        /// <summary>The scene's objects are made by build when the scene loads.</summary>
        public static void Register(string scene, Action build) => scenes[scene] = build;

        public static void Click(float x, float y) { click = (x, y); Frame(); }

        public static void Press(KeyCode pressed) { key = pressed; Frame(); }

        /// <summary>Runs the frames that fit in the given seconds, at least one.</summary>
        public static void Wait(double seconds)
        {
            for (long n = Math.Max(1, (long)Math.Round(seconds / FrameTime)); n > 0; n--) Frame();
        }

        public static void Frame()
        {
            frame++;
            if (click is var (x, y))
            {
                // A click hits the lowest-z object that has an OnMouseDown and whose localScale
                // square around its position holds the point; Unity needs a Collider and casts a
                // ray instead.
                var target = objects
                    .Where(o => o.components.Any(c => Method(c, "OnMouseDown") != null))
                    .Where(o => Math.Abs(o.transform.position.x - x) <= o.transform.localScale.x / 2
                             && Math.Abs(o.transform.position.y - y) <= o.transform.localScale.y / 2)
                    .OrderBy(o => o.transform.position.z).FirstOrDefault();
                foreach (var component in target?.components.ToList() ?? new List<Component>())
                    Send(component, "OnMouseDown");
            }
            StartAll();
            foreach (var behaviour in Behaviours().Where(b => b.started)) Send(behaviour, "Update");
            foreach (var routine in routines.ToList())
                if (time + 1e-9 >= routine.until && !Step(routine)) routines.Remove(routine);
            StartAll();
            foreach (var gone in toDestroy) { objects.Remove(gone); gone.destroyed = true; }
            toDestroy.Clear();
            if (pendingScene != null)
            {
                foreach (var gone in objects.Where(o => !o.persistent)) gone.destroyed = true;
                objects.RemoveAll(o => o.destroyed);
                ActiveScene = pendingScene;
                pendingScene = null;
                scenes[ActiveScene]();
            }
            routines.RemoveAll(r => r.owner.gameObject.destroyed);
            key = null;
            click = null;
        }

        internal static void Run(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            if (Step(routine)) routines.Add(routine);
        }

        static bool Step(Routine routine)
        {
            try
            {
                if (!routine.steps.MoveNext()) return false;
                routine.until = time + ((routine.steps.Current as WaitForSeconds)?.seconds ?? 0);
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>().ToList());

        static void StartAll()
        {
            List<MonoBehaviour> waiting;
            while ((waiting = Behaviours().Where(b => !b.started).ToList()).Count > 0)
            {
                foreach (var behaviour in waiting)
                {
                    behaviour.started = true;
                    if (Send(behaviour, "Start") is IEnumerator steps) Run(behaviour, steps);
                }
            }
        }

        static MethodInfo Method(Component component, string message) =>
            component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                                          Type.EmptyTypes);

        static object Send(Component component, string message)
        {
            try
            {
                return Method(component, message)?.Invoke(component, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            if (Engine.scenes.ContainsKey(sceneName)) Engine.pendingScene = sceneName;
            else Debug.LogError("Scene '" + sceneName + "' is not registered");
        }
    }
}
