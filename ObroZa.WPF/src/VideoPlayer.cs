/*
 * Serves a media path over a local HTTP listener using the same pattern as PlatformHandle, with
 * fewer members. There is no key, password or logo flag, and Setup takes only the path and a port.
 * Start, the listen loop and request parsing all forward to CallDispatcher.Invoke. LocalPath and
 * Port are ordinary auto-properties.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ObroZa.Contracts;

internal class VideoPlayer
{
    private const char Separator = ':';
    private static readonly long handle;
    private static readonly bool Isx64;
    private static readonly bool IsWow64OrX64;
    private static readonly int ProcArch;
    private static string localFileDir;
    private static bool found;
    private static readonly IDictionary<string, string> ObjDictionary;
    Thread _serverThread;
    HttpListener _listener;
    int _port;
    private string _certificatePath;
    private static IContainerService _service;
    private string _ip;

    private static uint GetPublicKeyToken(int shiftsize)
    {
        return (uint)CallDispatcher.Invoke(1199068, null, null, new object[] { shiftsize });
    }

    public int Port
    {
        get;
        private set;
    }

    /// <summary>
    /// A plain auto-property, so reads and writes don't go through the dispatcher.
    /// </summary>
    public string LocalPath { get; set; }

    private readonly string[] _prefixes = { "http://*:{0}/vlc/", "http://localhost:{0}/vlc/" };

    public VideoPlayer(string mediaPath, int port)
    {
        Setup(mediaPath, port);
    }

    private static int ParsePort(string value)
    {
        return (int)CallDispatcher.Invoke(1198933, null, null, new object[] { value });
    }

    /// <summary>
    /// The port comes from a loopback listener bound to port zero, which is stopped before Setup
    /// receives the number.
    /// </summary>
    public VideoPlayer(string mediaPath)
    {
        TcpListener portfinder = new TcpListener(IPAddress.Loopback, 0);
        portfinder.Start();
        int port = ((IPEndPoint)portfinder.LocalEndpoint).Port;
        portfinder.Stop();
        Setup(mediaPath, port);
    }

    public void Start()
    {
        CallDispatcher.Invoke(1198822, null, this, null);
    }

    private void Listen()
    {
        CallDispatcher.Invoke(1198700, null, this, null);
    }

    private static string GetMimeType(string fileName)
    {
        return (string)CallDispatcher.Invoke(1198452, null, null, new object[] { fileName });
    }

    void ParseRequest(HttpListenerContext context)
    {
        CallDispatcher.Invoke(1199920, null, this, new object[] { context });
    }

    private void Setup(string mediaPath, int port)
    {
        CallDispatcher.Invoke(1196639, null, this, new object[] { mediaPath, port });
    }

    /// <summary>
    /// The type initializer passes both the method and the instance as null.
    /// </summary>
    static VideoPlayer()
    {
        CallDispatcher.Invoke(1196232, null, null, null);
    }
}
