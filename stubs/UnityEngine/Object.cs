// Stand-in for the Unity engine (part: UnityEngine.Object: null-on-destroy, Instantiate, Destroy, Find), not Unity itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal string objName = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c ? (c.go is null ? "" : c.go.objName) : objName; }
            set { if (this is Component c) { if (!(c.go is null)) c.go.objName = value; } else objName = value; }
        }

        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object x ? this == x : o == null && destroyed; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static Object Instantiate(Object original) { return Copy(original, null, false, null); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Copy(original, null, false, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Copy(original, null, false, (position, rotation)); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Copy(original, parent, worldPositionStays, null); }

        public static void Destroy(Object obj) { if (obj && !Engine.toDestroy.Contains(obj)) Engine.toDestroy.Add(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.go;
            // Marks the root of the hierarchy, unlike Unity, which ignores a non-root object with
            // a warning.
            if (!(g is null)) g.tr.Root().go.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Engine.LiveObjects(true)) if (type.IsInstanceOfType(o)) return o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var r = new List<T>();
            foreach (Object o in Engine.LiveObjects(true)) if (o is T t) r.Add(t);
            return r.ToArray();
        }

        // Deep copy of the object tree; references into the copied tree point to the copies.
        static Object Copy(Object original, Transform parent, bool worldStays, (Vector3, Quaternion)? at)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src is null)
            {
                // A shallow member copy, so reference fields such as lists stay shared with the
                // original, unlike Unity, which copies serialized data.
                var o = (Object)original.MemberwiseClone();
                o.objName = original.objName + "(Clone)";
                return o;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Engine.quiet++;
            GameObject copy;
            try
            {
                copy = CloneObject(src, null, map);
                copy.objName = src.objName + "(Clone)";
                copy.tr.lp = src.tr.position;
                foreach (var kv in new List<KeyValuePair<object, object>>(map))
                    if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map);
                if (at.HasValue) { copy.tr.lp = at.Value.Item1; copy.tr.lr = at.Value.Item2; }
                if (!(parent is null)) copy.tr.SetParent(parent, worldStays);
            }
            finally { Engine.quiet--; }
            Engine.Refresh(copy);
            return original is Component oc ? (Object)map[oc] : copy;
        }

        static GameObject CloneObject(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(src.objName, parent);
            g.tag = src.tag;
            g.activeSelf = src.activeSelf;
            map[src] = g;
            map[src.tr] = g.tr;
            g.tr.lp = src.tr.lp; g.tr.lr = src.tr.lr; g.tr.ls = src.tr.ls;
            g.tr.sizeDelta = src.tr.sizeDelta;
            foreach (Component c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                if (c is Behaviour b) ((Behaviour)n).en = b.en;
                g.comps.Add(n);
                map[c] = n;
            }
            foreach (Transform t in src.tr.kids) CloneObject(t.go, g.tr, map);
            return g;
        }

        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// Copies every instance field, including private fields without SerializeField, unlike
        /// Unity, whose Instantiate copies only serialized fields.
        /// </summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields)) f.SetValue(to, CloneValue(f.GetValue(from), map));
        }

        static object CloneValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v is Delegate || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out object done)) return done;
            if (v is Object) return v;
            if (v is Events.UnityEventBase ev) return map[v] = ev.Clone(map);
            if (v is Array a)
            {
                var r = (Array)a.Clone();
                map[v] = r;
                if (!a.GetType().GetElementType().IsValueType) for (int i = 0; i < r.Length; i++) r.SetValue(CloneValue(a.GetValue(i), map), i);
                return r;
            }
            Type type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(type);
                map[v] = l;
                foreach (object e in (IList)v) l.Add(CloneValue(e, map));
                return l;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.Namespace?.StartsWith("System") != true)
            {
                object c = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                map[v] = c;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(Fields)) f.SetValue(c, CloneValue(f.GetValue(v), map));
                return c;
            }
            return v;
        }
    }
}
