// Stand-in for the game engine (UnityEngine), which can't be had here: objects, components and
// transforms, the values the scripts use, PlayerPrefs, Resources and asset bundles.
// It draws nothing. Every object has a RectTransform, as the UI's objects do.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object
{
    private string _name;

    public virtual string name { get => _name; set => _name = value; }

    public override string ToString() => name;

    /// <summary>
    /// In this stub, worldPositionStays is ignored and original must be a component; Unity also
    /// accepts a GameObject and places the copy by that flag.
    /// </summary>
    public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
    {
        var map = new Dictionary<object, object>();
        GameObject copy = Copy((original as Component).gameObject, map);
        copy.name += "(Clone)";
        copy.transform.SetParent(parent);
        foreach (var pair in map.Where(p => p.Key is Component))
        {
            for (Type t = pair.Key.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)))
                        f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
        }
        foreach (MonoBehaviour m in map.Values.OfType<MonoBehaviour>())
            m.Wake();
        return (T)map[original];
    }

    private static GameObject Copy(GameObject source, Dictionary<object, object> map)
    {
        var copy = new GameObject(source.name) { active = source.active };
        map[source] = copy;
        map[source.transform] = copy.transform;
        foreach (Component c in source.components.Skip(1))
            map[c] = copy.Add(c.GetType());
        for (int i = 0; i < source.transform.childCount; i++)
            Copy(source.transform.GetChild(i).gameObject, map).transform.SetParent(copy.transform);
        return copy;
    }

    private static object Remap(object value, Dictionary<object, object> map) => value != null && map.TryGetValue(value, out object copy) ? copy : value;

    /// <summary>
    /// In this stub, this only sets a flag and needs a GameObject; Unity also takes a component and
    /// moves the object to a separate scene.
    /// </summary>
    public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

    /// <summary>
    /// In this stub, the object goes at once, only a GameObject is accepted, and its children get
    /// no OnDisable; Unity also destroys components and acts at the end of the frame.
    /// </summary>
    public static void Destroy(Object obj)
    {
        var go = (GameObject)obj;
        go.SendDisable();
        SceneManager.loadedObjects.Remove(go);
    }
}

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    internal bool active = true;
    internal bool kept;

    public GameObject(string name)
    {
        this.name = name;
        Add(typeof(RectTransform));
        SceneManager.loadedObjects.Add(this);
    }

    public Transform transform => (Transform)components[0];

    public bool activeSelf => active;

    /// <summary>
    /// In this stub, activating calls neither Awake nor OnEnable, and deactivating reaches only
    /// this object's own scripts; Unity does both and disables the children's scripts too.
    /// </summary>
    public void SetActive(bool value)
    {
        if (!value)
            SendDisable();
        active = value;
    }

    internal void SendDisable()
    {
        if (!active)
            return;
        foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().Where(m => m.enabled))
            m.Call("OnDisable");
    }

    // Active, and in the loaded scene: what gets Awake.
    internal bool InScene()
    {
        Transform t = transform;
        while (t.parent != null && t.gameObject.active)
            t = t.parent;
        return t.gameObject.active && SceneManager.loadedObjects.Contains(t.gameObject);
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

    // Awake waits for the scene load.
    public T AddComponent<T>() where T : Component
    {
        var c = (T)Add(typeof(T));
        if (c is MonoBehaviour m)
            MonoBehaviour.pendingAwake.Add(m);
        return c;
    }

    internal Component Add(Type type)
    {
        var c = (Component)Activator.CreateInstance(type);
        c.gameObject = this;
        components.Add(c);
        return c;
    }
}

public class Component : Object
{
    [field: NonSerialized]
    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public override string name { get => gameObject.name; set => gameObject.name = value; }

    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

    /// <summary>
    /// Inactive objects are searched too in this stub, while Unity's call without arguments skips
    /// them.
    /// </summary>
    public T GetComponentInChildren<T>() where T : Component
    {
        T found = GetComponent<T>();
        for (int i = 0; found == null && i < transform.childCount; i++)
            found = transform.GetChild(i).GetComponentInChildren<T>();
        return found;
    }
}

public class MonoBehaviour : Component
{
    /// <summary>
    /// In this stub, this is a plain field, so setting it sends no OnEnable or OnDisable, as
    /// Unity's property does.
    /// </summary>
    public bool enabled = true;
    internal static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
    private static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();

    internal void Call(string method)
    {
        GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
    }

    internal void Wake()
    {
        if (gameObject.InScene())
        {
            Call("Awake");
            pendingStart.Add(this);
        }
    }

    private static void RunPending(List<MonoBehaviour> pending, Action<MonoBehaviour> run)
    {
        while (pending.Count > 0)
        {
            MonoBehaviour m = pending[0];
            pending.RemoveAt(0);
            run(m);
        }
    }

    internal static void RunAwakes() => RunPending(pendingAwake, m => m.Wake());

    // What the next frame does first.
    public static void RunPendingStarts() => RunPending(pendingStart, m => m.Call("Start"));
}

public class Transform : Component
{
    [NonSerialized]
    private readonly List<Transform> children = new List<Transform>();

