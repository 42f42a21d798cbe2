using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a new run of the game: a fresh data folder, the engine and the game's statics as at
/// process start, the example's scenes and prefabs. Steps go through the example's commands.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
        NewProcess();
        Scenes.Install();
    }

    static readonly Type[] servicesWithState = { typeof(Social), typeof(AndroidJavaObject), typeof(Firebase.Database.FirebaseDatabase),
        typeof(AppodealAds.Unity.Api.Appodeal), typeof(UnityEngine.Purchasing.StoreStandIn), typeof(QualitySettings) };

    static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

    // The statics of the game and the services as the process started, before any test ran
    static readonly List<(FieldInfo field, object value)> startStatics = typeof(Global).Assembly.GetTypes().Concat(servicesWithState)
        .Where(t => !t.IsGenericTypeDefinition)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => (f, Copy(f.GetValue(null), new Dictionary<object, object>(ReferenceEqualityComparer.Instance))))
        .ToList();

    /// <summary>
    /// Objects, time, input and every static of the game and the services start over, as in a new
    /// process; the data folder stays.
    /// </summary>
    protected static void NewProcess()
    {
        Host.Reset();
        foreach (var (field, value) in startStatics)
            field.SetValue(null, Copy(value, new Dictionary<object, object>(ReferenceEqualityComparer.Instance)));
        Social.Progress.Clear();
        AndroidJavaObject.Calls.Clear();
        Firebase.Database.FirebaseDatabase.Reset();
    }

    static object Copy(object o, Dictionary<object, object> copies)
    {
        if (o == null || o is string || o is Type || o is Delegate || o is UnityEngine.Object || o.GetType().IsPrimitive || o.GetType().IsEnum)
            return o;
        if (copies.TryGetValue(o, out object done))
            return done;
        object c = memberwiseClone.Invoke(o, null);
        copies[o] = c;
        if (c is Array a)
            for (int i = 0; i < a.Length; i++)
                a.SetValue(Copy(a.GetValue(i), copies), i);
        else
            for (Type t = o.GetType(); t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(c, Copy(f.GetValue(o), copies));
        return c;
    }

    /// <summary>
    /// Runs command lines as the example does, a frame after each; returns what they printed.
    /// </summary>
    protected static string Do(params string[] lines)
    {
        string output = "";
        foreach (string line in lines)
        {
            output += Commands.Execute(line);
            Host.Step();
        }
        return output;
    }

    /// <summary>
    /// The main menu as the program starts it.
    /// </summary>
    protected static void StartMenu()
    {
        Host.LoadScene(1);
        Host.Run(1.5f);
    }

    /// <summary>
    /// From the main menu: a chapter, a difficulty and Play; the level is ready for the tap.
    /// </summary>
    protected static void StartLevel(int chapter, int difficulty = 1)
    {
        StartMenu();
        Global.firstRun = false;
        Global.lastFinishChapter = Math.Max(Global.lastFinishChapter, chapter - 1);
        Do("call Welcome Back", "call MainMenu OpenPage NewGame_OptionLevel", "call ChapterSelect Choose " + chapter,
            "call SettingsGameParams ChooseDifficulty " + difficulty, "call SettingsGameParams Play", "wait 2.5");
    }

    /// <summary>
    /// Tap to start, then a tap to launch the ball.
    /// </summary>
    protected static void TapAndLaunch()
    {
        Do("down TouchArea 540 300", "wait 0.3", "up TouchArea 540 300", "down TouchArea 540 300", "up TouchArea 540 300");
    }

    protected static GameMaster GM => GameMaster.instance;

    protected static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    public void Dispose()
    {
        Assert.Empty(Host.Errors);
        try { Directory.Delete(dataDir, true); } catch (IOException) { }
    }
}
