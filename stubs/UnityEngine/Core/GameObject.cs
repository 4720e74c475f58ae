// Stand-in for Unity (UnityEngine): GameObject — components, hierarchy activity, layer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, asset, keep, dying;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Loop.gameObjects.Add(this);
            Loop.Attach(this, new Transform());
            foreach (var t in components)
                AddComponent(t);
        }

        /// <summary>True while its scripts run: active here and up the hierarchy, in a scene (not a prefab asset), not being destroyed.</summary>
        internal bool Running => active && !dying && (transform.parent == null ? !asset : transform.parent.gameObject.Running);

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public bool CompareTag(string t) => tag == t;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            Loop.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the components that [RequireComponent] asks for first; a RectTransform replaces the Transform.</summary>
        public Component AddComponent(Type type)
        {
            foreach (var required in Messages.Of(type).Required)
                if (GetComponent(required) == null)
                    AddComponent(required);
            if (type == typeof(RectTransform))
                return transform is RectTransform rt ? rt : transform.BecomeRect();
            var c = (Component)Activator.CreateInstance(type, true);
            Ser.FillNulls(c);
            Loop.Attach(this, c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t)
                    return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            Collect(found, false, true);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var c = FirstInChildren(includeInactive, o => o is T);
            return c is T t ? t : default;
        }

        public Component GetComponentInChildren(Type type, bool includeInactive) => FirstInChildren(includeInactive, type.IsInstanceOfType);

        /// <summary>
        /// Unity's search from this object down: the object itself always (active or not), then its children depth first,
        /// where an inactive child (and all under it) is searched only with includeInactive; the parents play no part.
        /// </summary>
        Component FirstInChildren(bool includeInactive, Func<object, bool> match)
        {
            foreach (var c in components)
                if (match(c))
                    return c;
            foreach (var child in transform.children)
                if ((includeInactive || child.gameObject.activeSelf) && child.gameObject.FirstInChildren(includeInactive, match) is Component found)
                    return found;
            return null;
        }

        /// <summary>This object and its descendants, depth first, searched as GetComponentInChildren does.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            CollectChildren(found, includeInactive);
            return found.ToArray();
        }

        void CollectChildren<T>(List<T> found, bool includeInactive)
        {
            Collect(found, includeInactive, true);
            foreach (var child in transform.children)
                if (includeInactive || child.gameObject.activeSelf)
                    child.gameObject.CollectChildren(found, includeInactive);
        }

        void Collect<T>(List<T> found, bool includeInactive, bool self)
        {
            if (self || includeInactive || activeInHierarchy)
                foreach (var c in components)
                    if (c is T t)
                        found.Add(t);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T found)
                    return found;
            return default;
        }

        /// <summary>This object and its ancestors, nearest first; inactive ones only with includeInactive.</summary>
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            for (var t = transform; t != null; t = t.parent)
                t.gameObject.Collect(found, includeInactive, false);
            return found.ToArray();
        }
    }
}
