// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour (Invoke, coroutines).
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        Engine.Messages m_msgs;
        internal bool awoken, started, enabledSent;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject?.name; set => gameObject.name = value; }

        // The messages this component's class defines (found once per class).
        internal Engine.Messages msgs => m_msgs ??= Engine.MessagesOf(GetType());
        // Enabled for messages: plain components always are; a Behaviour when enabled.
        internal virtual bool isOn => true;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        // Toggling on an active object sends OnEnable / OnDisable.
        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                Engine.EnabledChanged(this);
            }
        }

        internal override bool isOn => m_enabled;
    }

    public class MonoBehaviour : Behaviour
    {
        // Calls the named method after `time` seconds of scaled time; runs on while the object is
        // inactive; CancelInvoke or Destroy ends it.
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.CancelInvokes(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelInvokes(this, methodName);

        // Runs the first step at once; later steps each frame after the Invokes.
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
        public void StopAllCoroutines() => Engine.StopRoutines(this);
    }
}
