using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Does the engine's part: starts the app in a data folder, then turns typed lines into taps.
public static class Program
{
    public static void Main(string[] args)
    {
        // args[0], the data folder, is required; the scene defaults to Collection.
        Start(args[0], args.Length > 1 ? args[1] : "Collection");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                // Invoke wraps whatever the called method throws, so the inner message is the one
                // shown.
                Console.WriteLine((e.InnerException ?? e).Message);
            }
        }
    }

    public static void Start(string dataFolder, string scene)
    {
        Application.persistentDataPath = Directory.CreateDirectory(dataFolder).FullName;
        Application.dataPath = AppContext.BaseDirectory;
        // An unknown name would throw here, so Load checks Builders first.
        SceneManager.buildScene = scene => Scenes.Builders[scene]();
        // A second start in one process (the tests) begins with a new GameController.
        if (GameController.Instance != null)
            UnityEngine.Object.Destroy(GameController.Instance.gameObject);
        // GameController's Awake finds ColorusController with GetComponent, so both sit on one
        // object; AddComponent only queues their Awakes.
        var gameController = new GameObject("GameController");
        gameController.AddComponent<GameController>();
        gameController.AddComponent<ColorusController>();
        Load(scene);
    }

    // One typed line, then the pending Starts, as the next frame runs them.
    public static void Run(string line)
    {
        // An empty line yields no words and only runs the pending Starts.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 1 && words[0] == "dump")
        {
            // loadedObjects holds only roots, so dumping each root covers its whole tree.
            foreach (GameObject go in SceneManager.loadedObjects.ToArray())
                Dump(go.transform, "");
        }
        else if (words.Length == 2 && words[0] == "load")
            Load(words[1]);
        else if (words.Length == 2 && words[0] == "toggle")
            Toggle(words[1]);
        else if (words.Length == 2 || words.Length == 3)
            Call(words);
        else if (words.Length > 0)
            Console.WriteLine("Unknown line: " + line);
        MonoBehaviour.RunPendingStarts();
    }

    private static void Load(string scene)
    {
        if (Scenes.Builders.ContainsKey(scene))
            SceneManager.LoadScene(scene);
        else
            Console.WriteLine("No scene " + scene);
    }

    private static void Call(string[] words)
    {
        // The first component whose type has a public method of that name is used; an overloaded
        // name throws AmbiguousMatchException.
        Component component = Find(words[0])?.GetComponents<Component>().FirstOrDefault(c => c.GetType().GetMethod(words[1]) != null);
        MethodInfo method = component?.GetType().GetMethod(words[1]);
        if (component == null)
            Console.WriteLine("No " + words[1] + " on " + words[0]);
        else
            method.Invoke(component, words.Length == 3 ? new[] { Convert.ChangeType(int.Parse(words[2]), method.GetParameters()[0].ParameterType) } : null);
    }

    // As a tap on a colour cell does.
    private static void Toggle(string path)
    {
        Toggle toggle = Find(path)?.GetComponent<Toggle>();
        if (toggle == null)
        {
            Console.WriteLine("No toggle " + path);
            return;
        }
        // Switching every sibling off first leaves only the tapped cell on; every sibling needs a
        // Toggle.
        foreach (Transform cell in Children(toggle.transform.parent))
            cell.GetComponent<Toggle>().isOn = false;
        toggle.isOn = true;
    }

    // An object's name anywhere among the loaded objects, then "/" and a child's index or name.
    public static GameObject Find(string path)
    {
        // The first name is found depth-first, checking the first root first; each later part is a
        // child index if numeric and a child name otherwise, so 'Palette/PalletePanel/3' gives
        // Cell3.
        string[] parts = path.Split('/');
        Transform found = SceneManager.loadedObjects.Select(o => Search(o.transform, parts[0])).FirstOrDefault(t => t != null);
        foreach (string part in parts.Skip(1))
            found = found == null ? null : int.TryParse(part, out int i) ? Children(found).ElementAtOrDefault(i) : Children(found).FirstOrDefault(c => c.name == part);
        return found?.gameObject;
    }

    private static IEnumerable<Transform> Children(Transform t) => Enumerable.Range(0, t.childCount).Select(t.GetChild);

    private static Transform Search(Transform t, string name) => t.name == name ? t : Children(t).Select(c => Search(c, name)).FirstOrDefault(f => f != null);

    // The object, then each component's public values (a transform's where a new one differs).
    private static void Dump(Transform t, string indent)
    {
        Console.WriteLine(indent + t.name + (t.gameObject.activeSelf ? "" : " (hidden)"));
        foreach (Component c in t.gameObject.GetComponents<Component>())
        {
            // A new instance of the same type is the baseline that Transform values are compared
            // with.
            object fresh = Activator.CreateInstance(c.GetType());
            // Members declared on MonoBehaviour or its bases, such as name and enabled, are
            // skipped, as are read-only properties.
            var values = c.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => (m is FieldInfo || m is PropertyInfo p && p.CanWrite) && !m.DeclaringType.IsAssignableFrom(typeof(MonoBehaviour)))
                .Select(m => (name: m.Name, value: Value(m, c), fresh: Value(m, fresh)))
                .Where(v => Printable(v.value) && !(c is Transform && Equals(v.value, v.fresh)))
                .Select(v => " " + v.name + "=" + Show(v.value)).ToArray();
            // A Transform with no changed values prints no line.
            if (!(c is Transform) || values.Length > 0)
                Console.WriteLine(indent + "  " + c.GetType().Name + ":" + string.Concat(values));
        }
        foreach (Transform child in Children(t))
            Dump(child, indent + "    ");
    }

    private static object Value(MemberInfo m, object o) => m is FieldInfo f ? f.GetValue(o) : ((PropertyInfo)m).GetValue(o);

    private static bool Printable(object value) => value is UnityEngine.Object || value is string || value is Array || value?.GetType().IsValueType == true;

    /// <summary>
    /// Other values use the invariant culture, so 0.5 prints with a dot in any locale.
    /// </summary>
    private static string Show(object value) => value is Array array
        ? "[" + string.Join(", ", array.Cast<object>().Select(Show)) + "]"
        : Convert.ToString(value, CultureInfo.InvariantCulture);
}
