// Stand-in for UnityEngine.GameObject: components by type (RequireComponent honoured), tags and
// the active state that decides which scripts get Awake, OnEnable and their frame messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        internal bool isAsset;
        private bool active = true;

        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Attach(new Transform());
            Engine.objects.Add(this);
            foreach (Type type in types)
            {
                AddComponent(type);
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;
                return active && !destroyed && (parent ? parent.gameObject.activeInHierarchy : !isAsset);
            }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
            {
                Engine.Activate(this);
            }
            else if (was && !activeInHierarchy)
            {
                Engine.Deactivated(this);
            }
        }

        internal void SetActiveSilently(bool value)
        {
            active = value;
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            if (component is Transform t && components.Count > 0)
            {
                components[0] = t;
            }
            else if (component is Transform)
            {
                components.Insert(0, component);
            }
            else
            {
                components.Add(component);
            }
            if (component is MonoBehaviour behaviour)
            {
                Engine.behaviours.Add(behaviour);
            }
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform))
            {
                return transform;
            }
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new[] { require.m_Type0, require.m_Type1 })
                {
                    if (needed != null && GetComponent(needed) == null)
                    {
                        AddComponent(needed);
                    }
                }
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            if (component is RectTransform rect)
            {
                rect.CopyLocal(transform);
                rect.TakeHierarchy(transform);
            }
            Attach(component);
            if (component is Behaviour && activeInHierarchy)
            {
                Engine.Activate(this);
            }
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component[] GetComponents(Type type)
        {
            return components.FindAll(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        }

        /// <summary>
        /// Only exact names are matched, so a path such as "Parent/Child" finds nothing here,
        /// whereas Unity's Find walks the hierarchy along a name containing '/'.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.Live())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        internal override void DestroyNow()
        {
            foreach (Transform child in transform)
            {
                child.gameObject.DestroyNow();
            }
            foreach (Component c in components)
            {
                c.destroyed = true;
            }
            transform.DetachFromParent();
            destroyed = true;
        }
    }
}
