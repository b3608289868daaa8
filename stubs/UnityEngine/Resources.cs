// Stand-in for UnityEngine.Resources: a prefab is a view file, a TextAsset is Resources/<path>.xml or .txt, and missing art is a blank texture.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A view file (Resources/&lt;path&gt;.prefab) has one component type a line for its root object,
    /// "field = path" for a script field holding another prefab, "field = child" for one holding the
    /// component of the view's child of that name (in place of a blank object of its own), or
    /// "[child/]field = N [Type...]" for an array field of N blank objects carrying its element type and those types.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();

        /// <summary>The folder holding the game's Resources, copied beside the built program.</summary>
        public static string RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void ClearCache() { _prefabs.Clear(); }

        public static Object Load(string path)
        {
            return LoadPrefab(path) ?? (Object)LoadText(path) ?? new Texture2D(1, 1) { name = Path.GetFileName(path) };
        }

        public static Object Load(string path, Type type)
        {
            if (type == typeof(GameObject))
                return LoadPrefab(path);
            if (type == typeof(TextAsset))
                return LoadText(path);
            if (typeof(Texture).IsAssignableFrom(type))
                return new Texture2D(1, 1) { name = Path.GetFileName(path) };
            Object found = Load(path);
            return type.IsInstanceOfType(found) ? found : null;
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

        private static TextAsset LoadText(string path)
        {
            foreach (string ext in new[] { ".xml", ".txt", ".json", ".bytes" })
            {
                string file = Path.Combine(RootPath, path + ext);
                if (File.Exists(file))
                    return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }

        private static GameObject LoadPrefab(string path)
        {
            GameObject cached;
            if (_prefabs.TryGetValue(path, out cached) && cached != null)
                return cached;
            string file = Path.Combine(RootPath, path + ".prefab");
            if (!File.Exists(file))
                return null;
            bool building = Host.BuildingAsset;
            Host.BuildingAsset = true;
            try
            {
                var go = new GameObject(Path.GetFileName(path));
                var references = new List<string[]>();
                foreach (string line in File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
                {
                    if (line.Contains("="))
                    {
                        references.Add(line.Split('=').Select(p => p.Trim()).ToArray());
                        continue;
                    }
                    Type type = FindType(line);
                    if (type == null)
                        throw new InvalidOperationException("View " + path + " names an unknown component " + line);
                    go.AddComponent(type);
                }
                Wiring.Wire(go);
                foreach (string[] r in references)
                {
                    string[] values = r[1].Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    int count;
                    if (int.TryParse(values[0], out count))
                        Wiring.FillArray(go, r[0], count, values.Skip(1).Select(FindType).ToArray());
                    else if (go.transform.Find(r[1]) != null)
                        Wiring.Share(go, r[0], go.transform.Find(r[1]).gameObject);
                    else
                        SetReference(go, r[0], LoadPrefab(r[1]), path);
                }
                _prefabs[path] = go;
                return go;
            }
            finally
            {
                Host.BuildingAsset = building;
            }
        }

        // A "field = path" line: the root's script field that holds another prefab.
        private static void SetReference(GameObject go, string field, GameObject prefab, string path)
        {
            foreach (Component c in go._components)
            {
                System.Reflection.FieldInfo f = Wiring.ScriptFields(c.GetType()).FirstOrDefault(x => x.Name == field);
                if (f != null && prefab != null)
                {
                    f.SetValue(c, prefab);
                    return;
                }
            }
            throw new InvalidOperationException("View " + path + " cannot set " + field);
        }

        internal static Type FindType(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(name, false))
                .FirstOrDefault(t => t != null && typeof(Component).IsAssignableFrom(t));
        }
    }
}
