// Stand-in for the Unity engine (part: Transform, RectTransform; world = parent world + local, rotation and scale stay local), not Unity itself.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform par;
        internal readonly List<Transform> kids = new List<Transform>();
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;

        internal Transform Root() { Transform t = this; while (!(t.par is null)) t = t.par; return t; }
        internal List<Transform> Siblings { get { return !(par is null) ? par.kids : go.asset ? Engine.assetRoots : Engine.roots; } }

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Vector3 position
        {
            get { return par is null ? lp : par.position + lp; }
            set { lp = par is null ? value : value - par.position; }
        }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value.x, value.y, value.z); } }

        public Transform parent { get { return par; } set { SetParent(value, true); } }
        public int childCount { get { return kids.Count; } }
        public Transform GetChild(int index) { return kids[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, par)) return;
            Vector3 wp = position;
            bool asset = Root().go.asset;
            Siblings.Remove(this);
            par = p;
            if (p is null) go.asset = asset;
            Siblings.Add(this);
            if (worldPositionStays) position = wp;
            Engine.Refresh(go);
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string s in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform k in t.kids) if (k.go.objName == s) { next = k; break; }
                if (next is null) return null;
                t = next;
            }
            return t;
        }

        // Walks children by index, as Unity does, so changes during the loop show.
        public IEnumerator GetEnumerator() { for (int i = 0; i < kids.Count; i++) yield return kids[i]; }

        public void SetAsLastSibling() { var l = Siblings; l.Remove(this); l.Add(this); }
        public int GetSiblingIndex() { return Siblings.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            var l = Siblings;
            l.Remove(this);
            l.Insert(index < 0 ? 0 : index > l.Count ? l.Count : index, this);
        }

        /// <summary>
        /// Unity turns the transform by angle degrees about the given axis; this stub instead adds
        /// axis times angle to each Euler angle.
        /// </summary>
        public void Rotate(Vector3 axis, float angle)
        {
            Vector3 e = lr.eulerAngles;
            lr = Quaternion.Euler(e.x + axis.x * angle, e.y + axis.y * angle, e.z + axis.z * angle);
        }
        public void Translate(float x, float y, float z) { lp = lp + new Vector3(x, y, z); }
        /// <summary>
        /// Unity's TransformPoint also applies this transform's rotation and scale; this stub only
        /// adds its world position to the point.
        /// </summary>
        public Vector3 TransformPoint(Vector3 position) { return this.position + position; }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        /// <summary>
        /// The rect is always centred on the position, as with a pivot at the middle; Unity offsets
        /// it by the real pivot.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            Vector3 p = position;
            fourCornersArray[0] = p + new Vector3(r.x, r.y, 0);
            fourCornersArray[1] = p + new Vector3(r.x, r.y + r.height, 0);
            fourCornersArray[2] = p + new Vector3(r.x + r.width, r.y + r.height, 0);
            fourCornersArray[3] = p + new Vector3(r.x + r.width, r.y, 0);
        }
    }
}
