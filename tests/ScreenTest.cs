/*
 * Base for scene tests: each test gets a fresh temp data folder, captures console output, seeds
 * prefs, then starts a scene and sends taps through Program. Tests run one at a time because
 * console and store state are static.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class ScreenTest : IDisposable
{
    protected readonly string data = Directory.CreateTempSubdirectory().FullName;
    protected readonly StringWriter output = new StringWriter();

    protected ScreenTest()
    {
        Console.SetOut(output);
    }

    // prefs: key, value, key, value, ...
    protected void Open(string scene, params string[] prefs)
    {
        // Pairs are written as JSON strings, and an odd trailing key is dropped: three arguments
        // give one pair, none give {}.
        var pairs = Enumerable.Range(0, prefs.Length / 2).Select(i => $"\"{prefs[2 * i]}\":\"{prefs[2 * i + 1]}\"");
        File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), "{" + string.Join(",", pairs) + "}");
        Program.Start(data, scene);
    }

    // Taps in the first half second after a scene load are ignored.
    protected static void Tap(string line)
    {
        // Waits on Time.timeSinceLevelLoad, which LoadScene restarts, so a tap sent right after
        // Open isn't dropped.
        while (Time.timeSinceLevelLoad <= 0.5f)
            Thread.Sleep(20);
        Program.Run(line);
    }

    protected static T Get<T>(string path) where T : Component => Program.Find(path).GetComponent<T>();

    protected static bool Shown(string path) => Program.Find(path).activeSelf;

    protected static int Pref(string key) => PlayerPrefs.GetInt(key, -1);

    /// <summary>
    /// boughtForTest is static, so purchases are cleared here to keep them out of the next test.
    /// </summary>
    public void Dispose() => Store.boughtForTest.Clear();
}

public class StartTests : ScreenTest
{
    [Fact]
    public void StartLoadsSceneTurnsLinesIntoTapsAndDumps()
    {
        // Each input line is run as a tap; the dump on the last line must still appear after the
        // unknown object and scene are reported.
        Console.SetIn(new StringReader("TmpCollection SetCurrentImage 1\nNobody Taps\nload Nowhere\ndump\n"));
        Program.Main(new[] { data, "tmpCollection" });
        string said = output.ToString();
        foreach (string line in new[] { "Scene tmpCollection loaded", "No Taps on Nobody", "No scene Nowhere", "  GameController: cc=GameController", "  tmpCM: currentCollection=0 currentImage=1", "        Slot2 (hidden)" })
            Assert.Contains(line, said);
    }
}
