/*
 * Awake connects synchronously, so a server that is not listening makes TcpClient throw there. The
 * queue is the only state the reader thread and Update share, and both touch it only under its
 * lock.
 */
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// The game server connection: one JSON object a line over TCP. Lines are read on a thread and
/// handed to Lucky12_EventSetup on the main thread in Update.
/// </summary>
public class SocketHandler : MonoBehaviour
{
    public static SocketHandler Inst;
    [SerializeField] string ServerAddress = "127.0.0.1";
    [SerializeField] int ServerPort = 7012;
    TcpClient Client;
    StreamWriter Writer;
    readonly Queue<string> Received = new Queue<string>();

    private void Awake()
    {
        Inst = this;
        Client = new TcpClient(ServerAddress, ServerPort);
        // AutoFlush writes each line through at once, so a message has reached the stream when
        // SendData returns.
        Writer = new StreamWriter(Client.GetStream()) { AutoFlush = true };
        new Thread(READ_LINES) { IsBackground = true }.Start();
    }
    void READ_LINES()
    {
        try
        {
            StreamReader reader = new StreamReader(Client.GetStream());
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                // Ends when the server closes the stream and ReadLine returns null, or on an IO
                // error; nothing restarts it, so no more events arrive.
                lock (Received) { Received.Enqueue(line); }
            }
        }
        catch (IOException) { Debug.Log("Server connection closed"); }
    }
    void Update()
    {
        while (true)
        {
            string line;
            lock (Received)
            {
                // The lock covers only the dequeue, so RECEIVE_EVENT runs without holding it and
                // the reader can keep queueing; all lines waiting this frame are handled in
                // arrival order.
                if (Received.Count == 0) { return; }
                line = Received.Dequeue();
            }
            Debug.Log("RECEIVE : " + line);
            Lucky12_EventSetup.Inst.RECEIVE_EVENT(new JSONObject(line));
        }
    }
    public void SendData(JSONObject data)
    {
        Debug.Log("SEND : " + data);
        Writer.WriteLine(data.ToString());
    }
}
