// Stand-in for the game engine's object model (the engine is not here): objects, game objects,
// components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    /// <summary>
    /// Imitates the engine's object model: a destroyed object compares equal to null, a game object
    /// keeps its components with its Transform first, and objects created in the scene register
    /// with EngineLoop, which clones and destroys them. A game object marked placeholder creates
    /// blank engine components and children when asked for ones it lacks.
    /// </summary>
    public class Object {
        public virtual string name { get; set; } = "";

        /// <summary>Set when a Destroy has taken effect: the object then compares equal to null.</summary>
        internal bool destroyed;

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

        public static bool operator ==(Object a, Object b) {
            bool an = ReferenceEquals(a, null) || a.destroyed;
            bool bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object && this == (Object)o; }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static Object Instantiate(Object original) {
            return EngineLoop.Clone(original);
        }

        public static void Destroy(Object o) { EngineLoop.Destroy(o, 0); }
        public static void Destroy(Object o, float t) { EngineLoop.Destroy(o, t); }

        public static void DontDestroyOnLoad(Object o) {
            GameObject g = o as GameObject ?? (o as Component)?.gameObject;
            // Marks the root of the hierarchy, so a child object keeps its whole tree; Unity
            // applies DontDestroyOnLoad only to root objects and warns for others.
            g.transform.root.gameObject.keep = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object {
            List<T> found = new List<T>();
            foreach (GameObject g in EngineLoop.objects) {
                if (g.destroyed) continue;
                if (g is T) found.Add(g as T);
                else foreach (Component c in g.components) if (c is T) found.Add(c as T);
            }
            return found.ToArray();
        }
    }

    public class GameObject : Object {
        internal List<Component> components = new List<Component>();
        /// <summary>Stands for missing art: answers engine components and children it is asked for.</summary>
        internal bool placeholder;
        internal bool inScene;
        internal bool keep;
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene) {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            this.inScene = inScene;
            if (inScene) EngineLoop.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type t) {
            Component c = (Component)Activator.CreateInstance(t, true);
            Attach(c);
            return c;
        }

        internal void Attach(Component c) {
            c.gameObject = this;
            components.Add(c);
            if (inScene) EngineLoop.Add(c);
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component GetComponent(Type t) {
            foreach (Component c in components) if (t.IsInstanceOfType(c) && !c.destroyed) return c;
            // Unity gives null for a missing component; here a placeholder instead adds and
            // returns a blank engine component, and a MeshRenderer when Renderer is asked for.
            return Blank(t);
        }

        /// <summary>A placeholder asked for a missing engine component adds a blank one.</summary>
        private Component Blank(Type t) {
            if (!placeholder || !typeof(EngineComponent).IsAssignableFrom(t)) return null;
            return AddComponent(t == typeof(Renderer) ? typeof(MeshRenderer) : t);
        }

        public T GetComponentInChildren<T>() where T : Component {
            T[] all = Find<T>();
            return all.Length > 0 ? all[0] : (T)Blank(typeof(T));
        }

        public T[] GetComponentsInChildren<T>() where T : Component {
            T[] all = Find<T>();
            // With no match, a placeholder gives a one-element array holding a blank component,
            // where Unity gives an empty array.
            return all.Length > 0 || !placeholder ? all : new T[] { (T)GetComponent(typeof(T)) };
        }

        private T[] Find<T>() where T : Component {
            List<T> found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found) where T : Component {
            foreach (Component c in components) if (c is T && !c.destroyed) found.Add((T)c);
            foreach (Transform child in transform) child.gameObject.Collect(found);
        }

        public static GameObject Find(string name) {
            foreach (GameObject g in EngineLoop.objects) if (!g.destroyed && g.name == name) return g;
            return null;
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
    }

    /// <summary>The engine's own components, which a placeholder answers blank.</summary>
    public class EngineComponent : Component { }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;
        /// <summary>The message methods of its type, looked up once.</summary>
        internal System.Reflection.MethodInfo[] messages;
    }

    public class Transform : Component, IEnumerable {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent {
            get { return parentT; }
            set { SetParent(value); }
        }

        internal Transform root { get { return parentT == null ? this : parentT.root; } }

        /// <summary>Keeps the world position, rotation and scale.</summary>
        public void SetParent(Transform p) {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
            position = pos;
            rotation = rot;
            Vector3 ps = p == null ? Vector3.one : p.lossyScale;
            localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
        }

        public Vector3 position {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        internal Vector3 lossyScale {
            get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); }
        }


        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p) {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentT == null ? local : parentT.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p) {
            Vector3 local = (parentT == null ? p : parentT.InverseTransformPoint(p)) - localPosition;
            local = Quaternion.Inverse(localRotation) * local;
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 TransformDirection(float x, float y, float z) { return TransformDirection(new Vector3(x, y, z)); }

        public void Translate(Vector3 d) { localPosition += localRotation * d; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

        public void Rotate(Vector3 euler) { localRotation = localRotation * Quaternion.Euler(euler); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }

        public void LookAt(Vector3 target) { LookAt(target, Vector3.up); }
        public void LookAt(Vector3 target, Vector3 up) {
            Vector3 d = target - position;
            if (d.magnitude > 1e-5f) rotation = Quaternion.LookRotation(d, up);
        }

        public Transform GetChild(int i) { return children[i]; }

        /// <summary>A placeholder asked for a missing child adds a blank one of that name.</summary>
        public Transform FindChild(string name) {
            // Only direct children are matched, by exact name, where Unity's lookup also takes a
            // slash-separated path; a placeholder then creates the missing child instead of giving
            // null.
            foreach (Transform c in children) if (c.name == name && !c.destroyed) return c;
            if (!gameObject.placeholder) return null;
            GameObject g = new GameObject(name, gameObject.inScene) { placeholder = true };
            g.transform.SetParent(this);
            g.transform.localPosition = Vector3.zero;
            g.transform.localRotation = Quaternion.identity;
            g.transform.localScale = Vector3.one;
            return g.transform;
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }
}
