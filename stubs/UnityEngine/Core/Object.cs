// Stand-in for the Unity engine (UnityEngine): Object, the base of everything the engine owns; destroyed objects compare equal to null.
using System;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8,
        DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61,
    }

    public class Object
    {
        string m_name = "";
        internal bool destroyed;
        public HideFlags hideFlags;

        public virtual string name { get => m_name; set => m_name = value; }

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        // A destroyed object is "null" to scripts, as in Unity.
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

        // Queued: the object goes at the end of the frame.
        public static void Destroy(Object obj) => Engine.QueueDestroy(obj);

        // Keeps the object's root (and so its whole hierarchy) when another scene loads.
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Cloner.Clone(original, position, rotation);

        internal Object ShallowCopy() => (Object)MemberwiseClone();
    }
}
