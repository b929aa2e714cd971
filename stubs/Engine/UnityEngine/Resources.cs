// Stand-in for UnityEngine's Resources: files under Application.dataPath/Resources load as TextAssets; prefabs and art with no file load as blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;

        internal ResourceRequest(Object asset) : base(() => true)
        {
            m_Asset = asset;
        }

        public Object asset
        {
            get { return m_Asset; }
        }
    }

    public static class Resources
    {
        // Placeholder assets, so that loading a path twice answers the same object, as Unity does.
        private static readonly Dictionary<string, Object> s_Placeholders = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
            {
                return null;
            }
            path = path.Replace('\\', '/').Trim('/');
            string file = FindFile(path);
            if (file != null && (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(TextAsset)))
            {
                return new TextAsset(LastSegment(path), File.ReadAllBytes(file));
            }
            if (systemTypeInstance == typeof(TextAsset))
            {
                return null;
            }
            // A path with no file still answers a blank GameObject here, cached per path, and the
            // lines below answer its component or a new asset, unlike Unity, which returns null
            // when no asset exists at the path.
            if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject))
            {
                return PlaceholderPrefab(path);
            }
            if (typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                return PlaceholderPrefab(path).GetComponent(systemTypeInstance);
            }
            if (typeof(Object).IsAssignableFrom(systemTypeInstance) && !systemTypeInstance.IsAbstract)
            {
                return PlaceholderAsset(path, systemTypeInstance);
            }
            return null;
        }

        public static ResourceRequest LoadAsync(string path)
        {
            return LoadAsync(path, typeof(Object));
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return LoadAsync(path, typeof(T));
        }

        // The asset is ready at the start of the next frame.
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            return new ResourceRequest(Load(path, type));
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which frees the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Unloads nothing here and is already done, unlike Unity, which frees every asset that
            // is no longer used.
            return new AsyncOperation(() => true);
        }

        internal static void ClearCache()
        {
            s_Placeholders.Clear();
        }

        // ---- helpers ----

        private static string LastSegment(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash < 0 ? path : path.Substring(slash + 1);
        }

        // The file at Resources/path, with the extension given or any extension.
        private static string FindFile(string path)
        {
            string full = Path.Combine(Application.dataPath, "Resources", path);
            if (File.Exists(full))
            {
                return full;
            }
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string stem = Path.GetFileName(full);
            foreach (string candidate in Directory.GetFiles(dir, stem + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(candidate) == stem && !candidate.EndsWith(".meta", StringComparison.Ordinal))
                {
                    return candidate;
                }
            }
            return null;
        }

        private static GameObject PlaceholderPrefab(string path)
        {
            string key = "GameObject:" + path;
            Object cached;
            if (s_Placeholders.TryGetValue(key, out cached) && cached)
            {
                return (GameObject)cached;
            }
            GameObject prefab = new GameObject(LastSegment(path), true);
            prefab.m_IsAsset = true;
            prefab.m_Placeholder = true;
            s_Placeholders[key] = prefab;
            return prefab;
        }

        private static Object PlaceholderAsset(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            Object cached;
            if (s_Placeholders.TryGetValue(key, out cached) && cached)
            {
                return cached;
            }
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = LastSegment(path);
            s_Placeholders[key] = asset;
            return asset;
        }
    }
}
