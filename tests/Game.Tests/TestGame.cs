// What every test starts from: a new start of the game on its own data folder, as a new process
// would have it, with the host's scene.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
    private const BindingFlags Statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    // The game's types and the service stand-ins: their static state is what a new process starts with.
    private static readonly Type[] Types = typeof(Startup).Assembly.GetTypes()
        .Concat(typeof(Services.GameServer).Assembly.GetTypes().Where(t => t.Namespace == "Services" || t.Namespace == "Facebook.Unity"))
        .Where(t => !t.IsGenericTypeDefinition).ToArray();

    private static readonly List<(FieldInfo Field, object Value)> Initial = Types
        .Select(t => { RuntimeHelpers.RunClassConstructor(t.TypeHandle); return t; })
        .SelectMany(t => t.GetFields(Statics)).Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => (f, f.GetValue(null))).ToList();

    /// <summary>A first start of the game on an empty data folder and server; returns the folder.</summary>
    public static string Fresh()
    {
        Services.GameServer.Clear();
        var dataPath = Path.Combine(Path.GetTempPath(), "bikegame-tests", Guid.NewGuid().ToString("N"));
        Restart(dataPath);
        return dataPath;
    }

    /// <summary>The game started again on the data folder, as after the app was closed.</summary>
    public static void Restart(string dataPath)
    {
        ResetStatics();
        GameScene.Start(dataPath);
    }

    /// <summary>
    /// Static fields back to their first values. A type whose static constructor builds objects
    /// (queues, dictionaries, managers) runs it again, unless it holds readonly statics.
    /// </summary>
    private static void ResetStatics()
    {
        foreach (var (field, value) in Initial)
            field.SetValue(null, value);
        foreach (var type in Types.Where(t => t.TypeInitializer != null && !t.GetFields(Statics).Any(f => f.IsInitOnly)))
            type.TypeInitializer.Invoke(null, null);
    }

    /// <summary>Steps frames until the condition holds (at most ten seconds of frames).</summary>
    public static void StepUntil(Func<bool> condition)
    {
        for (int i = 0; i < 600 && !condition(); i++)
            HostHooks.Step();
        Assert.True(condition());
    }
}
