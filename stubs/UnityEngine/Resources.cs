// Stand-in for the Unity engine (UnityEngine): Resources, assets, AsyncOperation, Application; plain state.
// Resources.Load reads AppContext.BaseDirectory/Resources/<path>.<any extension>: a TextAsset from a text file
// (.json/.txt), a GameObject prefab from <name>.prefab whose lines name the component types it carries (full type
// names; serialized references filled as in a scene), any other asset type (Sprite, AudioClip...) as a blank asset when a file
// of that name exists. A missing asset is null. A prefab is a template: not live, no Awake, until Instantiate copies it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<(string, Type), Object> _cache = new Dictionary<(string, Type), Object>();
        internal static int LoadingAsset;

        public static T Load<T>(string path) where T : Object
        {
            var dir = Folder(Path.GetDirectoryName(path));
            var name = Path.GetFileName(path);
            if (dir == null) return null;
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f).Equals(name, StringComparison.OrdinalIgnoreCase))
                .Select(f => FromFile(f, typeof(T)) as T).FirstOrDefault(o => o != null);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Folder(path);
            if (dir == null) return new T[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => FromFile(f, typeof(T)) as T).Where(o => o != null).ToArray();
        }

        /// <summary>
        /// Returns an operation that is already done with progress 1 and frees nothing, whereas
        /// Unity's unloads unused assets over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { progress = 1f, isDone = true };

        internal static void ResetState() => _cache.Clear();

        // Resource paths ignore case, as in Unity.
        private static string Folder(string path)
        {
            var dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            foreach (var part in (path ?? "").Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (!Directory.Exists(dir)) return null;
                dir = Directory.GetDirectories(dir).FirstOrDefault(d => Path.GetFileName(d).Equals(part, StringComparison.OrdinalIgnoreCase));
                if (dir == null) return null;
            }
            return Directory.Exists(dir) ? dir : null;
        }

        private static Object FromFile(string file, Type type)
        {
            var key = (file, type);
            if (_cache.TryGetValue(key, out var cached) && cached != null) return cached;
            var name = Path.GetFileNameWithoutExtension(file);
            var ext = Path.GetExtension(file).ToLowerInvariant();
            Object asset = null;
            if (ext == ".prefab")
            {
                // Only a GameObject request gets a prefab here. Unity's Resources.Load with a
                // Component type returns that component from the prefab's root, but this stub
                // gives null.
                if (type.IsAssignableFrom(typeof(GameObject))) asset = Prefab(file, name);
            }
            else if (type.IsAssignableFrom(typeof(TextAsset)) && (ext == ".json" || ext == ".txt"))
            {
                asset = new TextAsset(File.ReadAllBytes(file)) { name = name };
            }
            else if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Object) && type != typeof(GameObject)
                && !typeof(Component).IsAssignableFrom(type) && type != typeof(TextAsset))
            {
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
            }
            return _cache[key] = asset;
        }

        private static GameObject Prefab(string file, string name)
        {
            LoadingAsset++;
            try
            {
                var go = new GameObject(name);
                foreach (var line in File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
                {
                    var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(line)).FirstOrDefault(t => t != null);
                    if (type == null) Debug.LogWarning("The referenced script (" + line + ") on prefab " + name + " is missing!");
                    else if (go.GetComponent(type)?.GetType() != type) SceneManager.Fill(go.AddComponent(type), go, 0);
                }
                return go;
            }
            finally
            {
                LoadingAsset--;
            }
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        public TextAsset(string text)
        {
            _bytes = Encoding.UTF8.GetBytes(text);
        }

        internal TextAsset(byte[] bytes)
        {
            _bytes = bytes;
        }

        public string text => new StreamReader(new MemoryStream(_bytes), Encoding.UTF8, true).ReadToEnd();
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        /// <summary>
        /// This stub stores nothing, while Unity's Material keeps the color for the named shader
        /// property.
        /// </summary>
        public void SetColor(string name, Color value)
        {
        }
    }

    public class AsyncOperation
    {
        internal bool _async;

        public bool isDone { get; internal set; }

        public float progress { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;
    }

    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public sealed class CrashReport
    {
        /// <summary>
        /// Always empty in this stub, whereas Unity lists crash reports kept from earlier runs on
        /// platforms that record them.
        /// </summary>
        public static CrashReport[] reports => new CrashReport[0];

        public DateTime time { get; }

        public string text { get; }

        public void Remove()
        {
        }
    }

    public static class Application
    {
        public static event LogCallback logMessageReceived;

        internal static void Raise(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);
    }
}
