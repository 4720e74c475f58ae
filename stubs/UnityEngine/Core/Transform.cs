// Stand-in for Unity (UnityEngine): Transform and RectTransform — hierarchy, positions, rotations, scales, UI rects; no rendering.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;

        public Transform parent { get => parentT; set => SetParent(value); }
        public int childCount => children.Count;
        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the list in this stub,
        /// while Unity throws a UnityException for a child out of bounds.
        /// </summary>
        public Transform GetChild(int index) => children[index];
        public bool hasChanged { get; set; }
        public Transform root => parentT == null ? this : parentT.root;

        /// <summary>Walks the children by index as Unity's enumerator does.</summary>
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++)
                yield return children[i];
        }

        public void SetParent(Transform p) => SetParent(p, true);

        /// <summary>With worldPositionStays the world position, rotation and scale are kept; otherwise the local ones.
        /// The move can start or stop the scripts below (OnEnable / OnDisable).</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            // There is no check that p is this transform or lies below it, which Unity refuses
            // with an error; here the hierarchy would form a loop and root, position and
            // lossyScale would recurse without end.
            if (p == parentT)
                return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
            }
            hasChanged = true;
            Loop.RefreshTree(gameObject);
        }

        /// <summary>Each '/'-separated name is looked for among the direct children (inactive ones too).</summary>
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null)
                    return null;
            }
            return t;
        }

        /// <summary>The place among the parent's children (or among the scene's root objects).</summary>
        public int GetSiblingIndex() => parentT != null ? parentT.children.IndexOf(this)
            : Loop.gameObjects.Where(g => !g.destroyed && g.transform.parentT == null).ToList().IndexOf(gameObject);

        public void SetSiblingIndex(int index)
        {
            var list = parentT?.children;
            // A root object stays where it is in this stub, while Unity moves it among the scene's
            // root objects.
            if (list == null)
                return;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        internal virtual Vector3 LocalPos { get => localPos; set => localPos = value; }

        public Vector3 localPosition { get => LocalPos; set { LocalPos = value; hasChanged = true; } }
        public Quaternion localRotation { get => localRot; set { localRot = value; hasChanged = true; } }
        public Vector3 localScale { get => localScl; set { localScl = value; hasChanged = true; } }

        public Vector3 position
        {
            get => parentT == null ? LocalPos : parentT.TransformPoint(LocalPos);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentT == null ? localRot : parentT.rotation * localRot;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 lossyScale => parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;

        Vector3 TransformPoint(Vector3 p)
        {
            var q = LocalPos + localRot * Vector3.Scale(localScl, p);
            return parentT == null ? q : parentT.TransformPoint(q);
        }

        Vector3 InverseTransformPoint(Vector3 p)
        {
            var q = Quaternion.Inverse(localRot) * ((parentT == null ? p : parentT.InverseTransformPoint(p)) - LocalPos);
            return new Vector3(localScl.x == 0 ? 0 : q.x / localScl.x, localScl.y == 0 ? 0 : q.y / localScl.y, localScl.z == 0 ? 0 : q.z / localScl.z);
        }

        /// <summary>Puts a RectTransform in this Transform's place, keeping hierarchy and local values.</summary>
        internal RectTransform BecomeRect()
        {
            var rt = new RectTransform { gameObject = gameObject, parentT = parentT, children = children, localRot = localRot, localScl = localScl };
            rt.LocalPos = LocalPos;
            if (parentT != null)
                parentT.children[parentT.children.IndexOf(this)] = rt;
            foreach (var c in children)
                c.parentT = rt;
            gameObject.components[0] = rt;
            destroyed = true;
            Loop.objects.Remove(this);
            return rt;
        }
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal, Vertical }

        internal Vector2 anchored, size = new Vector2(100, 100), pivotV = new Vector2(0.5f, 0.5f), min = new Vector2(0.5f, 0.5f), max = new Vector2(0.5f, 0.5f);
        internal float z;

        public Vector2 anchoredPosition { get => anchored; set { anchored = value; hasChanged = true; } }
        public Vector2 sizeDelta { get => size; set { size = value; hasChanged = true; } }
        public Vector2 pivot { get => pivotV; set { pivotV = value; hasChanged = true; } }
        public Vector2 anchorMin { get => min; set { min = value; hasChanged = true; } }
        public Vector2 anchorMax { get => max; set { max = value; hasChanged = true; } }

        /// <summary>The rectangle in local space: the parent's size between the anchors plus sizeDelta, placed by the pivot.</summary>
        public Rect rect
        {
            get
            {
                var s = ParentSize * (max - min) + size;
                return new Rect(-pivotV * s, s);
            }
        }

        Vector2 ParentSize => parentT is RectTransform p ? p.rect.size : Vector2.zero;

        /// <summary>Where anchoredPosition is measured from, in the parent's space.</summary>
        Vector2 AnchorReference
        {
            get
            {
                if (!(parentT is RectTransform p))
                    return Vector2.zero;
                var r = p.rect;
                return r.min + r.size * (min + (max - min) * pivotV);
            }
        }

        internal override Vector3 LocalPos
        {
            get { var a = AnchorReference + anchored; return new Vector3(a.x, a.y, z); }
            set { anchored = (Vector2)value - AnchorReference; z = value.z; }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float value)
        {
            int i = (int)axis;
            var s = size;
            s[i] = value - ParentSize[i] * (max[i] - min[i]);
            sizeDelta = s;
        }
    }
}
