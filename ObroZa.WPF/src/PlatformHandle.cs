/*
 * Runs a local HTTP server that serves one media source to a player over loopback. Each
 * constructor ends in Setup with a media path, a port and a logo flag. When no port is supplied,
 * the two constructors that pick their own borrow a free one by briefly binding a TcpListener to
 * port zero. The key-and-password constructor first stores its credentials through dispatched
 * property setters. Nearly every property and method, including Start, the listen loop and request
 * handling, forwards to CallDispatcher.Invoke. Port is a plain auto-property.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using ObroZa.Contracts;

internal class PlatformHandle
{
    private const char Separator = ':';
    private static readonly long handle;
    private static readonly bool Isx64;
    private static readonly bool IsWow64OrX64;
    private static readonly int ProcArch;
    private static string localFileDir;
    private static bool found;
    private string _mediaSource;
    private string _streamUrl;
    private string _mimeType;
    private string _key;
    private string _displayName;
    private string _extension;
    private string _password;
    private static readonly IDictionary<string, string> ObjDictionary;
    Thread _serverThread;
    HttpListener _listener;
    int _port;
    private string _certificatePath;
    private static IContainerService _service;
    private string _ip;

    private string MediaSource
    {
        get { return (string)CallDispatcher.Invoke(1225586, null, this, null); }
        set { CallDispatcher.Invoke(1225369, null, this, new object[] { value }); }
    }

    public string StreamUrl
    {
        get { return (string)CallDispatcher.Invoke(1225400, null, this, null); }
        set { CallDispatcher.Invoke(1225383, null, this, new object[] { value }); }
    }

    public string MimeType
    {
        get { return (string)CallDispatcher.Invoke(1225414, null, this, null); }
        set { CallDispatcher.Invoke(1225453, null, this, new object[] { value }); }
    }

    private string Key
    {
        get { return (string)CallDispatcher.Invoke(1225228, null, this, null); }
        set { CallDispatcher.Invoke(1225259, null, this, new object[] { value }); }
    }

    public string DisplayName
    {
        get { return (string)CallDispatcher.Invoke(1225290, null, this, null); }
        set { CallDispatcher.Invoke(1225329, null, this, new object[] { value }); }
    }

    public string Extension
    {
        get { return (string)CallDispatcher.Invoke(1225104, null, this, null); }
        set { CallDispatcher.Invoke(1225150, null, this, new object[] { value }); }
    }

    private string Password
    {
        get { return (string)CallDispatcher.Invoke(1225176, null, this, null); }
        set { CallDispatcher.Invoke(1225159, null, this, new object[] { value }); }
    }

    private static uint GetPublicKeyToken(int shiftsize)
    {
        return (uint)CallDispatcher.Invoke(1225190, null, null, new object[] { shiftsize });
    }

    /// <summary>
    /// Port is a real auto-property rather than a dispatched one, and only this class can assign
    /// it.
    /// </summary>
    public int Port
    {
        get;
        private set;
    }

    public string LocalPath
    {
        get { return (string)CallDispatcher.Invoke(1225041, null, this, null); }
        set { CallDispatcher.Invoke(1224719, null, this, new object[] { value }); }
    }

    private readonly string[] _prefixes = { "http://*:{0}/vlc/", "http://localhost:{0}/vlc/", "http://machinedomainname:{0}/vlc/", "http://127.0.0.1:{0}/vlc/" };

    /// <summary>
    /// The caller chooses both the port and whether the logo is shown.
    /// </summary>
    public PlatformHandle(string mediaPath, int port, bool showLogo)
    {
        Setup(mediaPath, port, showLogo);
    }

    private static int ParsePort(string value)
    {
        return (int)CallDispatcher.Invoke(1225084, null, null, new object[] { value });
    }

    /// <summary>
    /// The three setters run before the port is picked and Setup is dispatched, so whatever they
    /// write already exists when Setup runs.
    /// </summary>
    public PlatformHandle(string mediaPath, string key, string password)
    {
        MediaSource = mediaPath;
        Key = key;
        Password = password;
        // Binding to port zero makes the operating system assign a free ephemeral port. The
        // listener is stopped once that number is read, releasing the port for Setup to use.
        TcpListener portfinder = new TcpListener(IPAddress.Loopback, 0);
        portfinder.Start();
        int port = ((IPEndPoint)portfinder.LocalEndpoint).Port;
        portfinder.Stop();
        Setup(mediaPath, port, false);
    }

    /// <summary>
    /// This constructor picks its own port the same way but always passes true for showLogo and
    /// sets no key or password.
    /// </summary>
    public PlatformHandle(string mediaPath)
    {
        TcpListener portfinder = new TcpListener(IPAddress.Loopback, 0);
        portfinder.Start();
        int port = ((IPEndPoint)portfinder.LocalEndpoint).Port;
        portfinder.Stop();
        Setup(mediaPath, port, true);
    }

    public void Start()
    {
        CallDispatcher.Invoke(1225657, null, this, null);
    }

    private void Listen()
    {
        CallDispatcher.Invoke(1227964, null, this, null);
    }

    private void RunServer()
    {
        CallDispatcher.Invoke(1204670, null, this, null);
    }

    private static string GetMimeType(string fileName)
    {
        return (string)CallDispatcher.Invoke(1204359, null, null, new object[] { fileName });
    }

    void ParseRequest(HttpListenerContext context)
    {
        CallDispatcher.Invoke(1206086, null, this, new object[] { context });
    }

    private void HandleMp4Request(HttpListenerContext context)
    {
        CallDispatcher.Invoke(1202810, null, this, new object[] { context });
    }

    private void Setup(string mediaPath, int port, bool showLogo)
    {
        CallDispatcher.Invoke(1203352, null, this, new object[] { mediaPath, port, showLogo });
    }

    /// <summary>
    /// Unlike the other calls, the static constructor passes its own MethodBase, resolved against
    /// PlatformHandle's type handle, and a null instance.
    /// </summary>
    static PlatformHandle()
    {
        CallDispatcher.Invoke(1200931, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(PlatformHandle).TypeHandle), null, null);
    }
}
