// Stand-in for the Unity engine (UnityEngine): the host API that plays the engine's part (scenes, frames, contacts, prefabs, errors).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();   // scene objects, creation order
        static readonly List<GameObject> prefabs = new List<GameObject>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        internal static bool building;      // a scene builder (or an unload) runs: no messages are sent
        internal static int frame;

        /// <summary>Exceptions caught in messages, coroutines, Invoke and tween callbacks (also printed to stderr).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Live scene objects, DontDestroyOnLoad ones included, in creation order.</summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>A fresh engine: every object dropped (enabled components get OnDisable first),
        /// scene builders cleared, time, input and the other engine settings back to their defaults.</summary>
        public static void Reset()
        {
            building = false;
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray()) SendDisable(c);
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null) SendDestroyed(go);
            foreach (GameObject go in objects) Kill(go);
            foreach (GameObject go in prefabs) Kill(go);
            objects.Clear();
            prefabs.Clear();
            scenes.Clear();
            loading.Clear();
            pendingStart.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            routines.Clear();
            frame = 0;
            Time.ResetState();
            PlayerPrefs.ResetState();
            Input.ResetState();
            Application.ResetState();
            Screen.ResetState();
            GUI.ResetState();
            Physics2D.ResetState();
            Shader.ResetState();
            AudioListener.ResetState();
            Exceptions.Clear();
        }

        public static void RegisterScene(int buildIndex, Action build) => scenes[buildIndex] = build;

        /// <summary>Adds the exception to Exceptions and prints it as Unity's console does.</summary>
        public static void Report(Exception e)
        {
            Exceptions.Add(e);
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        /// <summary>An active GameObject that belongs to no scene: no messages, not found by Find.
        /// Objects parented under it (SetParent) become part of it.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            ToPrefab(go);
            return go;
        }

        static void ToPrefab(GameObject go)
        {
            objects.Remove(go);
            go.prefab = true;
            prefabs.Add(go);
            foreach (Transform child in go.transform.children) ToPrefab(child.gameObject);
        }

        /// <summary>One frame: Time, scene loads in progress, Start, Update, Invoke, coroutines,
        /// Rigidbody2D motion, OnGUI, then the destroys queued by Destroy.</summary>
        public static void Step(float realDeltaTime)
        {
            frame++;
            Time.Advance(realDeltaTime);
            AdvanceLoads();
            RunStarts();
            foreach (Component c in Snapshot())
                if (c.started && Running(c) && c.msgs.update != null) Call(c, c.msgs.update);
            RunInvokes();
            RunCoroutines();
            foreach (Component c in Snapshot())
                if (c is Rigidbody2D body && Running(c))
                {
                    try { body.Simulate(Time.deltaTime); }
                    catch (Exception e) { Report(e); }
                }
            GUI.drawn.Clear();
            foreach (Component c in Snapshot())
                if (Running(c) && c.msgs.onGUI != null) Call(c, c.msgs.onGUI);
            FlushDestroys();
            Input.EndFrame();
        }

        /// <summary>A contact: OnCollisionEnter2D(Collision2D about the other) to each object, or
        /// OnTriggerEnter2D(the other's Collider2D) when either collider is a trigger; nothing for a
        /// Physics2D.IgnoreCollision pair or an inactive object.</summary>
        public static void Contact(GameObject a, GameObject b)
        {
            if (!Findable(a) || !Findable(b)) return;
            Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
            if (ca != null && cb != null && Physics2D.Ignored(ca, cb)) return;
            if ((ca != null && ca.isTrigger) || (cb != null && cb.isTrigger))
            {
                Broadcast(a, "OnTriggerEnter2D", cb);
                Broadcast(b, "OnTriggerEnter2D", ca);
            }
            else
            {
                Broadcast(a, "OnCollisionEnter2D", new Collision2D(b));
                Broadcast(b, "OnCollisionEnter2D", new Collision2D(a));
            }
        }

        // Contact messages reach disabled scripts too, as in Unity.
        static void Broadcast(GameObject go, string message, object arg)
        {
            if (!Findable(go)) return;
            foreach (Component c in go.components.ToArray())
            {
                var m = FindMethod(c.GetType(), message);
                if (m != null && !c.destroyed) Call(c, m, arg);
            }
        }

        // ---- scenes ----

        internal static void LoadScene(int buildIndex)
        {
            if (!scenes.TryGetValue(buildIndex, out Action build))
                throw new ArgumentException("Scene with build index " + buildIndex + " couldn't be loaded because it has not been added to the build settings.");
            bool wasBuilding = building;
            building = true;
            try
            {
                // Unload: OnDisable then OnDestroy to everything but DontDestroyOnLoad hierarchies.
                var drop = objects.FindAll(go => !go.destroyed && !go.transform.root.gameObject.dontDestroy);
                foreach (GameObject go in drop)
                    if (go.activeInHierarchy)
                        foreach (Component c in go.components.ToArray())
                        {
                            SendDisable(c);
                            if (c is MonoBehaviour mb) StopRoutines(mb);
                        }
                foreach (GameObject go in drop)
                    foreach (Component c in go.components.ToArray())
                        if (c.awoken && c.msgs.onDestroy != null) Call(c, c.msgs.onDestroy);
                foreach (GameObject go in objects.ToArray())
                    if (!go.transform.root.gameObject.dontDestroy) Kill(go);
                objects.RemoveAll(go => go.destroyed);
                build();
            }
            finally { building = wasBuilding; }
            if (building) return;
            // Awake then OnEnable, in creation order, for each active object not yet woken (and
            // OnDisable where the unload or the builder turned a kept object off).
            foreach (GameObject go in objects.ToArray()) Sync(go);
        }

        internal static AsyncOperation LoadSceneAsync(int buildIndex)
        {
            if (!scenes.ContainsKey(buildIndex))
                throw new ArgumentException("Scene with build index " + buildIndex + " couldn't be loaded because it has not been added to the build settings.");
            var op = new AsyncOperation(buildIndex);
            loading.Add(op);
            return op;
        }

        // Progress reaches 0.9 in two frames; the next frame with allowSceneActivation loads it.
        static void AdvanceLoads()
        {
            foreach (AsyncOperation op in loading.ToArray())
            {
                if (op.progress < 0.9f) { op.progress = Math.Min(0.9f, op.progress + 0.45f); continue; }
                if (!op.allowSceneActivation) continue;
                loading.Remove(op);
                try { LoadScene(op.scene); }
                catch (Exception e) { Report(e); }
                op.progress = 1f;
                op.isDone = true;
            }
        }
    }
}
