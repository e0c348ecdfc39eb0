/*
 * Sends each command-line argument as a trace message through a NetworkTraceListener to a TCP
 * listener it opens itself, then reads it back and prints it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace AlviNia.Diagnostic.Example
{
    class Program
    {
        static void Main(String[] args)
        {
            // The listener is started before the trace listener is added, because the trace
            // listener's constructor connects at once to port 45678 when no port is given.
            TcpListener far = new TcpListener(IPAddress.Loopback, 45678);
            far.Start();
            Trace.Listeners.Add(new NetworkTraceListener(IPAddress.Loopback));
            BinaryReader reader = new BinaryReader(far.AcceptTcpClient().GetStream());
            foreach (String argument in args)
            {
                Trace.WriteLine(argument);
                Console.Write(reader.ReadString());
            }
            Trace.Close();
        }
    }
}
