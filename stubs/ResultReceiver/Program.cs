/*
 * Client machine stand-in: it is not the client's software. It receives the print results that
 * ompServiceCtrl announces over TCP (one BinaryFormatter-serialized OpmSpoolResultNotifierInfo per
 * connection) and prints each one. Start it as
 *   mono ResultReceiver.exe <address> <port> [language]
 * It prints "ready" once it listens, then for each result the lines Result, MessageType, JobID and
 * Message (in the language given, "en" by default), and exits when its standard input closes.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using ompServiceCtrl;

namespace ResultReceiver
{
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: mono ResultReceiver.exe <address> <port> [language]");
                return 2;
            }
            string language = args.Length > 2 ? args[2] : "en";
            TcpListener listener = new TcpListener(IPAddress.Parse(args[0]), int.Parse(args[1]));
            listener.Start();
            new Thread(() => Receive(listener, language)) { IsBackground = true }.Start();

            Console.WriteLine("ready");
            Console.Out.Flush();
            while (Console.In.ReadLine() != null)
            {
            }
            return 0;
        }

        static void Receive(TcpListener listener, string language)
        {
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    try
                    {
                        OpmSpoolResultNotifierInfo info = (OpmSpoolResultNotifierInfo)new BinaryFormatter().Deserialize(client.GetStream());
                        lock (Console.Out)
                        {
                            Console.WriteLine("Result: " + info.Result);
                            Console.WriteLine("MessageType: " + info.MessageType);
                            Console.WriteLine("JobID: " + info.JobID);
                            Console.WriteLine("Message: " + info.GetMessage(language));
                            Console.Out.Flush();
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.Error.WriteLine("unreadable result: " + ex.Message);
                    }
                }
            }
        }
    }
}
