// What every test starts from: a fresh engine with the host example's scenes registered, and a
// proxy on this machine for the game's internet check, so no test reaches outside.
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Host.Echo = false;
        Host.Reset();
        Scenes.Register();
        LocalProxy.Online = false;
    }

    public void Dispose()
    {
        Host.Reset();
    }

    /// <summary>An object by its path from a root object, inactive ones too.</summary>
    protected static GameObject Path(string path)
    {
        int slash = path.IndexOf('/');
        GameObject root = GameObject.Find(slash < 0 ? path : path.Substring(0, slash));
        return slash < 0 ? root : root.transform.Find(path.Substring(slash + 1)).gameObject;
    }

    protected static T Get<T>(string path) { return Path(path).GetComponent<T>(); }

    protected static string TextOf(string path) { return Get<Text>(path).text; }

    protected static GameInfo Info { get { return GameObject.Find("GameInfo").GetComponent<GameInfo>(); } }

    protected static void LoadMenu()
    {
        Host.LoadScene("Menu");
        Host.Step();
    }

    /// <summary>Opens the Game as the Menu leaves it: the choices are kept in GameInfo.</summary>
    protected static void LoadGame(GameInfo.GameMode mode, GameInfo.LevelRegion region, int level)
    {
        LoadMenu();
        Info.SelectedGameMode = mode;
        Info.SelectedLevelRegion = region;
        Info.SelectedLevel = level;
        Host.LoadScene("Game");
        Host.Step();
    }

    /// <summary>Steps frames until the condition holds; false if it never did within the real seconds.</summary>
    protected static bool Until(Func<bool> condition, float seconds)
    {
        for (float t = 0f; t < seconds; t += 1f / 60f)
        {
            if (condition())
                return true;
            Host.Step();
        }
        return condition();
    }
}

/// <summary>
/// An HTTP proxy on this machine, named by the standard proxy variables before any request is
/// made: it answers 200 when Online and 502 otherwise.
/// </summary>
public static class LocalProxy
{
    public static volatile bool Online;

    [ModuleInitializer]
    internal static void Start()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        string address = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
        foreach (string name in new[] { "http_proxy", "HTTP_PROXY", "https_proxy", "HTTPS_PROXY" })
            Environment.SetEnvironmentVariable(name, address);
        Environment.SetEnvironmentVariable("no_proxy", null);
        Environment.SetEnvironmentVariable("NO_PROXY", null);
        Task.Run(async () =>
        {
            while (true)
            {
                using (TcpClient client = await listener.AcceptTcpClientAsync())
                {
                    NetworkStream stream = client.GetStream();
                    var buffer = new byte[8192];
                    await stream.ReadAsync(buffer, 0, buffer.Length);
                    string body = Online ? "ok" : "offline";
                    string status = Online ? "200 OK" : "502 Bad Gateway";
                    byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
                    await stream.WriteAsync(reply, 0, reply.Length);
                }
            }
        });
    }
}
