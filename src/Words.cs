/*
 * Texts sit in a table keyed first by localization code and then by text key; SetLocalization
 * picks the code that GetWords reads from, and Localizations lists the codes held.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The game's texts by key, for each localization held, and the localization in use.
/// </summary>
public class Words : MonoBehaviour
{
    static readonly Dictionary<string, Dictionary<string, string>> words = new Dictionary<string, Dictionary<string, string>>
    {
        { "EN", new Dictionary<string, string>
            {
                { "addBoost", "Boosters! Drop a bomb or freeze the enemies" },
                { "Congrsts", "Well done! You have earned boosters" },
                { "level", "Level" },
                { "edu", "Training" },
                { "tapToStart", "Tap to start" },
                { "tutor2", "Call the first wave" },
                { "tutor4", "Tap your unit to upgrade it" },
                { "tutor4_1", "Tap your unit" },
                { "tutor5", "Build the second unit" },
                { "tutor6", "Enemies now come from two sides" },
            }
        },
    };

    static string localization = "EN";

    public static string[] Localizations
    {
        get { return words.Keys.ToArray(); }
    }

    /// <summary>
    /// The code is stored unchecked, so a code missing from the table fails only later, when
    /// GetWords looks it up.
    /// </summary>
    public static void SetLocalization(string code)
    {
        localization = code;
    }

    public static string GetWords(string key)
    {
        // Both lookups use the dictionary indexer, so a missing localization or key throws
        // KeyNotFoundException instead of returning null.
        return words[localization][key];
    }
}
