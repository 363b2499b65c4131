// The stand-in engine's frame loop, for the host program (the start or a test) to drive: it calls
// the scripts' Awake, OnEnable, Start, Update and LateUpdate in Unity's order, runs Invoke and
// coroutines, loads scenes and ends each frame's input, destruction and time step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due;
            public float repeat;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        private static List<GameObject> deferred;

        /// <summary>Makes an object that stands for a prefab asset: it and its children never run.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.isAsset = true;
            return go;
        }

        /// <summary>Runs the builder as a scene load does: Awake and OnEnable wait until it is done.</summary>
        public static void Build(Action builder)
        {
            List<GameObject> outer = deferred;
            deferred = new List<GameObject>();
            try
            {
                builder();
            }
            finally
            {
                List<GameObject> woken = deferred;
                deferred = outer;
                foreach (GameObject go in woken)
                {
                    Activate(go);
                }
            }
        }

        /// <summary>Runs one frame of the given unscaled length.</summary>
        public static void Frame(float seconds)
        {
            Time.Advance(seconds);
            Coroutine[] running = coroutines.ToArray();
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.isActiveAndEnabled && !b.started)
                {
                    b.started = true;
                    object result = Send(b, "Start");
                    if (result is IEnumerator routine)
                    {
                        b.StartCoroutine(routine);
                    }
                }
            }
            // No FixedUpdate or physics step runs, whereas Unity calls FixedUpdate on a fixed
            // timestep before Update.
            SendAll("Update");
            RunInvokes();
            foreach (Coroutine c in running)
            {
                if (!(c.waitingFor is WaitForEndOfFrame))
                {
                    Step(c);
                }
            }
            SendAll("LateUpdate");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.waitingFor is WaitForEndOfFrame)
                {
                    Step(c);
                }
            }
            SceneManagement.SceneManager.Progress();
            foreach (Object o in destroyQueue.ToArray())
            {
                Object.DestroyImmediate(o);
            }
            destroyQueue.Clear();
            Input.EndFrame();
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        internal static IEnumerable<GameObject> Live()
        {
            return objects.FindAll(o => !o.destroyed);
        }

        internal static void Activate(GameObject root)
        {
            if (deferred != null)
            {
                if (!deferred.Contains(root))
                {
                    deferred.Add(root);
                }
                return;
            }
            if (!root.activeInHierarchy)
            {
                return;
            }
            List<Behaviour> list = new List<Behaviour>();
            Collect(root.transform, list);
            foreach (Behaviour b in list)
            {
                if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                if (b.enabled && !b.onEnableCalled && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.onEnableCalled = true;
                    Send(b, "OnEnable");
                }
            }
        }

        private static void Collect(Transform t, List<Behaviour> list)
        {
            if (!t.gameObject.activeSelf)
            {
                return;
            }
            foreach (Component c in t.gameObject.components.ToArray())
            {
                if (c is Behaviour b)
                {
                    list.Add(b);
                }
            }
            foreach (Transform child in t)
            {
                Collect(child, list);
            }
        }

        /// <summary>Marks behaviours under a deactivated object so that OnEnable runs again when it is re-activated.</summary>
        internal static void Deactivated(GameObject root)
        {
            // No OnDisable is sent here, whereas Unity calls OnDisable on each enabled behaviour
            // when its object goes inactive.
            foreach (Component c in root.GetComponents(typeof(Behaviour)))
            {
                ((Behaviour)c).onEnableCalled = false;
            }
            foreach (Transform child in root.transform)
            {
                Deactivated(child.gameObject);
            }
        }

        private static void SendAll(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && b.isActiveAndEnabled)
                {
                    Send(b, message);
                }
            }
        }

        internal static object Send(Component target, string message)
        {
            MethodInfo method = Find(target.GetType(), message);
            if (method == null || method.GetParameters().Length != 0)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        private static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + "." + name;
            if (!messages.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && (found == null || m.GetParameters().Length == 0))
                        {
                            found = m;
                        }
                    }
                }
                messages[key] = found;
            }
            return found;
        }

        private static void RunInvokes()
        {
            Invocation next;
            while ((next = invokes.Find(i => i.due <= Time.time)) != null)
            {
                if (next.repeat > 0)
                {
                    next.due += next.repeat;
                }
                else
                {
                    invokes.Remove(next);
                }
                if (!next.target)
                {
                    invokes.Remove(next);
                    continue;
                }
                Send(next.target, next.method);
            }
        }

        internal static void Step(Coroutine c)
        {
            if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy)
            {
                c.done = true;
                return;
            }
            if (!Ready(c.waitingFor))
            {
                return;
            }
            try
            {
                if (c.routine.MoveNext())
                {
                    c.waitingFor = c.routine.Current;
                    if (c.waitingFor is WaitForSecondsRealtime real)
                    {
                        real.until = Time.realtimeSinceStartup + real.seconds;
                    }
                }
                else
                {
                    c.done = true;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Only WaitForSecondsRealtime holds a coroutine back. Any other yielded value, including a
        /// Coroutine or a nested IEnumerator, resumes it on the next frame, whereas Unity waits for
        /// a yielded coroutine to finish.
        /// </summary>
        private static bool Ready(object wait)
        {
            return !(wait is WaitForSecondsRealtime real) || Time.realtimeSinceStartup >= real.until;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        internal float until;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }
}
