// Stand-in for the Unity player loop. Not part of Unity's API: the host (the example, or a test) registers
// scene builders, builds objects, sends focus and runs frames through this class. It calls the scripts'
// messages as Unity does: Awake when an object is first active (after the scene has set its fields),
// OnEnable/OnDisable, Start before the first Update, Update, coroutines, LateUpdate, then end-of-frame
// destruction (OnDestroy to each behaviour that woke) and scene activation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private static List<GameObject> gameObjects = new List<GameObject>();
        private static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static List<MonoBehaviour> pending = new List<MonoBehaviour>();
        private static List<Coroutine> coroutines = new List<Coroutine>();
        private static List<Object> destroyQueue = new List<Object>();
        private static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        private static List<(AsyncOperation operation, int index)> sceneLoads = new List<(AsyncOperation, int)>();
        private static int buildDepth;
        private static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static Dictionary<Type, int> executionOrders = new Dictionary<Type, int>();

        public static void RegisterScene(int buildIndex, Action build) => scenes[buildIndex] = build;

        /// <summary>Drops every object not kept with DontDestroyOnLoad, then builds the scene.</summary>
        public static void LoadScene(int buildIndex)
        {
            foreach (GameObject go in gameObjects.Where(g => g.transform.parent == null && !g.keptOnLoad).ToList())
                DestroyNow(go);
            Build(scenes[buildIndex]);
        }

        /// <summary>
        /// Objects made inside build wake only once it returns, so their fields are set before Awake.
        /// </summary>
        public static void Build(Action build)
        {
            buildDepth++;
            try
            {
                build();
            }
            finally
            {
                buildDepth--;
            }
            if (buildDepth > 0)
                return;
            var woken = pending.ToList();
            pending.Clear();
            foreach (MonoBehaviour behaviour in woken.OrderBy(ExecutionOrder))
            {
                if (behaviour.gameObject.activeInHierarchy)
                    Wake(behaviour);
            }
        }

        /// <summary>
        /// This loop sends no FixedUpdate, physics step or OnApplicationPause, unlike Unity's
        /// player loop. A frame runs only Start, Update, coroutine steps, LateUpdate, destruction
        /// and scene loads.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            // What was destroyed between frames goes before the frame starts, as at the end of the frame it came in.
            DestroyQueued();
            Time.Advance(deltaTime);
            // Behaviours made during this frame start in the next one, so one ordered list serves the whole frame.
            var frameBehaviours = behaviours.OrderBy(ExecutionOrder).ToList();
            foreach (MonoBehaviour behaviour in frameBehaviours)
            {
                if (behaviour.isActiveAndEnabled && !behaviour.started)
                {
                    behaviour.started = true;
                    if (SendMessage(behaviour, "Start") is IEnumerator routine)
                        behaviour.StartCoroutine(routine);
                }
            }
            foreach (MonoBehaviour behaviour in frameBehaviours)
            {
                if (behaviour.isActiveAndEnabled && behaviour.started)
                    SendMessage(behaviour, "Update");
            }
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (!coroutine.done && coroutine.ready())
                    Step(coroutine);
            }
            foreach (MonoBehaviour behaviour in frameBehaviours)
            {
                if (behaviour.isActiveAndEnabled && behaviour.started)
                    SendMessage(behaviour, "LateUpdate");
            }
            DestroyQueued();
            foreach (var load in sceneLoads.ToList())
            {
                // A load reaches 0.9 one frame after it is asked for, and it activates in a later
                // frame once allowSceneActivation is true. Unity's loads also hold at 0.9 until
                // then, but they reach it only when the scene's data has loaded.
                if (load.operation.progress < 0.9f)
                {
                    load.operation.progress = 0.9f;
                }
                else if (load.operation.allowSceneActivation)
                {
                    sceneLoads.Remove(load);
                    LoadScene(load.index);
                    load.operation.Complete();
                }
            }
        }

        public static void RunFrames(int count, float deltaTime)
        {
            for (int i = 0; i < count; i++)
                RunFrame(deltaTime);
        }

        public static void SendApplicationFocus(bool focus)
        {
            foreach (MonoBehaviour behaviour in behaviours.OrderBy(ExecutionOrder).Where(b => b.isActiveAndEnabled).ToList())
                SendMessage(behaviour, "OnApplicationFocus", focus);
        }

        /// <summary>The live object of type T that was made first, or null.</summary>
        public static T Find<T>() where T : Component
        {
            // Inactive objects are searched too, whereas Unity's FindObjectOfType skips them by
            // default.
            return gameObjects.Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        internal static AsyncOperation LoadSceneAsync(int buildIndex)
        {
            var operation = new AsyncOperation();
            sceneLoads.Add((operation, buildIndex));
            return operation;
        }

        internal static void Register(GameObject go) => gameObjects.Add(go);

        internal static void Register(MonoBehaviour behaviour)
        {
            behaviours.Add(behaviour);
            // Inside a build, Awake waits until the outermost build returns. In Unity, a behaviour
            // added to an active object gets Awake before AddComponent returns. Outside a build,
            // the behaviour here wakes at once.
            if (buildDepth > 0)
                pending.Add(behaviour);
            else if (behaviour.gameObject.activeInHierarchy)
                Wake(behaviour);
        }

        private static void Wake(MonoBehaviour behaviour)
        {
            if (behaviour.destroyed || behaviour.awoken)
                return;
            behaviour.awoken = true;
            SendMessage(behaviour, "Awake");
            if (behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
                SendMessage(behaviour, "OnEnable");
        }

        internal static List<MonoBehaviour> ActiveBehaviours(GameObject root)
        {
            return Descendants(root).Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        /// <summary>Sends the messages owed to the behaviours below root whose active state changed.</summary>
        internal static void ActiveStateChanged(GameObject root, List<MonoBehaviour> activeBefore)
        {
            var activeNow = ActiveBehaviours(root);
            foreach (MonoBehaviour behaviour in activeBefore.Except(activeNow))
            {
                StopCoroutines(behaviour);
                if (behaviour.awoken && behaviour.enabled)
                    SendMessage(behaviour, "OnDisable");
            }
            foreach (MonoBehaviour behaviour in activeNow.Except(activeBefore).OrderBy(ExecutionOrder))
            {
                if (pending.Contains(behaviour))
                    continue;
                if (!behaviour.awoken)
                    Wake(behaviour);
                else if (behaviour.enabled)
                    SendMessage(behaviour, "OnEnable");
            }
        }

        internal static IEnumerable<GameObject> Descendants(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToList())
            {
                foreach (GameObject go in Descendants(child.gameObject))
                    yield return go;
            }
        }

        private static void DestroyQueued()
        {
            foreach (Object obj in destroyQueue.ToList())
                DestroyNow(obj);
            destroyQueue.Clear();
        }

        internal static void QueueDestroy(Object obj)
        {
            if (obj != null && !destroyQueue.Contains(obj))
                destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
                return;
            if (obj is GameObject go)
            {
                // A destroyed object counts as inactive, so its behaviours get what deactivation sends.
                var before = ActiveBehaviours(go);
                var parts = Descendants(go).Reverse().ToList();
                go.destroyed = true;
                ActiveStateChanged(go, before);
                foreach (GameObject part in parts)
                {
                    foreach (Component component in part.components)
                        Forget(component);
                    part.destroyed = true;
                    gameObjects.Remove(part);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour behaviour && behaviour.awoken && behaviour.isActiveAndEnabled)
                    SendMessage(behaviour, "OnDisable");
                Forget(component);
                component.gameObject.components.Remove(component);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void Forget(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                StopCoroutines(behaviour);
                if (behaviour.awoken)
                    SendMessage(behaviour, "OnDestroy");
                behaviours.Remove(behaviour);
                pending.Remove(behaviour);
            }
            component.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in coroutines.Where(c => c.owner == (object)owner).ToList())
            {
                coroutine.done = true;
                coroutines.Remove(coroutine);
            }
        }

        /// <summary>Runs the coroutine to its next yield and works out when it may go on.</summary>
        private static void Step(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (coroutine.done)
                return;
            if (!more)
            {
                coroutine.done = true;
                coroutines.Remove(coroutine);
                // A coroutine waiting on this one goes on in the same frame.
                foreach (Coroutine waiting in coroutines.Where(c => c.waitingOn == coroutine).ToList())
                    Step(waiting);
                return;
            }
            coroutine.waitingOn = null;
            coroutine.ready = WaitFor(coroutine, coroutine.routine.Current);
        }

        private static Func<bool> WaitFor(Coroutine coroutine, object current)
        {
            int frame = Time.frameCount;
            switch (current)
            {
                case WaitForSeconds wait:
                    float until = Time.time + wait.seconds;
                    return () => Time.time >= until;
                case AsyncOperation operation:
                    return () => operation.isDone;
                case CustomYieldInstruction instruction:
                    return () => !instruction.keepWaiting;
                case IEnumerator routine:
                    return WaitFor(coroutine, StartCoroutine(coroutine.owner, routine));
                case Coroutine nested:
                    coroutine.waitingOn = nested;
                    return () => nested.done;
                default:
                    return () => Time.frameCount > frame;
            }
        }

        private static int ExecutionOrder(MonoBehaviour behaviour)
        {
            if (!executionOrders.TryGetValue(behaviour.GetType(), out int order))
                executionOrders[behaviour.GetType()] = order = behaviour.GetType().GetCustomAttribute<DefaultExecutionOrder>(true)?.order ?? 0;
            return order;
        }

        /// <summary>Calls the script's own message method, public or not; an exception is logged, as Unity does.</summary>
        internal static object SendMessage(MonoBehaviour behaviour, string message, params object[] args)
        {
            if (!messages.TryGetValue((behaviour.GetType(), message), out MethodInfo method))
            {
                for (Type type = behaviour.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Array.ConvertAll(args, a => a.GetType()), null);
                messages[(behaviour.GetType(), message)] = method;
            }
            try
            {
                return method?.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }

    /// <summary>Instantiate: copies an object with its children and components, and points references inside the copy at the copies.</summary>
    internal static class Cloner
    {
        public static Object Clone(Object original, Transform parent)
        {
            GameObject source = original is Component component ? component.gameObject : (GameObject)original;
            var copies = new Dictionary<Object, Object>();
            GameObject copy = null;
            Engine.Build(() =>
            {
                copy = CopyHierarchy(source, copies);
                copy.name = source.name + "(Clone)";
                if (parent != null)
                {
                    copy.transform.SetParent(parent, false);
                }
                else
                {
                    copy.transform.position = source.transform.position;
                    copy.transform.rotation = source.transform.rotation;
                }
                foreach (var pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
                    Serializer.CopyFields(pair.Key, pair.Value, copies);
            });
            return copies[original];
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(source.name) { layer = source.layer };
            copy.SetActive(source.activeSelf);
            copies[source] = copy;
            foreach (Component component in source.components)
            {
                Component target;
                if (component is Transform sourceTransform)
                {
                    if (sourceTransform is RectTransform)
                        copy.UseRectTransform();
                    var t = copy.transform;
                    target = t;
                    t.localPosition = sourceTransform.localPosition;
                    t.localRotation = sourceTransform.localRotation;
                    t.localScale = sourceTransform.localScale;
                    // Besides local position, rotation and scale, only a RectTransform's sizeDelta
                    // is carried over. Unity's Instantiate copies the whole transform, anchors and
                    // pivot included.
                    if (sourceTransform is RectTransform rect)
                        ((RectTransform)t).sizeDelta = rect.sizeDelta;
                }
                else
                {
                    target = (Component)Activator.CreateInstance(component.GetType(), true);
                    copy.Attach(target);
                    if (component is Behaviour behaviour)
                        ((Behaviour)target).enabled = behaviour.enabled;
                }
                copies[component] = target;
            }
            foreach (Transform child in source.transform.children)
                CopyHierarchy(child.gameObject, copies).transform.SetParent(copy.transform, false);
            return copy;
        }
    }
}
