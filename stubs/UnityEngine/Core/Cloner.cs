// Stand-in for the Unity engine (UnityEngine): Instantiate, cloning an object with its children and components by Unity's serialization rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The clone is a scene object at the original's place (or the one given). If active, it gets
        // Awake and OnEnable before this returns (after the builder when a scene builder runs).
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            bool wasBuilding = Engine.building;
            Engine.building = true;
            GameObject root;
            try
            {
                root = CloneTree(source, map, pairs);
                root.name = source.name + "(Clone)";
                root.transform.position = position ?? source.transform.position;
                root.transform.rotation = rotation ?? source.transform.rotation;
                foreach (var (from, to) in pairs) CopyFields(from, to, map);
            }
            finally { Engine.building = wasBuilding; }
            if (!wasBuilding) Engine.ActivateTree(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, hideFlags = src.hideFlags };
            go.m_active = src.m_active;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);   // field initializers run
                go.Attach(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, map, pairs).transform.SetParent(go.transform, false);
            return go;
        }

        // Engine classes (this assembly): every field but [NonSerialized] ones. Scripts: public and
        // [SerializeField] fields of serializable types, as Unity's serializer copies them.
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (engine ? !f.IsDefined(typeof(NonSerializedAttribute), false) : Serialized(f)) f.SetValue(to, Copy(f.GetValue(from), map, 0));
            }
            if (from is Behaviour b) ((Behaviour)to).m_enabled = b.m_enabled;
        }

        static bool Serialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && SerializableType(f.FieldType);

        static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            if (IsList(t)) return SerializableType(t.GetGenericArguments()[0]);
            // Any struct type passes here and is then copied whole with every field it has,
            // whereas Unity serializes a struct of the game's own only when it is marked
            // [System.Serializable], and then only its serialized fields, so a public field
            // holding an unmarked struct keeps its value in this clone but takes its default in
            // Unity's.
            return t.IsValueType || IsPlainSerializable(t);
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        // A [System.Serializable] class of the game's own (Level, Skill, Cell, Perk...): copied, not shared.
        static bool IsPlainSerializable(Type t) =>
            t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
            && !typeof(Object).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");

        // References into the original's hierarchy are remapped to the clone's; arrays, lists and
        // plain serializable objects are copied element by element; the rest is shared.
        static object Copy(object v, Dictionary<object, object> map, int depth)
        {
            // A null field or list element of a [System.Serializable] class of the game's own
            // stays null in this clone, whereas Unity's serializer, which has no null for such
            // classes, gives the clone a new default instance there.
            if (v == null || v is string) return v;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType || v is Delegate) return v;
            if (v is Array a && t.GetArrayRank() == 1)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth), i);
                return n;
            }
            if (IsList(t))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (object x in (IList)v) n.Add(Copy(x, map, depth));
                return n;
            }
            if (IsPlainSerializable(t) && depth < 10)
            {
                object n;
                try { n = Activator.CreateInstance(t, true); }
                catch (MissingMethodException) { n = RuntimeHelpers.GetUninitializedObject(t); }
                for (Type k = t; k != null && k != typeof(object); k = k.BaseType)
                    foreach (FieldInfo f in k.GetFields(Fields))
                        if (Serialized(f)) f.SetValue(n, Copy(f.GetValue(v), map, depth + 1));
                return n;
            }
            if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(Dictionary<,>) || t.GetGenericTypeDefinition() == typeof(HashSet<>)))
            {
                try { return Activator.CreateInstance(t, v); }   // an engine class's own table
                catch (Exception) { return v; }
            }
            return v;
        }
    }
}