    public Vector3 localScale = new Vector3(1.0f, 1.0f, 1.0f);

    [field: NonSerialized]
    public Transform parent { get; private set; }

    public int childCount => children.Count;

    public Transform GetChild(int index) => children[index];

    public void SetParent(Transform newParent)
    {
        if (parent != null)
            parent.children.Remove(this);
        else
            SceneManager.loadedObjects.Remove(gameObject);
        parent = newParent;
        if (newParent != null)
            newParent.children.Add(this);
        else
            SceneManager.loadedObjects.Add(gameObject);
    }

    public void SetSiblingIndex(int index)
    {
        parent.children.Remove(this);
        parent.children.Insert(Math.Clamp(index, 0, parent.children.Count), this);
    }
}

public class RectTransform : Transform
{
    public Vector2 anchoredPosition;
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);

    public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);

    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0.0f);

    public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2})");
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
}

public struct Rect
{
    public float width, height;
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);

    public static Color white => new Color(1.0f, 1.0f, 1.0f, 1.0f);

    public static implicit operator Color(Color32 c) => new Color(c.r / 255.0f, c.g / 255.0f, c.b / 255.0f, c.a / 255.0f);

    public override string ToString() => FormattableString.Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
}

public struct Color32
{
    public byte r, g, b, a;

    public Color32(byte r, byte g, byte b, byte a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
}

public class CanvasGroup : Component
{
    public float alpha = 1.0f;
    public bool blocksRaycasts = true;
}

public class Material : Object
{
    public Vector2 mainTextureOffset;

    public Material(string name) => this.name = name;

    public Material(Material source) : this(source.name) => mainTextureOffset = source.mainTextureOffset;

    public override string ToString() => name + " offset " + mainTextureOffset;
}

public class MeshRenderer : Component
{
    private Material _material;

    // Keeps the renderer's own copy.
    public Material material { get => _material; set => _material = new Material(value); }
}

public class TextAsset : Object
{
    public string text;

    public TextAsset(string text) => this.text = text;
}

// Kept in PlayerPrefs.json in persistentDataPath, read on each use.
public static class PlayerPrefs
{
    private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

    private static Dictionary<string, string> Read() => File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

    private static void Change(Action<Dictionary<string, string>> change)
    {
        Dictionary<string, string> prefs = Read();
        change(prefs);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
    }

    public static int GetInt(string key, int defaultValue) => Read().TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;

    /// <summary>
    /// In this stub, each change is written to disk at once; Unity keeps changes in memory until
    /// PlayerPrefs.Save or quit.
    /// </summary>
    public static void SetInt(string key, int value) => Change(prefs => prefs[key] = value.ToString());

    public static string GetString(string key) => Read().TryGetValue(key, out string v) ? v : "";

    public static bool HasKey(string key) => Read().ContainsKey(key);

    public static void DeleteKey(string key) => Change(prefs => prefs.Remove(key));
}

// dataPath holds Resources and StreamingAssets.
public static class Application
{
    public static string dataPath;
    public static string persistentDataPath;

    public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
}

public static class Time
{
    internal static readonly Stopwatch levelClock = Stopwatch.StartNew();

    public static float timeSinceLevelLoad => (float)levelClock.Elapsed.TotalSeconds;
}

// An asset is made by its type from a file's text.
public static class Resources
{
    internal static T[] FromFiles<T>(string folder, string pattern) where T : Object
    {
        if (!Directory.Exists(folder))
            return new T[0];
        return Directory.GetFiles(folder, pattern).OrderBy(f => f, StringComparer.Ordinal).Select(f =>
        {
            var asset = (T)Activator.CreateInstance(typeof(T), File.ReadAllText(f));
            asset.name = Path.GetFileNameWithoutExtension(f);
            return asset;
        }).ToArray();
    }

    private static string Folder(string path) => Path.Combine(Application.dataPath, "Resources", path);

    public static T Load<T>(string path) where T : Object => FromFiles<T>(Path.GetDirectoryName(Folder(path)), Path.GetFileName(path) + ".*").FirstOrDefault();

    public static T[] LoadAll<T>(string path) where T : Object => FromFiles<T>(Folder(path), "*");
}

// A bundle is a folder of asset files; a bundle loaded and not unloaded can't load again.
public class AssetBundle : Object
{
    private static readonly HashSet<string> loaded = new HashSet<string>();
    private readonly string folder;

    private AssetBundle(string folder)
    {
        this.folder = folder;
        name = folder;
    }

    public static AssetBundle LoadFromFile(string path)
    {
        string folder = Path.GetFullPath(path);
        return Directory.Exists(folder) && loaded.Add(folder) ? new AssetBundle(folder) : null;
    }

    public T[] LoadAllAssets<T>() where T : Object => Resources.FromFiles<T>(folder, "*");

    public void Unload(bool unloadAllLoadedObjects) => loaded.Remove(folder);
}

public static class JsonUtility
{
    /// <summary>
    /// System.Text.Json also fills public properties in this stub, which Unity's JsonUtility leaves
    /// alone.
    /// </summary>
    public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
}
