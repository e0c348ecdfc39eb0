/*
 * Tests NetworkTraceListener against real loopback TCP listeners. They check that it connects when
 * constructed, over IPv4, over IPv6 and on its default port, that each trace write arrives as one
 * length-prefixed string, that nothing is sent after Close, and that connection failures are
 * wrapped in NetworkTraceListenerException.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace AlviNia.Diagnostic.Tests
{
    public class NetworkTraceListenerTests
    {
        [Fact]
        public void SendsWritesAndLinesUntilClosed()
        {
            TcpListener far = new TcpListener(IPAddress.Loopback, 0);
            far.Start();
            NetworkTraceListener listener = new NetworkTraceListener(IPAddress.Loopback, ((IPEndPoint)far.LocalEndpoint).Port);
            TcpClient client = far.AcceptTcpClient();
            // Reads below fail after five seconds rather than hang if a message never arrives.
            client.ReceiveTimeout = 5000;
            Assert.Equal(Dns.GetHostAddresses("localhost")[0], ((IPEndPoint)client.Client.RemoteEndPoint).Address);
            Trace.Listeners.Add(listener);
            Trace.Write("a");
            Trace.WriteLine("b");
            Trace.Close();
            Trace.Listeners.Remove(listener);
            // This write comes after Trace.Close, so it must not reach the far end, and the
            // end-of-stream check below proves that.
            listener.Write("dropped");
            BinaryReader reader = new BinaryReader(client.GetStream());
            Assert.Equal("a", reader.ReadString());
            // WriteLine arrives as a single string with Environment.NewLine appended.
            Assert.Equal("b" + Environment.NewLine, reader.ReadString());
            Assert.Equal(-1, client.GetStream().ReadByte());
            far.Stop();
            far = new TcpListener(IPAddress.IPv6Loopback, 0);
            far.Start();
            new NetworkTraceListener(IPAddress.IPv6Loopback, ((IPEndPoint)far.LocalEndpoint).Port).Close();
            // The connection made in the constructor still waits in the backlog, even though Close
            // has already ended it.
            Assert.True(far.Pending());
            far.Stop();
        }

        [Fact]
        public void ConnectsOnDefaultPort()
        {
            TcpListener far = new TcpListener(IPAddress.Loopback, 45678);
            far.Start();
            new NetworkTraceListener(IPAddress.Loopback).Close();
            Assert.True(far.Pending());
            far.Stop();
        }

        [Fact]
        public void WrapsConnectionErrors()
        {
            // 70000 is above the highest TCP port, 65535, so building the endpoint fails with
            // ArgumentOutOfRangeException, which comes back as the inner exception.
            NetworkTraceListenerException error = Assert.Throws<NetworkTraceListenerException>(() => new NetworkTraceListener(IPAddress.Loopback, 70000));
            Assert.Equal(NetworkTraceListenerExceptions.ConnectionError, error.Message);
            Assert.IsType<ArgumentOutOfRangeException>(error.InnerException);
            // Expects nothing to be listening on the default port 45678, so the refused connection
            // shows up as a wrapped SocketException.
            error = Assert.Throws<NetworkTraceListenerException>(() => new NetworkTraceListener(IPAddress.Loopback));
            Assert.Equal(NetworkTraceListenerExceptions.ConnectionError, error.Message);
            Assert.IsType<SocketException>(error.InnerException);
        }
    }
}
