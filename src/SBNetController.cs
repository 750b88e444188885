/*
 * Client for a line-based TCP server on this machine (host from the SBNET_HOST setting, else
 * localhost). Nothing constructs it. The field initializer opens the
 * connection, and the constructor wraps its stream in a reader and a writer. It then starts a
 * background thread that logs every line received and sends one greeting line.
 */
using UnityEngine;
using System;
using System.Net.Sockets;
using System.Threading;
using System.IO;


public class SBNetController
{
    private const int READ_BUFFER_SIZE = 1024;
    /// <summary>
    /// 反向连接器
    /// </summary>
    private TcpClient client = new TcpClient(Environment.GetEnvironmentVariable("SBNET_HOST") ?? "localhost", 8907);
    private byte[] readBuffer = new byte[READ_BUFFER_SIZE];
    private StreamReader reader;
    private StreamWriter writer;
    private Thread worker;
    private static SBNetController mSBNetController;

    public string strMessage = string.Empty;

    /// <summary>
    /// Field initializers run before this body, so the socket is already connected here. A failed
    /// connect throws out of the constructor.
    /// </summary>
    private SBNetController()
    {
        client.SendTimeout = 2;
        reader = new StreamReader(client.GetStream());
        writer = new StreamWriter(client.GetStream());
        // The worker starts before the greeting is sent, so a reply is read on the worker thread
        // instead of blocking this one.
        worker = new Thread(onLoop);
        worker.Start();
        sayHello();
    }

    public static SBNetController getInstance()
    { 
        if (mSBNetController == null)
        {
            mSBNetController = new SBNetController();
        }
        return mSBNetController;
    }

    private static void Log(string content)
    {
        Debug.Log(content);
    }

    static void Main()
    {
        Console.WriteLine("asdfafd");
    }

    private void onLoop()
    {
        try
        {
            string line;
            // ReadLine blocks until a full line arrives and returns null once the server closes
            // the stream, which ends the loop.
            while ((line = reader.ReadLine()) != null)
            {
                Debug.Log(line);
            }
        }
        catch (Exception e)
        {
            // Any read error ends the thread after logging. Nothing restarts it.
            Debug.Log("Net Error:" + e);
        }
    }

    /// <summary>
    /// 发送一条自我介绍心跳
    /// </summary>
    private void sayHello()
    {
        if (writer != null)
        {
            writer.WriteLine("{\"userID\":1234}");
            // StreamWriter buffers its output, so without Flush the greeting could stay unsent.
            writer.Flush();
        }
    }
}
