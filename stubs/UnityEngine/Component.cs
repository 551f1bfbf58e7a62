// Stand-in for the Unity engine: Component (a part of a GameObject), Behaviour (one that can be
// enabled) and MonoBehaviour (the game's scripts: life cycle and coroutines, run by Engine).
using System;
using System.Collections;
using System.Reflection;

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
            get { return owner is null ? null : owner.transform; }
        }

        internal override string GetName()
        {
            return owner is null ? base.GetName() : owner.name;
        }

        internal override void SetName(string value)
        {
            if (owner is null)
            {
                base.SetName(value);
            }
            else
            {
                owner.name = value;
            }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public AudioSource audio
        {
            get { return GetComponent<AudioSource>(); }
        }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public Camera camera
        {
            get { return GetComponent<Camera>(); }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        /// <summary>
        /// Read-only here and always true, while Unity lets a script set enabled to switch the
        /// behaviour off.
        /// </summary>
        public bool enabled
        {
            get { return isEnabled; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Runs the routine's first step now; the rest is run by the frame loop.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new ArgumentNullException("routine");
            }
            Coroutine coroutine = new Coroutine(this, routine);
            if (destroyed)
            {
                coroutine.done = true;
                return coroutine;
            }
            Engine.coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, false, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            return StartCoroutine(methodName, true, value);
        }

        /// <summary>
        /// Finds the IEnumerator method by name, public or not, on the run-time type or a base.
        /// </summary>
        private Coroutine StartCoroutine(string methodName, bool withValue, object value)
        {
            MethodInfo method = withValue ? Messages.Find(GetType(), methodName, 1) : null;
            object[] args = method != null ? new[] { value } : null;
            if (method == null)
            {
                method = Messages.Find(GetType(), methodName, 0);
            }
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = Engine.Call(this, method, args) as IEnumerator;
            if (routine == null)
            {
                return null;
            }
            return StartCoroutine(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines.ToArray())
            {
                if (ReferenceEquals(c.owner, this))
                {
                    c.Stop();
                }
            }
        }
    }
}
