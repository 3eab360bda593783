// Plain stand-in for UnityEngine's scene objects (not the Unity engine): game objects, components,
// transforms and MonoBehaviours with their calls, coroutines and invokes, run by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        public virtual string name { get => _name; set => _name = value; }
        public override string ToString() => name + " (" + GetType().Name + ")";

        // Copies the whole game object tree; references into the tree point at the copies.
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject root = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>();
            foreach (GameObject go in root.Tree())
            {
                // MemberwiseClone copies every field, private and non-serialized ones included,
                // and keeps the name as it is, whereas Unity's Instantiate copies serialized
                // fields only and appends "(Clone)" to the copy's name.
                map[go] = go.MemberwiseClone();
                foreach (Component c in go.components) map[c] = c.MemberwiseClone();
            }
            foreach (object copy in map.Values)
                for (Type t = copy.GetType(); t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(copy, Remap(f.GetValue(copy), map));
            GameObject newRoot = (GameObject)map[root];
            newRoot.transform._parent = null;
            foreach (GameObject go in newRoot.Tree())
            {
                Host.objects.Add(go);
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>()) mb.ResetState();
            }
            Host.Enable(GameObject.Behaviours(newRoot));
            return (T)map[original];
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out object copy) ? copy : o;
            if (value is Array a)
            {
                Array b = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
                return b;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object e in list) copy.Add(Remap(e, map));
                return copy;
            }
            return value;
        }

        /// <summary>
        /// Acts at once and throws InvalidCastException for anything but a GameObject; it sends
        /// OnDisable through SetActive but no OnDestroy. Unity's Destroy also accepts components,
        /// removes the object at the end of the frame and calls OnDestroy.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = (GameObject)obj;
            go.SetActive(false);
            go.transform.parent = null;
            foreach (GameObject g in go.Tree()) Host.objects.Remove(g);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool active = true;
        public int layer;
        public Transform transform;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));

        internal static List<MonoBehaviour> Behaviours(GameObject root) =>
            root.Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        public void SetActive(bool value)
        {
            if (active == value) return;
            var before = Behaviours(this);
            active = value;
            var after = Behaviours(this);
            foreach (MonoBehaviour mb in before.Except(after).Where(mb => mb.awoken)) mb.Disable();
            Host.Enable(after.Except(before));
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy) Host.Enable(new[] { mb });
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => Tree().Where(g => g.activeInHierarchy || g == this).SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Transform : Component
    {
        internal Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // Setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get => _parent;
            set
            {
                Vector3 pos = position;
                Quaternion rot = rotation;
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
                position = pos;
                rotation = rot;
            }
        }

        Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition);
            set
            {
                if (_parent == null) { localPosition = value; return; }
                Vector3 p = Quaternion.Inverse(_parent.rotation) * (value - _parent.position), s = _parent.lossyScale;
                localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        /// <summary>
        /// Set-only in this stub; Unity's localEulerAngles can also be read.
        /// </summary>
        public Vector3 localEulerAngles { set => localRotation = Quaternion.Euler(value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        public Vector3 forward => rotation * Vector3.forward;
        public int childCount => children.Count;
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        public void Translate(float x, float y, float z) => position = position + rotation * new Vector3(x, y, z);
    }

    public class MonoBehaviour : Component
    {
        class Routine
        {
            public string name;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public int resumeFrame;
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, started;
        List<Routine> routines = new List<Routine>();

        internal void ResetState()
        {
            awoken = started = false;
            routines = new List<Routine>();
        }

        // Calls a message such as "Update", private ones too, if the script has it.
        internal object Call(string method, params object[] args)
        {
            var key = (GetType(), method);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                methods[key] = m;
            }
            return m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal void Enable()
        {
            if (!awoken) { awoken = true; Call("Awake"); }
            Call("OnEnable");
        }

        internal void Disable()
        {
            Call("OnDisable");
            routines.Clear();
        }

        /// <summary>
        /// Returns nothing here, where Unity returns a Coroutine handle that StopCoroutine can
        /// take.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Run(new Routine(), routine);
        public void StartCoroutine(string methodName) => Run(new Routine { name = methodName }, (IEnumerator)Call(methodName));
        public void StopCoroutine(string methodName) => routines.RemoveAll(r => r.name == methodName);
        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Host.frame + Host.Frames(time)));
        public bool IsInvoking(string methodName) => Host.invokes.Any(i => i.target == this && i.method == methodName);

        void Run(Routine r, IEnumerator e)
        {
            r.stack.Push(e);
            routines.Add(r);
            Step(r);
        }

        // Runs the routine to its next yield; a yielded IEnumerator runs nested.
        void Step(Routine r)
        {
            while (r.stack.Count > 0)
            {
                IEnumerator e = r.stack.Peek();
                if (!e.MoveNext()) { r.stack.Pop(); continue; }
                if (e.Current is IEnumerator nested) { r.stack.Push(nested); continue; }
                r.resumeFrame = Host.frame + (e.Current is WaitForSeconds w ? Math.Max(1, Host.Frames(w.seconds)) : 1);
                return;
            }
            routines.Remove(r);
        }

        internal void StepRoutines()
        {
            foreach (Routine r in routines.ToArray())
                if (routines.Contains(r) && r.resumeFrame <= Host.frame) Step(r);
        }
    }
}
