using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a session of the example with the game's statics as a new Unity play session
/// finds them: its body runs in a fresh load of the game, the example and these tests.
/// </summary>
public static class Play {
    private class Session : AssemblyLoadContext {
        public Session() : base(true) {
        }

        protected override Assembly Load(AssemblyName name) {
            bool isFresh = name.Name == "Game" || name.Name == "Example" || name.Name == typeof(Play).Assembly.GetName().Name;
            return isFresh ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
        }
    }

    /// <summary>Runs a lambda that captures nothing in a fresh session.</summary>
    public static void Fresh(Action body) {
        Session session = new Session();
        try {
            Type type = session.LoadFromAssemblyName(typeof(Play).Assembly.GetName()).GetType(body.Method.DeclaringType.FullName);
            MethodInfo method = type.GetMethod(body.Method.Name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            method.Invoke(method.IsStatic ? null : Activator.CreateInstance(type, true), null);
        } catch (TargetInvocationException e) {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        } finally {
            session.Unload();
        }
    }

    public static Program AtBase(bool playsEditor = false) {
        Program program = new Program(playsEditor);
        program.Run("goto FrontEndFlow.BaseBuilding");
        return program;
    }

    /// <summary>Runs the commands and checks that no script threw.</summary>
    public static string Run(this Program program, params string[] commands) {
        string shown = string.Empty;
        foreach (string command in commands) {
            shown += program.Run(command);
        }
        Assert.Empty(Engine.errors);
        return shown;
    }

    public static T Screen<T>(this Program program) where T : ProjectScreenBase {
        return (T)Array.Find(program.scene.screens, screen => screen is T);
    }

    public static string Location {
        get { return Facades<FlowFacade>.Instance.CurrentLocation; }
    }
}
