// Stands in for Unity's scenes and prefabs: read from the host's scenes file (host/scenes.txt) and built on load.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static partial class UnityHost
    {
        sealed class Section
        {
            public bool prefab;
            public int index;
            public string name;
            public readonly List<(int depth, string text, int line)> lines = new List<(int, string, int)>();
        }

        static readonly List<Section> sections = new List<Section>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static string scenesFile;

        /// <summary>Reads the scenes file; its scenes and prefabs become available.</summary>
        public static void LoadScenes(string scenesFilePath)
        {
            sections.Clear(); prefabs.Clear();
            scenesFile = scenesFilePath;
            Section cur = null;
            int n = 0;
            foreach (string raw in File.ReadAllLines(scenesFilePath))
            {
                n++;
                string t = raw.TrimEnd();
                if (t.Trim().Length == 0 || t.TrimStart().StartsWith("#")) continue;
                if (t.StartsWith("["))
                {
                    string h = t.Substring(1, t.LastIndexOf(']') - 1).Trim();
                    string[] p = h.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                    cur = new Section();
                    if (p[0] == "scene" && p.Length == 3 && int.TryParse(p[1], out cur.index)) cur.name = p[2];
                    else if (p[0] == "prefab" && p.Length >= 2) { cur.prefab = true; cur.name = h.Substring(6).Trim(); }
                    else throw Error(n, "bad section header " + t);
                    sections.Add(cur);
                    continue;
                }
                if (cur == null) throw Error(n, "object line outside a section");
                cur.lines.Add(((t.Length - t.TrimStart(' ').Length) / 2, t.Trim(), n));
            }
        }

        /// <summary>Builds that scene now, then Awake/OnEnable on its active objects in file order.</summary>
        public static void LoadScene(int index) { BuildScene(index); }

        /// <summary>
        /// Builds the scene's objects at once and leaves every object already live in place,
        /// whereas Unity's single-mode LoadScene loads in the next frame and destroys the current
        /// scene's objects.
        /// </summary>
        static void BuildScene(object level)
        {
            Section s = sections.FirstOrDefault(x => !x.prefab && (level is int i ? x.index == i : x.name == (string)level));
            if (s == null) throw new ArgumentException("Level '" + level + "' is not in the scenes file");
            foreach (GameObject go in Build(s, false))
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.comps.ToArray()) Wake(c);
        }

        /// <summary>The template of that prefab (built once, not live), null if there is none.</summary>
        internal static GameObject Prefab(string name)
        {
            if (prefabs.TryGetValue(name, out GameObject go) && !go.destroyed) return go;
            Section s = sections.FirstOrDefault(x => x.prefab && x.name == name);
            if (s == null) return null;
            return prefabs[name] = Build(s, true)[0];
        }

        static List<GameObject> Build(Section s, bool template)
        {
            var objs = new List<GameObject>();
            var path = new List<GameObject>();
            var fields = new List<(Component c, List<string> items, int line)>();
            foreach ((int depth, string text, int line) in s.lines)
            {
                try
                {
                    int sep = text.IndexOf(" : ");
                    string name = (sep < 0 ? text : text.Substring(0, sep)).Trim();
                    bool inactive = name.StartsWith("!");
                    var go = new GameObject(inactive ? name.Substring(1).Trim() : name, template);
                    go.m_active = !inactive;
                    if (depth > path.Count) throw new FormatException("indented too deep");
                    if (depth > 0) go.transform.Attach(path[depth - 1].transform);
                    path.RemoveRange(depth, path.Count - depth);
                    path.Add(go);
                    objs.Add(go);
                    if (sep < 0) continue;
                    foreach (string comp in Split(text.Substring(sep + 3), ';'))
                    {
                        List<string> items = Split(comp, ' ');
                        if (items.Count == 0) continue;
                        Type type = FindType(items[0]) ?? throw new FormatException("no component type " + items[0]);
                        Component c = type == typeof(Transform) ? go.transform : go.Attach(type);
                        fields.Add((c, items.Skip(1).ToList(), line));
                    }
                }
                catch (Exception e) when (!(e is InvalidDataException)) { throw Error(line, e.Message); }
            }
            foreach ((Component c, List<string> items, int line) in fields)
                foreach (string item in items)
                {
                    try
                    {
                        int eq = item.IndexOf('=');
                        if (eq < 0) throw new FormatException("expected field=value, got " + item);
                        SetMember(c, item.Substring(0, eq), item.Substring(eq + 1), objs);
                    }
                    catch (Exception e) { throw Error(line, (e.InnerException ?? e).Message); }
                }
            return objs;
        }

        static void SetMember(Component c, string member, string raw, List<GameObject> objs)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(member, all);
                if (f != null) { f.SetValue(c, Value(raw, f.FieldType, objs)); return; }
                PropertyInfo p = t.GetProperty(member, all);
                if (p != null && p.CanWrite) { p.SetValue(c, Value(raw, p.PropertyType, objs)); return; }
            }
            throw new FormatException("no field or settable property " + member + " on " + c.GetType().Name);
        }

        static object Value(string raw, Type type, List<GameObject> objs)
        {
            if (raw.StartsWith("@"))
            {
                string path = Unquote(raw.Substring(1));
                string[] parts = path.Split('/');
                GameObject go = null;
                foreach (GameObject r in objs)
                {
                    if (!(r.transform.parentT is null) || r.name != parts[0]) continue;
                    Transform t = parts.Length == 1 ? r.transform : r.transform.Find(string.Join("/", parts.Skip(1)));
                    if (!(t is null)) { go = t.gameObject; break; }
                }
                if (go is null) throw new FormatException("no object " + path);
                if (type.IsAssignableFrom(typeof(GameObject))) return go;
                return go.GetComponent(type) ?? throw new FormatException("no " + type.Name + " on " + path);
            }
            string s = Unquote(raw);
            if (type == typeof(string)) return s;
            if (type.IsEnum) return Enum.Parse(type, s);
            if (type == typeof(bool)) return bool.Parse(s);
            if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color))
            {
                float[] v = s.Trim('(', ')').Split(',').Select(x => float.Parse(x.Trim(), CultureInfo.InvariantCulture)).ToArray();
                if (type == typeof(Vector2)) return new Vector2(v[0], v[1]);
                if (type == typeof(Vector3)) return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0f);
                return new Color(v[0], v[1], v[2], v.Length > 3 ? v[3] : 1f);
            }
            return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
        }

        /// <summary>Splits at sep outside double quotes and parentheses; quoted parts are kept as written.</summary>
        static List<string> Split(string s, char sep)
        {
            var parts = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false;
            int depth = 0;
            for (int i = 0; i < s.Length; i++)
            {
                char ch = s[i];
                if (quoted)
                {
                    sb.Append(ch);
                    if (ch == '\\' && i + 1 < s.Length) sb.Append(s[++i]);
                    else if (ch == '"') quoted = false;
                    continue;
                }
                if (ch == '"') quoted = true;
                else if (ch == '(') depth++;
                else if (ch == ')') depth--;
                else if (depth == 0 && (ch == sep || (sep == ' ' && char.IsWhiteSpace(ch))))
                {
                    if (sb.ToString().Trim().Length > 0) parts.Add(sb.ToString().Trim());
                    sb.Clear();
                    continue;
                }
                sb.Append(ch);
            }
            if (sb.ToString().Trim().Length > 0) parts.Add(sb.ToString().Trim());
            return parts;
        }

        /// <summary>A value in double quotes, with \" and \\ unescaped; anything else as it is.</summary>
        static string Unquote(string s)
        {
            if (s.Length < 2 || s[0] != '"' || s[s.Length - 1] != '"') return s;
            var sb = new StringBuilder();
            for (int i = 1; i < s.Length - 1; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length - 1) i++;
                sb.Append(s[i]);
            }
            return sb.ToString();
        }

        static InvalidDataException Error(int line, string message)
        {
            return new InvalidDataException(scenesFile + ":" + line + ": " + message);
        }
    }
}
