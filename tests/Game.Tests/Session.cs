using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The engine's state is static, as Unity's is: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game afresh for a test, as a new run of the app would: its own prefs file, no objects left, and
/// the game's statics as they are when it loads.
/// </summary>
static class Session
{
    public static Player Player = new Player(TextWriter.Null);
    static Dictionary<FieldInfo, object> initial;

    /// <summary>A new run from the menu, with the prefs file holding the given "key=value" lines.</summary>
    public static Player Start(params string[] prefs)
    {
        string file = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        File.WriteAllLines(file, prefs);
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", file);
        Screen.SetResolution(1024, 768, false);
        return Restart();
    }

    /// <summary>A new run that keeps the prefs file and the screen; set runs once the menu is built, before its first frame.</summary>
    public static Player Restart(Action set = null)
    {
        Host.Reset();
        if (initial == null)
        {
            // The statics as they are when the game loads: read once, before any test plays.
            Type[] types = typeof(GameVars).Assembly.GetTypes()
                .Concat(typeof(GoogleMobileAds.Api.Ad).Assembly.GetTypes().Where(t => t.Namespace == "GoogleMobileAds.Api")).ToArray();
            initial = new Dictionary<FieldInfo, object>();
            foreach (Type type in types.Where(t => !t.ContainsGenericParameters))
            {
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!field.IsLiteral && !field.IsInitOnly)
                        initial[field] = field.GetValue(null);
            }
        }
        foreach (KeyValuePair<FieldInfo, object> field in initial)
            field.Key.SetValue(null, field.Value);
        PlayerPrefs.Load();
        Scenes.Register();
        Host.Load("Menu");
        if (set != null)
            set();
        Host.Step(Host.FrameTime);
        return Player;
    }

    /// <summary>From the menu into a level through its level button.</summary>
    public static void Level(string name)
    {
        Player.Tap("Play");
        Player.Tap(name);
        Host.Step(Host.FrameTime);
    }
}
