// Stand-in for the Unity player itself (not a Unity API): frames, script messages, coroutines, scenes, OnGUI clicks and pauses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Steps frames headless with a fixed time step, sends the script messages, runs coroutines, loads the
    /// scenes the start registers, and lets a test or the example click OnGUI buttons and pause the app.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// Every Step advances time by exactly this amount, 30 frames a second, however long the
        /// frame really took; Unity's deltaTime follows the real frame.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour owner, string method, float due)> _invokes = new List<(MonoBehaviour, string, float)>();
        private static readonly List<(Object obj, float due)> _destroyQueue = new List<(Object, float)>();
        private static string _pendingScene;
        private static AsyncOperation _pendingOp;
        private static int _suspend;
        private static string _pendingClick;
        private static readonly List<Action> _posted = new List<Action>();

        /// <summary>Exceptions thrown by the game's messages and coroutines, logged and survived as Unity does.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Every line the game wrote through Debug.Log*, newest last.</summary>
        public static readonly List<string> Logs = new List<string>();

        /// <summary>The texts the OnGUI labels drew in the last pass.</summary>
        public static readonly List<string> GuiLabels = new List<string>();

        /// <summary>The text of the last OnGUI button the host clicked, once it was hit.</summary>
        public static string ClickedButton { get; private set; }

        public static int Frame { get; private set; }

        internal static bool BuildingAsset { get; set; }

        internal static string ClickText { get { return _pendingClick; } }

        internal static bool InGuiPass { get; private set; }

        /// <summary>Forgets every object, scene, coroutine and log, and points the data folder at the given path.</summary>
        public static void Reset(string persistentDataPath = null)
        {
            foreach (GameObject go in _objects.ToArray())
            {
                foreach (Component c in go._components)
                    c._destroyed = true;
                go._destroyed = true;
            }
            _objects.Clear();
            _scenes.Clear();
            _coroutines.Clear();
            _invokes.Clear();
            _destroyQueue.Clear();
            _pendingScene = null;
            _pendingOp = null;
            _suspend = 0;
            _pendingClick = null;
            _posted.Clear();
            ClickedButton = null;
            Exceptions.Clear();
            Logs.Clear();
            GuiLabels.Clear();
            Frame = 0;
            Time.Reset();
            Random.Reset();
            Resources.ClearCache();
            Application.Reset(persistentDataPath ?? Path.Combine(Path.GetTempPath(), "game-data"));
            PlayerPrefs.Reload();
            AndroidJavaClass.Reset();
        }

        public static void RegisterScene(string name, Action build) { _scenes[name] = build; }

        /// <summary>Builds a registered scene now, as the player does with the first scene at launch.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in _objects.Where(g => g.transform.parent == null && !g._dontDestroy).ToArray())
                DestroyNow(go);
            _destroyQueue.RemoveAll(d => d.obj == null);
            Action build;
            if (!_scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            var before = new HashSet<GameObject>(_objects);
            _suspend++;
            try
            {
                build();
                Application.loadedLevelName = name;
                GameObject[] made = _objects.Where(g => !before.Contains(g)).ToArray();
                foreach (GameObject go in made)
                    Wiring.Wire(go, made);
            }
            finally
            {
                _suspend--;
            }
            foreach (GameObject root in _objects.Where(g => !before.Contains(g) && g.transform.parent == null).ToArray())
                AwakeTree(root);
        }

        /// <summary>One frame: the phone's messages, Start, Update, coroutines, Invoke, LateUpdate, OnGUI, end of frame, destroys, scene load.</summary>
        public static void Step()
        {
            Action[] posted = _posted.ToArray();
            _posted.Clear();
            foreach (Action message in posted)
                message();
            foreach (MonoBehaviour b in LiveBehaviours())
            {
                if (!b._started && b._awoken && b.isActiveAndEnabled && b != null)
                {
                    b._started = true;
                    Messages.Invoke(b, "Start", Array.Empty<object>());
                }
            }
            Broadcast("Update", true);
            RunCoroutines(false);
            RunInvokes();
            Broadcast("LateUpdate", true);
            InGuiPass = true;
            GuiLabels.Clear();
            // OnGUI runs once per frame here; Unity calls it several times a frame, once for each
            // GUI event such as layout and repaint.
            Broadcast("OnGUI", true);
            InGuiPass = false;
            _pendingClick = null;
            RunCoroutines(true);
            foreach (var d in _destroyQueue.ToArray())
            {
                if (d.due <= Time.time)
                {
                    _destroyQueue.Remove(d);
                    DestroyNow(d.obj);
                }
            }
            if (_pendingScene != null)
            {
                string scene = _pendingScene;
                AsyncOperation op = _pendingOp;
                _pendingScene = null;
                _pendingOp = null;
                LoadScene(scene);
                // An async load finishes within the frame that requested it, with none of the
                // background loading over later frames that Unity does.
                if (op != null)
                    op.isDone = true;
            }
            Frame++;
            Time.Advance(FrameTime);
        }

        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++)
                Step();
        }

        /// <summary>Steps frames until the condition holds; false if it still does not after the limit.</summary>
        public static bool RunUntil(Func<bool> condition, float limitSeconds = 10f)
        {
            int frames = (int)Math.Round(limitSeconds / FrameTime);
            for (int i = 0; i < frames; i++)
            {
                if (condition())
                    return true;
                Step();
            }
            return condition();
        }

        /// <summary>Clicks the OnGUI button with this text on the next OnGUI pass.</summary>
        public static void Click(string text)
        {
            _pendingClick = text;
            ClickedButton = null;
        }

        internal static void ButtonHit(string text)
        {
            ClickedButton = text;
            _pendingClick = null;
        }

        /// <summary>Sends OnApplicationPause to every live script, as the phone does when the app goes to the background and back.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in LiveBehaviours())
            {
                if (b != null && b.gameObject.activeInHierarchy)
                    Messages.Invoke(b, "OnApplicationPause", new object[] { paused });
            }
        }

        public static IEnumerable<GameObject> AllObjects() { return _objects.Where(g => !g._destroyed).ToArray(); }

        internal static void Register(GameObject go) { _objects.Add(go); }

        /// <summary>A message from the phone's side (UnitySendMessage), delivered at the start of the next frame.</summary>
        internal static void Post(Action message) { _posted.Add(message); }

        internal static void ReportException(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        private static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in _objects.ToArray())
            {
                if (go._destroyed)
                    continue;
                foreach (Component c in go._components.ToArray())
                    if (c is MonoBehaviour b)
                        list.Add(b);
            }
            return list;
        }

        private static void Broadcast(string message, bool startedOnly)
        {
            foreach (MonoBehaviour b in LiveBehaviours())
            {
                if (b != null && (!startedOnly || b._started) && b.isActiveAndEnabled && Messages.Has(b, message))
                    Messages.Invoke(b, message, Array.Empty<object>());
            }
        }

        #region Life cycle

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject._isAsset || _suspend > 0 || !c.gameObject.activeInHierarchy)
                return;
            Awake(c);
            Enable(c);
        }

        private static void Awake(Component c)
        {
            if (c._awoken || c == null)
                return;
            c._awoken = true;
            Messages.Invoke(c, "Awake", Array.Empty<object>());
        }

        private static void Enable(Component c)
        {
            if (c is Behaviour b && b.enabled && !c._enabledCalled && c != null)
            {
                c._enabledCalled = true;
                Messages.Invoke(c, "OnEnable", Array.Empty<object>());
            }
        }

        private static void Disable(Component c)
        {
            if (!c._enabledCalled)
                return;
            c._enabledCalled = false;
            Messages.Invoke(c, "OnDisable", Array.Empty<object>());
        }

        /// <summary>Awake and OnEnable for every component in an active hierarchy that has not had them yet.</summary>
        internal static void AwakeTree(GameObject go)
        {
            if (go._isAsset || _suspend > 0 || !go.activeInHierarchy)
                return;
            foreach (Component c in go._components.ToArray())
            {
                Awake(c);
                Enable(c);
            }
            foreach (Transform child in go.transform)
                AwakeTree(child.gameObject);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (go._isAsset || _suspend > 0 || go.activeInHierarchy == wasActive)
                return;
            if (go.activeInHierarchy)
                AwakeTree(go);
            else
                DisableTree(go);
        }

        private static void DisableTree(GameObject go)
        {
            if (!go._activeSelf && go.activeInHierarchy)
                return;
            foreach (Component c in go._components.ToArray())
            {
                Disable(c);
                _coroutines.RemoveAll(co => ReferenceEquals(co._owner, c));
            }
            foreach (Transform child in go.transform)
                if (child.gameObject._activeSelf)
                    DisableTree(child.gameObject);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.gameObject == null || b.gameObject._isAsset || !b._awoken || !b.gameObject.activeInHierarchy)
                return;
            if (b.enabled)
                Enable(b);
            else
                Disable(b);
        }

        internal static void QueueDestroy(Object obj, float delay) { _destroyQueue.Add((obj, Time.time + delay)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
                return;
            if (obj is GameObject go)
            {
                if (go.transform.parent != null)
                    go.transform.parent._children.Remove(go.transform);
                DestroyTree(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject._components.Remove(c);
            }
            else
            {
                obj._destroyed = true;
            }
        }

        // A tree goes as one: each OnDestroy (children's first) still reaches the rest of the tree.
        private static void DestroyTree(GameObject go)
        {
            var tree = new List<GameObject>();
            CollectTree(go, tree);
            Component[] components = tree.SelectMany(g => g._components).Where(c => !c._destroyed).ToArray();
            foreach (Component c in components)
                SendDestroy(c);
            foreach (Component c in components)
                Forget(c);
            foreach (GameObject g in tree)
            {
                g._destroyed = true;
                _objects.Remove(g);
            }
        }

        private static void CollectTree(GameObject go, List<GameObject> tree)
        {
            foreach (Transform child in go.transform)
                CollectTree(child.gameObject, tree);
            tree.Add(go);
        }

        private static void DestroyComponent(Component c)
        {
            if (c._destroyed)
                return;
            SendDestroy(c);
            Forget(c);
        }

        private static void SendDestroy(Component c)
        {
            Disable(c);
            if (c._awoken)
                Messages.Invoke(c, "OnDestroy", Array.Empty<object>());
        }

        private static void Forget(Component c)
        {
            c._destroyed = true;
            _coroutines.RemoveAll(co => ReferenceEquals(co._owner, c));
            _invokes.RemoveAll(i => ReferenceEquals(i.owner, c));
        }

        #endregion

        #region Scenes

        internal static AsyncOperation RequestLoad(string name)
        {
            _pendingScene = name;
            _pendingOp = new AsyncOperation();
            return _pendingOp;
        }

        internal static void Suspend() { _suspend++; }

        internal static void Resume() { _suspend--; }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            _coroutines.Add(co);
            Advance(co);
            return co;
        }

        private static void Advance(Coroutine co)
        {
            while (true)
            {
                if (co._stack.Count == 0)
                {
                    Finish(co);
                    return;
                }
                IEnumerator top = co._stack.Peek();
                bool has;
                try
                {
                    has = top.MoveNext();
                }
                catch (Exception e)
                {
                    ReportException(e);
                    Finish(co);
                    return;
                }
                if (co._done)
                    return;
                if (!has)
                {
                    co._stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co._stack.Push(nested);
                    continue;
                }
                co._wait = y;
                co._frame = Frame;
                if (y is WaitForSeconds w)
                    co._resumeAt = Time.time + w._seconds;
                return;
            }
        }

        private static void Finish(Coroutine co)
        {
            co._done = true;
            _coroutines.Remove(co);
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            object y = co._wait;
            if (y is WaitForEndOfFrame)
                return endOfFrame;
            if (endOfFrame || co._frame >= Frame)
                return false;
            if (y is WaitForSeconds)
                return Time.time >= co._resumeAt - 1e-4f;
            if (y is IBlockingWait b)
            {
                // The whole frame waits on a blocking yield such as a web request, where in Unity
                // other scripts keep running frames while it downloads.
                b.Block();
                return true;
            }
            if (y is AsyncOperation op)
                return op.isDone;
            if (y is Coroutine c)
                return c._done;
            return true;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (co._done)
                    continue;
                if (co._owner == null || !co._owner.gameObject.activeInHierarchy)
                {
                    Finish(co);
                    continue;
                }
                if (Ready(co, endOfFrame))
                    Advance(co);
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in _coroutines.ToArray())
                if (ReferenceEquals(co._owner, owner))
                    Finish(co);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time)
        {
            _invokes.Add((owner, method, Time.time + time));
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            _invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && i.method == method);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return _invokes.Any(i => ReferenceEquals(i.owner, owner) && i.method == method);
        }

        private static void RunInvokes()
        {
            foreach (var i in _invokes.ToArray())
            {
                if (i.due > Time.time + 1e-4f || !_invokes.Contains(i))
                    continue;
                _invokes.Remove(i);
                if (i.owner == null)
                    continue;
                Messages.Invoke(i.owner, i.method, Array.Empty<object>());
            }
        }

        #endregion
    }

    /// <summary>A yield that the host waits on by blocking the frame until it is done (a web request).</summary>
    internal interface IBlockingWait
    {
        void Block();
    }
}
