// Stand-in for the Unity engine (part: GameObject, Component, Behaviour), not Unity itself.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly RectTransform tr;
        internal readonly List<Component> comps = new List<Component>();
        internal bool asset, kept, dying;
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when the tag has not
        /// been defined in the project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        internal GameObject(string name, Transform parent)
        {
            objName = name;
            tr = new RectTransform { go = this };
            comps.Add(tr);
            if (parent is null) { asset = Engine.assetBuilding > 0; tr.Siblings.Add(tr); }
            else { tr.par = parent; parent.kids.Add(tr); }
        }

        public Transform transform { get { return tr; } }
        public GameObject gameObject { get { return this; } }
        public bool activeInHierarchy { get { return activeSelf && (tr.par is null || tr.par.go.activeInHierarchy); } }
        internal bool IsLive { get { return !destroyed && !tr.Root().go.asset; } }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            Engine.Refresh(this);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T[] GetComponents<T>()
        {
            var r = new List<T>();
            foreach (Component c in comps) if (!c.destroyed && c is T t) r.Add(t);
            return r.ToArray();
        }
        internal Component GetComponent(Type type)
        {
            foreach (Component c in comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponentInChildren<T>()
        {
            foreach (Component c in Engine.Components(this)) if (c is T t) return t;
            return default(T);
        }
        public T[] GetComponentsInChildren<T>()
        {
            var r = new List<T>();
            foreach (Component c in Engine.Components(this)) if (c is T t) r.Add(t);
            return r.ToArray();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType)) return tr;
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            comps.Add(c);
            Engine.Refresh(this);
            return c;
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] p = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (Transform r in Engine.roots)
                    if (r.go.objName == p[0] && r.go.activeSelf)
                    {
                        Transform t = p.Length > 1 ? r.Find(p[1]) : r;
                        if (!(t is null) && t.go.activeInHierarchy) return t.go;
                    }
                return null;
            }
            foreach (Object o in Engine.LiveObjects(false)) if (o is GameObject g && g.objName == name) return g;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (Object o in Engine.LiveObjects(false)) if (o is GameObject g && g.tag == tag) return g;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, on, started, busy;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.tr; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool en = true;
        public bool enabled
        {
            get { return en; }
            set { if (en == value) return; en = value; if (!(go is null)) Engine.Refresh(go); }
        }
    }
}
