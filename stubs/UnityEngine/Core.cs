// Stand-in for the Unity engine (UnityEngine): plain state, no rendering; objects, components, lifecycle, frame loop.
// Host/test API (not Unity API):
//   Engine.Tick(float deltaTime): one frame: finish scene loads, Start for new behaviours, FixedUpdate, Update,
//     coroutines, LateUpdate, pending Destroy.
//   Engine.Reset(): clear all engine state (objects, scenes registry, active scene, PlayerPrefs, Time, pending loads).
//   Engine.Pause(bool): call OnApplicationPause(bool) on live behaviours.
//   Engine.Collide(Collider a, Collider b), Engine.Trigger(Collider trigger, Collider other, bool enter): what physics
//     sends when two colliders touch: OnCollisionEnter(Collision) or OnTriggerEnter/OnTriggerExit(Collider) to the
//     behaviours of both objects, each naming the other.
//   SceneManager.RegisterScene(name, params Type[] rootComponents): see SceneManagement.cs.
// Every transform is a RectTransform. Lifecycle methods are found by name (private ones too) as Unity does;
// an exception thrown in one is logged (Debug.LogException) and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static readonly List<Object> _pendingDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int Frame;
        internal static int NoAwake;

        public static void Tick(float deltaTime)
        {
            Frame++;
            Time.Advance(deltaTime);
            SceneManager.ProcessLoads();
            foreach (var b in Behaviours())
            {
                if (b._started || !b.isActiveAndEnabled) continue;
                b._started = true;
                Call(b, "Start");
            }
            // FixedUpdate runs exactly once per Tick, whatever deltaTime is. Unity runs it zero or
            // more times per frame to keep to its fixed timestep.
            foreach (var b in Behaviours().Where(b => b._started))
            {
                if (b.isActiveAndEnabled) Call(b, "FixedUpdate");
            }
            foreach (var b in Behaviours().Where(b => b._started))
            {
                if (b.isActiveAndEnabled) Call(b, "Update");
            }
            foreach (var c in Coroutines.ToList())
            {
                if (!c.Done && c.Ready()) c.Step();
            }
            Coroutines.RemoveAll(c => c.Done);
            foreach (var b in Behaviours().Where(b => b._started))
            {
                if (b.isActiveAndEnabled) Call(b, "LateUpdate");
            }
            var destroy = _pendingDestroy.ToList();
            _pendingDestroy.Clear();
            foreach (var obj in destroy) DestroyNow(obj);
        }

        public static void Reset()
        {
            foreach (var go in Objects.ToList()) go._destroyed = true;
            Objects.Clear();
            Coroutines.Clear();
            _pendingDestroy.Clear();
            Frame = 0;
            NoAwake = 0;
            Time.Reset();
            PlayerPrefs.DeleteAll();
            SceneManager.ResetState();
            Resources.ResetState();
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.ResetState();
        }

        public static void Pause(bool paused)
        {
            foreach (var b in Behaviours().Where(b => b.gameObject.activeInHierarchy)) Call(b, "OnApplicationPause", paused);
        }

        public static void Collide(Collider a, Collider b)
        {
            Send(a.gameObject, "OnCollisionEnter", new Collision(b.gameObject, new ContactPoint(b.transform.position, a)));
            Send(b.gameObject, "OnCollisionEnter", new Collision(a.gameObject, new ContactPoint(a.transform.position, b)));
        }

        public static void Trigger(Collider trigger, Collider other, bool enter)
        {
            var message = enter ? "OnTriggerEnter" : "OnTriggerExit";
            Send(trigger.gameObject, message, other);
            Send(other.gameObject, message, trigger);
        }

        private static void Send(GameObject go, string message, object argument)
        {
            foreach (var b in go._components.OfType<MonoBehaviour>().ToList().Where(b => b.isActiveAndEnabled)) Call(b, message, argument);
        }

        internal static List<MonoBehaviour> Behaviours()
        {
            return Objects.ToList().SelectMany(go => go._components.OfType<MonoBehaviour>()).ToList();
        }

        // The message method a script declares (private ones too, the most derived first), with the given parameter count.
        private static MethodInfo Method(Type type, string name, int parameters)
        {
            if (_methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters);
            }
            return _methods[(type, name)] = m;
        }

        internal static void Call(Component c, string name, params object[] args)
        {
            var m = c is MonoBehaviour ? Method(c.GetType(), name, args.Length) : null;
            if (m == null || c._destroyed) return;
            try
            {
                m.Invoke(c, args);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException ?? ex);
            }
        }

        // Awake and OnEnable for every component of an object tree that has just become active.
        internal static void Activate(GameObject go)
        {
            if (NoAwake > 0 || !go.activeInHierarchy) return;
            foreach (var c in go._components.ToList())
            {
                if (!go.activeInHierarchy) return;
                if (!c._awoken)
                {
                    c._awoken = true;
                    Call(c, "Awake");
                }
                if (c is Behaviour b && b._enabled && !c._destroyed && go.activeInHierarchy) Call(c, "OnEnable");
            }
            foreach (var child in go.transform._children.ToList()) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go._components.ToList())
            {
                if (c is Behaviour b && b._enabled && c._awoken) Call(c, "OnDisable");
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
            foreach (var child in go.transform._children.ToList())
            {
                if (child.gameObject._activeSelf) Deactivate(child.gameObject);
            }
        }

        internal static void ScheduleDestroy(Object obj)
        {
            if (obj != null) _pendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                go.transform._parent?._children.Remove(go.transform);
                go.transform._parent = null;
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is Behaviour b && b._enabled && c._awoken && c.gameObject.activeInHierarchy) Call(c, "OnDisable");
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                if (c._awoken) Call(c, "OnDestroy");
                c._destroyed = true;
                c.gameObject._components.Remove(c);
            }
            else
            {
                obj._destroyed = true;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (var child in go.transform._children.ToList()) DestroyTree(child.gameObject);
            foreach (var c in go._components.ToList())
            {
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                if (c._awoken) Call(c, "OnDestroy");
                c._destroyed = true;
            }
            go._destroyed = true;
            Objects.Remove(go);
        }

    }

    public class Object
    {
        internal bool _destroyed;
        private string _name = "";

        public virtual string name { get => _name; set => _name = value; }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public override bool Equals(object other) => other is Object o ? this == o : other == null && _destroyed;

        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a._destroyed;
            bool bNull = (object)b == null || b._destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, t => t.SetParent(parent, false));

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, t => { t.position = position; t.rotation = rotation; });
        }

        public static void Destroy(Object obj) => Engine.ScheduleDestroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            go.transform.root.gameObject._dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var live = Engine.Objects.Where(go => go.activeInHierarchy).ToList();
            return live.OfType<T>().Concat(live.SelectMany(go => go._components).OfType<T>()).ToArray();
        }

        internal Object ShallowCopy() => (Object)MemberwiseClone();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _asset;
        internal bool _dontDestroy;
        private readonly Transform _transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, Type.EmptyTypes)
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            _asset = Resources.LoadingAsset > 0;
            _transform = new RectTransform { _gameObject = this, _awoken = true };
            _components.Add(_transform);
            if (!_asset) Engine.Objects.Add(this);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform => _transform;

        public GameObject gameObject => this;

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy => !_asset && !_destroyed && ActiveChain;

        // Active itself and in all its parents (a prefab template's tree counts too).
        internal bool ActiveChain => _activeSelf && (_transform._parent == null || _transform._parent.gameObject.ActiveChain);

        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        /// <summary>
        /// Any string is compared as it is here. Unity reports an error for a tag that is not
        /// defined in the project.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (!was && activeInHierarchy) Engine.Activate(this);
            else if (was && !activeInHierarchy) Engine.Deactivate(this);
        }

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

        public Component GetComponent(Type type) => _components.FirstOrDefault(type.IsInstanceOfType);

        public T[] GetComponents<T>() => _components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Tree().Where(g => includeInactive || g.ActiveChain).SelectMany(g => g._components.OfType<T>()).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = _transform; t != null; t = t._parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type, bool required = true)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return _transform;
            foreach (RequireComponent r in required ? type.GetCustomAttributes(typeof(RequireComponent), true) : new object[0])
            {
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            Serializer.Defaults(c);
            _components.Add(c);
            if (activeInHierarchy && Engine.NoAwake == 0)
            {
                c._awoken = true;
                Engine.Call(c, "Awake");
                if (c is Behaviour b && b._enabled && activeInHierarchy) Engine.Call(c, "OnEnable");
            }
            return c;
        }

        /// <summary>
        /// Only an object whose name equals the whole string is matched here. Unity's Find also
        /// accepts a hierarchy path with '/' separators.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.Objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (var child in _transform._children.ToList())
            {
                foreach (var g in child.gameObject.Tree()) yield return g;
            }
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;
        internal bool _awoken;

        public GameObject gameObject => _gameObject;

        public Transform transform => _gameObject?.transform;

        public override string name { get => _gameObject?.name; set => _gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        internal bool _started;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (_awoken && gameObject != null && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => _enabled && !_destroyed && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Engine.Coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in Engine.Coroutines.Where(c => c._owner == this && c._root == routine)) c.Done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in Engine.Coroutines.Where(c => c._owner == this)) c.Done = true;
        }
    }

    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        private Vector3 _localPosition;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;

        public Transform parent => _parent;

        internal Transform root => _parent == null ? this : _parent.root;

        public int childCount => _children.Count;

        public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }

        public Quaternion localRotation { get => _localRotation; set => _localRotation = value; }

        public Vector3 localScale { get => _localScale; set => _localScale = value; }

        public Vector3 localEulerAngles { get => _localRotation.eulerAngles; set => _localRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => _parent == null ? _localPosition : _parent.TransformPoint(_localPosition);
            set => _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
            set => _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        internal Vector3 lossyScale => _parent == null ? _localScale : Mul(_parent.lossyScale, _localScale);

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

        public Vector3 right => rotation * Vector3.right;

        public Vector3 up => rotation * Vector3.up;

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            var pos = position;
            var rot = rotation;
            var scale = lossyScale;
            bool was = gameObject.activeInHierarchy;
            _parent?._children.Remove(this);
            _parent = parent;
            parent?._children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = parent == null ? Vector3.one : parent.lossyScale;
                _localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool now = gameObject.activeInHierarchy;
            if (!was && now) Engine.Activate(gameObject);
            else if (was && !now) Engine.Deactivate(gameObject);
        }

        public Transform GetChild(int index) => _children[index];

        public int GetSiblingIndex() => _parent == null ? 0 : _parent._children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            if (_parent == null) return;
            _parent._children.Remove(this);
            _parent._children.Insert(Math.Max(0, Math.Min(index, _parent._children.Count)), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        internal Vector3 TransformPoint(Vector3 point) => position + rotation * Mul(lossyScale, point);

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var p = Quaternion.Inverse(rotation) * (point - position);
            var s = lossyScale;
            return new Vector3(Div(p.x, s.x), Div(p.y, s.y), Div(p.z, s.z));
        }

        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

        public void LookAt(Vector3 worldPosition)
        {
            var dir = worldPosition - position;
            if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir, Vector3.up);
        }

        public void Rotate(Vector3 eulers) => _localRotation = _localRotation * Quaternion.Euler(eulers);

        private static float Div(float a, float b) => b == 0f ? 0f : a / b;

        private static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            // Here this is just localPosition's x and y. In Unity it is measured from the anchor
            // reference point, so it generally differs from localPosition when the anchors are not
            // at the parent's pivot.
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// This starts at (0, 0) here, while anchorMin starts at (0.5, 0.5). Unity starts a new
        /// RectTransform with both at (0.5, 0.5). Neither value affects position or rect in this
        /// stub.
        /// </summary>
        public Vector2 anchorMax { get; set; }

        /// <summary>
        /// The rect is built from sizeDelta alone and centred as if the pivot were (0.5, 0.5). The
        /// default (100, 100) gives x = y = -50 and width = height = 100. In Unity the pivot shifts
        /// the rect, and stretched anchors add a share of the parent's size.
        /// </summary>
        public Rect rect => new Rect(-0.5f * sizeDelta.x, -0.5f * sizeDelta.y, sizeDelta.x, sizeDelta.y);

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            var r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
            fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
            fourCornersArray[2] = TransformPoint(new Vector3(r.x + r.width, r.yMax, 0f));
            fourCornersArray[3] = TransformPoint(new Vector3(r.x + r.width, r.yMin, 0f));
        }
    }

    // Copies an object (Instantiate): the GameObject tree, each component's serialized fields, references inside the tree remapped.
    internal static class Cloner
    {
        internal static Object Clone(Object original, Action<Transform> place)
        {
            if (original is GameObject || original is Component)
            {
                var go = original as GameObject ?? ((Component)original).gameObject;
                var map = new Dictionary<Object, Object>();
                Engine.NoAwake++;
                GameObject copy;
                try
                {
                    copy = CopyTree(go, map);
                    copy.name = go.name + "(Clone)";
                    place?.Invoke(copy.transform);
                    foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                    {
                        Serializer.Copy(pair.Key, pair.Value, map);
                    }
                }
                finally
                {
                    Engine.NoAwake--;
                }
                Engine.Activate(copy);
                return map[original];
            }
            // Objects other than GameObjects and components get a member-wise copy, so their
            // arrays and lists are shared with the original. Unity copies their serialized data
            // instead.
            var clone = original.ShallowCopy();
            clone.name = original.name + "(Clone)";
            return clone;
        }

        private static GameObject CopyTree(GameObject go, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(go.name) { tag = go.tag, layer = go.layer, _activeSelf = go._activeSelf };
            map[go] = copy;
            map[go.transform] = copy.transform;
            var src = (RectTransform)go.transform;
            var dst = (RectTransform)copy.transform;
            dst.localPosition = src.localPosition;
            dst.localRotation = src.localRotation;
            dst.localScale = src.localScale;
            dst.sizeDelta = src.sizeDelta;
            dst.anchorMin = src.anchorMin;
            foreach (var c in go._components.Where(c => !(c is Transform)))
            {
                var cc = copy.AddComponent(c.GetType(), false);
                if (c is Behaviour b) ((Behaviour)cc)._enabled = b._enabled;
                map[c] = cc;
            }
            foreach (var child in go.transform._children)
            {
                var cc = CopyTree(child.gameObject, map);
                cc.transform._parent = copy.transform;
                copy.transform._children.Add(cc.transform);
            }
            return copy;
        }
    }

    // What Unity's serializer does to a component's fields: defaults on creation, copies on Instantiate.
    internal static class Serializer
    {
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object) && t.Assembly != typeof(object).Assembly; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), false);
                    if (serialized && !f.IsInitOnly && !f.IsLiteral && CanSerialize(f.FieldType, true)) yield return f;
                }
            }
        }

        // The field types Unity's serializer keeps: primitives, enums, strings, engine objects, serializable structs and
        // classes, and arrays/lists of these. Others (dictionaries, delegates, interfaces) are left to the field initializer.
        private static bool CanSerialize(Type t, bool allowCollection)
        {
            if (allowCollection && t.IsArray && t.GetArrayRank() == 1) return CanSerialize(t.GetElementType(), false);
            if (allowCollection && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return CanSerialize(t.GetGenericArguments()[0], false);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsSerializable(t)
                || t.IsValueType && (t.IsSerializable || t.Assembly == typeof(Object).Assembly);
        }

        internal static bool IsSerializable(Type t)
        {
            return t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t)
                && t != typeof(string) && !t.IsArray && !t.IsAbstract && !t.IsGenericTypeDefinition && t.GetConstructor(Type.EmptyTypes) != null
                && t.Assembly != typeof(object).Assembly;
        }

        // Strings "", arrays and lists empty, serializable classes created, as Unity's serializer leaves them.
        internal static void Defaults(object target, int depth = 0)
        {
            // Nested serializable classes are filled in only to seven levels here (depth 0 to 6).
            // Unity's serializer goes down to its depth limit of 10.
            if (depth > 6) return;
            foreach (var f in Fields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                var t = f.FieldType;
                object value = null;
                if (t == typeof(string)) value = "";
                else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
                else if (IsSerializable(t))
                {
                    value = Activator.CreateInstance(t, true);
                    Defaults(value, depth + 1);
                }
                if (value != null) f.SetValue(target, value);
            }
        }

        internal static void Copy(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(from.GetType())) f.SetValue(to, Value(f.GetValue(from), map, 0));
        }

        private static object Value(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Value(a.GetValue(i), map, depth), i);
                    return arr;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) list.Add(Value(x, map, depth));
                    return list;
            }
            if (depth > 6 || !IsSerializable(v.GetType())) return v;
            var copy = Activator.CreateInstance(v.GetType(), true);
            foreach (var f in Fields(v.GetType())) f.SetValue(copy, Value(f.GetValue(v), map, depth + 1));
            return copy;
        }
    }
}
