// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes made from the root components the host registers.
// Host/test API (not Unity API): SceneManager.RegisterScene(name, params Type[] rootComponents). Loading that scene
// (at the next Engine.Tick) destroys the previous scene's objects (not DontDestroyOnLoad ones), makes it active, creates
// one GameObject per root component type, fills each serialized reference of each new component (a [SerializeField] or
// public field of GameObject or Component type) with a blank object of that type (a child GameObject carrying it,
// filled the same way up to 6 levels; arrays and lists stay empty), then runs Awake/OnEnable and fires sceneLoaded.
// LoadSceneAsync advances progress over frames, held at 0.9 while allowSceneActivation is false.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    public static class SceneManager
    {
        private static readonly List<(string name, Type[] roots)> _registered = new List<(string, Type[])>();
        private static readonly List<(string name, AsyncOperation op)> _pending = new List<(string, AsyncOperation)>();
        private static string _active = "";

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void RegisterScene(string sceneName, params Type[] rootComponents)
        {
            _registered.RemoveAll(s => s.name == sceneName);
            _registered.Add((sceneName, rootComponents));
        }

        public static Scene GetActiveScene() => new Scene(_active);

        public static void LoadScene(string sceneName) => Queue(sceneName, false);

        public static AsyncOperation LoadSceneAsync(string sceneName) => Queue(sceneName, true);

        private static AsyncOperation Queue(string sceneName, bool async)
        {
            if (_registered.All(s => s.name != sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new AsyncOperation { _async = async };
            _pending.Add((sceneName, op));
            return op;
        }

        internal static void ProcessLoads()
        {
            foreach (var (name, op) in _pending.ToList())
            {
                if (op._async && op.progress < 0.9f)
                {
                    op.progress = Math.Min(0.9f, op.progress + 0.3f);
                    continue;
                }
                if (!op.allowSceneActivation) continue;
                _pending.Remove((name, op));
                Load(name);
                op.progress = 1f;
                op.isDone = true;
            }
        }

        private static void Load(string name)
        {
            foreach (var go in Engine.Objects.Where(go => go.transform.parent == null && !go._dontDestroy).ToList())
            {
                Engine.DestroyNow(go);
            }
            _active = name;
            var roots = new List<GameObject>();
            Engine.NoAwake++;
            try
            {
                foreach (var type in _registered.First(s => s.name == name).roots)
                {
                    var go = new GameObject(type.Name);
                    Fill(go.AddComponent(type), go, 0);
                    roots.Add(go);
                }
            }
            finally
            {
                Engine.NoAwake--;
            }
            foreach (var go in roots) Engine.Activate(go);
            Debug.Log("SceneManager: scene '" + name + "' loaded");
            foreach (var handler in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
            {
                try
                {
                    ((UnityAction<Scene, LoadSceneMode>)handler)(new Scene(name), LoadSceneMode.Single);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
        }

        // Gives each empty serialized GameObject/Component reference a blank object of that type, as a scene would hold it.
        internal static void Fill(object target, GameObject owner, int depth)
        {
            if (depth > 6) return;
            foreach (var f in Serializer.Fields(target.GetType()))
            {
                var t = f.FieldType;
                var value = f.GetValue(target);
                if (value is Object o && o != null) continue;
                if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && depth < 6)
                {
                    var child = new GameObject(f.Name);
                    child.transform.SetParent(owner.transform, false);
                    var c = t == typeof(GameObject) ? (Object)child : child.AddComponent(t);
                    f.SetValue(target, c);
                    if (c is Component comp && !(c is Transform)) Fill(comp, child, depth + 1);
                }
                else if (value != null && Serializer.IsSerializable(t))
                {
                    Fill(value, owner, depth + 1);
                }
            }
        }

        internal static void ResetState()
        {
            _registered.Clear();
            _pending.Clear();
            _active = "";
            sceneLoaded = null;
        }
    }
}
