// Stand-in for the AlviNia.Net networking library, which can't be had here: only the members
// that NetworkTraceListener calls, over TCP.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace AlviNia.Net
{
    public class Package
    {
        public String Payload { get; set; }
    }

    public class Connection
    {
        internal TcpClient client;

        public Boolean IsUsable
        {
            get { return client.Connected; }
        }

        public void Close()
        {
            client.Close();
        }
    }

    public class NetworkAdapter
    {
        IPAddress localAddress;

        public NetworkAdapter(IPAddress localAddress)
        {
            this.localAddress = localAddress;
        }

        public Connection Connect(IPEndPoint endpoint)
        {
            TcpClient client = new TcpClient(new IPEndPoint(localAddress, 0));
            client.Connect(endpoint);
            return new Connection { client = client };
        }

        public void SendPackage(Package package, Connection connection, Boolean reliable)
        {
            new BinaryWriter(connection.client.GetStream()).Write(package.Payload);
        }
    }
}
