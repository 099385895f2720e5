using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as the host does: the scenes of host/scenes.txt, the host's own commands and the
/// stand-in's frames. One world at a time, so the tests run one after another.
/// </summary>
public static class World
{
    static bool s_bLoaded;
    static string s_strServer;

    public static string DataDir { get; private set; }

    public static DataMgr Data { get { return SingletonMonoBehaviour<DataMgr>.Instance; } }

    /// <summary>
    /// Starts the game at the loading scene, in a fresh data folder unless one is given, and waits
    /// until MainGame stands.
    /// </summary>
    public static void Start(string strDataDir = null, string strServer = null)
    {
        if (!s_bLoaded)
        {
            UnityHost.LoadScenes(Program.ScenesFile());
            s_bLoaded = true;
        }
        DataDir = strDataDir ?? NewDataDir();
        s_strServer = strServer;
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        Environment.SetEnvironmentVariable("GAME_SERVER", strServer);
        GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
        GoogleIAB.answerPaidForTest = false;
        UnityHost.Reset();
        UnityHost.LoadScene(0);
        UnityHost.Frame();
        Do("wait 4");
    }

    /// <summary>
    /// Quits as the host does at the end of its input, then starts again on the same data.
    /// </summary>
    public static void Restart()
    {
        Do("quit");
        Start(DataDir, s_strServer);
    }

    // Every data folder of a run lies under one folder, removed when the run ends.
    static readonly string s_strRunDir = Path.Combine(Path.GetTempPath(), "game-test-" + Environment.ProcessId);

    static World()
    {
        AppDomain.CurrentDomain.ProcessExit += (s, e) => Directory.Delete(s_strRunDir, true);
    }

    public static string NewDataDir()
    {
        string strDir = Path.Combine(s_strRunDir, Guid.NewGuid().ToString("N")) + "/";
        Directory.CreateDirectory(strDir);
        return strDir;
    }

    public static void Do(params string[] commands)
    {
        foreach (string strCommand in commands)
            Program.Command(strCommand);
    }

    public static GameObject Find(string strPath)
    {
        return Program.Find(strPath);
    }

    public static string Label(string strPath)
    {
        GameObject obj = Find(strPath);
        return obj == null || obj.GetComponent<UILabel>() == null ? null : obj.GetComponent<UILabel>().text;
    }

    /// <summary>
    /// The live, active objects that carry a T, anywhere in the scene.
    /// </summary>
    public static List<T> Active<T>() where T : Component
    {
        List<T> list = new List<T>();
        Stack<Transform> stack = new Stack<Transform>(UnityHost.Roots.Select(go => go.transform));
        while (stack.Count > 0)
        {
            Transform tr = stack.Pop();
            if (!tr.gameObject.activeSelf)
                continue;
            if (tr.GetComponent<T>() != null)
                list.Add(tr.GetComponent<T>());
            for (int i = 0; i < tr.childCount; i++)
                stack.Push(tr.GetChild(i));
        }
        return list;
    }

    public static int CountActive<T>() where T : Component
    {
        return Active<T>().Count;
    }

    /// <summary>
    /// Frames until done() holds (asserted), at most the given seconds; returns the seconds waited.
    /// </summary>
    public static float WaitUntil(Func<bool> done, float fSeconds)
    {
        int iFrame = 0;
        for (; iFrame < fSeconds * 30 && !done(); iFrame++)
            UnityHost.Frame();
        Assert.True(done(), "not within " + fSeconds + " s");
        return iFrame / 30f;
    }

    /// <summary>
    /// No exception was logged since the world started.
    /// </summary>
    public static void AssertClean()
    {
        Assert.True(UnityHost.ExceptionCount == 0, string.Join("\n", UnityHost.Exceptions));
    }
}

/// <summary>
/// The game's server stand-in, run as its own program on a free port of this machine with its own
/// data folder; shared by the tests of a class.
/// </summary>
public sealed class GameServer : IDisposable
{
    readonly Process m_Process;

    public string Url { get; private set; }
    public string DataDir { get; private set; }

    public GameServer()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int iPort = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();

        DataDir = World.NewDataDir();
        Url = "http://127.0.0.1:" + iPort;
        ProcessStartInfo info = new ProcessStartInfo("dotnet");
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "GameServer.dll"));
        info.ArgumentList.Add(iPort.ToString());
        info.ArgumentList.Add(DataDir);
        info.RedirectStandardOutput = true;
        m_Process = Process.Start(info);
        // The server prints its first line once it listens, then a line a request.
        m_Process.StandardOutput.ReadLine();
        System.Threading.Tasks.Task.Run(() =>
        {
            string strLine;
            while ((strLine = m_Process.StandardOutput.ReadLine()) != null)
                lock (Log)
                    Log.Add(strLine);
        });
    }

    /// <summary>
    /// The requests the server answered, one line each.
    /// </summary>
    public readonly List<string> Log = new List<string>();

    public bool Answered(string strRequest)
    {
        lock (Log)
            return Log.Exists(strLine => strLine.StartsWith(strRequest));
    }

    public void Dispose()
    {
        m_Process.Kill();
        m_Process.WaitForExit();
    }
}
