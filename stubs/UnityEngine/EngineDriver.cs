// Part of the engine stand-in (no engine counterpart): runs frames for the player and the tests.
// Keeps every live object, calls the scripts' messages, steps coroutines and Invoke, and runs
// each frame as a task on its own single-thread scheduler, so continuations of tasks started in
// a frame (ContinueWith, await) run on it between frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class EngineDriver
    {
        /// <summary>Touches of the next frame (Input.touches); emptied after it.</summary>
        public static Touch[] touches = new Touch[0];
        /// <summary>Mouse position in screen pixels (Input.mousePosition); kept between frames.</summary>
        public static Vector3 mousePosition;
        /// <summary>Set by Application.Quit.</summary>
        public static bool quitRequested;

        private static HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> keysNow = new HashSet<KeyCode>();
        internal static Touch[] frameTouches = new Touch[0];

        private static List<GameObject> objects = new List<GameObject>();
        private static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static List<Coroutine> coroutines = new List<Coroutine>();
        private static List<Timed> timed = new List<Timed>();
        private static int running;
        private static FrameScheduler scheduler = new FrameScheduler();

        /// <summary>The frames' scheduler: what runs on it runs on the engine's main thread.</summary>
        internal static TaskScheduler MainThread { get { return scheduler; } }

        private class Timed
        {
            public float due;
            public MonoBehaviour target;
            public MethodInfo method;
            public Object destroy;
            public Action action;
        }

        /// <summary>A key pressed in the next frame (Input.GetKeyDown).</summary>
        public static void KeyDown(KeyCode _key)
        {
            keysNext.Add(_key);
        }

        /// <summary>Runs one frame: Time, pending Start, Update, Invoke, coroutines, LateUpdate, then queued continuations.</summary>
        public static void Frame(float _dt)
        {
            Run(delegate { FrameWork(_dt); });
        }

        /// <summary>Runs an action (a button click, a command) on the frame scheduler, then its queued continuations and pending Destroys.</summary>
        public static void Run(Action _action)
        {
            Task task = Task.Factory.StartNew(delegate
            {
                running++;
                try
                {
                    _action();
                }
                finally
                {
                    running--;
                    if (running == 0) RunDueDestroys();
                }
            }, CancellationToken.None, TaskCreationOptions.None, scheduler);
            scheduler.Drain();
            if (task.IsFaulted) ExceptionDispatchInfo.Capture(task.Exception.InnerException).Throw();
        }

        /// <summary>Destroys every object (without calling scripts) and clears the engine's statics, for in-process tests.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            timed.Clear();
            running = 0;
            scheduler = new FrameScheduler();
            touches = new Touch[0];
            frameTouches = new Touch[0];
            keysNext.Clear();
            keysNow.Clear();
            mousePosition = Vector3.zero;
            quitRequested = false;
            Time.deltaTime = 0f;
            Time.time = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Screen.Reset();
            Shader.globalFloats.Clear();
            Application.Reset();
            PlayerPrefs.Reload();
        }

        private static void FrameWork(float _dt)
        {
            // No cap is applied, unlike Unity, which limits a frame's time step by
            // Time.maximumDeltaTime, so a large _dt moves Time.time forward in one step.
            Time.deltaTime = _dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            frameTouches = touches ?? new Touch[0];
            touches = new Touch[0];
            keysNow = keysNext;
            keysNext = new HashSet<KeyCode>();

            // Only Start, Update and LateUpdate are sent; Unity's frame also runs FixedUpdate,
            // physics, animation and rendering, none of which happen here.
            MonoBehaviour[] list = behaviours.ToArray();
            foreach (MonoBehaviour b in list)
            {
                if (b.isOn && !b.started && !b.destroyed)
                {
                    b.started = true;
                    Messages.Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in list)
            {
                if (b.isOn && b.started && !b.destroyed) Messages.Call(b, "Update");
            }
            RunTimed();
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.owner.destroyed || c.lastFrame == Time.frameCount || c.Waiting) continue;
                c.Step();
            }
            coroutines.RemoveAll(delegate (Coroutine c) { return c.done || c.owner.destroyed; });
            foreach (MonoBehaviour b in list)
            {
                if (b.isOn && b.started && !b.destroyed) Messages.Call(b, "LateUpdate");
            }
        }

        private static void RunTimed()
        {
            foreach (Timed t in timed.ToArray())
            {
                if (t.destroy != null || t.due > Time.time || !timed.Contains(t)) continue;
                timed.Remove(t);
                if (t.target != null)
                {
                    if (!t.target.destroyed) Messages.CallMethod(t.target, t.method);
                }
                else if (t.action != null)
                {
                    t.action();
                }
            }
        }

        private static void RunDueDestroys()
        {
            foreach (Timed t in timed.ToArray())
            {
                if (t.destroy == null || t.due > Time.time) continue;
                timed.Remove(t);
                DestroyNow(t.destroy);
            }
        }

        /// <summary>The live objects themselves, not a copy: callers must not add or destroy while iterating.</summary>
        internal static List<GameObject> AllObjects()
        {
            return objects;
        }

        internal static void Register(GameObject _go)
        {
            objects.Add(_go);
        }

        internal static void Added(Component _c)
        {
            MonoBehaviour b = _c as MonoBehaviour;
            if (b == null) return;
            behaviours.Add(b);
            RefreshComponent(b);
        }

        /// <summary>Awake, OnEnable and OnDisable for every script in the tree whose state changed.</summary>
        internal static void RefreshTree(GameObject _go)
        {
            if (_go.destroyed) return;
            foreach (Component c in _go.components.ToArray()) RefreshComponent(c);
            foreach (Transform child in _go.transform.children.ToArray()) RefreshTree(child.gameObject);
        }

        internal static void RefreshComponent(Component _c)
        {
            MonoBehaviour b = _c as MonoBehaviour;
            if (b == null || b.destroyed || b.owner == null) return;
            if (!b.awoken && b.owner.activeInHierarchy)
            {
                b.awoken = true;
                Messages.Call(b, "Awake");
            }
            bool want = b.awoken && b.isEnabled && !b.destroyed && b.owner.activeInHierarchy;
            if (want && !b.isOn)
            {
                b.isOn = true;
                Messages.Call(b, "OnEnable");
            }
            else if (!want && b.isOn)
            {
                b.isOn = false;
                Messages.Call(b, "OnDisable");
            }
            if (!b.owner.activeInHierarchy) StopCoroutines(b, null);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour _owner, IEnumerator _routine)
        {
            Coroutine c = new Coroutine(_owner, _routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour _owner, IEnumerator _routine)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == _owner && (_routine == null || c.root == _routine)) c.done = true;
            }
        }

        internal static void AddInvoke(MonoBehaviour _target, string _name, float _delay)
        {
            MethodInfo m = Messages.Find(_target.GetType(), _name);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + _target.GetType().Name + "." + _name + " couldn't be called.");
                return;
            }
            timed.Add(new Timed { due = Time.time + _delay, target = _target, method = m });
        }

        /// <summary>Runs an action in the frame when _delay seconds have passed (a delayed sound).</summary>
        internal static void After(float _delay, Action _action)
        {
            timed.Add(new Timed { due = Time.time + _delay, action = _action });
        }

        internal static void ScheduleDestroy(Object _obj, float _delay)
        {
            if (_delay <= 0f && running == 0)
            {
                DestroyNow(_obj);
                return;
            }
            timed.Add(new Timed { due = Time.time + _delay, destroy = _obj });
        }

        internal static void DestroyNow(Object _obj)
        {
            if (_obj.destroyed) return;
            GameObject go = _obj as GameObject;
            if (go != null)
            {
                List<GameObject> tree = new List<GameObject>();
                Collect(go, tree);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray()) Disable(c);
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray()) Kill(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                Transform t = go.transform;
                if (t.parentTransform != null) t.parentTransform.children.Remove(t);
                t.parentTransform = null;
                return;
            }
            Component comp = _obj as Component;
            if (comp != null)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted.");
                    return;
                }
                Disable(comp);
                Kill(comp);
                comp.owner.components.Remove(comp);
                return;
            }
            _obj.destroyed = true;
        }

        private static void Collect(GameObject _go, List<GameObject> _tree)
        {
            _tree.Add(_go);
            foreach (Transform child in _go.transform.children) Collect(child.gameObject, _tree);
        }

        private static void Disable(Component _c)
        {
            MonoBehaviour b = _c as MonoBehaviour;
            if (b == null || !b.isOn) return;
            b.isOn = false;
            Messages.Call(b, "OnDisable");
        }

        private static void Kill(Component _c)
        {
            MonoBehaviour b = _c as MonoBehaviour;
            if (b != null)
            {
                if (b.awoken && !b.destroyed) Messages.Call(b, "OnDestroy");
                behaviours.Remove(b);
                StopCoroutines(b, null);
                timed.RemoveAll(delegate (Timed t) { return t.target == b; });
            }
            _c.destroyed = true;
        }

        // Runs queued tasks on the thread that calls Drain, one at a time.
        private class FrameScheduler : TaskScheduler
        {
            private readonly Queue<Task> queue = new Queue<Task>();
            private readonly object gate = new object();
            [ThreadStatic]
            private static bool draining;

            protected override void QueueTask(Task _task)
            {
                lock (gate) queue.Enqueue(_task);
            }

            protected override bool TryExecuteTaskInline(Task _task, bool _taskWasPreviouslyQueued)
            {
                return draining && !_taskWasPreviouslyQueued && TryExecuteTask(_task);
            }

            protected override IEnumerable<Task> GetScheduledTasks()
            {
                lock (gate) return queue.ToArray();
            }

            public override int MaximumConcurrencyLevel { get { return 1; } }

            public void Drain()
            {
                bool outer = draining;
                draining = true;
                try
                {
                    while (true)
                    {
                        Task next;
                        lock (gate)
                        {
                            if (queue.Count == 0) break;
                            next = queue.Dequeue();
                        }
                        TryExecuteTask(next);
                    }
                }
                finally
                {
                    draining = outer;
                }
            }
        }
    }
}
