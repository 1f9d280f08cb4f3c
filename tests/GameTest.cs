using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh: no objects, its own PlayerPrefs file, the game's statics as
/// at start-up, the scenes of the start registered and the promotion server up behind http_proxy.
/// </summary>
public abstract class GameTest : IDisposable
{
    static readonly FieldInfo[] statics = typeof(GlobalVariables).Assembly.GetTypes()
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => !f.IsLiteral && !f.IsInitOnly && !f.Name.Contains("<")).ToArray();
    static readonly object[] initial = statics.Select(f => f.GetValue(null)).ToArray();
    protected static readonly PromoServer server;
    protected const string proxy = "http://127.0.0.1:18765";
    static readonly string authority = Path.Combine(Path.GetTempPath(), "diary-test-authority.pem");
    readonly string prefs = Path.Combine(Path.GetTempPath(), "diary-test-" + Guid.NewGuid() + ".prefs");

    static GameTest()
    {
        Scenes.RegisterAll();
        server = new PromoServer(18765, authority);
    }

    protected GameTest()
    {
        for (int i = 0; i < statics.Length; i++)
            statics[i].SetValue(null, initial[i] is IList list ? Activator.CreateInstance(list.GetType()) : initial[i]);
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        Environment.SetEnvironmentVariable("http_proxy", proxy);
        Environment.SetEnvironmentVariable("SSL_CERT_FILE", authority);
        EngineHost.Reset();
    }

    public void Dispose()
    {
        string[] errors = EngineHost.errors.ToArray();
        EngineHost.Reset();
        File.Delete(prefs);
        Assert.Empty(errors);
    }

    /// <summary>Loads the first scene with the managers, then the scene asked for.</summary>
    protected static void Start(string scene = null)
    {
        EngineHost.Load("Intro");
        if (scene != null) EngineHost.Load(scene);
        EngineHost.Frame();
    }

    protected static T Get<T>(string path) { return EngineHost.Find(path).GetComponent<T>(); }
    protected static GameObject Obj(string path) { return EngineHost.Find(path); }
}
