// The Main scene, built in code as the Unity scene would hold it. This file has the builder's tools and
// the order of the parts; each part of the scene is a file of its own (Scene*.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class MainScene
{
    static readonly List<GameObject> prefabs = new List<GameObject>();
    static readonly Dictionary<string, Object> placeholders = new Dictionary<string, Object>();

    public static void Build(string scene)
    {
        prefabs.Clear();
        foreach (var part in typeof(MainScene).GetMethods(BindingFlags.Static | BindingFlags.NonPublic)
                     .Where(m => m.Name.StartsWith("Part_")).OrderBy(m => m.Name))
            part.Invoke(null, null);
        Wire();
    }

    /// <summary>The object at the path of names from a root down, made with any missing object on the way.</summary>
    public static GameObject Obj(string path, params Type[] components)
    {
        var parts = path.Split('/');
        var root = Engine.Roots().FirstOrDefault(r => r.name == parts[0]) ?? new GameObject(parts[0]);
        return Under(root, string.Join("/", parts.Skip(1)), components);
    }

    /// <summary>The object at the path below a given object (a prefab's, say), made when missing.</summary>
    public static GameObject Under(GameObject root, string path, params Type[] components)
    {
        var t = root.transform;
        foreach (var name in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
        {
            var next = Player.Child(t, name, 0);
            if (next == null) { next = new GameObject(name).transform; next.SetParent(t, false); }
            t = next;
        }
        foreach (var c in components) if (t.gameObject.GetComponent(c) == null) t.gameObject.AddComponent(c);
        return t.gameObject;
    }

    public static T Add<T>(string path) where T : Component { return Get<T>(Obj(path)); }
    public static T Get<T>(GameObject go) where T : Component { return go.GetComponent<T>() ?? go.AddComponent<T>(); }

    /// <summary>A canvas that takes the pointer, drawn in the given order.</summary>
    public static Canvas Canvas(string path, int order = 0)
    {
        var c = Add<Canvas>(path);
        c.sortingOrder = order;
        Get<GraphicRaycaster>(c.gameObject);
        Stretch(c.gameObject);
        return c;
    }

    /// <summary>Stretched over its whole parent, as a full-screen panel.</summary>
    public static GameObject Stretch(GameObject go)
    {
        var rt = (RectTransform)go.transform;
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        return go;
    }

    /// <summary>A prefab asset: built like a scene object, then taken out of the scene.</summary>
    public static GameObject Prefab(string name, Action<GameObject> build)
    {
        var go = new GameObject(name);
        build(go);
        prefabs.Add(go);
        return Engine.Prefab(go);
    }

    /// <summary>A button in the scene that calls a public method with fixed arguments.</summary>
    public static Button OnClick(string path, Object target, string method, params object[] args)
    {
        var b = Add<Button>(path);
        Get<Image>(b.gameObject);
        b.onClick.AddPersistent(target, method, args);
        return b;
    }

    /// <summary>Sets a serialized field, public or private, by name.</summary>
    public static void Set(object component, string field, object value)
    {
        Field(component.GetType(), field).SetValue(component, value);
    }

    static FieldInfo Field(Type t, string name)
    {
        for (; t != null; t = t.BaseType)
        {
            var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) return f;
        }
        throw new MissingFieldException(name);
    }

    /// <summary>Fills each serialized reference that the scene left unassigned: a project type gets the
    /// scene's one instance of it; an engine type an object of that type named after the field (a child
    /// of the component's object); sounds, pictures and mixers a blank placeholder with the field's name.
    /// Elements of arrays that the scene sized are filled the same way. Only the fields the component's own
    /// class declares: those of a project base class stay unassigned, as in an inspector left alone.</summary>
    static void Wire()
    {
        var scene = Engine.SceneObjects().ToList();
        foreach (var go in scene.Concat(prefabs.SelectMany(p => p.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject)).ToList())
        {
            bool inPrefab = !scene.Contains(go);
            foreach (var c in go.GetComponents<MonoBehaviour>())
            {
                if (c.GetType().Assembly.GetName().Name != "Assembly-CSharp") continue;
                var t = c.GetType();
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                    if (f.FieldType.IsArray && f.GetValue(c) is Array a)
                    {
                        for (int i = 0; i < a.Length; i++)
                            if (a.GetValue(i) == null || (a.GetValue(i) is Object o && o == null))
                                a.SetValue(Make(f.FieldType.GetElementType(), f.Name + i, go, scene, inPrefab), i);
                        continue;
                    }
                    var v = f.GetValue(c);
                    if (v != null && !(v is Object ov && ov == null)) continue;
                    var made = Make(f.FieldType, f.Name, go, scene, inPrefab);
                    if (made != null) f.SetValue(c, made);
                }
            }
        }
    }

    static object Make(Type t, string name, GameObject owner, List<GameObject> scene, bool inPrefab)
    {
        if (t == typeof(GameObject)) return Under(owner, name);
        if (typeof(Component).IsAssignableFrom(t))
        {
            if (t.Assembly.GetName().Name == "Assembly-CSharp")
            {
                if (inPrefab) return null;
                var all = scene.SelectMany(g => g.GetComponents<Component>()).Where(t.IsInstanceOfType).ToList();
                return all.Count == 1 ? all[0] : null;
            }
            if (t == typeof(Transform) || t == typeof(RectTransform)) return Under(owner, name).transform;
            if (t.IsAbstract) return null;
            var go = Under(owner, name);
            if (typeof(Selectable).IsAssignableFrom(t)) Get<Image>(go);
            if (t == typeof(Canvas)) Get<GraphicRaycaster>(go);
            var comp = go.GetComponent(t) ?? go.AddComponent(t);
            if (comp is TMP_Dropdown d) d.captionText = Get<TextMeshProUGUI>(Under(go, "Label"));
            return comp;
        }
        if (t == typeof(Sprite) || t == typeof(Texture2D) || t == typeof(Texture) || t == typeof(AudioClip) || t == typeof(AudioMixer) || t == typeof(Material))
            return Placeholder(t, name);
        return null;
    }

    /// <summary>A blank placeholder for a picture, sound or mixer that the scene would hold.</summary>
    public static Object Placeholder(Type t, string name)
    {
        string key = t.Name + ":" + (t == typeof(AudioMixer) ? "" : name);
        if (placeholders.TryGetValue(key, out var o)) return o;
        if (t == typeof(Sprite)) o = Sprite.Create(new Texture2D(8, 8) { name = name }, new Rect(0, 0, 8, 8), Vector2.zero);
        else if (t == typeof(Texture2D) || t == typeof(Texture)) o = new Texture2D(8, 8);
        else if (t == typeof(AudioClip)) o = AudioClip.Create(name, 22050, 1, 44100, false);
        else o = (Object)Activator.CreateInstance(t);
        o.name = name;
        return placeholders[key] = o;
    }
}
