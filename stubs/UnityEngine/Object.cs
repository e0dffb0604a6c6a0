// Stand-in for UnityEngine.Object: identity, destroyed-equals-null, Instantiate (copy like Unity's serializer), Destroy, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

#pragma warning disable SYSLIB0050 // the serializable flags are read the way Unity reads them

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId = 1;
        readonly int _id = s_nextId++;
        internal string _name = "";
        internal bool _destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject._name : _name; }
            set { if (this is Component c) c.gameObject._name = value; else _name = value; }
        }

        public int GetInstanceID() => _id;
        public override int GetHashCode() => _id;
        public override bool Equals(object o) => o is Object x ? this == x : (o == null && _destroyed);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o._destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        /// <summary>
        /// Does nothing in this stub, while Unity moves the object's root into a scene that stays
        /// loaded when other scenes load.
        /// </summary>
        public static void DontDestroyOnLoad(Object a_target) { }

        /// <summary>Deferred to the end of the frame, as Unity does.</summary>
        public static void Destroy(Object a_obj)
        {
            if (!IsNull(a_obj)) EngineLoop.s_toDestroy.Add(a_obj);
        }

        public static void DestroyImmediate(Object a_obj)
        {
            if (IsNull(a_obj)) return;
            if (a_obj is GameObject go) go._DestroyTree(true);
            else if (a_obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (a_obj is Component c) c._DestroyComponent();
            else a_obj._destroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineLoop.s_objects.ToArray())
            {
                if (go._destroyed || !go._Live) continue;
                if (go is T tg) return tg;
                foreach (Component c in go._components)
                    if (c is T t && !c._destroyed) return t;
            }
            return null;
        }

        // ---- Instantiate ----

        public static Object Instantiate(Object a_original) => Cloner.Clone(a_original, null, false, false);
        public static Object Instantiate(Object a_original, Transform a_parent) => Cloner.Clone(a_original, a_parent, true, false);
        public static Object Instantiate(Object a_original, Transform a_parent, bool a_worldPositionStays) => Cloner.Clone(a_original, a_parent, true, a_worldPositionStays);
        public static T Instantiate<T>(T a_original) where T : Object => (T)Instantiate((Object)a_original);
        public static T Instantiate<T>(T a_original, Transform a_parent) where T : Object => (T)Instantiate((Object)a_original, a_parent);
        public static T Instantiate<T>(T a_original, Transform a_parent, bool a_worldPositionStays) where T : Object => (T)Instantiate((Object)a_original, a_parent, a_worldPositionStays);
    }

    /// <summary>Copies objects the way Unity's serializer does for Instantiate.</summary>
    static class Cloner
    {
        static readonly Assembly s_stubs = typeof(Cloner).Assembly;
        static readonly Dictionary<Type, List<FieldInfo>> s_fields = new Dictionary<Type, List<FieldInfo>>();

        internal static Object Clone(Object a_original, Transform a_parent, bool a_hasParent, bool a_worldPositionStays)
        {
            if (ReferenceEquals(a_original, null) || a_original._destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = a_original is GameObject g ? g : (a_original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (srcRoot == null)
            {
                Object copy = (Object)Activator.CreateInstance(a_original.GetType(), true);
                map[a_original] = copy;
                CopyFields(a_original, copy, map);
                copy._name = a_original._name + "(Clone)";
                return copy;
            }

            GameObject root = CreateTree(srcRoot, map);
            foreach (var pair in new List<KeyValuePair<Object, Object>>(map))
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, map);
            root._name = srcRoot._name + "(Clone)";

            Transform st = srcRoot.transform, rt = root.transform;
            if (a_hasParent && a_parent != null)
            {
                rt._SetParentRaw(a_parent);
                if (a_worldPositionStays)
                {
                    rt.position = st.position;
                    rt.rotation = st.rotation;
                    rt._SetWorldScale(st.lossyScale);
                }
            }
            else
            {
                rt._localPosition = st.position;
                rt._localRotation = st.rotation;
                rt._localScale = st.lossyScale;
            }
            root._isPrefab = false;
            root._RefreshTree();
            return map[a_original];
        }

        static GameObject CreateTree(GameObject a_src, Dictionary<Object, Object> a_map)
        {
            var go = new GameObject(a_src._name, a_src.transform.GetType());
            go._isPrefab = true; // nothing wakes up until the whole copy is made
            go._activeSelf = a_src._activeSelf;
            go.layer = a_src.layer;
            go.tag = a_src.tag;
            a_map[a_src] = go;
            Transform st = a_src.transform, t = go.transform;
            a_map[st] = t;
            t._localPosition = st._localPosition;
            t._localRotation = st._localRotation;
            t._localScale = st._localScale;
            foreach (Component c in a_src._components)
            {
                if (c is Transform || c._destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go._Attach(copy);
                if (c is Behaviour b) ((Behaviour)copy)._enabled = b._enabled;
                a_map[c] = copy;
            }
            foreach (Transform child in st._children.ToArray())
            {
                if (child._destroyed) continue;
                GameObject cc = CreateTree(child.gameObject, a_map);
                cc._isPrefab = false;
                cc.transform._SetParentRaw(t);
            }
            return go;
        }

        static List<FieldInfo> Fields(Type a_type)
        {
            if (s_fields.TryGetValue(a_type, out var list)) return list;
            list = new List<FieldInfo>();
            for (Type t = a_type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                    || t == typeof(Transform) || t == typeof(GameObject) || t == typeof(ScriptableObject)) continue;
                bool engine = t.Assembly == s_stubs;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly && !engine) continue;
                    if (f.IsDefined(typeof(CompilerGeneratedAttribute), false) && !engine) continue;
                    if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (!engine && !Serializable(f.FieldType)) continue;
                    list.Add(f);
                }
            }
            s_fields[a_type] = list;
            return list;
        }

        /// <summary>Types Unity's serializer keeps.</summary>
        static bool Serializable(Type a_type)
        {
            if (a_type.IsPrimitive || a_type.IsEnum || a_type == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(a_type) || typeof(UnityEventBase).IsAssignableFrom(a_type)) return true;
            if (a_type.IsArray) return a_type.GetArrayRank() == 1 && !a_type.GetElementType().IsArray && Serializable(a_type.GetElementType());
            if (a_type.IsGenericType && a_type.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(a_type.GetGenericArguments()[0]);
            if (a_type.IsAbstract || a_type.IsInterface || typeof(Delegate).IsAssignableFrom(a_type)) return false;
            if (a_type.IsGenericType && !a_type.IsValueType) return false;
            return Marked(a_type) || a_type.Assembly == s_stubs && a_type.IsValueType;
        }

        static bool Marked(Type a_type) => (a_type.Attributes & TypeAttributes.Serializable) != 0;

        static void CopyFields(object a_src, object a_dst, Dictionary<Object, Object> a_map, int a_depth = 0)
        {
            foreach (FieldInfo f in Fields(a_src.GetType()))
                f.SetValue(a_dst, CopyValue(f.GetValue(a_src), a_map, a_depth));
        }

        static object CopyValue(object a_value, Dictionary<Object, Object> a_map, int a_depth)
        {
            if (a_value == null) return null;
            Type type = a_value.GetType();
            if (type.IsPrimitive || type.IsEnum || a_value is string) return a_value;
            if (a_value is Object o) return a_map.TryGetValue(o, out Object r) ? r : o;
            if (a_value is UnityEventBase ev) return ev._Clone(d => Remap(d, a_map));
            if (a_value is Delegate del) return Remap(del, a_map);
            if (a_depth > 10) return null;
            if (a_value is Array arr)
            {
                Array na = Array.CreateInstance(type.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), a_map, a_depth + 1), i);
                return na;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var src = (IList)a_value;
                var nl = (IList)Activator.CreateInstance(type, src.Count);
                foreach (object e in src) nl.Add(CopyValue(e, a_map, a_depth + 1));
                return nl;
            }
            if (type.IsValueType)
            {
                if (type.Assembly == s_stubs) return a_value;
                CopyFields(a_value, a_value, a_map, a_depth + 1); // a_value is already a boxed copy
                return a_value;
            }
            if (Marked(type))
            {
                object copy;
                try { copy = Activator.CreateInstance(type, true); }
                catch (MissingMethodException) { copy = RuntimeHelpers.GetUninitializedObject(type); }
                CopyFields(a_value, copy, a_map, a_depth + 1);
                return copy;
            }
            return a_value;
        }

        static Delegate Remap(Delegate a_d, Dictionary<Object, Object> a_map)
        {
            if (a_d == null) return null;
            Delegate result = null;
            foreach (Delegate d in a_d.GetInvocationList())
            {
                Delegate n = d;
                if (d.Target is Object t && a_map.TryGetValue(t, out Object nt))
                    n = Delegate.CreateDelegate(d.GetType(), nt, d.Method);
                result = Delegate.Combine(result, n);
            }
            return result;
        }
    }
}
