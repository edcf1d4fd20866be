/*
 * Gives each test a state like a new process. The constructor sets every settable static field in
 * the game's assemblies to a deep copy of its first value, seeds Random, collects logged errors
 * and points the persistent data path at a new temporary folder, which Dispose deletes. The first
 * values are captured once per process. Each reset hands out fresh copies, so no test sees
 * another's changes. The helpers wrap scene loading, building, field wiring and fixed-length
 * frames.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh process would: the statics of the game, the stand-ins and the example
/// are set back to their first values, and the persistent data lives in a new folder.
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Each frame that RunFrames feeds the engine lasts 1/30 s, so 30 frames make one second.
    /// </summary>
    protected const float Frame = 1f / 30f;

    /// <summary>Exceptions and errors logged through Debug while the test ran.</summary>
    protected readonly List<string> Errors = new List<string>();

    /// <summary>
    /// Filled on the first reset and only read after that; null until then.
    /// </summary>
    private static Dictionary<FieldInfo, object> firstValues;

    protected GameTest()
    {
        ResetStatics();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
    }

    /// <summary>A new run of the program on the same device: the saved data stays.</summary>
    protected void Restart()
    {
        // The path is saved before the reset and written back after it, so the new run reads the
        // files the last run saved.
        string dataPath = Application.persistentDataPath;
        ResetStatics();
        Application.persistentDataPath = dataPath;
    }

    private void ResetStatics()
    {
        if (firstValues == null)
        {
            firstValues = new Dictionary<FieldInfo, object>();
            foreach (FieldInfo field in StaticFields())
            {
                // Running the class constructor first means the snapshot holds the initialised
                // value rather than the field's default.
                RuntimeHelpers.RunClassConstructor(field.DeclaringType.TypeHandle);
                // Each copy gets its own map keyed by reference, so objects shared inside one
                // value stay shared in the copy and cycles terminate.
                firstValues[field] = DeepCopy(field.GetValue(null), new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
            }
        }
        foreach (var first in firstValues)
            first.Key.SetValue(null, DeepCopy(first.Value, new Dictionary<object, object>(ReferenceEqualityComparer.Instance)));
        Application.logMessageReceived += (message, stack, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error)
                Errors.Add(message);
        };
        // A fixed seed makes random draws repeat from run to run.
        UnityEngine.Random.InitState(7);
    }

    private static IEnumerable<FieldInfo> StaticFields()
    {
        // Types are taken from the assemblies of Entry, Engine and Scenes. Generic definitions and
        // types with '<' in their name are skipped, and so are const and readonly fields, because
        // they can't be set.
        return new[] { typeof(Entry), typeof(Engine), typeof(Scenes) }
            .SelectMany(t => t.Assembly.GetTypes())
            .Where(t => !t.IsGenericTypeDefinition && !t.Name.Contains('<'))
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral && !f.IsInitOnly);
    }

    private static object DeepCopy(object value, Dictionary<object, object> copies)
    {
        // Null, strings, delegates, types, primitives and enums are returned as they are.
        if (value == null || value is string || value is Delegate || value is Type || value.GetType().IsPrimitive || value.GetType().IsEnum)
            return value;
        if (copies.TryGetValue(value, out object done))
            return done;
        if (value is Array array)
        {
            var arrayCopy = (Array)array.Clone();
            // The copy is registered before its elements are visited, so an element that refers
            // back to this array resolves to the copy.
            copies[value] = arrayCopy;
            for (int i = 0; i < array.Length; i++)
                arrayCopy.SetValue(DeepCopy(array.GetValue(i), copies), i);
            return arrayCopy;
        }
        // Any other object is shallow-cloned and registered. Then every instance field declared on
        // each class up the hierarchy is replaced with its own deep copy.
        object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
        copies[value] = copy;
        for (Type type = value.GetType(); type != null; type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                field.SetValue(copy, DeepCopy(field.GetValue(value), copies));
        }
        return copy;
    }

    /// <summary>Scene 1 as the example builds it, awake, before its first frame.</summary>
    protected static void LoadMainScene()
    {
        Scenes.Register();
        Engine.LoadScene(Scenes.MainScene);
    }

    /// <summary>Builds objects made in build as a scene: they wake once it returns.</summary>
    protected static T Build<T>(Func<T> build)
    {
        T result = default;
        // Engine.Build takes a callback with no result, so the built value is captured through the
        // closure.
        Engine.Build(() => result = build());
        return result;
    }

    protected static T Wire<T>(T target, string field, object value)
    {
        Scenes.Wire(target, field, value);
        return target;
    }

    protected static void RunFrames(int count) => Engine.RunFrames(count, Frame);

    /// <summary>The handlers on the static events whose objects are destroyed.</summary>
    protected static IEnumerable<string> HandlersOfDestroyedObjects()
    {
        // Scans static delegate fields and names each handler whose target is a Unity object that
        // compares false, meaning destroyed. A null field adds nothing.
        return new[] { typeof(Entry), typeof(Engine) }
            .SelectMany(t => t.Assembly.GetTypes())
            .Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType))
            .SelectMany(f => ((Delegate)f.GetValue(null))?.GetInvocationList() ?? new Delegate[0])
            .Where(d => d.Target is UnityEngine.Object o && !o)
            .Select(d => d.Method.DeclaringType.Name + "." + d.Method.Name);
    }

    public virtual void Dispose()
    {
        // The folder exists only if the test saved something. It is deleted with its contents.
        if (Directory.Exists(Application.persistentDataPath))
            Directory.Delete(Application.persistentDataPath, true);
    }
}
