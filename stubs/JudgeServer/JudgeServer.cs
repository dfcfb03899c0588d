// Stand-in for the judge server: a plain replacement that listens on a loopback port, prints and
// keeps each GM order it receives, and answers -runearmorlife with a 10245 frame built from the
// armors it was started with. Frames both ways: cmd id and body length as little-endian ints, then
// the body; a GM order's body is its UTF-8 text.
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class JudgeServer : IDisposable
{
    public const int GMOrderCmdId = 10001;
    public const int ArmorLifeQueryResultCmdId = 10245;

    private readonly TcpListener listener;
    private readonly List<(byte moduleId, byte lifeState)> armors;
    private readonly BlockingCollection<string> orders = new BlockingCollection<string>();
    private readonly List<TcpClient> clients = new List<TcpClient>();

    /// <summary>
    /// Port 0 takes a free one. With no armors, -runearmorlife gets no answer.
    /// </summary>
    public JudgeServer(int port, List<(byte moduleId, byte lifeState)> armors)
    {
        this.armors = armors;
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(Accept) { IsBackground = true }.Start();
    }

    public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

    /// <summary>
    /// The next GM order received, in order of arrival, or null when none comes within the time.
    /// </summary>
    public string NextOrder(int timeoutMilliseconds = 5000)
    {
        orders.TryTake(out string order, timeoutMilliseconds);
        return order;
    }

    /// <summary>
    /// Armors as "moduleId:lifeState" pairs.
    /// </summary>
    public static List<(byte, byte)> ParseArmors(string[] pairs)
    {
        List<(byte, byte)> parsed = new List<(byte, byte)>();
        foreach (string pair in pairs)
        {
            string[] parts = pair.Split(':');
            parsed.Add((byte.Parse(parts[0]), byte.Parse(parts[1])));
        }
        return parsed;
    }

    private void Accept()
    {
        try
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                NetworkStream stream = client.GetStream();
                lock (clients)
                {
                    clients.Add(client);
                }
                new Thread(() => Serve(stream)) { IsBackground = true }.Start();
            }
        }
        catch (Exception e) when (e is SocketException || e is InvalidOperationException)
        {
            // The listener is stopped.
        }
    }

    private void Serve(NetworkStream stream)
    {
        try
        {
            byte[] header = new byte[8];
            while (true)
            {
                stream.ReadExactly(header);
                byte[] body = new byte[BinaryPrimitives.ReadInt32LittleEndian(header.AsSpan(4))];
                stream.ReadExactly(body);
                if (BinaryPrimitives.ReadInt32LittleEndian(header) != GMOrderCmdId)
                {
                    continue;
                }
                string order = Encoding.UTF8.GetString(body);
                Console.WriteLine("judge server received: " + order);
                orders.Add(order);
                if (order == "-runearmorlife" && armors.Count > 0)
                {
                    stream.Write(ArmorLifeReply());
                }
            }
        }
        catch (Exception e) when (e is IOException || e is ObjectDisposedException)
        {
            // The client closed the connection.
        }
    }

    private byte[] ArmorLifeReply()
    {
        byte[] frame = new byte[8 + 2 + 2 * armors.Count];
        BinaryPrimitives.WriteInt32LittleEndian(frame, ArmorLifeQueryResultCmdId);
        BinaryPrimitives.WriteInt32LittleEndian(frame.AsSpan(4), frame.Length - 8);
        frame[8] = 1;
        frame[9] = (byte)armors.Count;
        for (int i = 0; i < armors.Count; i++)
        {
            frame[10 + 2 * i] = armors[i].moduleId;
            frame[11 + 2 * i] = armors[i].lifeState;
        }
        return frame;
    }

    /// <summary>
    /// Stops listening and closes every connection.
    /// </summary>
    public void Dispose()
    {
        listener.Stop();
        lock (clients)
        {
            clients.ForEach(c => c.Close());
        }
    }

    /// <summary>
    /// Runs alone: JudgeServer PORT [moduleId:lifeState ...]
    /// </summary>
    public static void Main(string[] args)
    {
        using JudgeServer server = new JudgeServer(int.Parse(args[0]), ParseArmors(args[1..]));
        Console.WriteLine("judge server listening on port " + server.Port);
        Thread.Sleep(Timeout.Infinite);
    }
}
