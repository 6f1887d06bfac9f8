// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (the engine is not available
// here). The host calls their lifecycle methods by name; see Host.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
        [NonSerialized] internal bool enableFired;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        internal virtual bool IsEnabled { get { return true; } }

        public Component GetComponent(Type type) { return go.GetComponent(type); }
        /// <summary>
        /// The Component constraint means an interface can't be asked for here, unlike Unity's
        /// GetComponent&lt;T&gt;, which accepts any type parameter.
        /// </summary>
        public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
        {
            return go.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }

        public Renderer renderer { get { return go.renderer; } }
        public Collider collider { get { return go.collider; } }
        public Animation animation { get { return go.animation; } }
        public Camera camera { get { return go.camera; } }

        /// <summary>What the host's `look` prints for this component, or null for nothing.</summary>
        public virtual string Describe() { return null; }
    }

    public class Behaviour : Component
    {
        private bool mEnabled = true;

        internal override bool IsEnabled { get { return mEnabled; } }

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                mEnabled = value;
                Host.SetEnabled(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }
}
