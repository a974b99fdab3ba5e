// Stand-in for the Unity engine: the player loop that the host drives one frame at a time (not a Unity API).
// It keeps the scene's objects, runs the messages in Unity's order, resumes coroutines and carries out Destroy.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal enum Phase { Fixed, Update, EndOfFrame }

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        static float s_FixedAccumulator;
        internal static string s_PendingScene;
        internal static AsyncOperation s_PendingOp;

        // Called after each fixed step, after FixedUpdate (the physics stand-in hooks in here).
        public static event Action FixedStepDone;

        // ---- the host's part ----
        public static void Step(float dt)
        {
            Time.frameCount++;
            LoadPendingScene();
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            Time.realtimeSinceStartup += dt;
            // Unlike Unity, which limits a frame's deltaTime to Time.maximumDeltaTime, this stub
            // takes dt as given, so a long dt runs every fixed step it covers.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;

            RunStarts();
            s_FixedAccumulator += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            while (s_FixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Send("FixedUpdate");
                FixedStepDone?.Invoke();
                RunCoroutines(Phase.Fixed);
            }
            Time.deltaTime = frameDelta;

            Input.BeginFrame();
            EventSystems.EventSystem.DispatchPending();
            RunStarts();
            Send("Update");
            RunCoroutines(Phase.Update);
            RunStarts();
            Send("LateUpdate");
            RunCoroutines(Phase.EndOfFrame);
            RunDestroyQueue();
        }

        // The pointer (screen pixels, held or not) and a key held for the next frame.
        public static void SetPointer(Vector2 position, bool pressed) { Input.SetPointer(position, pressed); }
        public static void PressKey(KeyCode key) { Input.PressKey(key); }
        // The application loses or gets back the focus (the player leaves for another app, e.g. WeChat, and comes back).
        public static void ApplicationFocus(bool focus) { Send("OnApplicationFocus", focus); }

        // Unloads everything and sets the clocks back to zero (for a fresh start in the same process).
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray()) if (go.transform.m_Parent == null) DestroyNow(go);
            s_Objects.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_DestroyQueue.Clear();
            s_FixedAccumulator = 0; s_PendingScene = null; s_PendingOp = null;
            Time.ResetClock();
            Input.ResetState();
            Resources.ClearCache();
            Physics.ResetLayers();
            SceneManager.s_ActiveScene = "";
        }

        public static GameObject[] RootObjects()
        {
            var l = new List<GameObject>();
            foreach (GameObject go in s_Objects) if (!go.m_Destroyed && go.transform.m_Parent == null) l.Add(go);
            return l.ToArray();
        }

        // ---- the scene ----
        internal static GameObject[] SceneObjects() { return s_Objects.ToArray(); }

        internal static void AddToScene(GameObject go)
        {
            Register(go);
            if (go.activeInHierarchy) Activate(go, true);
        }
        static void Register(GameObject go)
        {
            if (go.m_InScene) return;
            go.m_InScene = true;
            s_Objects.Add(go);
            foreach (Component c in go.m_Components) if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
            foreach (Transform child in go.transform.m_Children) Register(child.gameObject);
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            s_Behaviours.Add(mb);
            if (c.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_Awoken) { mb.m_Awoken = true; mb.SendMessageInternal("Awake"); }
            if (mb.m_Enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) mb.SendMessageInternal("OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (nowActive) Activate(go, true); else Deactivate(go, true);
        }
        static void Activate(GameObject go, bool root)
        {
            if (!root && !go.m_ActiveSelf) return;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed && go.activeInHierarchy) Wake(mb);
            foreach (Transform child in go.transform.m_Children.ToArray()) Activate(child.gameObject, false);
        }
        static void Deactivate(GameObject go, bool root)
        {
            if (!root && !go.m_ActiveSelf) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                if (mb.m_Awoken && mb.m_Enabled) mb.SendMessageInternal("OnDisable");
                mb.StopAllCoroutines();
            }
            foreach (Transform child in go.transform.m_Children.ToArray()) Deactivate(child.gameObject, false);
        }

        internal static void EnabledChanged(MonoBehaviour mb, bool value)
        {
            if (!mb.m_Awoken) return;
            mb.SendMessageInternal(value ? "OnEnable" : "OnDisable");
        }

        // ---- destroying ----
        internal static void QueueDestroy(Object obj, float delay) { s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }
        static void RunDestroyQueue()
        {
            foreach (var pair in s_DestroyQueue.ToArray())
            {
                if (pair.Value > Time.time) continue;
                s_DestroyQueue.Remove(pair);
                DestroyNow(pair.Key);
            }
        }
        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                if (go.m_InScene && go.activeInHierarchy) Deactivate(go, true);
                go.transform.SetParentRaw(null);
                DestroyTree(go);
            }
            else if (obj is Component c)
            {
                GameObject owner = c.gameObject;
                if (c is MonoBehaviour mb && owner.m_InScene)
                {
                    if (mb.m_Awoken && mb.m_Enabled && owner.activeInHierarchy) mb.SendMessageInternal("OnDisable");
                    if (mb.m_Awoken) mb.SendMessageInternal("OnDestroy");
                    mb.StopAllCoroutines();
                    s_Behaviours.Remove(mb);
                }
                owner.m_Components.Remove(c);
                c.m_Destroyed = true;
            }
            else obj.m_Destroyed = true;
        }
        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.m_Children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && go.m_InScene)
                {
                    if (mb.m_Awoken) mb.SendMessageInternal("OnDestroy");
                    mb.StopAllCoroutines();
                    s_Behaviours.Remove(mb);
                }
                c.m_Destroyed = true;
            }
            go.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        // ---- messages ----
        static void RunStarts()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started || !mb.m_Awoken || mb.m_Destroyed || !mb.isActiveAndEnabled) continue;
                mb.m_Started = true;
                mb.SendMessageInternal("Start");
            }
        }
        static void Send(string message, object arg = null)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.m_Started && !mb.m_Destroyed && mb.isActiveAndEnabled) mb.SendMessageInternal(message, arg);
        }

        // ---- coroutines ----
        internal static void StartCoroutine(Coroutine c)
        {
            c.Advance();
            if (!c.m_Done) s_Coroutines.Add(c);
        }
        static void RunCoroutines(Phase phase)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done || c.m_Owner.m_Destroyed) { c.m_Done = true; s_Coroutines.Remove(c); continue; }
                if (!c.Ready(phase)) continue;
                c.Advance();
                if (c.m_Done) s_Coroutines.Remove(c);
            }
        }

        // ---- scenes ----
        static void LoadPendingScene()
        {
            if (s_PendingScene == null) return;
            if (s_PendingOp != null && !s_PendingOp.allowSceneActivation) return;
            string name = s_PendingScene;
            AsyncOperation op = s_PendingOp;
            s_PendingScene = null; s_PendingOp = null;
            foreach (GameObject go in RootObjects()) if (!go.m_DontDestroy) DestroyNow(go);
            SceneManager.s_ActiveScene = name;
            Time.timeSinceLevelLoad = 0;
            op?.Complete();
            SceneManager.RaiseLoaded();
        }
    }
}
