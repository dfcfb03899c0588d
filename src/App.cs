using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// The console's application object. Its public fields are the judge server's reports, which the
/// rest of the program fills and the scripts read every frame. It also keeps the event table that
/// the scripts register with, and the connection to the judge server.
/// </summary>
public class App : MonoBehaviour
{
    private static App instance;

    public static App Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("App").AddComponent<App>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Every frame both ways starts with this header: the cmd id, then the body length, each a
    /// little-endian int.
    /// </summary>
    public const int HeaderSize = 8;

    public AppSettings m_settings = new AppSettings();
    public bool isBigBulletDetection;
    /// <summary>Login time in seconds; above 0 only while connected to the judge server.</summary>
    public long app_login_time;
    /// <summary>The reported GameStage; 0 until a stage is reported.</summary>
    public int progress;
    public List<int> RobotWithClientIDList = new List<int>();
    public Dictionary<ulong, User> users = new Dictionary<ulong, User>();
    public RuneInfo[] runeInfo = { new RuneInfo(), new RuneInfo() };
    public SupplyInfo[] supplies = { new SupplyInfo(), new SupplyInfo() };
    public TechCoreState[] techcoreInfo = { new TechCoreState(), new TechCoreState() };
    public eAppState state;

    private Dictionary<int, List<Delegate>> events = new Dictionary<int, List<Delegate>>();
    private TcpClient client;
    private ConcurrentQueue<RecvProtoEvent> received = new ConcurrentQueue<RecvProtoEvent>();

    void Awake()
    {
        ServerUIAddEvent((int)eAppEvent.CloseConnectEvent, OnCloseConnect, false);
    }

    void Update()
    {
        // Frames read on the connection's thread are posted here, on the frame loop's thread. A
        // null marks the server closing the connection.
        while (received.TryDequeue(out RecvProtoEvent ev))
        {
            PostEvent(ev ?? (AppEvent)new CloseConnectEvent());
        }
    }

    public void Connect(string host, int port)
    {
        client = new TcpClient(host, port);
        NetworkStream stream = client.GetStream();
        ConcurrentQueue<RecvProtoEvent> queue = received = new ConcurrentQueue<RecvProtoEvent>();
        new Thread(() => Receive(stream, queue)) { IsBackground = true }.Start();
        app_login_time = DateTimeOffset.Now.ToUnixTimeSeconds();
    }

    private static void Receive(NetworkStream stream, ConcurrentQueue<RecvProtoEvent> queue)
    {
        try
        {
            while (true)
            {
                byte[] header = new byte[HeaderSize];
                stream.ReadExactly(header);
                byte[] body = new byte[BinaryPrimitives.ReadInt32LittleEndian(header.AsSpan(4))];
                stream.ReadExactly(body);
                queue.Enqueue(new RecvProtoEvent(header, body));
            }
        }
        catch (Exception)
        {
            // The connection is closed, by either side.
        }
        queue.Enqueue(null);
    }

    public void Send(int cmdId, byte[] body)
    {
        if (client == null)
        {
            Debuger.Warning(DebugLogEnum.JUDGE, "未连接裁判服务器, 命令未发送");
            return;
        }
        byte[] frame = new byte[HeaderSize + body.Length];
        BinaryPrimitives.WriteInt32LittleEndian(frame, cmdId);
        BinaryPrimitives.WriteInt32LittleEndian(frame.AsSpan(4), body.Length);
        body.CopyTo(frame, HeaderSize);
        client.GetStream().Write(frame);
    }

    private void OnCloseConnect(CloseConnectEvent ev)
    {
        client?.Close();
        client = null;
        app_login_time = 0;
    }

    /// <summary>
    /// Handlers get the posted event as the type that they declare. A first handler goes before
    /// those already registered for the id.
    /// </summary>
    public void ServerUIAddEvent(int id, Delegate handler, bool first)
    {
        if (!events.TryGetValue(id, out List<Delegate> handlers))
        {
            handlers = events[id] = new List<Delegate>();
        }
        if (first)
        {
            handlers.Insert(0, handler);
        }
        else
        {
            handlers.Add(handler);
        }
    }

    public void RemoveEvent(int id, Delegate handler)
    {
        if (events.TryGetValue(id, out List<Delegate> handlers))
        {
            handlers.Remove(handler);
        }
    }

    public void PostEvent(AppEvent ev)
    {
        if (events.TryGetValue(ev.id, out List<Delegate> handlers))
        {
            foreach (Delegate handler in handlers.ToArray())
            {
                handler.DynamicInvoke(ev);
            }
        }
    }

    public void SetState(eAppState newState)
    {
        state = newState;
    }

    public User FindUser_ByUID(ulong uid)
    {
        users.TryGetValue(uid, out User user);
        return user;
    }
}
