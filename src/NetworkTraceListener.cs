/*
 * Sends trace text over a network connection that each constructor opens before the listener is
 * used. A constructor binds a wildcard local address of the target's address family, connects to
 * the target endpoint, and wraps any failure in NetworkTraceListenerException. Write and WriteLine
 * put the text in a Package and hand it to the adapter. Close and Dispose both close that one
 * connection.
 */
using System.Net;
using System.Net.Sockets;
using System.Diagnostics;
using System;
using AlviNia.Net;

namespace AlviNia.Diagnostic
{
    public class NetworkTraceListener : TraceListener
    {
        NetworkAdapter adapter;
        Connection openConnection;

        public NetworkTraceListener(IPAddress farIpAddress, Int32 farPortNumber)
        {
            try
            {
                // The local end takes any address of the far end's family, so remote far ends are reached.
                adapter = new NetworkAdapter(farIpAddress.AddressFamily == AddressFamily.InterNetworkV6
                    ? IPAddress.IPv6Any : IPAddress.Any);
                IPEndPoint endpoint = new IPEndPoint(farIpAddress, farPortNumber);
                openConnection = adapter.Connect(endpoint);
            }
            catch (Exception error)
            {
                // Failures are wrapped here, including a null address failing at AddressFamily, a
                // port outside 0–65535 rejected by IPEndPoint, and any error raised while
                // connecting.
                throw new NetworkTraceListenerException(
                    NetworkTraceListenerExceptions.ConnectionError, error);
            }
        }

        public NetworkTraceListener(IPAddress farIpAddress)
        {
            try
            {
                adapter = new NetworkAdapter(farIpAddress.AddressFamily == AddressFamily.InterNetworkV6
                    ? IPAddress.IPv6Any : IPAddress.Any);
                // With no port given, the listener connects to 45678.
                IPEndPoint endpoint = new IPEndPoint(farIpAddress, 45678);
                openConnection = adapter.Connect(endpoint);
            }
            catch (Exception error)
            {
                throw new NetworkTraceListenerException(
                    NetworkTraceListenerExceptions.ConnectionError, error);
            }
        }

        public override void Write(String message)
        {
            // When the connection is not usable, the text is dropped without any error.
            if (openConnection.IsUsable)
            {
                Package package = new Package();
                package.Payload = message;
                adapter.SendPackage(package, openConnection, false);
            }
        }

        public override void WriteLine(String message)
        {
            if (openConnection.IsUsable)
            {
                Package package = new Package();
                package.Payload = message + Environment.NewLine;
                adapter.SendPackage(package, openConnection, false);
            }
        }

        public override void Close()
        {
            openConnection.Close();
        }

        protected override void Dispose(Boolean disposing)
        {
            // Close runs whatever the disposing flag is.
            Close();
        }
    }
}
