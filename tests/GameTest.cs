using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps its state in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets a fresh engine with the host's scenes, its own save folder and, unless it
/// starts the server stand-in, a server address where nothing listens.</summary>
public abstract class GameTest : IDisposable
{
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "cat_game_test_" + Guid.NewGuid());

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
        Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + FreePort());
        Engine.Reset();
        Scenes.Register();
    }

    public virtual void Dispose()
    {
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }

    protected static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    protected static string SaveFile => Path.Combine(Application.persistentDataPath, "game_data", "count_data.bin");

    protected static void Play(params string[] commands)
    {
        foreach (string command in commands) Host.Command(command);
    }

    protected static count_data Save(Action<count_data> change)
    {
        count_data data = count_data.load_count_data();
        change(data);
        count_data.save_count_data(data);
        return data;
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static string Sprite(string name) => Find<Image>(name).sprite?.name;

    /// <summary>The sprites of a row of digit images, in child order.</summary>
    protected static string Digits(GameObject row) =>
        string.Concat(Enumerable.Range(0, row.transform.childCount).Select(i => row.transform.GetChild(i).GetComponent<Image>().sprite.name));

    protected static string[] Rows(string parent)
    {
        Transform t = GameObject.Find(parent).transform;
        return Enumerable.Range(0, t.childCount).Select(i => Digits(t.GetChild(i).gameObject)).ToArray();
    }
}
