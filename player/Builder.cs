// The editor's part: builds a component's object and wires its serialized fields to child objects named after the field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Player
{
    // What the generic rule cannot know about one field ("Class.field" in Tables.Fields).
    public partial class FieldSpec
    {
        /// <summary>
        /// When set, these replace the field's own type as the object's components. For component
        /// fields, Value still adds the field's type if none of them matches it, so an empty list
        /// behaves like the default.
        /// </summary>
        public Type[] Components;        // components of the field's object (default: the field's own type)
        /// <summary>
        /// -1 means unset. Wire then takes the length of a non-empty existing array, or else
        /// DefaultN. A value of 0 gives an empty array or list.
        /// </summary>
        public int Count = -1;      // array/list size
        /// <summary>
        /// Built through Engine.Asset with no parent, and Under is ignored for it.
        /// </summary>
        public bool Asset;      // a prefab asset (Engine.Asset), not a child
        public bool Off;        // starts inactive
        /// <summary>
        /// Resolved by At in a late action, after the tree's moves. When the path finds nothing, a
        /// child is built with an empty spec instead.
        /// </summary>
        public string Ref;      // an object of the built tree instead of a new child (path, see Builder.At)
        /// <summary>
        /// Queued in Builder's moves and applied in Finish, with the object keeping its local
        /// position.
        /// </summary>
        public string Under;    // parent path (see Builder.At); default: the component's object
        public string Tag;
    }

    /// <summary>
    /// Builds object trees by reflection. Each serialized field of a game-assembly component that
    /// holds a GameObject, Sprite or Component gets a new child named after the field. That child's
    /// components are wired in the same way, and FieldSpec entries from Tables adjust components,
    /// sizes, parents and refs.
    /// </summary>
    public static class Builder
    {
        /// <summary>
        /// Add wires a game component only while depth &lt; 6, which ends recursion when a type's
        /// fields lead back to itself. DefaultN sizes a collection that has no spec Count and no
        /// existing elements.
        /// </summary>
        const int MaxDepth = 6, DefaultN = 3;
        /// <summary>
        /// Types from ModalPanel's assembly count as the client's own. Library components such as
        /// Text or Image are added but not wired.
        /// </summary>
        static readonly Assembly Game = typeof(ModalPanel).Assembly;
        /// <summary>
        /// Pending reparents as (built object, owning component, Under path). They are filled
        /// during one outermost Make and emptied by Finish.
        /// </summary>
        static readonly List<(GameObject, Component, string)> moves = new List<(GameObject, Component, string)>();
        /// <summary>
        /// Ref lookups and editor hooks, run by Finish after the moves so they see the finished
        /// tree. An action may queue more actions.
        /// </summary>
        static readonly List<Action> late = new List<Action>();
        /// <summary>
        /// Nesting count of public Make calls. Finish runs when it drops back to 0.
        /// </summary>
        static int level;

        // A new object with these components, wired; moves, refs and editor values follow once the whole tree exists.
        public static GameObject Make(string name, Transform parent, params Type[] comps)
        {
            // try/finally restores the counter if building throws. The exception then passes up
            // without reaching Finish.
            level++;
            GameObject g;
            try { g = Obj(name, parent, comps, 0); }
            finally { level--; }
            // Only the outermost call finishes, so a Ref or Under path can name objects built
            // later in the same tree.
            if (level == 0) Finish();
            return g;
        }

        // A prefab asset: outside the scene, copied by Instantiate.
        public static GameObject Prefab(string name, params Type[] comps) { return Engine.Asset(() => Make(name, null, comps)); }

        /// <summary>
        /// Adds a child at depth 1 without touching the counter. Anything it queues waits for the
        /// next Finish.
        /// </summary>
        public static GameObject Kid(GameObject parent, string name, params Type[] comps) { return Obj(name, parent.transform, comps, 1); }

        /// <summary>
        /// Passes over moves repeat until one moves nothing, because a target may itself be waiting
        /// to move. ModalPanel.btn1 goes under "./modalPanelObject/Box/bottomPanel", and that path
        /// fails until bottomPanel has been moved under Box.
        /// </summary>
        static void Finish()
        {
            for (bool moved = true; moved && moves.Count > 0;)
            {
                moved = false;
                // Snapshot, since the loop removes entries from moves.
                foreach (var (g, owner, path) in moves.ToList())
                {
                    GameObject p = At(owner, path);
                    // Path not found yet, so it is left for the next pass.
                    if (!p) continue;
                    g.transform.SetParent(p.transform, false);
                    moves.Remove((g, owner, path));
                    moved = true;
                }
            }
            // Paths still unresolved are reported by path and object name, then dropped. Those
            // objects stay where Make put them.
            foreach (var m in moves) Console.WriteLine("builder: no " + m.Item3 + " for " + m.Item1.name);
            moves.Clear();
            // Drained in rounds. Actions queued while a round runs, such as hooks of components a
            // Ref fallback builds, run in the next round, until a round queues nothing.
            while (late.Count > 0)
            {
                // Copied and cleared first, so running actions can append to late.
                var l = late.ToList();
                late.Clear();
                foreach (Action a in l) a();
            }
        }

        static GameObject Obj(string name, Transform parent, Type[] comps, int depth)
        {
            var g = new GameObject(name);
            if (parent) g.transform.SetParent(parent, false);
            // Components are added in the given order, and a null array adds none.
            foreach (Type t in comps ?? Type.EmptyTypes) Add(g, t, depth);
            return g;
        }

        /// <summary>
        /// For Transform types this returns the existing Transform. Any present component
        /// assignable to t is reused, so asking for a type twice, or for a base of one already
        /// present, adds nothing.
        /// </summary>
        public static Component Add(GameObject g, Type t, int depth)
        {
            if (typeof(Transform).IsAssignableFrom(t)) return g.transform;
            Component c = g.GetComponents<Component>().FirstOrDefault(t.IsInstanceOfType);
            if (c) return c;
            c = g.AddComponent(t);
            // Buttons and input fields get a "Text" child one level deeper. For an InputField it
            // becomes textComponent.
            if (c is Button) Obj("Text", g.transform, new[] { typeof(Text) }, depth + 1);
            if (c is InputField f) f.textComponent = Obj("Text", g.transform, new[] { typeof(Text) }, depth + 1).GetComponent<Text>();
            // Wiring happens as soon as the component is added, so its field objects exist before
            // the next type in comps is added.
            if (t.Assembly == Game && depth < MaxDepth) Wire(c, depth);
            // Hooks are keyed by simple type name and deferred to late, so they see wired fields
            // and resolved refs.
            if (Tables.Hooks.TryGetValue(t.Name, out var hook)) late.Add(() => hook(c));
            return c;
        }

        /// <summary>
        /// Walks up the base chain while the type is in the game assembly, yielding declared
        /// instance fields that are public or marked SerializeField. It stops at the first base
        /// outside that assembly.
        /// </summary>
        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t.Assembly == Game; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) yield return f;
        }

        /// <summary>
        /// Callers treat null as "not an array or List&lt;T&gt;".
        /// </summary>
        static Type Elem(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        /// <summary>
        /// Accepts null, so Unity(Elem(t)) works for non-collections.
        /// </summary>
        static bool Unity(Type t) { return t != null && (t == typeof(GameObject) || t == typeof(Sprite) || typeof(Component).IsAssignableFrom(t)); }

        /// <summary>
        /// Tries "Type.field", then the same field under the alias type. A miss yields an
        /// all-default spec. For example, MiniGameManager.MenuDetail has no entry and falls back to
        /// "HUDCanvas.MenuDetail".
        /// </summary>
        static FieldSpec Spec(Type owner, string field)
        {
            if (Tables.Fields.TryGetValue(owner.Name + "." + field, out FieldSpec f)) return f;
            if (Tables.Alias.TryGetValue(owner.Name, out string a) && Tables.Fields.TryGetValue(a + "." + field, out f)) return f;
            return new FieldSpec();
        }

        static void Wire(Component c, int depth)
        {
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                Type ft = f.FieldType, e = Elem(ft);
                object cur = f.GetValue(c);
                // Plain fields keep their value unless it is null, in which case they get the
                // editor's empty value.
                if (!Unity(ft) && !Unity(e))
                {
                    if (cur == null) f.SetValue(c, Plain(ft));
                    continue;
                }
                // Skips fields already set: a live object by UnityEngine.Object comparison, or a
                // collection with at least one non-null entry. Empty or all-null collections are
                // rebuilt.
                if (cur is Object o ? o != null : cur is IList l && l.Cast<object>().Any(x => x != null)) continue;
                // Looked up by DeclaringType, so inherited fields use the base class's entries.
                FieldSpec spec = Spec(f.DeclaringType, f.Name);
                // A found object goes through Value at depth MaxDepth, so a component added to it
                // there is not wired.
                if (spec.Ref != null)
                {
                    // Not found (e.g. a tree without that part): a child of its own, as the generic rule makes.
                    late.Add(() => { GameObject r = At(c, spec.Ref); f.SetValue(c, r ? Value(r, ft, MaxDepth) : Make(c, f.Name, ft, new FieldSpec(), depth)); });
                    continue;
                }
                if (e == null) { f.SetValue(c, Make(c, f.Name, ft, spec, depth)); continue; }
                // The size comes from the spec Count, else a non-empty existing array's length,
                // else 3. Count(4) gives 4, an unset field holding a 2-element array gives 2, and
                // a List field with no Count gives 3.
                int n = spec.Count >= 0 ? spec.Count : cur is Array a && a.Length > 0 ? a.Length : DefaultN;
                // Arrays are pre-sized and filled by index, while lists start empty and are filled
                // by Add.
                IList list = ft.IsArray ? Array.CreateInstance(e, n) : (IList)Activator.CreateInstance(ft);
                for (int i = 0; i < n; i++)
                {
                    // Elements are named field plus index, listIcon0 to listIcon4 for Count 5.
                    // They share one spec, so Off, Tag, Do and Under apply to each element.
                    object v = Make(c, f.Name + i, e, spec, depth);
                    if (ft.IsArray) list[i] = v; else list.Add(v);
                }
                f.SetValue(c, list);
            }
        }

        // As the editor serializes them: strings "", arrays and lists empty, [Serializable] classes made.
        static object Plain(Type t)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (Elem(t) != null) return Activator.CreateInstance(t);
            // Other classes are created only when [Serializable], in the game assembly and with a
            // parameterless constructor. Anything else stays null.
            if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly == Game && t.GetConstructor(Type.EmptyTypes) != null)
                return Activator.CreateInstance(t);
            return null;
        }

        /// <summary>
        /// Builds one field value: it creates the object, applies the spec, queues the move, and
        /// returns what the field's type needs.
        /// </summary>
        static object Make(Component owner, string name, Type t, FieldSpec spec, int depth)
        {
            if (t == typeof(Sprite)) return new Sprite { name = name };
            // With no spec components, a GameObject field gets none and any other field gets its
            // own type.
            Type[] comps = spec.Components ?? (t == typeof(GameObject) ? Type.EmptyTypes : new[] { t });
            // Owners listed in Tables.Up put field objects beside their own object. An owner at a
            // scene root has a null parent, so those objects become roots.
            Transform parent = Tables.Up.Contains(owner.GetType().Name) ? owner.transform.parent : owner.transform;
            GameObject g = spec.Asset ? Engine.Asset(() => Obj(name, null, comps, depth + 1)) : Obj(name, parent, comps, depth + 1);
            if (spec.Off) g.SetActive(false);
            if (spec.Tag != null) g.tag = spec.Tag;
            if (spec.Do != null) spec.Do(g);
            // Moves apply to scene objects; an asset stays where it is.
            if (spec.Under != null && !spec.Asset) moves.Add((g, owner, spec.Under));
            // Value adds the field's type at depth+1 if comps lacked it.
            return Value(g, t, depth + 1);
        }

        static object Value(GameObject g, Type t, int depth)
        {
            if (t == typeof(GameObject)) return g;
            // Reuses the first matching component, and otherwise adds and wires one at the given
            // depth.
            return g.GetComponents<Component>().FirstOrDefault(t.IsInstanceOfType) ?? Add(g, t, depth);
        }

        // A path from the root of the owner's tree; "" is the root, "." the owner's object, "./x" below the owner; "a|b": the first found.
        public static GameObject At(Component owner, string path)
        {
            // Alternatives are tried in order and the first that resolves wins.
            // "HUD|MiniGameManager" tries HUD first.
            if (path.Contains('|')) return path.Split('|').Select(p => At(owner, p)).FirstOrDefault(g => g);
            if (path == ".") return owner.gameObject;
            if (path.StartsWith("./")) return owner.transform.Find(path.Substring(2))?.gameObject;
            // Climbs to the topmost ancestor, from which other paths are searched.
            Transform t = owner.transform;
            while (t.parent) t = t.parent;
            // The root's own name is not matched by a path; "" stands for the root.
            return path == "" ? t.gameObject : t.Find(path)?.gameObject;
        }
    }
}
