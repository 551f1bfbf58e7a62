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

        public GameObject(string name)
        {
            objectName = name;
            ownTransform = new Transform();
            Attach(ownTransform);
            Engine.objects.Add(this);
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
                Type required = require.m_Type0;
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

        /// <summary>
        /// Calls the method, public or not, on every MonoBehaviour of this object that has it.
        /// As in Unity, an inactive object gets no message.
        /// </summary>
        public void SendMessage(string methodName)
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
                MethodInfo method = Messages.Find(c.GetType(), methodName, 0);
                if (method == null)
                {
                    continue;
                }
                received = true;
                Engine.Call(c, method, null);
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }
}
