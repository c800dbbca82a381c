// Stand-in for the localization package (SunCubeStudio.Localization): texts come from the table
// that ships in src/Resources/Localization.txt, one key=text a line; a key it lacks answers itself.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SunCubeStudio.Localization;

public class LocalizationService
{
    private static LocalizationService _instance;
    private readonly Dictionary<string, string> table;

    private LocalizationService()
    {
        table = Resources.Load<TextAsset>("Localization").text.Split('\n').Where(l => l.Contains('='))
            .ToDictionary(l => l.Split('=')[0], l => l.Split('=')[1].Trim());
    }

    public static LocalizationService Instance => _instance ?? (_instance = new LocalizationService());

    public string GetTextByKey(string key) => table.TryGetValue(key, out string text) ? text : key;
}
