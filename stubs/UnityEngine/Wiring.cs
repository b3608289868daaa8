// Stand-in for the references a Unity scene or prefab holds: a null serialized field gets a blank child named after it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Every serialized field of a component or GameObject type left null gets a blank child object named
    /// after the field, carrying that component (or the object a scene made itself below it under that name,
    /// carrying it).
    /// </summary>
    internal static class Wiring
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static bool IsEngineType(Type t) { return t.Assembly == typeof(Host).Assembly; }

        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))
                && (f.IsPublic || f.IsDefined(typeof(SerializeField)));
        }

        /// <summary>The instance fields a script declares, from its own class up to (not into) the engine's classes.</summary>
        internal static IEnumerable<FieldInfo> ScriptFields(Type type)
        {
            for (Type t = type; t != null && !IsEngineType(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Flags))
                    yield return f;
        }

        internal static void Wire(GameObject root)
        {
            Wire(root, null);
        }

        /// <summary>Wires a root; the objects a scene made itself (or null) are used before new ones.</summary>
        internal static void Wire(GameObject root, ICollection<GameObject> made)
        {
            Wire(root, new HashSet<Type>(root._components.Select(c => c.GetType())), made);
        }

        private static void Wire(GameObject go, HashSet<Type> path, ICollection<GameObject> made)
        {
            foreach (Component c in go._components.ToArray())
            {
                foreach (FieldInfo f in ScriptFields(c.GetType()).Where(IsSerialized))
                {
                    Type ft = f.FieldType;
                    object v = f.GetValue(c);
                    if (v != null && !(v is Object o && o == null))
                        continue;
                    if (ft == typeof(string))
                        f.SetValue(c, string.Empty);
                    else if (ft.IsArray)
                        f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                        f.SetValue(c, Activator.CreateInstance(ft));
                    else if (ft == typeof(GameObject))
                        f.SetValue(c, Made(made, go, f.Name, ft) ?? NewChild(go, f.Name));
                    else if (typeof(Component).IsAssignableFrom(ft) && Made(made, go, f.Name, ft) != null)
                        f.SetValue(c, Made(made, go, f.Name, ft).GetComponent(ft));
                    else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && !path.Contains(ft)
                        && ft != typeof(Component) && ft != typeof(Behaviour) && ft != typeof(MonoBehaviour))
                    {
                        // Unity never creates an object for an unset reference field; the field
                        // stays null. Here it gets a new blank child carrying the field's type,
                        // and that child is wired in turn. The path set keeps a type from being
                        // created again below itself.
                        GameObject child = NewChild(go, f.Name);
                        f.SetValue(c, ft == typeof(Transform) ? child.transform : child.AddComponent(ft));
                        Wire(child, new HashSet<Type>(path) { ft }, made);
                    }
                }
            }
        }

        /// <summary>
        /// A view's array field ("child/field" below the root, or the root's "field"): count blank objects
        /// named field[i] carrying the element type and the extra types, each wired.
        /// </summary>
        internal static void FillArray(GameObject root, string path, int count, Type[] extras)
        {
            int slash = path.LastIndexOf('/');
            GameObject owner = slash < 0 ? root : root.transform.Find(path.Substring(0, slash)).gameObject;
            string name = path.Substring(slash + 1);
            foreach (Component c in owner._components)
            {
                FieldInfo f = ScriptFields(c.GetType()).FirstOrDefault(x => x.Name == name && x.FieldType.IsArray);
                if (f == null)
                    continue;
                Type et = f.FieldType.GetElementType();
                Array items = Array.CreateInstance(et, count);
                for (int i = 0; i < count; i++)
                {
                    GameObject child = NewChild(owner, name + "[" + i + "]");
                    items.SetValue(et == typeof(GameObject) ? child : et == typeof(Transform) ? child.transform : (object)child.AddComponent(et), i);
                    foreach (Type extra in extras)
                        child.AddComponent(extra);
                    Wire(child, new HashSet<Type> { et }, null);
                }
                f.SetValue(c, items);
                return;
            }
            throw new InvalidOperationException("No array field " + path);
        }

        /// <summary>A view's "field = child" line: the root's field holds the child's component of its type (the child
        /// carries it), and the blank object the field was given goes.</summary>
        internal static void Share(GameObject root, string field, GameObject child)
        {
            foreach (Component c in root._components)
            {
                FieldInfo f = ScriptFields(c.GetType()).FirstOrDefault(x => x.Name == field);
                if (f == null)
                    continue;
                Host.DestroyNow(((Component)f.GetValue(c)).gameObject);
                f.SetValue(c, child.GetComponent(f.FieldType) ?? child.AddComponent(f.FieldType));
                return;
            }
            throw new InvalidOperationException("No field " + field);
        }

        // An object the scene made below go, named after the field and carrying its component.
        private static GameObject Made(ICollection<GameObject> made, GameObject go, string name, Type type)
        {
            if (made == null)
                return null;
            return made.FirstOrDefault(g => g != go && g.name == name && Below(g.transform, go.transform)
                && (type == typeof(GameObject) || g.GetComponent(type) != null));
        }

        private static bool Below(Transform t, Transform parent)
        {
            for (; t != null; t = t.parent)
                if (t == parent)
                    return true;
            return false;
        }

        private static GameObject NewChild(GameObject parent, string name)
        {
            var child = new GameObject(name);
            child.layer = parent.layer;
            child.transform.SetParent(parent.transform, false);
            return child;
        }
    }

    internal static class Instantiation
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Deep-copies a hierarchy with its components, pointing references inside it at the copies, then wakes it.</summary>
        internal static GameObject Clone(GameObject source)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone;
            bool asset = Host.BuildingAsset;
            Host.BuildingAsset = false;
            Host.Suspend();
            try
            {
                clone = CloneTree(source, null, map);
                clone.name = source.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component c)
                        CopyFields(c, (Component)pair.Value, map);
            }
            finally
            {
                Host.Resume();
                Host.BuildingAsset = asset;
            }
            Host.AwakeTree(clone);
            return clone;
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            go._activeSelf = source._activeSelf;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            if (parent != null)
                go.transform.SetParent(parent, false);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source._components)
            {
                if (c is Transform || c == null)
                    continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy._gameObject = go;
                go._components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform)
                CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        private static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            if (source is Behaviour b)
                ((Behaviour)target).enabled = b.enabled;
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = Wiring.IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsStatic || f.IsLiteral || (!engine && !Wiring.IsSerialized(f)))
                        continue;
                    f.SetValue(target, Map(f.GetValue(source), map));
                }
            }
        }

        private static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : value;
            }
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Map(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Map(item, map));
                return copy;
            }
            // Other reference values, such as instances of a plain serializable class, are shared
            // by the source and the copy here. Unity's Instantiate gives the copy its own
            // instances.
            return value;
        }
    }
}
