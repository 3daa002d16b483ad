// Stand-in for the Unity engine's serialization: Instantiate clones a hierarchy and its serialized
// fields, remapping references inside the clone; the prefab reader builds an asset tree from the
// plain text prefab files in Resources/Prefabs; the blank filler gives a serialized reference field
// that a scene or prefab leaves empty a blank object named after the field.
//
// Prefab file: one object a line, indented two spaces a level: "Name: Component, Component"
// (add " inactive" after the name for an inactive object, " asset" for an object that is a prefab
// of its own that the fields refer to, outside the instantiated tree, " at x,y" for its local
// position). A line
// "Component.field = value" under an object sets a field of that object's component. Values: numbers, true/false, "text", "x,y" for a
// vector, @path (an object of this prefab by the path of names from the root; "@" is the root; the
// field's type picks the component), [n] (an array or list of n blank elements), [@a, @b] (an array
// of references), and for a UnityEvent: "@path Component.Method [argument]", several joined by ";".
// "null" leaves a field empty on purpose (the game's code sets it); "Component.* = null" leaves all
// of that component's reference fields so. The blank filler passes over fields set in the file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Prefabs
    {
        static readonly Assembly engine = typeof(Object).Assembly;
        // Fields a prefab file set itself, by component ("*" for all of them): no blank goes there.
        internal static readonly HashSet<(Component, string)> Kept = new HashSet<(Component, string)>();

        internal static Object Clone(Object original, Transform parent)
        {
            var srcRoot = original is GameObject g ? g : ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            Engine.Loading++;
            GameObject root;
            try { root = CloneTree(srcRoot, map); }
            finally { Engine.Loading--; }
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            root.name = srcRoot.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, false);
            Engine.Spawn(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name) { layer = src.layer, tag = src.tag };
            dst.activeSelfValue = src.activeSelfValue;
            map[src] = dst;
            var st = src.transform;
            var dt = (RectTransform)dst.transform;
            map[st] = dt;
            dt.localPositionValue = st.localPositionValue;
            dt.localRotationValue = st.localRotationValue;
            dt.localScaleValue = st.localScaleValue;
            if (st is RectTransform sr) { dt.sizeDeltaValue = sr.sizeDeltaValue; dt.pivot = sr.pivot; dt.anchorMin = sr.anchorMin; dt.anchorMax = sr.anchorMax; }
            foreach (var c in src.components.Skip(1).Where(c => !c.destroyed))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = dst;
                if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
                dst.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in st.children)
            {
                var cc = CloneTree(child.gameObject, map);
                cc.transform.parentValue = dt;
                dt.children.Add(cc.transform);
            }
            return dst;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (t.Assembly == engine ? !typeof(Delegate).IsAssignableFrom(f.FieldType) : (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))
                        yield return f;
                }
        }

        static bool Serializable(Type t)
        {
            // The engine keeps no array or list of arrays or lists.
            if (t.IsArray) return !IsCollection(t.GetElementType()) && Serializable(t.GetElementType());
            if (IsCollection(t)) return !IsCollection(t.GetGenericArguments()[0]) && Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.IsValueType && t.Assembly == engine || t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t);
        }

        static bool IsCollection(Type t) => t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(src.GetType()))
                f.SetValue(dst, Copy(f.GetValue(src), map));
        }

        static object Copy(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map), i);
                    return arr;
                case IList l:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) list.Add(Copy(e, map));
                    return list;
            }
            var t = v.GetType();
            if (t.IsValueType) return v;
            var copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, copy, map);
            return copy;
        }

        /// <summary>
        /// Fills the empty serialized reference fields of the game's components under root, and
        /// of the blank objects that this adds, a few levels deep.
        /// </summary>
        internal static void FillBlanks(GameObject root)
        {
            var done = new HashSet<Component>();
            for (int level = 0; level < 4; level++)
            {
                var todo = root.Tree().SelectMany(g => g.components).Where(c => c.GetType().Assembly != engine && done.Add(c)).ToList();
                if (todo.Count == 0) return;
                foreach (var c in todo) FillBlanks(c);
            }
        }

        static void FillBlanks(Component c)
        {
            var go = c.gameObject;
            if (Kept.Contains((c, "*"))) return;
            foreach (var f in SerializedFields(c.GetType()))
            {
                var v = f.GetValue(c);
                if (Kept.Contains((c, f.Name)) && !(v is IList)) continue;
                if (IsCollection(f.FieldType))
                {
                    var et = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
                    var a = (IList)v ?? (IList)(f.FieldType.IsArray ? Array.CreateInstance(et, 0) : Activator.CreateInstance(f.FieldType));
                    for (int i = 0; i < a.Count; i++)
                        if (a[i] == null || a[i] is Object o && !o) a[i] = Blank(et, f.Name + i, go);
                    f.SetValue(c, a);
                }
                else if (v == null || v is Object o && !o)
                {
                    if (f.FieldType == typeof(string)) f.SetValue(c, "");
                    else if (typeof(UnityEventBase).IsAssignableFrom(f.FieldType)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
                    else f.SetValue(c, Blank(f.FieldType, f.Name, go));
                }
            }
        }

        static object Blank(Type type, string name, GameObject owner)
        {
            if (Resources.Blank(type, name) is Object art) return art;
            if (type != typeof(GameObject) && !(typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)) return null;
            Engine.Loading++;
            var go = new GameObject(name);
            Engine.Loading--;
            go.transform.SetParent(owner.transform, false);
            if (type == typeof(GameObject)) return go;
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
            // A blank button keeps the image it shows, as the editor makes one.
            if (typeof(UI.Selectable).IsAssignableFrom(type)) go.components.Add(new UI.Image { gameObject = go });
            var comp = (Component)Activator.CreateInstance(type, true);
            comp.gameObject = go;
            go.components.Add(comp);
            return comp;
        }
    }

    internal static class PrefabReader
    {
        /// <summary>Reads a prefab file into an asset tree (not in the scene) and fills its blanks.</summary>
        internal static GameObject Read(string[] lines, string name)
        {
            Engine.Loading++;
            try
            {
                var stack = new List<GameObject>();
                var fields = new List<(GameObject go, string line)>();
                assets.Clear();
                GameObject root = null;
                foreach (var raw in lines)
                {
                    if (raw.Trim().Length == 0 || raw.TrimStart().StartsWith("#")) continue;
                    int depth = (raw.Length - raw.TrimStart().Length) / 2;
                    var line = raw.Trim();
                    if (IsField(line)) { fields.Add((stack[depth - 1], line)); continue; }
                    var parts = line.Split(new[] { ':' }, 2);
                    var head = parts[0].Trim().Split(' ');
                    var go = new GameObject(head[0]);
                    if (head.Contains("inactive")) go.activeSelfValue = false;
                    if (head.Contains("at")) go.transform.localPositionValue = (Vector3)Parse(null, typeof(Vector3), head[Array.IndexOf(head, "at") + 1]);
                    if (parts.Length > 1)
                        foreach (var typeName in parts[1].Split(',').Select(s => s.Trim()).Where(s => s.Length > 0))
                        {
                            var c = (Component)Activator.CreateInstance(FindType(typeName), true);
                            c.gameObject = go;
                            go.components.Add(c);
                        }
                    if (depth == 0) root = go;
                    else if (head.Contains("asset")) assets[PathOf(stack.Take(depth).Skip(1).Append(go))] = go;
                    else go.transform.SetParent(stack[depth - 1].transform, false);
                    if (stack.Count > depth) stack.RemoveRange(depth, stack.Count - depth);
                    stack.Add(go);
                }
                foreach (var (go, line) in fields) SetField(root, go, line);
                Prefabs.FillBlanks(root);
                foreach (var asset in assets.Values) Prefabs.FillBlanks(asset);
                return root;
            }
            finally { Engine.Loading--; }
        }

        static bool IsField(string line) => line.Contains(" = ") && line.IndexOf('.') < line.IndexOf(" = ") && !line.StartsWith("@");

        internal static Type FindType(string name)
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = asm.GetTypes().FirstOrDefault(x => x.Name == name || x.FullName == name);
                if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
            }
            throw new UnityException("prefab names an unknown component: " + name);
        }

        internal static void SetField(GameObject root, GameObject go, string line)
        {
            var eq = line.IndexOf(" = ");
            var target = line.Substring(0, eq).Trim();
            var value = line.Substring(eq + 3).Trim();
            var dot = target.IndexOf('.');
            var comp = go.components.First(c => c.GetType().Name == target.Substring(0, dot));
            var fieldName = target.Substring(dot + 1);
            Prefabs.Kept.Add((comp, fieldName));
            if (fieldName == "*") return;
            var f = Prefabs.SerializedFields(comp.GetType()).FirstOrDefault(x => x.Name == fieldName)
                ?? throw new UnityException("prefab names an unknown field: " + target);
            f.SetValue(comp, Parse(root, f.FieldType, value));
        }

        static object Parse(GameObject root, Type type, string value)
        {
            if (typeof(UnityEventBase).IsAssignableFrom(type))
            {
                var ev = (UnityEventBase)Activator.CreateInstance(type);
                foreach (var call in value.Split(';').Select(s => s.Trim().Split(' ')))
                {
                    var m = call[1].Split('.');
                    ev.persistentCalls.Add(new PersistentCall { target = Resolve(root, call[0], FindType(m[0])), methodName = m[1], argument = call.Length > 2 ? call[2] : null });
                }
                return ev;
            }
            if (value.StartsWith("["))
            {
                var inner = value.Trim('[', ']').Trim();
                var et = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = int.TryParse(inner, out var n) ? new object[n] : inner.Split(',').Select(s => Parse(root, et, s.Trim())).ToArray();
                var arr = Array.CreateInstance(et, items.Length);
                for (int i = 0; i < items.Length; i++) arr.SetValue(items[i], i);
                if (type.IsArray) return arr;
                var list = (IList)Activator.CreateInstance(type);
                foreach (var i in arr) list.Add(i);
                return list;
            }
            if (value == "null") return null;
            if (value.StartsWith("@")) return Resolve(root, value, type);
            if (type == typeof(string)) return value.Trim('"');
            if (type == typeof(bool)) return value == "true";
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type == typeof(Vector2) || type == typeof(Vector3))
            {
                var p = value.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                var v = new Vector3(p[0], p[1], p.Length > 2 ? p[2] : 0);
                return type == typeof(Vector2) ? (object)(Vector2)v : v;
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        // The objects marked asset in the file being read, by their path from the root.
        static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();

        static string PathOf(IEnumerable<GameObject> chain) => string.Join("/", chain.Select(g => g.name));

        static Object Resolve(GameObject root, string reference, Type type)
        {
            var path = reference.Substring(1).Trim('/');
            var asset = assets.Keys.FirstOrDefault(k => path == k || path.StartsWith(k + "/"));
            var t = asset != null ? (path == asset ? assets[asset].transform : assets[asset].transform.Find(path.Substring(asset.Length + 1)))
                : path.Length == 0 ? root.transform : root.transform.Find(path);
            if (t == null) throw new UnityException("prefab path not found: " + reference);
            if (type == typeof(GameObject)) return t.gameObject;
            return t.gameObject.GetComponent(type) ?? throw new UnityException("no " + type.Name + " at " + reference);
        }
    }
}
