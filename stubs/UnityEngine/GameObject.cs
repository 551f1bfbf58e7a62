// Stand-in for the Unity engine: GameObject, a named node of the scene that holds a Transform and
// components. New objects join the running scene at once (see Engine for the life cycle).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private readonly Transform ownTransform;
        private string objectName;
        private bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, null)
        {
        }

        public GameObject(string name, params Type[] components)
        {
            objectName = name;
            ownTransform = new Transform();
            Attach(ownTransform);
            Engine.objects.Add(this);
            if (components != null)
            {
                foreach (Type type in components)
                {
                    AddComponent(type);
                }
            }
        }

        internal override string GetName()
        {
            return objectName;
        }

        internal override void SetName(string value)
        {
            objectName = value;
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        /// <summary>
        /// Active itself and every parent active.
        /// </summary>
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = ownTransform; t is not null; t = t.parentTransform)
                {
                    if (!t.gameObject.active)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            active = value;
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Components named by [RequireComponent] are added first when missing (a MeshRenderer
        /// stands for a required Renderer). Awake runs at once, or when the scene build ends.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                throw new ArgumentException("AddComponent: " + componentType + " is not a component type that can be added");
            }
            if (componentType == typeof(Transform))
            {
                return ownTransform;
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes<RequireComponent>(true))
            {
                foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (required == null || GetComponent(required) != null)
                    {
                        continue;
                    }
                    Type toAdd = required == typeof(Renderer) ? typeof(MeshRenderer) : required;
                    if (!toAdd.IsAbstract && !toAdd.IsInterface)
                    {
                        AddComponent(toAdd);
                    }
                }
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            Engine.ComponentAdded(component);
            return component;
        }

        /// <summary>
        /// The first live component assignable to the type, interfaces included.
        /// </summary>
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
            List<Component> found = new List<Component>();
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c))
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (!c.destroyed && c is T)
                {
                    found.Add((T)(object)c);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// Self first, then the children depth first; as in Unity, inactive objects are skipped
        /// unless includeInactive.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (go.destroyed || (!includeInactive && !go.activeInHierarchy))
            {
                return;
            }
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.ownTransform.children.ToArray())
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        /// <summary>
        /// The first live object with that name, in creation order, active or not. A name with
        /// '/' is a path: the first part names the object, the rest its descendants.
        /// </summary>
        public static GameObject Find(string name)
        {
            string rest = null;
            string first = name.TrimStart('/');
            int slash = first.IndexOf('/');
            if (slash >= 0)
            {
                rest = first.Substring(slash + 1);
                first = first.Substring(0, slash);
            }
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.destroyed || go.name != first)
                {
                    continue;
                }
                if (rest == null)
                {
                    return go;
                }
                Transform found = go.transform.Find(rest);
                if (found is not null)
                {
                    return found.gameObject;
                }
            }
            return null;
        }

        public void SendMessage(string methodName)
        {
            Send(methodName, false, null);
        }

        public void SendMessage(string methodName, object value)
        {
            Send(methodName, true, value);
        }

        /// <summary>
        /// Calls the method, public or not, on every MonoBehaviour of this object that has it.
        /// As in Unity, an inactive object gets no message.
        /// </summary>
        private void Send(string methodName, bool withValue, object value)
        {
            if (destroyed || !activeInHierarchy)
            {
                return;
            }
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed || !(c is MonoBehaviour))
                {
                    continue;
                }
                MethodInfo method = withValue ? Messages.Find(c.GetType(), methodName, 1) : null;
                object[] args = method != null ? new[] { value } : null;
                if (method == null)
                {
                    method = Messages.Find(c.GetType(), methodName, 0);
                }
                if (method == null)
                {
                    continue;
                }
                received = true;
                Engine.Call(c, method, args);
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }
}
