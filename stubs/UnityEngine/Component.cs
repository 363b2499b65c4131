// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: the owner object, enabled state,
// Invoke by method name in scaled time and coroutines run by the engine's frame loop.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        internal override string GetName()
        {
            return owner.name;
        }

        internal override void SetName(string value)
        {
            owner.name = value;
        }

        public bool CompareTag(string value)
        {
            return owner.CompareTag(value);
        }

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component[] GetComponents(Type type)
        {
            return owner.GetComponents(type);
        }

        internal override void DestroyNow()
        {
            // Destroying a Transform here destroys its whole object, whereas Unity refuses and
            // logs an error that the Transform cannot be destroyed.
            if (this is Transform)
            {
                owner.DestroyNow();
                return;
            }
            destroyed = true;
            owner.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        internal bool awoken, onEnableCalled, started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                // Disabling sends no OnDisable and leaves onEnableCalled set, so enabling again
                // does not repeat OnEnable, whereas Unity calls OnDisable and OnEnable on each
                // such switch.
                isEnabled = value;
                if (value && owner.activeInHierarchy)
                {
                    Engine.Activate(owner);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return isEnabled && !destroyed && owner.activeInHierarchy; }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object waitingFor;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message)
        {
            Debug.Log(message);
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Time.time + time, repeat = -1 });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, due = Time.time + time, repeat = repeatRate });
        }

        public void CancelInvoke()
        {
            Engine.invokes.RemoveAll(i => i.target == this);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return Engine.invokes.Exists(i => i.target == this && i.method == methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine, owner = this };
            Engine.coroutines.Add(coroutine);
            Engine.Step(coroutine);
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines)
            {
                if (c.owner == this)
                {
                    c.done = true;
                }
            }
        }
    }
}
